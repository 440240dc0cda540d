// Small replacement for the touch-input package: CFInput reads the engine stand-in's input of this
// frame (a held button stays down but is not pressed again), and ctrl holds the on-screen sticks
// and zones, each keeping its own state.
using System.Collections.Generic;
using UnityEngine;

public static class CFInput {
	public static TouchController ctrl;

	public static bool GetKeyDown (KeyCode key) {
		return Input.pressed == key.ToString ();
	}

	public static bool GetButtonDown (string name) {
		return Input.pressed == name;
	}

	public static bool GetButton (string name) {
		return Input.pressed == name || Input.held == name;
	}
}

public class TouchController {
	public Dictionary<string, TouchStick> sticks = new Dictionary<string, TouchStick> ();
	public Dictionary<string, TouchZone> zones = new Dictionary<string, TouchZone> ();

	public TouchStick GetStick (string name) {
		return sticks[name];
	}

	public TouchZone GetZone (string name) {
		return zones[name];
	}
}

public class TouchControl {
	public bool shown = true;

	public void Show () {
		shown = true;
	}

	public void Hide () {
		shown = false;
	}
}

public class TouchZone : TouchControl {}

public class TouchStick : TouchControl {
	bool enabled = true;

	public bool Enabled () {
		return enabled;
	}

	public void Enable () {
		enabled = true;
	}

	public void Disable () {
		enabled = false;
	}
}

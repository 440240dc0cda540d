using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays the engine's part for the scripts: builds each scene's objects in code, sends Awake,
/// Update and OnGUI, steps coroutines and level loads, and takes one line of stdin a frame.
/// </summary>
public static class Example {
	public static void Main (string[] args) {
		Start (args.Length > 0 ? args[0] : "Menu");
		Send ("Awake");
		string line;
		while (!Application.quitting && (line = System.Console.ReadLine ()) != null)
			Frame (line.Trim ());
	}

	/// <summary>
	/// A new game: a fresh engine and store database, and the first scene, built but not yet
	/// awakened.
	/// </summary>
	public static void Start (string scene) {
		GameObject.scene.Clear ();
		Application.loading = null;
		Application.quitting = false;
		new GameObject ("DBManager").AddComponent<SIS.DBManager> ();
		Build (scene);
	}

	/// <summary>
	/// Drops the old scene's objects but the store database, which lives across loads, and builds
	/// the named scene.
	/// </summary>
	static void Build (string scene) {
		GameObject.scene.RemoveAll (g => !g.GetComponent<SIS.DBManager> ());
		Application.loadedLevelName = scene;
		Ads ads = new GameObject ("Ads").AddComponent<Ads> ();
		if (scene == "Menu" || scene == "Store")
			return;
		if (scene == "Level 3")
			Car ("vehicle1").tag = "Car";
		else
			for (int i = 1; i <= 9; i++)
				typeof (Ads).GetField ("v" + i).SetValue (ads, Car ("vehicle" + i));
		new GameObject ("Skidmarks").AddComponent<Skidmarks> ();
		new GameObject ("EnergyBar").AddComponent<EnergyBar> ();
		ads.trafficManagerControl = new GameObject ("Traffic");
		ActivateMirrors mirrors = new GameObject ("Mirrors").AddComponent<ActivateMirrors> ();
		mirrors.lf = new GameObject ("MirrorLeft");
		mirrors.rt = new GameObject ("MirrorRight");
		new GameObject ("MirrorCamera").AddComponent<CamRender> ().MLeft = new GameObject ("MLeft").AddComponent<Camera> ();
		// The editor calls Reset when the component is added.
		new GameObject ("DeathZone").AddComponent<InstantDeathCollider> ().gameObject.SendMessage ("Reset");
		CFInput.ctrl = new TouchController ();
		CFInput.ctrl.sticks["Walk"] = new TouchStick ();
		CFInput.ctrl.sticks["Walk"].Disable ();
		CFInput.ctrl.sticks["Walk"].Hide ();
		CFInput.ctrl.zones["LEFT"] = new TouchZone ();
		CFInput.ctrl.zones["RIGHT"] = new TouchZone ();
	}

	// A car upside down, so that a flip shows; vehicle2 has no CarDamage.
	static GameObject Car (string name) {
		GameObject car = new GameObject (name);
		car.AddComponent<CarDynamics> ();
		car.AddComponent<Drivetrain> ();
		if (name != "vehicle2")
			car.AddComponent<CarDamage> ();
		car.transform.rotation = new Quaternion (0, 0, 1, 0);
		new GameObject ("DashBoard").AddComponent<DashBoard> ().transform.parent = car.transform;
		new GameObject ("Body").AddComponent<BoxCollider> ().transform.parent = car.transform;
		return car;
	}

	/// <summary>
	/// Sends the message to the scripts of each active object of the scene; what a script throws
	/// is logged and the rest go on, as in Unity.
	/// </summary>
	public static void Send (string message) {
		foreach (GameObject g in GameObject.scene.FindAll (g => g.activeInHierarchy)) {
			try {
				g.SendMessage (message);
			} catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException.Message);
			}
		}
	}

	/// <summary>
	/// One frame: the line's input, Update, coroutines, the level load in progress, OnGUI and a
	/// status line.
	/// </summary>
	public static void Frame (string line) {
		Input.pressed = line;
		Input.held = line.StartsWith ("hold ") ? line.Substring (5) : "";
		Ads ads = Object.FindObjectOfType<Ads> ();
		if (line == "video")
			ads.ShowRewardedAd ();
		else if (line == "load" || line.StartsWith ("load "))
			ads.LoadScene (line.Substring (4).Trim ());
		else if (line.StartsWith ("select "))
			SIS.DBManager.SetSelected (line.Substring (7));
		else if (line == "crash")
			Object.FindObjectOfType<InstantDeathCollider> ().gameObject.SendMessage ("OnTriggerEnter", Object.FindObjectOfType<CarDynamics> ().GetComponentInChildren<Collider> ());
		Send ("Update");
		Send ("StepCoroutines");
		AsyncOperation operation = Application.loading;
		if (operation != null) {
			operation.progress = System.Math.Min (operation.progress + 0.25f, 1);
			if (operation.isDone) {
				Application.loading = null;
				Build (operation.levelName);
				Send ("Awake");
			}
		}
		Send ("OnGUI");
		System.Console.WriteLine (Status ());
	}

	static string Status () {
		string status = "[" + Application.loadedLevelName;
		CarDynamics car = Object.FindObjectOfType<CarDynamics> ();
		if (car)
			status += " | " + car.gameObject.name + " rotation " + car.transform.rotation + " repair " + (car.GetComponent<CarDamage> ()?.repair.ToString () ?? "-") + " " + car.GetComponent<Drivetrain> ().transmission;
		ActivateMirrors mirrors = Object.FindObjectOfType<ActivateMirrors> ();
		if (mirrors)
			status += " | traffic " + (Object.FindObjectOfType<Ads> ().trafficManagerControl.activeSelf ? "on" : "off")
				+ " | wheel " + (CFInput.ctrl.GetStick ("Walk").shown ? "shown" : "hidden") + ", zones " + (CFInput.ctrl.GetZone ("LEFT").shown && CFInput.ctrl.GetZone ("RIGHT").shown ? "shown" : "hidden")
				+ " | mirrors " + mirrors.lf.activeSelf + "/" + mirrors.rt.activeSelf;
		return status + " | coins " + (SIS.DBManager.GetInstance () ? SIS.DBManager.GetFunds ("coins").ToString () : "-")
			+ " | NoTimeLimit " + PlayerPrefs.GetInt ("NoTimeLimit") + " NoBump " + PlayerPrefs.GetInt ("NoBump") + "]";
	}
}

// Small replacement for the score-flash package: a pushed message is shown by writing it to stdout.
using UnityEngine;

public static class ScoreFlash {
	public static void Push (object message) {
		Debug.Log ("ScoreFlash: " + message);
	}
}

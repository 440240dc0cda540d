// Stand-in for the Unity engine, which can't run here: only the members that src/ calls, plus the
// few marked "engine side" that example/ uses to play the engine's part. It draws nothing: a
// camera or a GUI label writes a line to stdout.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public static implicit operator bool (Object o) {
			return o != null;
		}

		public static T FindObjectOfType<T> () where T : Component {
			return GameObject.scene.Where (g => g.activeInHierarchy).Select (g => g.GetComponent<T> ()).FirstOrDefault (c => c != null);
		}
	}

	public class GameObject : Object {
		// Engine side: the objects of the loaded scene, in the order they were made.
		public static List<GameObject> scene = new List<GameObject> ();

		public string name, tag;
		public bool activeSelf = true;
		public Transform transform;
		List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			scene.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new () {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T[] GetComponents<T> () {
			return components.OfType<T> ().ToArray ();
		}

		public T GetComponent<T> () {
			return GetComponents<T> ().FirstOrDefault ();
		}

		public T GetComponentInChildren<T> () {
			T found = GetComponent<T> ();
			return found != null ? found : scene.Where (g => g.transform.parent == transform).Select (g => g.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return scene.FirstOrDefault (g => g.activeInHierarchy && g.tag == tag);
		}

		// Calls the method of that name, private ones too, on each script of the object.
		public void SendMessage (string methodName, params object[] value) {
			foreach (Component component in GetComponents<MonoBehaviour> ()) {
				MethodInfo method = component.GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null)
					method.Invoke (component, value);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		public T GetComponentInChildren<T> () {
			return gameObject.GetComponentInChildren<T> ();
		}

		public T GetComponentInParent<T> () {
			T found = GetComponent<T> ();
			return found != null || transform.parent == null ? found : transform.parent.GetComponentInParent<T> ();
		}
	}

	public class Transform : Component {
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;
	}

	public class MonoBehaviour : Component {
		List<IEnumerator> coroutines = new List<IEnumerator> ();

		// Runs the coroutine to its first yield at once; StepCoroutines runs the rest.
		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext ())
				coroutines.Add (routine);
		}

		// Engine side: resumes each running coroutine once, as a frame does.
		public void StepCoroutines () {
			coroutines.RemoveAll (routine => !routine.MoveNext ());
		}
	}

	public class Camera : Component {
		public void Render () {
			System.Console.WriteLine ("Camera " + gameObject.name + " rendered");
		}
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	public class BoxCollider : Collider {}

	public struct Quaternion {
		public static readonly Quaternion identity = new Quaternion (0, 0, 0, 1);
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public override string ToString () {
			return "(" + x + ", " + y + ", " + z + ", " + w + ")";
		}
	}

	public class AsyncOperation {
		// Engine side: the level being loaded; example/ raises progress frame by frame.
		public string levelName;
		public float progress;

		public bool isDone {
			get { return progress >= 1; }
		}
	}

	public static class Application {
		public static string loadedLevelName;
		// Engine side: the level load in progress, and whether Quit was called.
		public static AsyncOperation loading;
		public static bool quitting;

		public static void LoadLevel (string name) {
			loading = new AsyncOperation { levelName = name, progress = 1 };
		}

		public static AsyncOperation LoadLevelAsync (string name) {
			return loading = new AsyncOperation { levelName = name };
		}

		public static void Quit () {
			Debug.Log ("Quit");
			quitting = true;
		}
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static int Range (int min, int max) {
			return random.Next (min, max);
		}
	}

	public static class Debug {
		public static void Log (object message) {
			System.Console.WriteLine (message);
		}

		public static void LogError (object message) {
			System.Console.WriteLine ("Error: " + message);
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static void SetInt (string key, int value) {
			ints[key] = value;
		}

		public static int GetInt (string key) {
			return ints.GetValueOrDefault (key);
		}
	}

	public enum KeyCode { Escape, Q, R, Delete, Ampersand }

	public static class Input {
		// Engine side: the key or button pressed in this frame, down and up, and the button held
		// down since an earlier frame.
		public static string pressed = "", held = "";

		public static bool GetKeyUp (KeyCode key) {
			return pressed == key.ToString ();
		}
	}

	public static class GUI {
		public static GUISkin skin = new GUISkin ();

		public static void Label (Rect position, string text, GUIStyle style) {
			System.Console.WriteLine ("GUI: " + text);
		}
	}

	public class GUISkin {
		public Font font;
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState ();
		public TextAnchor alignment;
	}

	public class GUIStyleState {
		public Color textColor;
	}

	public struct Rect {
		public Rect (float x, float y, float width, float height) {}
	}

	public struct Color {
		public float r, g, b, a;
		public static readonly Color white = new Color { r = 1, g = 1, b = 1, a = 1 };
	}

	public enum TextAnchor { UpperLeft }

	public static class Screen {
		public static int width = 800, height = 600;
	}

	public class Font : Object {}
}

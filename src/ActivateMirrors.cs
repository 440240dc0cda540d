/*
 * Each DisableMirrors press toggles both objects; the flag starts false, so the first press hides
 * them.
 */
using UnityEngine;

public class ActivateMirrors : MonoBehaviour {
	public GameObject lf, rt;
	bool active = false;

	void Start () {}

	void Update () {
		if (CFInput.GetButtonDown ("DisableMirrors")) {
			lf.SetActive(active);
			rt.SetActive (active);
			active = !active;
		}
	}
}

/*
 * Renders the MLeft camera manually once per frame from Update.
 */
using UnityEngine;

public class CamRender : MonoBehaviour {
	public Camera MLeft;

	void Start () {}

	void Update () {
		MLeft.Render ();
	}
}

/*
 * Any collider under a CarDynamics entering this trigger loads Menu; Reset adds a trigger
 * BoxCollider if none exists.
 */
using UnityEngine;

public class InstantDeathCollider : MonoBehaviour
{
	void OnTriggerEnter (Collider col)
	{
		if (col.GetComponentInParent<CarDynamics> ()) {
			Application.LoadLevel ("Menu");
		}
	}

	void Reset (){
		if (!GetComponent<Collider> ()) {
			gameObject.AddComponent<BoxCollider> ();
			GetComponent<Collider> ().isTrigger = true;
		}
	}

}

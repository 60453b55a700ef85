using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ActivateGameObject : MonoBehaviour {

	[SerializeField] private GameObject _theObject;
	[SerializeField] private bool disableThis;
	[SerializeField] private bool setActive = true;

	/// <summary>
	/// setActive may be false, so this can also hide the target object.
	/// </summary>
	public void ActivateObject()
	{
		_theObject.SetActive (setActive);
		if (disableThis == true) {
			StartCoroutine (Done ());
		}
	}

	IEnumerator Done()	// Wait a frame for the object to be set active (the other object may subscribe to an event on start).
	{
		yield return null;
		// Disabling self a frame later lets the target's Start run first.
		gameObject.SetActive (false);
	}
}

/*
 * Enabling calls SetupInputs, whose body is empty; Update is also empty.
 */
using UnityEngine;

public class Cemetary : MonoBehaviour
{
	void SetupInputs () {
	}

	void OnEnable () {
		SetupInputs();
	}

	void Update () {
	}
}

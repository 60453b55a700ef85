/*
 * Exposes a public PlayerInteracts method; it and both Unity callbacks are empty.
 */
using UnityEngine;

public class EyeTrigger : MonoBehaviour
{
	public void PlayerInteracts () {
	}

	void Start () {
	}

	void Update () {
	}
}

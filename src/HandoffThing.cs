using UnityEngine;

/// <summary>
/// Hands an object over from its level: it leaves its parent, outlives the scene and deletes
/// itself timeBeforeDeletion seconds after Handoff, so a fade on it can finish.
/// </summary>
public class HandoffThing : MonoBehaviour
{
	public float timeBeforeDeletion;

	public void Handoff()
	{
		transform.SetParent(null, true);
		DontDestroyOnLoad(gameObject);
		Destroy(gameObject, timeBeforeDeletion);
	}
}

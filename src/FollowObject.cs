using UnityEngine;

/// <summary>
/// Trails an object: each frame the position keeps momentumValue of its own place and takes the
/// rest from the followed object (0 sticks to it, near 1 lags far behind).
/// </summary>
public class FollowObject : MonoBehaviour
{
	public Transform objectToFollow;
	public float momentumValue;

	void LateUpdate()
	{
		if (null == objectToFollow)
			return;
		transform.position = Vector3.Lerp(objectToFollow.position, transform.position, momentumValue);
	}
}

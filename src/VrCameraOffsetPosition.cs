using UnityEngine;

/// <summary>
/// On the VR camera's root: in VR the root sits vrOffset away from where the scene placed it, so
/// the player's seat is at a comfortable distance from the play area; out of VR it stays put.
/// </summary>
public class VrCameraOffsetPosition : MonoBehaviour
{
	public Vector3 vrOffset;

	void Start()
	{
		if (Gnog.Utility.GetVrEnabled())
			transform.localPosition += vrOffset;
	}
}

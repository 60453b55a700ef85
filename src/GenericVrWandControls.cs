using UnityEngine;

/// <summary>
/// The platform-free part of a VR hand. The platform's wand hands it the pivots of its model: the
/// eye the hand points from, the trigger (turning up to maxTriggerRot degrees as it is pulled) and
/// the thumb's travel; RecalculateEye then takes the eye's place on the hand from the eye pivot.
/// So far only what the cursor's build needs; the VR work adds the rest.
/// </summary>
public class GenericVrWandControls : MonoBehaviour
{
	public Transform xfmEyePivot;
	public Transform xfmTriggerPivot;
	public float maxTriggerRot;
	public Vector3 thumbDisplacement;

	private Vector3 eyeLocalPosition;		// the eye in the hand's own space

	public void RecalculateEye()
	{
		eyeLocalPosition = (null == xfmEyePivot) ? Vector3.zero : transform.InverseTransformPoint(xfmEyePivot.position);
	}
}

using UnityEngine;

/// <summary>
/// The platform-free part of a VR hand. It tells the platform's wand on the same object
/// (an IVrWandImpl) which hand it is, and passes the wand's action button on to the menus. The
/// wand hands it the pivots of its model: the eye, which rides on the thumb (moving from its rest
/// place by thumbDisplacement times the thumb's place on the pad, in the model's space), and the
/// trigger, which turns about its x axis up to maxTriggerRot degrees as it is pulled.
/// RecalculateEye takes the rest poses from the pivots; the wand calls it after handing them over.
/// </summary>
public class GenericVrWandControls : MonoBehaviour
{
	public VrHand hand;				// the hand this wand is held in
	public Transform xfmEyePivot;
	public Transform xfmTriggerPivot;
	public float maxTriggerRot;
	public Vector3 thumbDisplacement;

	private IVrWandImpl wand;
	private Vector3 eyeRestPosition;
	private Quaternion triggerRestRotation = Quaternion.identity;

	/// <summary>
	/// Whether the wand's action button went down this frame.
	/// </summary>
	public bool ActionButtonPressed()
	{
		return null != wand && wand.ActionButtonWasPressed();
	}

	/// <summary>
	/// Whether the wand's action button came up this frame.
	/// </summary>
	public bool ActionButtonReleased()
	{
		return null != wand && wand.ActionButtonWasReleased();
	}

	public void RecalculateEye()
	{
		if (xfmEyePivot)
			eyeRestPosition = xfmEyePivot.localPosition;
		if (xfmTriggerPivot)
			triggerRestRotation = xfmTriggerPivot.localRotation;
	}

	void Awake()
	{
		wand = GetComponent<IVrWandImpl>();
	}

	void Start()
	{
		if (null != wand)
			wand.SetHand(hand);
		RecalculateEye();
	}

	void LateUpdate()
	{
		if (null == wand)
			return;
		if (xfmTriggerPivot)
			xfmTriggerPivot.localRotation = triggerRestRotation * Quaternion.Euler(wand.GetTrigger() * maxTriggerRot, 0f, 0f);
		if (xfmEyePivot)
			xfmEyePivot.localPosition = eyeRestPosition + Vector3.Scale(thumbDisplacement, wand.GetThumbpad());
	}
}

using UnityEngine;

/// <summary>
/// The Oculus mobile headsets' hand controller as a VR wand: the object follows the controller of
/// its hand, and the index trigger past triggerPressThreshold is the action button. Its press and
/// release edges hold from one Update to the next, so every reader sees each edge once.
/// </summary>
public class OculusWandControls : MonoBehaviour, IVrWandImpl
{
	[SerializeField] float triggerPressThreshold = 0.75f;

	private VrHand hand = VrHand.Unknown;
	private bool isTriggerPressed;
	private bool havePressedTrigger;
	private bool haveReleasedTrigger;

	public void SetHand(VrHand h)
	{
		hand = h;
	}

	public bool ActionButtonWasPressed()
	{
		return havePressedTrigger;
	}

	public bool ActionButtonWasReleased()
	{
		return haveReleasedTrigger;
	}

	public float GetTrigger()
	{
		switch (hand)
		{
			case VrHand.Left:
				return OVRInput.Get(OVRInput.RawAxis1D.LIndexTrigger);
			case VrHand.Right:
				return OVRInput.Get(OVRInput.RawAxis1D.RIndexTrigger);
		}
		return 0f;
	}

	public Vector3 GetThumbpad()
	{
		switch (hand)
		{
			case VrHand.Left:
				return OVRInput.Get(OVRInput.RawAxis2D.LThumbstick);
			case VrHand.Right:
				return OVRInput.Get(OVRInput.RawAxis2D.RThumbstick);
		}
		return Vector3.zero;
	}

	void Update()
	{
		if (VrHand.Unknown == hand)
			return;

		// The controller's pose is in the tracking space, which the object's parent stands for.
		OVRInput.Controller ctr = (VrHand.Left == hand) ? OVRInput.Controller.LTouch : OVRInput.Controller.RTouch;
		transform.localPosition = OVRInput.GetLocalControllerPosition(ctr);
		transform.localRotation = OVRInput.GetLocalControllerRotation(ctr);

		bool pressed = triggerPressThreshold < GetTrigger();
		havePressedTrigger = pressed && !isTriggerPressed;
		haveReleasedTrigger = !pressed && isTriggerPressed;
		isTriggerPressed = pressed;
	}
}

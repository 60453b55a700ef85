using UnityEngine;

/// <summary>
/// A VR wand's platform part (TactileVrControls, ViveWandControls, OculusWandControls), on the
/// same object as the GenericVrWandControls that drives it: it is told which hand it is, reports
/// the action button's press and release edges for the frame, and reads the trigger's pull and the
/// thumb's place on the pad or stick (each axis -1 to 1).
/// </summary>
public interface IVrWandImpl
{
	void SetHand(VrHand h);
	bool ActionButtonWasPressed();
	bool ActionButtonWasReleased();
	float GetTrigger();
	Vector3 GetThumbpad();
}

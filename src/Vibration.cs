using InControl;
using UnityEngine;

/// <summary>
/// Plays the controller vibration patterns: vibrates the gamepad and pushes
/// EvtSetControllerVibration with the pattern's intensity (the VR hands vibrate on it), then
/// stops after the pattern's time.
/// </summary>
public class Vibration : SingletonMonoBehaviour<Vibration>
{
	[SerializeField]
	private float rumbleIntensity = 1f;
	[SerializeField]
	private float rumbleTime = 0.4f;

	public void PlayVibrationType(VibrationType type)
	{
		if (VibrationType.Rumble == type)
		{
			CancelInvoke("StopVibration");
			SetVibration(rumbleIntensity);
			Invoke("StopVibration", rumbleTime);
		}
	}

	private void StopVibration()
	{
		SetVibration(0f);
	}

	private void SetVibration(float intensity)
	{
		InputManager.ActiveDevice.Vibrate(intensity);
		EventManager.Push(Events.EvtSetControllerVibration.ToString(), new object[] { intensity });
	}
}

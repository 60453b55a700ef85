/*
 * Sets the turning loop's volume from how far the spin interpolator moved each frame.
 * MsgStartDragging plays the effect source and records the starting value.
 */
using UnityEngine;

public class BoatildaWheel : MonoBehaviour
{
	public Interpolator spinInterpolator;
	public AudioSource srcTurning;
	public AudioSource srcEffects;
	public float maxSpinVolume = 0.5f;
	public float spinAudioDenominator = 1;

	float prevSpin;

	bool dragging;

	void MsgStartDragging () {
		dragging = true;
		// Resetting the previous value avoids a volume spike on the first frame of a drag.
		prevSpin = spinInterpolator.Value;
		srcEffects.Play();
	}
	void MsgStopDragging () {
		dragging = false;
	}

	void UpdateWheelSounds () {
		float cur = spinInterpolator.Value;
		float delta = Mathf.Abs(cur - prevSpin);

		srcTurning.volume = Mathf.Clamp(delta / spinAudioDenominator,0,1) * maxSpinVolume;

		prevSpin = cur;
	}

	void Awake () {
		dragging = false;
		// Silent until the interpolator first moves.
		srcTurning.volume = 0;
	}

	void Update () {
		UpdateWheelSounds();

		if (dragging) {
			// do nothing for now
		}
	}
}

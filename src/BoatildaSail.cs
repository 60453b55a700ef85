/*
 * Sets the sail's loop volume from how far the spin interpolator moved since the previous frame.
 * MsgStartDragging plays a grab sound and restarts the loop silent.
 */
using UnityEngine;

public class BoatildaSail : MonoBehaviour
{
	public Interpolator spinInterpolator;
	public AudioSource srcEffects;
	public AudioClip sndGrab;
	public float maxSpinVolume = 0.5f;
	public float spinAudioDenominator = 1;

	float prevSpin;

	void MsgStartDragging () {
		srcEffects.PlayOneShot(sndGrab);
		prevSpin = spinInterpolator.Value;
		GetComponent<AudioSource>().volume = 0;
		GetComponent<AudioSource>().Play();
	}
	void MsgStopDragging () {
		// nothing
	}

	void UpdateSailSounds () {
		float cur = spinInterpolator.Value;
		float delta = Mathf.Abs(cur - prevSpin);

		// A change of 0.5 with denominator 1 and maxSpinVolume 0.5 gives a volume of 0.25.
		GetComponent<AudioSource>().volume = Mathf.Clamp(delta / spinAudioDenominator,0,1) * maxSpinVolume;

		prevSpin = cur;
	}

	void Awake () {
		// nothing
	}

	void Update () {
		UpdateSailSounds();
	}
}

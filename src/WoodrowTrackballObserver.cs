/*
 * Spins the object from two drag interpolators and sets its sound's volume from the spin. Each
 * frame the change in x turns it about world up and the change in y about world right, scaled by
 * spinMult.
 */
using UnityEngine;

public class WoodrowTrackballObserver : MonoBehaviour {
	public Interpolator xDragInterpolator, yDragInterpolator;

	public Vector3 spinMult = Vector3.one;

	float prevx, prevy;

	float baseVol = 1;

	void AdjustSound(float vol) {
		GetComponent<AudioSource>().volume = (vol * baseVol);
	}

	// Use this for initialization
	void Awake () {
		// Keeps the inspector volume as the scale before muting and restarting the source.
		baseVol = GetComponent<AudioSource>().volume;
		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().volume = 0;
		GetComponent<AudioSource>().Play();
	}
	
	void OnEnable() {
		prevx = xDragInterpolator.Value;
		prevy = yDragInterpolator.Value;
	}

	// Update is called once per frame
	void Update () {
		float x = xDragInterpolator.Value;
		float y = yDragInterpolator.Value;

		float dx = x - prevx;
		float dy = y - prevy;

		// rotate
		transform.Rotate(new Vector3(dy * spinMult.y,
									 dx * spinMult.x,
									 0), Space.World);

		// play audio proportional to spin..
		float vol = (Mathf.Abs(dx) + Mathf.Abs(dy)) * 0.5f;
		// Volume is the mean absolute change times baseVol; e.g. dx 0.2 and dy 0 give 0.1 times
		// baseVol, and no movement gives silence.
		AdjustSound(vol);

		prevx = x;
		prevy = y;
	}
}

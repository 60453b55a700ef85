/*
 * Fades in the AudioSource on the same object when the scene starts. Awake silences the source and
 * adds a volume interpolator, Start aims it at maxVol and begins playback, and Update copies the
 * value into the volume.
 */
using UnityEngine;
using Gnog;

public class MusicLayer : MonoBehaviour {
	AudioSource srcAudio;
	public float initialFadeInLerp = 0.05f;
	public float maxVol = 1f;
	Interpolator volInterpolator;

	void Awake() {
		if (null == srcAudio) {
			srcAudio = gameObject.GetComponent<AudioSource>();
			if (null == srcAudio) {
				Debug.LogError("MusicLayer on " + gameObject.name + " could not find AudioSource!");
				Destroy(this);
				return;
			}
		}
		srcAudio.playOnAwake = false;
		srcAudio.volume = 0f;

		if (null == volInterpolator) {
			volInterpolator = gameObject.AddComponent<Interpolator>();
			volInterpolator.description = "Volume interpolator";
			volInterpolator.Value = 0f;
		}
	}

	void Start() {
		// A zero or negative rate skips the fade, so the layer plays on at volume 0.
		if (0f < initialFadeInLerp) {
			volInterpolator.GoTo(new SmoothingData(maxVol, initialFadeInLerp), Smoothing.LowPass);
		}
		srcAudio.Play();
	}

	void Update() {
		srcAudio.volume = volInterpolator.Value;
	}
}

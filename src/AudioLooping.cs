/*
 * Plays a looping sound whose volume and low-pass cutoff switch between a front and an inside
 * setting. Awake mutes the source, and Start picks the setting from which way the object named
 * Gnah faces, then fades in. A flip event tweens both values toward the other setting over the
 * flip time, and level completion fades to silence. iTween drives each change through the callback
 * methods named in onupdate.
 */
using Gnog;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(AudioLowPassFilter))]
public class AudioLooping : MonoBehaviour {
	AudioLowPassFilter lpf;

	public float fadeInTime = 1.0f;
	public float frontVolume = 1.0f, insideVolume = 1.0f;
	public int frontFreqCutoff = 22000, insideFreqCutoff = 22000;

	void EvtGnahStartFlipping(FlipParams fp) {
		ToggleLpf(fp);
		ToggleVolume(fp);
	}

	void EvtGnahStopFlipping() {
	}

	void EvtGnogLevelComplete(EndParams ep) {
		iTween.ValueTo(gameObject, iTween.Hash("from", GetComponent<AudioSource>().volume, 
											   "to", 0.0f,
											   "time", ep.time,
											   "onupdate", "ToggleVolumeCallback"));
	}

	void SetLevelsFront() {
		lpf.cutoffFrequency = frontFreqCutoff;
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, 
											   "to", frontVolume,
											   "time", fadeInTime,
											   "onupdate", "ToggleVolumeCallback"));
	}

	void SetLevelsInside() {
		lpf.cutoffFrequency = insideFreqCutoff;
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, 
											   "to", insideVolume,
											   "time", fadeInTime,
											   "onupdate", "ToggleVolumeCallback"));
	}

	void ToggleLpf(FlipParams fp) {
		// Toggles only when the cutoff exactly equals one endpoint; mid-tween it sits between
		// them, so a flip arriving then starts nothing. If both cutoffs are equal, the first
		// branch tweens to the same value.
		if (frontFreqCutoff == lpf.cutoffFrequency) {
			iTween.ValueTo(gameObject, iTween.Hash("from", frontFreqCutoff, 
												   "to", insideFreqCutoff,
												   "time", fp.time,
												   "onupdate", "ToggleLpfCallback"));
		}
		else if (insideFreqCutoff == lpf.cutoffFrequency) {
			iTween.ValueTo(gameObject, iTween.Hash("from", insideFreqCutoff, 
												   "to", frontFreqCutoff,
												   "time", fp.time,
												   "onupdate", "ToggleLpfCallback"));
		}
	}

	/// <summary>
	/// The tween casts its int from and to values to floats, so the callback receives floats.
	/// </summary>
	void ToggleLpfCallback(float cutoff) {
		lpf.cutoffFrequency = cutoff;
	}

	void ToggleVolume(FlipParams fp) {
		// Same exact-match rule as the cutoff: e.g. with front 1.0 and inside 0.5, a volume of
		// 0.75 mid-fade matches neither and no tween starts.
		if (frontVolume == GetComponent<AudioSource>().volume) {
			iTween.ValueTo(gameObject, iTween.Hash("from", frontVolume, 
												   "to", insideVolume,
												   "time", fp.time,
												   "onupdate", "ToggleVolumeCallback"));
		}
		else if (insideVolume == GetComponent<AudioSource>().volume) {
			iTween.ValueTo(gameObject, iTween.Hash("from", insideVolume, 
												   "to", frontVolume,
												   "time", fp.time,
												   "onupdate", "ToggleVolumeCallback"));
		}
	}

	void ToggleVolumeCallback(float vol) {
		GetComponent<AudioSource>().volume = vol;
	}

	void Awake() {
		lpf = gameObject.GetComponent<AudioLowPassFilter>();
		// Starts muted so the fade-in begun in Start rises from silence.
		GetComponent<AudioSource>().volume = 0;
	}

	void Start () {
		GameObject forestCam = GameObject.Find("Gnah");

		// Gnah facing exactly world forward counts as inside; any other heading gives the front
		// levels.
		if (Vector3.forward == forestCam.transform.forward) {
			SetLevelsInside();
		}
		else {
			SetLevelsFront();
		}

		GetComponent<AudioSource>().Play();
	}
	
	void Update () {
	}
}

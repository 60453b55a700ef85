/*
 * Plays a looping wiggle sound whose volume follows the watched head's joystick wiggle. Awake
 * routes a new source to the master mixer's cursor group and starts it at zero volume. Update
 * detects when wiggling starts or stops. On start it picks a fresh clip and fades up to maxVol,
 * and on stop it fades to zero while playback continues. The interpolator's value is copied into
 * the source volume each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using Gnog;
using UnityEngine.Audio;

public class GnogWiggleAudio : MonoBehaviour {
	public GnogHead watchedHead;
	public AudioClip[] wiggleLoops;
	public float maxVol = 1f;

	private GnogJoystickWiggle wiggle;
	private Interpolator interpolator;
	private AudioSource srcAudio;

	public float onLerp = 0.05f;
	public float offLerp = 0.05f;

	List<AudioClip> wiggleBucket = new List<AudioClip>();

	bool wasWiggling = false;

	/// <summary>
	/// Clips are dealt from a shuffled copy of wiggleLoops, so none repeats until all have played.
	/// </summary>
	void RefillBucket() {
		wiggleBucket.Clear();
		foreach(AudioClip wl in wiggleLoops) {
			wiggleBucket.Add(wl);
		}
		Gnog.TypedUtility<AudioClip>.FisherYatesShuffle(wiggleBucket);
	}

	void PrepNewAudioClip() {
		if (0 == wiggleBucket.Count) {
			RefillBucket();
		}

		srcAudio.clip = wiggleBucket[0];
		wiggleBucket.RemoveAt(0);
	}

	void StartWiggling() {
		PrepNewAudioClip();
		srcAudio.Play();
		interpolator.GoTo(new SmoothingData(maxVol, this.onLerp), Smoothing.LowPass);
	}

	void StopWiggling() {
		interpolator.GoTo(new SmoothingData(0f, this.offLerp), Smoothing.LowPass);
	}

	void Awake() {
		AudioMixer mixer = Resources.Load("masterMixer", typeof(AudioMixer)) as AudioMixer;
		if (null == mixer) {
			Debug.LogError("Can't find master audio mixer at masterMixer!");
			Destroy(this);
			return;
		}

		if (null == watchedHead) {
			watchedHead = Gnog.Utility.GetComponentOnSelf<GnogHead>(this, true);
		}

		if (null == wiggle) {
			wiggle = watchedHead.gameObject.GetComponent<GnogJoystickWiggle>();
			if (null == wiggle) {
				Debug.LogWarning("No wiggle on this head!");
				Destroy(this);
				return;
			}
		}

		interpolator = gameObject.AddComponent<Interpolator>();
		interpolator.description = "Wiggle audio volume";
		interpolator.Value = 0f;

		srcAudio = gameObject.AddComponent<AudioSource>();
		srcAudio.outputAudioMixerGroup = mixer.FindMatchingGroups("Master/Cursor")[0];
		PrepNewAudioClip();
		srcAudio.loop = true;
		srcAudio.volume = 0f;
		srcAudio.Play();
	}

	// Update is called once per frame
	void Update () {
		if (wiggle.IsWiggling) {
			// Comparing with last frame's state makes StartWiggling and StopWiggling run once per
			// change rather than on every frame.
			if (!wasWiggling) {
				StartWiggling();
			}
		}
		else {
			if (wasWiggling) {
				StopWiggling();
			}
		}
		srcAudio.volume = interpolator.Value;
		wasWiggling = wiggle.IsWiggling;
	}
}

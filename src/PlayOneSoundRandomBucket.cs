/*
 * Plays the next clip from a bucket when the component is enabled and a play-one-sound message
 * carries audioTag. The bucket is refilled from sounds and shuffled when shuffleBucket is set.
 * Start removes the component if it has no source or no sounds.
 */
using UnityEngine;
using System.Collections.Generic;
using Gnog;

public class PlayOneSoundRandomBucket : MonoBehaviour {
	public string audioTag;
	public List<AudioClip> sounds = new List<AudioClip>();
	public AudioSource srcAudio;
	public float volume = 1f;
	[SerializeField]
	private bool shuffleBucket = true;

	List<AudioClip> bucket = new List<AudioClip>();

	public void MsgPlayOneSound(string t) {
		if (enabled  && t == this.audioTag) {
			PlaySound();
		}
	}

	void RefillBucket() {
		foreach(AudioClip ac in sounds) {
			bucket.Add(ac);
		}
		if (shuffleBucket) {
			Gnog.TypedUtility<AudioClip>.FisherYatesShuffle(bucket);
		}
	}

	void PlaySound() {
		if (0 == bucket.Count) {
			return;
		}
		srcAudio.PlayOneShot(bucket[0], volume);
		bucket.RemoveAt(0);
		// Refilling right after the last draw keeps the bucket stocked for the next call.
		if (0 == bucket.Count) {
			RefillBucket();
		}
	}

	public void SubstituteSounds(List<AudioClip> snds) {
		sounds = snds;
		RefillBucket();
	}

	void Start() {
		if (null == srcAudio) {
			srcAudio = gameObject.GetComponent<AudioSource>();
			if (null == srcAudio && null == srcAudio) {
				Debug.LogWarning("PlayOneSoundRandomBucket on " + gameObject.name + " cannot find AudioSource! Destroying...");
				Destroy(this);
				return;
			}
		}

		if (0 == sounds.Count) {
			Destroy(this);
			return;
		}

		RefillBucket();
	}
}

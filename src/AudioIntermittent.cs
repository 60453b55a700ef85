/*
 * Declares a serializable clip-and-volume pair, and on a play message fires one random clip from
 * clips as a one-shot.
 */
using UnityEngine;

[System.Serializable]
public class AudioClipAndVolume {
	public AudioClip clip;
	public float vol;
}

[RequireComponent(typeof(AudioSource))]
public class AudioIntermittent : MonoBehaviour {
	public AudioClip[] clips;

	void MsgPlayAudioClip() {
		GetComponent<AudioSource>().PlayOneShot(clips[Random.Range(0, clips.Length)]);
	}
}

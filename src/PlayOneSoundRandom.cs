/*
 * Plays a randomly chosen clip whenever a play-one-sound message carries a tag equal to audioTag.
 * The same clip can play twice in a row.
 */
using UnityEngine;
using Gnog;

public class PlayOneSoundRandom : MonoBehaviour {
	[SerializeField]
	private string audioTag;

	[SerializeField]
	private AudioClip[] sounds;

	[SerializeField]
	private AudioSource srcAudio;

	void MsgPlayOneSound(string t) {
		if (t == this.audioTag) {
			PlaySound();
		}
	}

	void PlaySound() {
		srcAudio.PlayOneShot(sounds[Random.Range(0, sounds.Length)]);
	}

	void Start() {
	}
}

/*
 * Plays audioClip as a one-shot for each particle collision this object receives while enabled.
 * Start removes the component if no clip is set and falls back to the object's own source.
 */
using UnityEngine;

public class PlaySoundOnParticleCollision : MonoBehaviour {
	[SerializeField]
	private AudioSource srcAudio;

	[SerializeField]
	private AudioClip audioClip;

	[SerializeField]
	private float volume = 1f;

	void Start() {
		if (null == audioClip) {
			Debug.LogError("Need an audio clip on " + name + "!");
			Destroy(this);
			return;
		}

		if (null == srcAudio) {
			srcAudio = GetComponent<AudioSource>();
		}
	}

	void OnParticleCollision(GameObject other) {
		if (enabled) {
			srcAudio.PlayOneShot(audioClip, volume);
		}
	}
}

/*
 * Plays sndClip once each time the component is enabled. Awake creates a source routed to amxGroup
 * if none is assigned.
 */
using UnityEngine;
using Gnog;
using UnityEngine.Audio;

public class PlayOneShotOnEnabled : MonoBehaviour {
	public AudioSource srcAudio;
	public AudioMixerGroup amxGroup;
	public AudioClip sndClip;
	public string description = string.Empty;
	
	void Awake() {
		if (null == srcAudio) {
			srcAudio = gameObject.AddComponent<AudioSource>();
			srcAudio.outputAudioMixerGroup = amxGroup;
		}
	}

	void Update() {
	}

	void OnEnable() {
		srcAudio.PlayOneShot(sndClip);
	}
}

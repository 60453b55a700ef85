/*
 * Writes value to the named mixer parameter on wake and every frame, so animating value reaches
 * the mixer.
 */
using UnityEngine;

public class AnimateAudioMixerFloat : MonoBehaviour {
	public UnityEngine.Audio.AudioMixer amxMixer;
	public float value = 0;
	public string valueName = string.Empty;

	void Awake() {
		amxMixer.SetFloat(valueName, value);
	}

	void Update() {
		amxMixer.SetFloat(valueName, value);
	}
}

/*
 * Drives a named mixer parameter from an interpolator each frame, mapping 0 to minVal and 1 to
 * maxVal. Start removes the component if the mixer has no such parameter.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MixerVariableOnInterpolator : MonoBehaviour {
	public AudioMixer mixer;
	public string targetVariable;
	public Interpolator interpolator;
	public float minVal = 0f;
	public float maxVal = 1f;

	void Start() {
		float val = 0f;
		if (!mixer.GetFloat(targetVariable, out val)) {
			Debug.LogError("MixerVariableOnInterpolator parameter '" + targetVariable + "' on '" + name + "' doesn't exist!");
			Destroy(this);
			return;
		}
	}

	void Update() {
		float val = minVal + interpolator.Value * (maxVal - minVal);
		mixer.SetFloat(targetVariable, val);
	}
}

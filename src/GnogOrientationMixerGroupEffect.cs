/*
 * Drives a named mixer effect parameter from a head's rotation interpolator. The interpolator's
 * value is turned into a weight from 0 to 1 for the chosen side, and that weight is mapped between
 * minVal and maxVal.
 */
using UnityEngine;
using UnityEngine.Audio;

public class GnogOrientationMixerGroupEffect : MonoBehaviour {
    public GenericFacingControls watchedHead;
    public FacingDirection facing;
    public string effectName = string.Empty;
    public AudioMixer amxMixer;
    public float minVal = -80f;
    public float maxVal = 0f;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        float val = 0.0f;

        switch (facing)
        {
            case FacingDirection.Front:
                // Front weight peaks at 1 when the value is 2, and falls to 0 when the value is 0
                // or 4.
                val = 1.0f - (Mathf.Abs(2.0f - watchedHead.interpolator.Value) * 0.5f);
                break;
            case FacingDirection.Back:
                // This reduces to |value - 2| * 0.5, so the back weight is 1 at values 0 and 4 and
                // 0 at value 2.
                val = Mathf.Abs(2.0f - (4f - watchedHead.interpolator.Value)) * 0.5f;
                break;
            case FacingDirection.Both:
            // Both and any other value leave the weight at 0, which gives minVal.
            default:
                break;
        }

        // Example: a weight of 0.5 with the default range of -80 to 0 sets the parameter to -40.
        amxMixer.SetFloat(effectName, minVal + (val * (maxVal - minVal)));
    }
}

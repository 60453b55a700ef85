/*
 * Maps an interpolator's value onto the stereo pan of several AudioSources each frame, using a
 * linear range from minVal to maxVal.
 */
using UnityEngine;

public class AudioPanningOnInterpolator : MonoBehaviour {

    [SerializeField]
    AudioSource[] audioSrcs;
    [SerializeField]
    Interpolator interpolator;
    [SerializeField]
    float minVal = -1.0f;
    [SerializeField]
    float maxVal = 1.0f;
    

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // With the default range of -1 to 1, a value of 0 pans hard left, 0.5 centres and 1 pans
        // hard right.
        float val = minVal + (interpolator.Value * (maxVal - minVal));
        for (int i = 0; i < audioSrcs.Length; i++)
        {
            audioSrcs[i].panStereo = val;
        }
	}
}

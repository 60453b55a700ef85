/*
 * Sets the volume of a looping source from a widget control's interpolator. In Start it makes sure
 * a source and clip are present and can start playback, and Update maps the value into the range
 * minVol to maxVol.
 */
using UnityEngine;

public class AudioWithControlInterpolator : MonoBehaviour {
    public WidgetControlBase control;
    public AudioSource srcAudio;
    public AudioClip clip;
    public float minVol = 0.0f;
    public float maxVol = 1.0f;
    [SerializeField]
    bool playAutomatically = true;

	// Use this for initialization
	void Start () {
        if (null == srcAudio)
        {
            // A new source is added when none is assigned, and it takes the clip field below.
            srcAudio = gameObject.AddComponent<AudioSource>();
        }
        srcAudio.volume = 0.0f;
        srcAudio.loop = true;
        // A clip already on the source takes precedence over the clip field.
        if (null == srcAudio.clip)
        {
            srcAudio.clip = clip;
        }

        if (playAutomatically)
        {
            srcAudio.Play();
        }
	}
	
	// Update is called once per frame
	void Update () {
        // Example: a value of 0.5 with minVol 0.2 and maxVol 1 gives a volume of 0.6.
        srcAudio.volume = minVol + (control.interpolator.Value * (maxVol - minVol));
	}
}

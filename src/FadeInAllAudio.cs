/*
 * Fades up every AudioSource on this object together, then removes itself. Awake silences and
 * stops them all, and Start plays them all at once and glides toward targetVolume. Update writes
 * the shared value to each source until it is within 0.01 of the target.
 */
using UnityEngine;

public class FadeInAllAudio : MonoBehaviour {
    // This is for fading in/out a collection of looping audio sources... 

    [SerializeField]
    Interpolator interpolator;

    AudioSource[] sources;

    [SerializeField]
    float targetVolume = 1.0f;
    [SerializeField]
    float fadeLerp = 0.1f;

	// Use this for initialization
    void Awake()
    {
        // Sets the interpolator's target to 0 before the fade begins.
        interpolator.GoTo(new SmoothingData(0f, 1f, 0f), Smoothing.LowPass);
        sources = gameObject.GetComponents<AudioSource>();
        foreach (var source in sources)
        {
            source.volume = 0f;
            // Turning off playOnAwake and stopping makes every source begin together in Start.
            source.playOnAwake = false;
            source.Stop();
        }
    }

    void Start () {
        foreach (var source in sources)
        {
            source.Play();
        }
        interpolator.GoTo(new SmoothingData(targetVolume, fadeLerp, 0f), Smoothing.LowPass);
	}
	
	// Update is called once per frame
	void Update () {
        foreach (var source in sources)
        {
            source.volume = interpolator.Value;
        }
        // With targetVolume 1, the last value written might be 0.995; that value stays once the
        // components are gone.
        if (0.01f > Mathf.Abs(interpolator.Value - targetVolume))
        {
            Destroy(interpolator);
            Destroy(this);
            return;
        }
	}
}

/*
 * Fades this object's AudioSource in from silence to the volume it had at load, then removes
 * itself and its interpolator. The fade target is read in Awake, and playback starts in Start.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class FadeInAudio : MonoBehaviour
{
    AudioSource srcAudio;
    float targetVolume;
    public float fadeLerp = 0.1f;

    public Interpolator interpolator;

    void Awake()
    {
        if (null == interpolator)
        {
            interpolator = gameObject.AddComponent<Interpolator>();
            interpolator.description = "Fade in audio";
        }

        srcAudio = gameObject.GetComponent<AudioSource>();
        // The volume set in the inspector becomes the fade target.
        targetVolume = srcAudio.volume;
        srcAudio.volume = 0f;
        // Sets the interpolator's target to 0 before the fade begins.
        interpolator.GoTo(new SmoothingData(0f, 1f, 0f), Smoothing.LowPass);
        srcAudio.Stop();
    }

    void Start () {
        srcAudio.Play();
        interpolator.GoTo(new SmoothingData(targetVolume, fadeLerp, 0f), Smoothing.LowPass);
	}
	
	// Update is called once per frame
	void Update () {
        srcAudio.volume = interpolator.Value;
        // Within 0.01 of the target the fade stops, and the volume stays at that nearly finished
        // value.
        if (0.01f > Mathf.Abs(interpolator.Value - targetVolume))
        {
            Destroy(interpolator);
            Destroy(this);
            return;
        }
	}
}

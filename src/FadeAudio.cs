/*
 * Fades a source's volume up or down when it receives fade messages. Each message jumps both the
 * source and the interpolator to a start value, then glides toward the target. Update writes the
 * volume only while a glide is running.
 */
using UnityEngine;

public class FadeAudio : MonoBehaviour
{
    public AudioSource srcAudio;
    /// <summary>
    /// -1 tells Awake to use the source's volume at start.
    /// </summary>
    public float maxVol = -1f;
    /// <summary>
    /// -1 tells Awake to use 0.
    /// </summary>
    public float minVol = -1f;
    public Interpolator interpolator;
    public float fadeInLerp = 0.05f;
    public float fadeOutLerp = 0.05f;

    /// <summary>
    /// The fade-out jumps to maxVol first, so it always starts from full volume, and ends at minVol.
    /// </summary>
    void MsgFadeAudioOut()
    {
        srcAudio.volume = maxVol;
        interpolator.Value = maxVol;
        interpolator.GoTo(new SmoothingData(minVol, fadeOutLerp, 0.0f), Smoothing.LowPass);
    }

    void MsgFadeAudioIn()
    {
        // A fade-in always starts from silence, whatever the current volume is.
        srcAudio.volume = 0.0f;
        interpolator.Value = 0.0f;
        interpolator.GoTo(new SmoothingData(maxVol, fadeInLerp, 0.0f), Smoothing.LowPass);
        if (!srcAudio.isPlaying)
        {
            srcAudio.Play();
        }
    }

    public void FadeIn()
    {
    }

    public void FadeOut()
    {
    }

    void Awake()
    {
        if (null == srcAudio)
        {
            srcAudio = GetComponent<AudioSource>();
            if (null == srcAudio)
            {
                // The assigned interpolator is removed along with this component when no source is
                // found.
                Object.Destroy(interpolator);
                Object.Destroy(this);
                return;
            }
        }
        if (-1.0f == maxVol)
        {
            maxVol = srcAudio.volume;
        }
        if (-1.0f == minVol)
        {
            minVol = 0.0f;
        }
    }

    void Update()
    {
        // Once a glide has finished, the volume is left alone, so other code can set it without
        // being overwritten.
        if (interpolator.Interpolating)
        {
            srcAudio.volume = interpolator.Value;
        }
    }
}

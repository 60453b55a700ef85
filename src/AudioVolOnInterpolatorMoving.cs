/*
 * Fades a sound in while a watched interpolator is moving and fades it out once it stops. Each
 * fixed step compares the watched value with its value from the step before. Crossing frameThresh
 * sets an on/off state, and that state sets a private interpolator's glide toward 1 or 0, which
 * scales the volume.
 */
using UnityEngine;

public class AudioVolOnInterpolatorMoving : MonoBehaviour
{
    public AudioSource srcAudio;
    /// <summary>
    /// If left empty, Awake takes the interpolator of optionalWidget, and without either the
    /// component removes itself.
    /// </summary>
    public Interpolator watchedInterpolator; // this is used, or the widget
    public WidgetControlBase optionalWidget; // The audio can launch on a widget move

    /// <summary>
    /// Private interpolator that holds the volume envelope from 0 to 1, before volMult is applied.
    /// </summary>
    Interpolator interpolator;
    /// <summary>
    /// True while movement is detected, so GoTo is only called when the state flips.
    /// </summary>
    bool on = false;
    /// <summary>
    /// Watched value from the previous fixed step.
    /// </summary>
    float prevFrame;

    public float volMult = 1.0f;
    public float frameThresh = 0.01f;

    // Use this for initialization
    void Awake()
    {
        interpolator = gameObject.AddComponent<Interpolator>();
        interpolator.description = "Audio on movement";
        if (null == watchedInterpolator)
        {
            if (optionalWidget)
            {
                watchedInterpolator = optionalWidget.interpolator;
            }
            else
            {
                Object.Destroy(this);
            }
        }
    }

    void Start()
    {
        if (null == srcAudio)
        {
            srcAudio = GetComponent<AudioSource>();

            if (null == srcAudio)
            {
                Object.Destroy(this);
            }
        }

        prevFrame = watchedInterpolator.Value;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // With frameThresh 0.01, a change from 0.300 to 0.305 counts as still and a change from
        // 0.300 to 0.320 counts as moving.
        if (frameThresh < Mathf.Abs(watchedInterpolator.Value - prevFrame))
        {
            if (!on)
            {
                on = true;
                // Play is only called when the source is silent, so a source that is still playing
                // is not restarted when movement resumes.
                if (!srcAudio.isPlaying)
                {
                    srcAudio.Play();
                }
                interpolator.GoTo(new SmoothingData(1.0f, 0.1f, 0.0f), Smoothing.LowPass);
            }
            else
            {
                // still on, don't change
            }
        }
        else
        {
            if (on)
            {
                on = false;
                // The source is never stopped here; stopping only fades the envelope toward 0.
                interpolator.GoTo(new SmoothingData(0.0f, 0.1f, 0.0f), Smoothing.LowPass);
            }
            else
            {
                // still off, no change
            }
        }

        srcAudio.volume = volMult * interpolator.Value;

        // The previous value is stored after the comparison, so each step measures movement over
        // one fixed step.
        prevFrame = watchedInterpolator.Value;
    }
}

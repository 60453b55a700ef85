/*
 * Fades a looping ambience in or out, following which side of a head is shown and whether a
 * carousel is turning. Event messages from level start, head flips and carousel rotation call
 * Arrive or Leave. Those set the target of a volume interpolator that Update copies to the source.
 * playOnFront picks whether the ambience belongs to the front or the back.
 */
using UnityEngine;
using UnityEngine.Audio;

public class GnogAudioAmbience : MonoBehaviour {
    public GenericFacingControls watchedHead;
    public Interpolator volInterpolator;
    public AudioSource srcAudio;
    public AudioMixerGroup amxGroup;
    public float volLerp = 0.05f;
    public float maxVol = 1.0f;
    public AudioClip clip;
    public bool playOnFront = true;

    void MsgGnogLevelStarts()
    {
        if (watchedHead.IsInFocus && playOnFront)
        {
            Arrive();
        }
    }

    /// <summary>
    /// Only flips of the watched head count; a flip away from the side this ambience belongs to
    /// fades it out, and a flip toward that side fades it in.
    /// </summary>
    void MsgGnogStartFlip(FlipFacingInfo info)
    {
        if (info.sender == watchedHead)
        {
            if (info.wasOnFront)
            {
                if (playOnFront)
                {
                    Leave();
                }
                else
                {
                    Arrive();
                }
            }
            else
            {
                if (playOnFront)
                {
                    Arrive();
                }
                else
                {
                    Leave();
                }
            }
        }
    }

    /// <summary>
    /// Any carousel rotation fades the ambience out.
    /// </summary>
    void MsgCarouselStartsRotating()
    {
        Leave();
    }

    void MsgCarouselStopsRotating(CarouselCycleInfo info)
    {
        // Only front-side ambience comes back after rotation stops; ambience for the back side
        // stays silent until the next flip toward the back.
        if (watchedHead.IsInFocus && playOnFront)
        {
            Arrive();
        }
    }

    void Arrive()
    {
        volInterpolator.GoTo(new SmoothingData(maxVol, volLerp, 0), Smoothing.LowPass);
    }

    void Leave()
    {
        volInterpolator.GoTo(new SmoothingData(0, volLerp, 0), Smoothing.LowPass);
    }

    void Start()
    {
        if (null == watchedHead)
        {
            watchedHead = Gnog.Utility.GetComponentOnSelf<GenericFacingControls>(this, true);
        }
        if (null == volInterpolator)
        {
            volInterpolator = gameObject.AddComponent<Interpolator>();
            volInterpolator.Value = 0.0f;
            volInterpolator.description = "Volume";
        }
        if (null == srcAudio)
        {
            // A created source starts its loop muted; an assigned source is not started here.
            srcAudio = gameObject.AddComponent<AudioSource>();
            srcAudio.clip = clip;
            srcAudio.loop = true;
            srcAudio.volume = 0.0f;
            srcAudio.Play();
        }

        if (null != amxGroup)
        {
            srcAudio.outputAudioMixerGroup = amxGroup;
        }

        // The starting volume target depends on focus, so a head already shown has its ambience
        // fade in.
        if (watchedHead.IsInFocus && playOnFront)
        {
            Arrive();
        }

        // Registers this object to receive the four event messages handled above.
        Gnog.Utility.AddSendMessageComponent(gameObject, Events.EvtGnogLevelStarts);
        Gnog.Utility.AddSendMessageComponent(gameObject, Events.EvtGnogStartFlip);
        Gnog.Utility.AddSendMessageComponent(gameObject, Events.EvtCarouselStartsRotating);
        Gnog.Utility.AddSendMessageComponent(gameObject, Events.EvtCarouselStopsRotating);
    }

    void Update()
    {
        srcAudio.volume = volInterpolator.Value;
    }
}

/*
 * Plays a random clip from cycleSounds when a carousel starts rotating. It does this through a
 * sound-bucket component that it creates and fills in Awake.
 */
using UnityEngine;

public class CarouselCycleAudio : MonoBehaviour
{
    public AudioClip[] cycleSounds;
    PlayOneSoundRandomBucket soundBucket;
    public float volume = 1f;

    void MsgCarouselStartsRotating(bool leftButton)
    {
        // The button side is ignored; both directions play from the same bucket.
        soundBucket.MsgPlayOneSound("cycle");
    }

    void Awake()
    {
        Gnog.Utility.AddSendMessageComponent(gameObject, Events.EvtCarouselStartsRotating);
        soundBucket = gameObject.AddComponent<PlayOneSoundRandomBucket>();
        soundBucket.audioTag = "cycle";
        // The clips are copied into the list in Awake, so the array has to be filled before then.
        soundBucket.sounds = new System.Collections.Generic.List<AudioClip>(cycleSounds);
        soundBucket.volume = volume;
    }
}

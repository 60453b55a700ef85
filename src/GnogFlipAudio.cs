/*
 * Plays random flip sounds when the watched head starts a flip. It uses up to three sound buckets,
 * for general, left and right clips. Awake builds the buckets, and Start registers for the flip
 * event. The buckets can share one assigned AudioSource.
 */
using UnityEngine;

public class GnogFlipAudio : MonoBehaviour {
    public GenericFacingControls watchedHead;
    public AudioSource srcAudio;
    public AudioClip[] ltFlipSounds;
    public AudioClip[] rtFlipSounds;
    public AudioClip[] flipSounds;
    PlayOneSoundRandomBucket ltSoundBucket;
    PlayOneSoundRandomBucket rtSoundBucket;
    PlayOneSoundRandomBucket soundBucket;
    public float volume = 1.0f;

    void MsgGnogStartFlip(FlipFacingInfo info)
    {
        if (info.sender == watchedHead)
        {
            // Each bucket plays only if it has clips, so one flip can play up to three sounds at
            // once.
            if (0 < flipSounds.Length)
            {
                soundBucket.MsgPlayOneSound("flip");
            }
            if (0 < ltFlipSounds.Length)
            {
                ltSoundBucket.MsgPlayOneSound("ltFlip");
            }
            if (0 < rtFlipSounds.Length)
            {
                rtSoundBucket.MsgPlayOneSound("rtFlip");
            }
        }
    }

    void Awake()
    {
        if (null == watchedHead)
        {
            watchedHead = gameObject.GetComponent<GenericFacingControls>();
            if (null == watchedHead)
            {
                Debug.LogError("GnogFlipAudio on " + gameObject.name + " missing a GenericFacingControls!");
                // Without a facing controller there is nothing to listen to, so the component
                // removes itself.
                Destroy(this);
                return;
            }
        }
        ltSoundBucket = gameObject.AddComponent<PlayOneSoundRandomBucket>();
        // Each bucket's tag matches the string passed to MsgPlayOneSound in the flip handler.
        ltSoundBucket.audioTag = "ltFlip";
        ltSoundBucket.sounds = new System.Collections.Generic.List<AudioClip>(ltFlipSounds);
        ltSoundBucket.volume = volume;
        rtSoundBucket = gameObject.AddComponent<PlayOneSoundRandomBucket>();
        rtSoundBucket.audioTag = "rtFlip";
        rtSoundBucket.sounds = new System.Collections.Generic.List<AudioClip>(rtFlipSounds);
        rtSoundBucket.volume = volume;
        soundBucket = gameObject.AddComponent<PlayOneSoundRandomBucket>();
        soundBucket.audioTag = "flip";
        soundBucket.sounds = new System.Collections.Generic.List<AudioClip>(flipSounds);
        soundBucket.volume = volume;

        if (srcAudio)
        {
            // When a source is assigned, all three buckets play through it.
            ltSoundBucket.srcAudio = rtSoundBucket.srcAudio = soundBucket.srcAudio = srcAudio;
        }
    }

    void Start()
    {
        Gnog.Utility.AddSendMessageComponent(gameObject, Events.EvtGnogStartFlip);
    }
}

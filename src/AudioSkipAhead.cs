/*
 * Moves the playback position of this object's AudioSource to skipTime in Start, but only if a
 * source is found.
 */
using UnityEngine;

public class AudioSkipAhead : MonoBehaviour
{
    [SerializeField]
    AudioSource srcAudio;
    [SerializeField]
    float skipTime;

    // Use this for initialization
    void Start()
    {
        srcAudio = Gnog.Utility.GetComponentOnSelf<AudioSource>(this, true);

        if (srcAudio)
        {
            srcAudio.time = skipTime;
        }
    }
}

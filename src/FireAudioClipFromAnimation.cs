/*
 * Plays a given clip once on this object's AudioSource, adding a source first if there is none.
 */
using UnityEngine;

public class FireAudioClipFromAnimation : MonoBehaviour {

    public void PlayAudioClip(AudioClip clip)
    {
        AudioSource source = GetComponent<AudioSource>();
        if (null == source)
        {
            source = gameObject.AddComponent<AudioSource>();
        }
        source.PlayOneShot(clip);
    }
}

/*
 * Fades a source from its current volume to silence, then removes the whole object or only this
 * component and its interpolator.
 */
using UnityEngine;

public class FadeOutAudio : MonoBehaviour
{
    public AudioSource srcAudio;
    public Interpolator interpolator;
    public float fadeLerp = 0.01f;
    public bool destroyObjectWhenFaded = true;

    // Use this for initialization
    void Start()
    {
        if (null == srcAudio)
        {
            srcAudio = gameObject.GetComponent<AudioSource>();
        }
        if (null == interpolator)
        {
            interpolator = gameObject.AddComponent<Interpolator>();
        }
        // The glide starts from the source's current volume, so nothing jumps.
        interpolator.Value = srcAudio.volume;
        interpolator.GoTo(new SmoothingData(0.0f, fadeLerp, 0.0f), Smoothing.LowPass);
    }

    // Update is called once per frame
    void Update()
    {
        // Below 0.001 the sound counts as silent.
        if (0.001f > interpolator.Value)
        {
            if (destroyObjectWhenFaded)
            {
                // This branch does not return, so the volume is still written this frame before
                // the object goes.
                Destroy(gameObject);
            }
            else
            {
                Destroy(interpolator);
                Destroy(this);
                return;
            }
        }
        srcAudio.volume = interpolator.Value;
    }
}

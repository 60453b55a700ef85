/*
 * Drives a source's volume from an interpolator, mapped linearly between minVol and maxVol. If no
 * interpolator is given, one is added to this object.
 */
using UnityEngine;

public class AudioWithInterpolator : MonoBehaviour
{
    public AudioSource srcAudio;
    public Interpolator interpolator;
    public float minVol = 0.0f;
    public float maxVol = 1.0f;

    // Use this for initialization
    void Awake()
    {
        if (null == srcAudio)
        {
            srcAudio = Gnog.Utility.GetComponentOnSelf<AudioSource>(this, true);
        }
        if (null == interpolator)
        {
            interpolator = gameObject.AddComponent<Interpolator>();
            interpolator.description = "Audio with interpolator";
        }
        
        // Setting the volume in Awake means the first rendered frame already has the mapped
        // volume, before Update runs.
        srcAudio.volume = minVol + (interpolator.Value * (maxVol - minVol));
    }

    // Update is called once per frame
    void Update()
    {
        srcAudio.volume = minVol + (interpolator.Value * (maxVol - minVol));
    }
}

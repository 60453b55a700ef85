using UnityEngine;
using UnityEngine.Audio;
using Gnog;

/// <summary>
/// Fades a mixer volume between silent and full depending on whether the watched head has focus.
/// </summary>
public class CarouselHeadVolumeControl : MonoBehaviour 
{
    public GenericFacingControls watchedHead;
    public AudioMixer amxMixer;
    // the name of the mixer group
    public string volumeName = string.Empty;
    
    // lerp rates when turning onto and away from the head
    public float onLerp = 0.1f;
    public float offLerp = 0.05f;
    
    private Interpolator interpolator;
    private bool wasOnHead;
    
    void Start() 
    {
        if (null == watchedHead) 
        {
            Debug.LogError("Component needs watched head!");
            Destroy(this);
            return;
        }

        if (null == amxMixer)
        {
            Debug.LogError("Component needs audio mixer!");
            Destroy(this);
            return;
        }
        
        wasOnHead = watchedHead.IsInFocus;
        
        // Starting the interpolator at the current focus state avoids a fade on the first frame.
        interpolator = gameObject.AddComponent<Interpolator>();
        interpolator.description = watchedHead.name + " volume control";
        interpolator.Value = wasOnHead ? 1 : 0;
    }
    
    // Update is called once per frame
    void Update() 
    {
        bool onHead = watchedHead.IsInFocus;
        
        // did we turn our head?
        if (wasOnHead == onHead) 
        {
            // no
        }
        else 
        {
            // yes
            // are we on their heads?
            if (!onHead) 
            {
                // no; tune out
                interpolator.GoTo(new SmoothingData(0f, offLerp), Smoothing.LowPass);
            }
            else 
            {
                interpolator.GoTo(new SmoothingData(1f, onLerp), Smoothing.LowPass);
            }
        }
        
        wasOnHead = onHead;
        
        // Maps 0..1 onto -80..0 dB; for example, 0.5 gives -40 dB.
        amxMixer.SetFloat(volumeName, -80 + interpolator.Value * 80);
	}
}

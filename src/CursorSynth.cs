/*
 * Plays the level's cursor synth clip as a looping sound whose volume follows left-stick
 * deflection. Grab and controls messages set two flags, and Update sets a new volume target only
 * while no widget is grabbed and controls are enabled.
 */
using UnityEngine;
using InControl;
using Gnog;

public class CursorSynth : MonoBehaviour 
{
    public AudioSource srcAudio;
    
    // the movement threshold above which to start increasing volume
    public float movementThreshold = 0.1f;
	public float minvol;
	public float maxvol = 1.0f;


    // lerprate for the audio
    public float audioLerp = 0.1f;
    
    public Interpolator interpolator;


    private bool grabbed;
    private bool cursorEnabled = true;
    
    void MsgControlsDisabled(bool recentre) 
    {
        cursorEnabled = false;
    }
    
    void MsgControlsEnabled() 
    {
        cursorEnabled = true;
    }
    
    void MsgGrabbedWidget(GameObject obj) 
    {
        grabbed = true;
    }
    
    void MsgReleasedWidget() 
    {
        grabbed = false;
    }
    
    void Awake() 
    {
        srcAudio.loop = true;

        srcAudio.volume = 0.0f;
    }
     
    void Start() 
    {
        // Without the level's synth clip there is nothing to play, so the component removes
        // itself.
        bool haveAllComponents = false;
        var levelMaster = FindObjectOfType<LevelMaster>();
        if (levelMaster && levelMaster.cursorSynthClip)
        {
            srcAudio.clip = levelMaster.cursorSynthClip;
            srcAudio.Play();
            haveAllComponents = true;
        }

        if (!haveAllComponents) 
        {
            Destroy(this);
        }
    }
    
    void Update() 
    {
        if (!grabbed && cursorEnabled) 
        {
			var x = (float) InputManager.ActiveDevice.LeftStickX;
            var y = (float) InputManager.ActiveDevice.LeftStickY;
            
            // Uses the larger axis rather than their sum, so a diagonal push is no louder than a
            // full push on one axis.
            var largest = Mathf.Max(Mathf.Abs(x), Mathf.Abs(y));
            
            // Deflection under the threshold counts as none: with minvol 0 and maxvol 1, a
            // deflection of 0.6 targets 0.6, while 0.05 targets 0.
            if (movementThreshold > largest)
            {
                largest = 0.0f;
            }
            interpolator.GoTo(new SmoothingData(minvol + largest * (maxvol - minvol), audioLerp), Smoothing.LowPass);
        }
        // This runs every frame, even when grabbed or disabled, so the volume keeps easing toward
        // the last target set.
        srcAudio.volume = interpolator.Value;
    }
}

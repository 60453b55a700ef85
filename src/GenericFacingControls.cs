using UnityEngine;
using Gnog;

/// <summary>
/// Communication struct for informing listeners that something has done a flip
/// </summary>
public class FlipFacingInfo 
{
    /// <summary>
    /// The GenericFacingControl component that is doing the flip
    /// </summary>
    public GenericFacingControls sender;
    
    /// <summary>
    /// If true, the side we were on before the flip is the side the listener is attached to. If false, the opposite is true.
    /// </summary>
    public bool wasOnFront;
    
    public FlipFacingInfo(GenericFacingControls flipSender, bool wasFacingCamera) 
    {
        sender = flipSender;
        wasOnFront = wasFacingCamera;
    }
}

/// <summary>
/// Given a parent object with an Interpolator component that plays sequence of discrete integer values, control the rotation of an object along the Y axis such that it always lands on one of those integer values.
/// Useful for moving an object between multiple looking/facing states.
/// 
/// Necessary setup:
/// An object has child object that will be rotated
/// This behaviour has an interpolator
/// 
/// Ideal setup:
/// Where the hierarchy indicates, empty GameObjects with default transforms
/// Object
///     - facing controls (this) / interpolatorex
///     - object transform
///         - rotator / should have your rotating behaviour attached here, or at least permit this behaviour to rotate it
/// </summary>
public class GenericFacingControls : MonoBehaviour
{    
    private Transform xfm;

    /// <summary>
    /// The main component driving this object
    /// </summary>
    public Interpolator interpolator;

    [SerializeField]
    private float flipLerp = 0.2f;
    [SerializeField]
    private float arrivalThreshold = 0.1f;
    
    /// <summary>
    /// Send an event when flipping starts
    /// </summary>
    public bool emitFlipStart = true;
    
    /// <summary>
    /// Check for arrival
    /// </summary>
    [SerializeField]
    private bool checkArrival = true;

    /// <summary>
    /// Send an event when flipping stops
    /// </summary>
    [SerializeField]
    private bool emitFlipStop = true;
    
    /// <summary>
    /// Whether to scroll
    /// </summary>
    [SerializeField]
    private bool doStartFlip = true;

    /// <summary>
    /// If true, code is to handle mouse input as if always pointing at this object; otherwise
    /// treat it with only half-respect to allow a 'separate' object to be always pointing at the
    /// mouse
    /// </summary>
    private bool isInFocus = true;

    /// <summary>
    /// Set/get whether controls are disabled
    /// </summary>
    private bool _flipDisabled;

    /// <summary>
    /// Whether flipping process is in motion
    /// </summary>
    public bool Flipping { get; private set; }
    /// <summary>
    /// Whether arrived to directly face camera
    /// </summary>
    public bool FacingCamera { get; private set; }
    /// <summary>
    /// Whether arrived to directly face away from camera
    /// </summary>
    public bool FacingBackground { get; private set; }

    /// <summary>
    /// How much of the flip has been done
    /// </summary>
    public float FlipAlong 
    {
        get 
        {
            // If start and stop are equal this divides by zero and gives NaN.
            return Mathf.Abs(interpolator.Value - flipStartVal) / Mathf.Abs(flipStopVal - flipStartVal);
        }
    }

    /// <summary>
    /// Get access to serialized-field versions
    /// </summary>
    public bool IsInFocus { get { return isInFocus; } set { isInFocus = value; } }
    public bool Disabled { get { return _flipDisabled; } set { _flipDisabled = value; } }

    /// <summary>
    /// Value to target on a flip
    /// </summary>
    private float targetValue;

    private float flipStartVal;
    private float flipStopVal;
    
    void MsgControlsDisabled(bool recentre) 
    {
    }
    
    void MsgControlsEnabled() 
    {
    }
    
    void MsgGrabbedWidget(GameObject obj) 
    {
        grabbing = true;
    }
    
    void MsgReleasedWidget() 
    {
        grabbing = false;
    }
    
    /// <summary>
    /// Work out if there is another stance in the clockwise/counter-clockwise direction; if so then set to follow to there, otherwise, set a flag indicating to flip when you stop
    /// </summary>
    /// <param name="leftButton">If pressed the left/up key, scan in the clockwise direction; otherwise scan in the counter-clockwise direction</param>
    public void Flip(bool leftButton = true, bool forceFlip = false) 
    {
        // A forced flip ignores disabled, grab and focus checks.
        if (forceFlip)
        {
        }
        else if (Disabled || grabbing || !IsInFocus)
        {
            return;
        }

        float fromVal = interpolator.Value;
        // 0 is also the left target when the object is between stances and above 2 is not met.
        targetValue = 0.0f;

        if (FacingBackground)
        {
            // From the back, the value jumps to the equivalent position 0 or 4 and turns two steps
            // toward 2 or 6; Update then folds any value past 4 back toward 2.
            if (leftButton)
            {
                interpolator.Value = 4f;
                targetValue = 6.0f;
            }
            else
            {
                interpolator.Value = 0f;
                targetValue = 2.0f;
            }
        }
        else if (FacingCamera)
        {
            if (leftButton)
            {
                targetValue = 0.0f;
            }
            else
            {
                targetValue = 4.0f;
            }
        }
        else
        {
            if (leftButton)
            {
                if (2f < fromVal)
                {
                    targetValue = 2.0f;
                }
            }
            else
            {
                if (2f < fromVal)
                {
                    targetValue = 4.0f;
                }
                else
                {
                    targetValue = 2.0f;
                }
            }
        }
        

        
        // off when leaving the face, so we never think we've arrived; on when heading for it (2,
        // or 6, which folds back to 2)
        flippingToFace = FacingBackground || 2f == targetValue;
        flipStartVal = interpolator.Value;
        flipStopVal = targetValue;

		var wasFacingCamera = FacingCamera;

        Flipping = true;
		hasEmittedFlipStop = false;
        // Both stances are cleared, so a second Flip mid-motion goes through the in-between
        // branch.
        FacingBackground = FacingCamera = false;
        
        interpolator.GoTo(new SmoothingData(targetValue, flipLerp), Smoothing.LowPass);

        // send a message to say we're beginning a flip
        if (emitFlipStart && IsInFocus) 
        {
			EventManager.Push(Events.EvtGnogStartFlip.ToString(), new object[] { new FlipFacingInfo(this, wasFacingCamera) });
        }
    }
    
    private bool flippingToFace;
    private bool grabbing;
    private bool hasEmittedFlipStop;
    
    
    /// <summary>
    /// Test for the end of flipping
    /// </summary>
    private void CheckArrival() 
    {
        if (flippingToFace) 
        {
            // Value 2 is the face-on stance; within the threshold it counts as arrived.
            if (arrivalThreshold > Mathf.Abs(2 - interpolator.Value)) 
            {
                Arrive(true);
                if (emitFlipStop && !hasEmittedFlipStop) 
                {
					hasEmittedFlipStop = true;
					EventManager.Push (Events.EvtGnogStopFlip.ToString (), null);
					EventManager.Push (Events.EvtGnogArrivesFace.ToString (), new object[] { gameObject.GetComponent<GenericFacingControls> () });
                }
            }
        }
        else 
        {
			// Values 0 and 4 are both back-facing; the comparison with 2 checks which side the
			// value is on.
			if ((arrivalThreshold > Mathf.Abs (0 - interpolator.Value) && 2 > interpolator.Value) || (arrivalThreshold > Mathf.Abs (4 - interpolator.Value) && 2 < interpolator.Value)) 
			{
                Arrive(false);
                if (emitFlipStop && !hasEmittedFlipStop) 
                {
					hasEmittedFlipStop = true;
					EventManager.Push (Events.EvtGnogStopFlip.ToString (), null);
					EventManager.Push (Events.EvtGnogArrivesBack.ToString (), new object[] { gameObject.GetComponent<GenericFacingControls> () });
                }
            }
        }
    }
    
    /// <summary>
    /// Deem that the flipping object has arrived at a stance
    /// </summary>
    /// <param name="arriveFront"></param>
    private void Arrive(bool arriveFront) 
    {
        Flipping = false;
        
        FacingCamera = arriveFront;
        FacingBackground = !arriveFront;
    }
    
    #region Mono
    
    void Awake() 
    {
        if (null == xfm) 
        {
            xfm = transform;
        }
        if (null == interpolator) 
        {
            interpolator = gameObject.AddComponent<Interpolator>();
            interpolator.description = gameObject.name + " facing interpolator";
        }
        
        FacingCamera = true;
        Flipping = false;
        
        if (doStartFlip) 
        {
            // Starting at 2 shows the face-on stance with no motion.
            interpolator.Value = 2;
            interpolator.GoTo(new SmoothingData(2f, 1f), Smoothing.LowPass);
        } 
        else 
        {
            
        }
        
        Gnog.Utility.AddSendMessageComponent(gameObject, Events.EvtControlsEnabled);
        Gnog.Utility.AddSendMessageComponent(gameObject, Events.EvtControlsDisabled);
        
    }

    
    // Update is called once per frame
    void Update() 
    {   
        // Reflects overshoot past 4 back into range; for example, 5 becomes 3 and then heads on to
        // 2.
        if (4 < interpolator.Value) 
        {
            interpolator.Value = 4 - (interpolator.Value - 4);
            interpolator.GoTo(new SmoothingData(2, flipLerp), Smoothing.LowPass);
        }
        
        if (interpolator.Interpolating)
        {
            // Each unit is 90 degrees, offset by two units, so value 2 is 360 degrees, facing the
            // same as 0 degrees.
            xfm.localRotation = Quaternion.AngleAxis((interpolator.Value + 2) * 90, Vector3.down);
        }
        
        if (checkArrival && Flipping)
        {
            CheckArrival();
        }
    }
    
    #endregion
}

using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using System.Collections.Generic;
using Gnog;

/// <summary>
/// Info on an animation that drives the cycling of the carousel
/// </summary>
public class CarouselCycleInfo
{
    /// <summary>
    /// The thing we're cycling away from
    /// </summary>
    public GenericFacingControls fromHead;

    /// <summary>
    /// The thing we're cycling towards
    /// </summary>
    public GenericFacingControls toHead;    
}


/// <summary>
/// Drives the carousel between heads, either from a left/right button press or from a chosen
/// special animation, and hands focus to the destination head once the clip's length has elapsed.
/// </summary>
public class CarouselControlsAdvanced : MonoBehaviour 
{
    /// <summary>
    /// If true, check for inputs and do something it carouselling triggers
    /// </summary>
    private bool checkForInput;

	public bool doIntroAnim = true;
    public bool introCursorAfterIntro = true;
    public GenericFacingControls[] heads;

	public GenericFacingControls firstHead;
	public Animation animComp;
    public AnimationClip introAnimation;
    public AnimationClip introAnimationAr;
    public CarouselAnimation[] animations;


    /// <summary>
    /// Only ever has index 0 added here; nothing shown reads it.
    /// </summary>
    private List<int> visitedHeads = new List<int>();
    /// <summary>
    /// The controls that this component is controlling
    /// </summary>
    private GenericFacingControls currentHead;
    private GenericFacingControls departureHead;
    private GenericFacingControls destinationHead;
    
    
    /// <summary>
    /// The cursor, or nothing if it doesn't exist
    /// </summary>
    private CursorControls cursor;

    /// <summary>
    /// Conceptually synonymous with the edit lock
    /// </summary>
    private bool controlsDisabled;
    private bool rotating;
    private AnimationState currentAnimState;
    /// <summary>
    /// When false, a special animation runs without disabling controls, and Stop skips re-enabling
    /// them and waking the cursor.
    /// </summary>
    private bool cyclingAffectsControls = true;
    
    /// <summary>
    /// Update compares Time.time minus this start time against the clip length to decide when the
    /// cycle ends.
    /// </summary>
    private float startTime;
    private float animDuration;

    /// <summary>
    /// Get the current head
    /// </summary>
    public GenericFacingControls CurrentHead 
    {
        get { return currentHead; }
        private set { currentHead = value; }
    }

    public GenericFacingControls DepartureHead { get { return departureHead; } }
    public GenericFacingControls DestinationHead { get { return destinationHead; } }

    /// <summary>
    /// Get the number of heads
    /// </summary>
    public int NumHeads { get { return heads.Length; } private set { } }

    /// <summary>
    /// Whether we are rotating
    /// </summary>
    public bool Rotating { get { return rotating; } private set { rotating = value; } }

    public bool CheckForInput { get { return checkForInput; } set { checkForInput = value; } }
      
    
    /// <summary>
    /// The recentre argument is accepted only so the message signature matches the sender's.
    /// </summary>
    void MsgControlsDisabled(bool recentre) 
    {
        controlsDisabled = true;
    }
    
    void MsgControlsEnabled() 
    {
        controlsDisabled = false;
    }

    void MsgLevelReachedEndState() 
    {
        if (null != introAnimation)
        {
            animComp.Stop(introAnimation.name);
        }
        if (null != introAnimationAr)
        {
            animComp.Stop(introAnimationAr.name);
        }
        // Every carousel clip is stopped, so a rotation still in progress freezes where it is.
        foreach (CarouselAnimation info in animations)
        {
            animComp.Stop(info.clip.name);
        }
    }
    
    
    
    #region Private methods
        
    /// <summary>
    /// Try to find an animation that handles the cycling we've been asked to do
    /// </summary>
    /// <returns></returns>
    private CarouselAnimation FindCarouselAnimation(bool leftButton) 
    {
        // Picks the first animation whose cause matches the button and whose start is the current
        // head; order in the array decides ties.
        CarouselAnimation.CauseType ct = leftButton ? CarouselAnimation.CauseType.Left : CarouselAnimation.CauseType.Right;
        foreach (CarouselAnimation info in animations)
        {
            if (info.cause == ct && info.fromHead == currentHead)
            {
                return info;
            }
        }
        
        return null;
    }
    
    /// <summary>
    /// Can't do anything; do something to indicate this
    /// </summary>
    private void CannotCycle() 
    {
    }
    
    #endregion

    /// <summary>
    /// Rotate the carousel as if one of its button-pusher things was pressed
    /// </summary>
    /// <param name="leftButton">Do action associated with one button or the other</param>
    public void Cycle(bool leftButton) 
    {
        // With zero or one head there is nothing to rotate to, so no events fire and rotating
        // stays false.
        if (1 >= heads.Length) 
        {
            // no real point in going any further
            return;
        }

        cyclingAffectsControls = true;
        
        if (null != cursor) 
        {
            EventManager.Push(Events.EvtReleasedWidget.ToString(), null);
        }
        
        // make the cursor go to rest
        FindObjectOfType<CursorFading>().RestFast();
        
        // find the appropriate animation in our animation set
        CarouselAnimation info = FindCarouselAnimation(leftButton);
        if (null == info) 
        {
            CannotCycle();
            return;
        }
        rotating = true;
        
        // obtain the info that we need about the head, animation
        departureHead = info.fromHead;
        destinationHead = info.toHead;
        // Play is started by name through this state, and its clip length sets when Update calls
        // Stop.
        currentAnimState = animComp[info.clip.name];

        GenericFacingControls oldFacing = currentHead.GetComponentInChildren<GenericFacingControls>();
        
        if (null != oldFacing) 
        {
            oldFacing.IsInFocus = false;
        }
        
        // now play from pause
        currentHead = destinationHead;
        animComp.Play(currentAnimState.name);
        startTime = Time.time;
        animDuration = currentAnimState.clip.length;
        
        foreach (AnimCompAndClip pair in info.playAnimations) 
        {
            pair.animationComp.Play(pair.animationClip.name);
        }
        foreach (AnimCompAndClip pair in info.blendAnimations)
        {
            // Blend to full weight with zero fade time, layering these clips onto whatever is
            // already playing.
            pair.animationComp.Blend(pair.animationClip.name, 1f, 0f);
        }

		//currently we don't touch the audio volumes in this cycle code

        EventManager.Push(Events.EvtControlsDisabled.ToString(), new object[] {true});
        // Listeners receive which button caused the spin.
        EventManager.Push(Events.EvtCarouselStartsRotating.ToString(), new object[] {leftButton});
    }
    
    /// <summary>
    /// Do a specific special animation among the available ones, not determining from the buttons
    /// </summary>
    /// <param name="info"></param>
    public void DoSpecialAnimation(CarouselAnimation info, bool affectControls = true) 
    {
        rotating = true;
        // Lets a caller run a scripted turn without locking the player's controls.
        cyclingAffectsControls = affectControls;
        
        // Unlike Cycle, the departure head is the current head rather than the animation's own
        // from-head.
        departureHead = currentHead;
        destinationHead = info.toHead;
        // Clamping keeps the clip on its last frame until Stop runs, instead of looping back.
        info.clip.wrapMode = WrapMode.ClampForever;
        
        currentAnimState = animComp[info.clip.name];
        
        animComp.Play(currentAnimState.name);
        startTime = Time.time;
        animDuration = currentAnimState.clip.length;
        GenericFacingControls oldFacing = currentHead.GetComponentInChildren<GenericFacingControls>();
        
        if (null != oldFacing) 
        {
            oldFacing.IsInFocus = false;
        }
        
        // now play from pause
        currentHead = destinationHead;
        
        FindObjectOfType<CursorFading>().RestFast();
        // The clip is played a second time here; Play on an already playing state carries on
        // without rewinding.
        animComp.Play(currentAnimState.name);
        foreach (AnimCompAndClip pair in info.playAnimations) 
        {
            pair.animationComp.Play(pair.animationClip.name);
        }
        foreach (AnimCompAndClip pair in info.blendAnimations)
        {
            pair.animationComp.Blend(pair.animationClip.name, 1f, 0f);
        }

		//currently we don't touch the audio volumes in this cycle code
        
        if (cyclingAffectsControls) 
        {
            EventManager.Push(Events.EvtControlsDisabled.ToString(), new object[] {true});
        }

        // Special animations always report true as the direction.
        EventManager.Push(Events.EvtCarouselStartsRotating.ToString(), new object[] {true});
    }
    
    
    /// <summary>
    /// Clean up after animation
    /// </summary>
    private void Stop() 
    {
        rotating = false;
        
        if (null != cursor) 
        {
            EventManager.Push(Events.EvtReleasedWidget.ToString(), null);
        }
        
        // Focus is given only at the end of the spin, so the new head ignores flip input while
        // rotating.
        if (destinationHead) 
        {
            destinationHead.IsInFocus = true;
        }
        
        // A head left facing away is forced back round with forceFlip, because it is no longer in
        // focus and a normal flip would be refused.
        if (departureHead && departureHead.FacingBackground) 
        {
            departureHead.Flip(true, true);
        }
        
        if (cyclingAffectsControls) 
        {
            EventManager.Push(Events.EvtControlsEnabled.ToString(), null);
            FindObjectOfType<CursorFading>().WakeFast();
        }
        
        CarouselCycleInfo info = new CarouselCycleInfo();
        info.fromHead = departureHead;
        info.toHead = destinationHead;
        
        // Listeners get both heads so they can react to the completed transition.
        EventManager.Push(Events.EvtCarouselStopsRotating.ToString(), new object[] {info});
    }
    
    #region Mono
    
    void Awake() 
    {
        controlsDisabled = false;
        CheckForInput = true;
        
        animComp = Gnog.Utility.GetComponentOnSelf<Animation>(this, true);
        
        // Falls back to the first array entry when no starting head is set; an empty array would
        // throw here.
        currentHead = (null == firstHead) ? heads[0] : firstHead;

        
        foreach (GenericFacingControls head in heads)
        {
			if (null != head) 
			{
                // Exactly the starting head begins in focus; null entries are skipped.
                head.IsInFocus = head == currentHead;
                
                var wiggle = head.gameObject.GetComponent<GnogJoystickWiggle>();
                if (wiggle)
                {
                    wiggle.AllowWiggle = true;
                }
            }
        }

        visitedHeads.Add(0);

		foreach (CarouselAnimation info in animations)
		{
			// All cycle clips hold their final pose, matching the clamp applied to special
			// animations.
			info.clip.wrapMode = WrapMode.ClampForever;
        }
        
        // Registers this object to receive these events as the Msg methods above.
        Gnog.Utility.AddSendMessageComponent(gameObject, Events.EvtControlsDisabled);
        Gnog.Utility.AddSendMessageComponent(gameObject, Events.EvtControlsEnabled);
        Gnog.Utility.AddSendMessageComponent(gameObject, Events.EvtLevelReachedEndState);
    }
    
    /// <summary>
    /// As a coroutine, the cursor lookup and level-start event wait until the intro has finished.
    /// </summary>
    IEnumerator Start() 
    {
        // play intro anim
        if (null == introAnimation || !doIntroAnim)
        {
            yield return null;
        }
        else
        {
            // Passing false asks listeners not to recentre while the intro plays.
            EventManager.Push(Events.EvtControlsDisabled.ToString(), new object[] {false});

            currentAnimState = animComp[introAnimation.name];
            if (null == currentAnimState)
            {
            }
            else if (!animComp.IsPlaying(currentAnimState.name))
            {
                animComp.Play(currentAnimState.name);
            }

            // If the intro state was not found, currentAnimState is null and this line throws.
            yield return new WaitForSeconds(currentAnimState.length);
        }
        
        // One extra frame lets other objects finish starting before the cursor is looked up.
        yield return null;
        
        cursor = FindObjectOfType<CursorControls>();
        
        EventManager.Push(Events.EvtGnogLevelStarts.ToString(), null);
    } 
    
    
    void Update() 
    {
        // Checked per frame, so Stop can land up to a frame after the clip actually ends.
        if (rotating && (Time.time - startTime) >= animDuration)
        {
            Stop();
		}
    }
    
    #endregion
}

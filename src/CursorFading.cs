/*
 * Fades the cursor out when input goes idle and brings it back on movement, using a three-state
 * machine driven from Update. WaitForMove switches to MovingOpaque on the first stick or mouse
 * motion. MovingOpaque records the time of each motion and calls Rest after restTimeBeforeFade
 * seconds without one. Faded calls Wake on the next motion unless paused. Animator bools carry
 * each change to the visuals, Wake and WakeFast do nothing while a GnogJoystickWiggle is wiggling,
 * and the pause and unpause messages force Rest and Reset.
 */
using System;
using Gnog;
using UnityEngine;

public class CursorFading : MonoBehaviour
{
    /// <summary>
    /// WaitForMove waits for the first motion, MovingOpaque shows the cursor and times idleness,
    /// and Faded hides it until motion.
    /// </summary>
    public enum FadeState {WaitForMove, MovingOpaque, Faded};
    private bool _disabled;

    [NonSerialized]
    public FadeState state = FadeState.WaitForMove;
    float lastDetectedMovement = 0.0f;
    /// <summary>
    /// Axis magnitude that counts as motion: a mouse or stick axis of 0.06 counts, while 0.04 does
    /// not.
    /// </summary>
    public float restThreshold = 0.05f;
    public float restTimeBeforeFade = 1.5f;
    Animator cursorAnimator;
    CursorControls cursor;
    GnogJoystickWiggle wiggleJoystick;
    bool needWiggle;

    bool checkMouse = false;
    bool checkJoystick = false;

    bool resting = false;
    bool movedOnce = false;
    bool paused = false;

    private const string CPARAM_FADED = "Faded";
    private const string CPARAM_FADED_FAST = "Faded fast";
    private const string CPARAM_PERMANENT_INVISIBLE = "permanentlyInvisible";

    public bool IsFaded
    {
        get { return FadeState.Faded == state; }
    }

    public bool Disabled
    {
        get { return _disabled; }
        set { _disabled = value; }
    }

    void MsgGnogLevelStarts()
    {
        // Overrides the VR choice made in Awake: at each level start the cursor becomes
        // permanently invisible only in Tactile input mode.
        if (cursor.Mode == CursorControls.InputMode.Tactile)
        {
            cursorAnimator.SetBool(CPARAM_PERMANENT_INVISIBLE, true);
        }
        else
        {
            cursorAnimator.SetBool(CPARAM_PERMANENT_INVISIBLE, false);
        }

        needWiggle = true;

        LevelMaster lvlMaster = GameObject.FindObjectOfType<LevelMaster>();
        // Every level except the carousel level selection needs the wiggle component before Reset
        // may wake the cursor.
        if (null != lvlMaster && GameLevel.ArLvlSelCarousel == lvlMaster.thisLevel)
        {
            needWiggle = false;
        }
    }

    private void MsgGrabbedWidget(GameObject obj)
    {
    }

    private void MsgReleasedWidget()
    {
    }

    void MsgPause()
    {
        paused = true;
        Rest();
    }

    void MsgUnpause()
    {
        paused = false;
        Reset();
    }

    bool DetectedActivity(bool checkActionButton = false)
    {
        float lx = InControl.InputManager.ActiveDevice.LeftStickX.Value;
        float ly = InControl.InputManager.ActiveDevice.LeftStickY.Value;

        // Passed as true only from the opaque and faded states. An action-button press while
        // controls are enabled goes straight to WakeFast and reports no motion, so the caller
        // neither times nor wakes on it.
        if (checkActionButton 
            && checkJoystick 
            && JoystickControls.ActionButton.WasPressed 
            && cursor.ControlsEnabled)
        {
            WakeFast();
            return false;
        }

        bool mouseIsMoving = false;
        bool joystIsMoving = false;

        // Both check flags stay false until Start, so no motion is reported before then.
        if (checkMouse)
        {
            float mx = Input.GetAxis("mouse x");
            float my = Input.GetAxis("mouse y");
            mouseIsMoving = restThreshold < Mathf.Abs(mx) || restThreshold < Mathf.Abs(my);
        }

        if (checkJoystick)
        {
            joystIsMoving = restThreshold < Mathf.Abs(lx) || restThreshold < Mathf.Abs(ly);
        }

        if (mouseIsMoving || joystIsMoving)
        {
            return true;
        }

        return false;
    }

    void UpdateInitialWaiting()
    {
        if (DetectedActivity(false))
        {
            state = FadeState.MovingOpaque;
        }
    }

    void UpdateOpaque()
    {
        if (DetectedActivity(true))
        {
            movedOnce = true;
            lastDetectedMovement = Time.time;
        }
        else if (movedOnce && ((Time.time - lastDetectedMovement) > restTimeBeforeFade))
        {
            Rest();
        }
    }

    void UpdateFaded()
    {
        // While paused, the faded cursor ignores motion; MsgUnpause calls Reset to bring it back
        // instead.
        if (!paused && DetectedActivity(true))
        {
            movedOnce = true;
            Wake();
        }
    }

    public void Rest()
    {
        state = FadeState.Faded;
        cursorAnimator.SetBool(CPARAM_FADED, true);
    }

    /// <summary>
    /// Sets only the fast fade parameter; of the methods here, only WakeFast clears it again.
    /// </summary>
    public void RestFast()
    {
        state = FadeState.Faded;
        cursorAnimator.SetBool(CPARAM_FADED_FAST, true);
    }

    private void Wake()
    {
        if (null != wiggleJoystick && wiggleJoystick.IsWiggling)
        {
            return;
        }

        state = FadeState.MovingOpaque;
        cursorAnimator.SetBool(CPARAM_FADED, false);
    }

    public void WakeFast()
    {
        if (null != wiggleJoystick && wiggleJoystick.IsWiggling)
        {
            return;
        }

        // Returns to WaitForMove rather than MovingOpaque, so no idle timing happens until the
        // next motion is seen.
        state = FadeState.WaitForMove;
        cursorAnimator.SetBool(CPARAM_FADED, false);
        cursorAnimator.SetBool(CPARAM_FADED_FAST, false);
    }

    public void Reset()
    {
        if (null == cursor)
        {
            return;
        }

        // When this level needs a wiggle component, does nothing until Start has found one.
        if (needWiggle && null == wiggleJoystick)
        {
            return;
        }

        if (cursor.ControlsEnabled)
        {
            if (!needWiggle || (needWiggle && !wiggleJoystick.IsWiggling))
            {
                Wake();
                // Clearing movedOnce stops the opaque state from timing a fade until the player
                // moves again.
                movedOnce = false;
            }
        }
    }

	// Use this for initialization
	void Awake ()
    {
        cursor = GetComponent<CursorControls>();
        cursorAnimator = Utility.GetComponentOnSelf<Animator>(this, true);

        // With VR on standalone the cursor stays hidden from the start; MsgGnogLevelStarts later
        // decides again by input mode.
        if (Utility.GetVrEnabled() && Utility.IsStandalone())
        {
            cursorAnimator.SetBool(CPARAM_PERMANENT_INVISIBLE, true);
        }
        else
        {
            cursorAnimator.SetBool(CPARAM_PERMANENT_INVISIBLE, false);
        }

        // With no joystick connected, the idle timer starts now and counts as already moved, so
        // the cursor can fade after restTimeBeforeFade seconds even if nothing moves.
        if (null == Input.GetJoystickNames() || 0 == Input.GetJoystickNames().Length)
        {
            lastDetectedMovement = Time.time;
            movedOnce = true;
        }

        // Adds the send-message hookup for the level-start event that MsgGnogLevelStarts handles.
        Utility.AddSendMessageComponent(gameObject, Events.EvtGnogLevelStarts);
	}

    void Start()
    {
        checkMouse = true;
        checkJoystick = true;

        wiggleJoystick = GameObject.FindObjectOfType<GnogJoystickWiggle>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Disabled freezes the state machine; the animator parameters keep their last values.
        if (Disabled)
        {
            return;
        }

        switch (state)
        {
            case FadeState.WaitForMove:
                UpdateInitialWaiting();
                break;

            case FadeState.MovingOpaque:
                UpdateOpaque();
                break;

            case FadeState.Faded:
                UpdateFaded();
                break;

            default:
                break;
        }
	}
}

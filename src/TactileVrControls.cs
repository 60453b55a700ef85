/*
 * Drives one hand-held VR wand. Awake binds a set of delegates to either the OVRInput handlers or
 * the Unity Input/XR handlers, chosen by the headset type that VrManagerStandalone reports, and
 * the rest of the class calls only through those delegates. Each Update, while the wand is awake
 * and its hand is known, it moves the transform to the controller pose and turns trigger readings
 * into one-frame press and release flags, which LateUpdate clears. It passes those flags and the
 * wand position to CursorControls, and reads the thumb for head flips or carousel rotation.
 * Enable, disable, grab and pause arrive as messages, drive Animator triggers and clear the object
 * tracked through trigger colliders, while a polling coroutine puts the wand to sleep after a
 * stretch without input and wakes it when input returns.
 */
using System.Collections;
using Gnog;
using UnityEngine;
using UnityEngine.XR;

public class TactileVrControls : MonoBehaviour, IVrWandImpl
{
    #region Private Flags

    /// <summary>
    /// Set by the grab and release messages; while true, Update skips the thumb, flip, carousel and
    /// pause checks so a held widget is not disturbed.
    /// </summary>
    private bool _grabbing;

    #endregion Private Flags

    #region Public Properties

    public bool IsGrabbing
    {
        get { return _grabbing; }
        private set { _grabbing = value; }
    }

    public GameObject TrackedObject
    {
        get { return m_trackedObject; }
        private set { m_trackedObject = value; }
    }

    public VrHand Hand
    {
        get { return m_hand; }
        private set { m_hand = value; }
    }

    public bool IsIdle
    {
        get { return m_isIdle; }
        private set { m_isIdle = value; }
    }

    #endregion Public Properties

    #region Animation Constants

    /// <summary>
    /// Parameter names passed to the Animator on this GameObject, so they must match parameters
    /// defined in its controller.
    /// </summary>
    private const string ANIM_TRG_APPEAR    = "trgAppear";
    private const string ANIM_TRG_DISAPPEAR = "trgDisappear";
    private const string ANIM_BOOL_IDLE     = "isIdle";

    #endregion Animation Constants

    /// <summary>
    /// Gates all input handling in Update. It starts true, so input is read from the first awake
    /// frame even when Start never calls EnableThisControl.
    /// </summary>
    private bool controlsEnabled = true;
    [SerializeField] private Collider   colliderSphere;
    [SerializeField] private GameObject objClaw;
    [SerializeField] private GameObject objLaser;
    [SerializeField] private GameObject objIndicator;

    [SerializeField] private Transform xfmSimpleRoot;
    [SerializeField] private Transform xfmOculusRoot;

    /// <summary>
    /// Used with strict comparisons both ways: a press needs an axis above 0.75 and a release needs
    /// one below 0.75, so a reading of exactly 0.75 changes neither state.
    /// </summary>
    [SerializeField] float triggerPressThreshold = 0.75f;
    /// <summary>
    /// The thumbstick x must pass ±0.75 to start a flip, and must come back inside ±0.75 before
    /// another flip can start.
    /// </summary>
    [SerializeField] float thumbPressThreshold   = 0.75f;
    /// <summary>
    /// The thumbstick x must pass ±0.75 to rotate the carousel; re-arming uses a fixed 0.1 dead
    /// zone instead of this value.
    /// </summary>
    [SerializeField] float lvlSelCarouselThresh   = 0.75f;
    /// <summary>
    /// With the defaults 0.5 and 5, inactivity first seen at poll time t puts the wand to sleep at
    /// the first poll where Time.time - t &gt; 5, which is about t + 5.5.
    /// </summary>
    [SerializeField] float checkIdleInterval         = 0.5f;
    [SerializeField] float immobileTimeBeforeIdle    = 5f;
    [SerializeField] float idleDistThreshSq          = 0.01f;
    /// <summary>
    /// Scales the vibration amplitude on the Oculus branch; a requested intensity of 1 gives an
    /// amplitude of 0.75.
    /// </summary>
    [SerializeField] float oculusVibrationFactor     = .75f;

    /// <summary>
    /// Values handed to GenericVrWandControls by OculusSetup; thumbDisplacement.x is negated first
    /// for the right hand.
    /// </summary>
    public Transform xfmOculusEye;
    public Transform xfmOculusTrigger;
    public float     maxTriggerRot;
    public Vector3   thumbDisplacement;

    private CursorControls cursorControls;

    private Vector3 prevTrackedPosition;
    /// <summary>
    /// Time at which inactivity was first noticed, not the time the wand went to sleep.
    /// </summary>
    private float   timeBecameIdle;
    /// <summary>
    /// True while the inactivity countdown is running; it is driven by d_IsActive, not by the
    /// tracked position.
    /// </summary>
    private bool    isNotMoving;

    private Animator m_animComp;

    private VrManagerStandalone vrManager;
    private LevelMaster    levelMaster;
    private LevelSelectCarousel lvlSelCarousel;
    private PauseMenuBase  pauseMenuBase;
    /// <summary>
    /// When true, thumb input rotates the level-select carousel instead of flipping heads.
    /// </summary>
    private bool           isLevelSelect;

    /// <summary>
    /// Latch so that one push of the stick rotates the carousel only once.
    /// </summary>
    private bool didTrackpadMove;

    /// <summary>
    /// The two "have" flags mark the frame of a press or release and are cleared in LateUpdate;
    /// isTriggerPressed holds the steady state between those edges.
    /// </summary>
    private bool havePressedTrigger  = false;
    private bool haveReleasedTrigger = false;
    private bool isTriggerPressed    = false;

    /// <summary>
    /// Latch so that one push of the stick produces one flip.
    /// </summary>
    private bool havePressedThumb   = false;
    private bool holdingActionButton = false;

    /// <summary>
    /// Unknown means no flip is pending. It is set by thumb input or SetFlipDirection and is
    /// consumed by CheckFlipInput.
    /// </summary>
    private VrHand flipDirection = VrHand.Unknown;

    private GameObject m_trackedObject;
    private Collider   trackedCollider;
    private VrHand     m_hand;
    private bool       m_isIdle;

    #region Delegates

    //------------------------------------------------------
    // Delegates
    //------------------------------------------------------
    private delegate void UpdateWandXfm();
    /// <summary>
    /// One signature for each device-specific operation; Awake binds one handler per field to match
    /// the headset type.
    /// </summary>
    private delegate void CheckTriggerPress();
    private delegate void CheckTriggerRelease();
    private delegate bool CheckFaceButtonPressed();
    private delegate bool PausePressed();
    private delegate bool CheckIsActive();
    private delegate void CheckThumbInput();
    private delegate Vector3 Thumbpad();
    private delegate float Trigger();
    private delegate void CheckLvlSel();
    private delegate void UpdateThisWand();
    private delegate void SetVibration(float intensity);

    //---------------------------------------
    private UpdateWandXfm       d_UpdateWandXfm;
    /// <summary>
    /// These fields are bound only in Awake for the Oculus and Vive types, and Update and the
    /// public wand methods call them without null checks, so they must be bound before those run.
    /// </summary>
    private CheckTriggerPress   d_CheckTriggerPress;
    private CheckTriggerRelease d_CheckTriggerRelease;
    private CheckFaceButtonPressed d_FaceButtonPressed;
    private PausePressed        d_PausePressed;
    private CheckIsActive       d_IsActive;
    private CheckThumbInput     d_CheckThumb;
    private Thumbpad            d_Thumbpad;
    private Trigger             d_Trigger;
    private CheckLvlSel         d_CheckLvlSel;
    private UpdateThisWand d_UpdateWand;
    private SetVibration d_SetVibration;

    #endregion Delegates

    #region Event Handling
    //------------------------------------------------------
    // Event Handlers
    //------------------------------------------------------
    private void MsgPause()
    {
        // While paused, the sphere collider is off so nothing new gets tracked. The claw and
        // indicator hide, and the laser shows when the library is OpenVr or this is the right
        // hand.
        colliderSphere.enabled = false;
        objClaw.SetActive(false);
        objIndicator.SetActive(false);
        // The check uses vrManager.VrLibrary, not HmdType as the delegate binding does.
        objLaser.SetActive(vrManager.VrLibrary == StandaloneVrLibrary.OpenVr || VrHand.Right == Hand);
    }

    private void MsgUnpause()
    {
        // Restores the in-game look that MsgPause hid.
        colliderSphere.enabled = true;
        objClaw.SetActive(true);
        objIndicator.SetActive(true);
        objLaser.SetActive(false);
    }

    private void MsgGrabbedWidget(GameObject obj)
    {
        IsGrabbing = true;
    }

    private void MsgReleasedWidget()
    {
        IsGrabbing = false;
    }

    private void MsgSetControllerVibration(float intensity)
    {
        // The Oculus handler scales and sends the intensity, while the OpenVr handler only checks
        // IsIdle.
        d_SetVibration(intensity);
    }

    private void MsgControlsEnabled()
    {
        // While the wand sleeps, GoIdle and GoActive own the enabled state, so outside enable and
        // disable requests are ignored.
        if (IsIdle) return;
        EnableThisControl();
    }

    private void MsgControlsDisabled(bool recentre)
    {
        if (IsIdle) return;
        DisableThisControl();
    }

    private void MsgGnogStartFlip(FlipFacingInfo info)
    {
        // Dropping the tracked object at flip start means nothing stays targeted while the heads
        // turn.
        trackedCollider = null;
        TrackedObject = null;
    }

    private void MsgGnogStopFlip() { }

    private void OnDeviceConnected(int i, bool connected) { }
    #endregion Event Handling

    #region Utility Functions

    public void ResetControllerTracking()
    {
    }

    void GetCursorRef()
    {
        // The search runs only while no reference is cached. On the first successful find it
        // switches the cursor to Tactile mode.
        if (cursorControls) return;

        cursorControls = FindObjectOfType<CursorControls>();
        if (cursorControls)
            cursorControls.SetMode(CursorControls.InputMode.Tactile);
    }

    private void EnableThisControl(bool triggerAnim = true)
    {
        controlsEnabled = true;
        if (triggerAnim)
        {
            // Start also assigns m_animComp; this lookup covers calls that arrive before Start has
            // run.
            if (null == m_animComp)
            {
                m_animComp = GetComponent<Animator>();
                if (null == m_animComp)
                    Debug.LogError("[GNOG] On enabling, VR wand cannot find Animator component.");
            }
            m_animComp.SetTrigger(ANIM_TRG_APPEAR);
        }

        // Ensures the cursor is found and set to Tactile mode whenever the controls come on.
        GetCursorRef();
    }

    private void DisableThisControl(bool triggerAnim = true)
    {
        // Grab and tracked-object state are cleared here so that none of it survives into the next
        // enable.
        IsGrabbing = false;
        controlsEnabled = false;
        trackedCollider = null;
        TrackedObject = null;

        if (triggerAnim)
        {
            if (null == m_animComp)
            {
                m_animComp = GetComponent<Animator>();
                if (null == m_animComp)
                    Debug.LogError("[GNOG] On disabling, VR wand cannot find Animator component.");
            }
            m_animComp.SetTrigger(ANIM_TRG_DISAPPEAR);
        }
    }

    private void CheckActionButton()
    {
        // Reads the one-frame edge flags, which Update has just refreshed. A single reading cannot
        // be both above and below the threshold, so at most one branch runs per frame.
        if (ActionButtonWasPressed())
        {
            holdingActionButton = true;

            GetCursorRef();
            if (cursorControls) cursorControls.PressActionButton();
        }
        else if (ActionButtonWasReleased())
        {
            holdingActionButton = false;

            GetCursorRef();
            if (cursorControls) cursorControls.ReleaseActionButton();
        }
    }

    private void CheckFlipInput()
    {
        // A pending direction flips every GenericFacingControls that is not already flipping, and
        // Left passes true to Flip. Update calls this only when controls are enabled, nothing is
        // grabbed and this is not level select, so otherwise the request stays pending.
        if (VrHand.Unknown != flipDirection)
        {
            foreach (GenericFacingControls head in FindObjectsOfType<GenericFacingControls>())
            {
                if (!head.Flipping)
                    head.Flip(VrHand.Left == flipDirection);
            }
        }
        // Resetting here makes each request fire only once.
        flipDirection = VrHand.Unknown;
    }

    private void CheckPauseButton()
    {
        if (d_PausePressed())
        {
            // The pause menu is looked up lazily the first time the button is pressed.
            if (null == pauseMenuBase)
                pauseMenuBase = FindObjectOfType<PauseMenuBase>();
            
            pauseMenuBase.PauseButtonClicked();
        }
    }

    private void UpdateDiegeticModel()
    {
        // Sent every awake frame so the modelled trigger follows the physical one.
        m_animComp.SetFloat("vrTrigger", d_Trigger());
    }

    /// <summary>
    /// Lets other code queue a flip that the next enabled Update consumes.
    /// </summary>
    public void SetFlipDirection(VrHand dir)
    { flipDirection = dir; }

    #endregion Utility Functions

    #region Oculus

    private void OculusSetup()
    {
        // Shows the Oculus model and destroys the simple one, so this setup can run only once per
        // wand.
        xfmOculusRoot.gameObject.SetActive(true);
        Destroy(xfmSimpleRoot.gameObject);

        // The right hand mirrors the shared model by negating x. A scale of (1,1,1) becomes
        // (-1,1,1), and the thumb offset is mirrored to match before it is copied below.
        if (VrHand.Right == Hand)
        {
            Vector3 rootScale = xfmOculusRoot.localScale;
            rootScale.x *= -1;
            xfmOculusRoot.localScale = rootScale;
            thumbDisplacement.x *= -1;
        }

        GenericVrWandControls gvwc = GetComponent<GenericVrWandControls>();
        gvwc.xfmEyePivot     = xfmOculusEye;
        gvwc.xfmTriggerPivot = xfmOculusTrigger;
        gvwc.maxTriggerRot   = maxTriggerRot;
        gvwc.thumbDisplacement = thumbDisplacement;
        // The pivots and offsets are assigned before RecalculateEye so that it works from the
        // Oculus values.
        gvwc.RecalculateEye();
    }

    void OculusUpdateWandXfm()
    {
        // Any hand other than Left, Unknown included, maps to the right Touch controller.
        OVRInput.Controller ctr = (VrHand.Left == Hand) ? OVRInput.Controller.LTouch : OVRInput.Controller.RTouch;
        transform.position = OVRInput.GetLocalControllerPosition(ctr);
        transform.localRotation = OVRInput.GetLocalControllerRotation(ctr);
    }

    void OculusCheckTriggerPressed()
    {
        // Skipping while the trigger is held makes havePressedTrigger fire once per press instead
        // of every frame.
        if (isTriggerPressed) return;

        OVRInput.RawAxis1D handTrigger = OVRInput.RawAxis1D.LHandTrigger,
            indexTrigger = OVRInput.RawAxis1D.LIndexTrigger;
        switch (Hand)
        {
            case VrHand.Left:
                handTrigger = OVRInput.RawAxis1D.LHandTrigger;
                indexTrigger = OVRInput.RawAxis1D.LIndexTrigger;
                break;
            case VrHand.Right:
                handTrigger = OVRInput.RawAxis1D.RHandTrigger;
                indexTrigger = OVRInput.RawAxis1D.RIndexTrigger;
                break;
            case VrHand.Unknown:
                indexTrigger = handTrigger = 0;
                break;
        }

        // Either the grip or the index trigger counts as a press. With a threshold of 0.75, index
        // 0.8 and grip 0.1 make a press.
        if (triggerPressThreshold < OVRInput.Get(handTrigger) || triggerPressThreshold < OVRInput.Get(indexTrigger))
        {
            havePressedTrigger = true;
            isTriggerPressed   = true;
        }
    }

    void OculusCheckTriggerReleased()
    {
        if (isTriggerPressed)
        {
            OVRInput.RawAxis1D handTrigger = OVRInput.RawAxis1D.LHandTrigger,
            indexTrigger = OVRInput.RawAxis1D.LIndexTrigger;
            switch (Hand)
            {
                case VrHand.Left:
                    handTrigger = OVRInput.RawAxis1D.LHandTrigger;
                    indexTrigger = OVRInput.RawAxis1D.LIndexTrigger;
                    break;
                case VrHand.Right:
                    handTrigger = OVRInput.RawAxis1D.RHandTrigger;
                    indexTrigger = OVRInput.RawAxis1D.RIndexTrigger;
                    break;
                case VrHand.Unknown:
                    indexTrigger = handTrigger = 0;
                    break;
            }

            // A release needs both axes below the threshold, so holding the grip at 0.9 after
            // letting go of the index keeps the trigger pressed.
            if (triggerPressThreshold > OVRInput.Get(handTrigger) && triggerPressThreshold > OVRInput.Get(indexTrigger))
            {
                haveReleasedTrigger = true;
                isTriggerPressed    = false;
            }
        }
        
    }

	/// <summary>
	/// GetDown is true only on the frame a button goes down, so this reports one frame per press.
	/// </summary>
	bool OculusFaceButtonPressed()
	{
		switch (Hand)
		{
			case VrHand.Left:
				return OVRInput.GetDown(OVRInput.RawButton.Y) || OVRInput.GetDown(OVRInput.RawButton.X);
			case VrHand.Right:
				return OVRInput.GetDown(OVRInput.RawButton.A) || OVRInput.GetDown(OVRInput.RawButton.B);
			case VrHand.Unknown:
				return false;
		}
		return false;
	}

    bool OculusPauseWasPressed()
    {
        return OVRInput.GetDown(OVRInput.Button.Start);
    }

    bool OculusCheckActive()
    {
        switch (Hand)
        {
            case VrHand.Left:
                // These are touch sensors, not presses, so a finger resting on the controller
                // keeps the wand awake.
                return OVRInput.Get(OVRInput.RawTouch.LIndexTrigger) ||
                    OVRInput.Get(OVRInput.RawTouch.LThumbRest) ||
                    OVRInput.Get(OVRInput.RawTouch.LThumbstick) ||
                    OVRInput.Get(OVRInput.RawTouch.LTouchpad) ||
                    OVRInput.Get(OVRInput.RawTouch.X) ||
                    OVRInput.Get(OVRInput.RawTouch.Y);
            case VrHand.Right: 
                return OVRInput.Get(OVRInput.RawTouch.RIndexTrigger) ||
                    OVRInput.Get(OVRInput.RawTouch.RThumbRest) ||
                    OVRInput.Get(OVRInput.RawTouch.RThumbstick) ||
                    OVRInput.Get(OVRInput.RawTouch.RTouchpad) ||
                    OVRInput.Get(OVRInput.RawTouch.A) ||
                    OVRInput.Get(OVRInput.RawTouch.B);
            case VrHand.Unknown:
                return false;
        }

        // Reached only for hand values outside the three cases above, which count as active.
        return true;
    }

    void OculusCheckThumb()
    {
        Vector2 thumbstick = Vector2.zero;
        switch (Hand)
        {
            case VrHand.Left:
                thumbstick = OVRInput.Get(OVRInput.RawAxis2D.LThumbstick);
                break;
            case VrHand.Right:
                thumbstick = OVRInput.Get(OVRInput.RawAxis2D.RThumbstick);
                break;
            default:
                break;
        }

        // With a threshold of 0.75, x = -0.9 queues a Left flip and latches; x = -0.8 stays
        // latched, and x = 0.5 re-arms.
        if (havePressedThumb)
        {
            if (thumbPressThreshold > Mathf.Abs(thumbstick.x))
                havePressedThumb = false;
        }
        else
        {
            if (-thumbPressThreshold > thumbstick.x)
            {
                havePressedThumb = true;
                flipDirection    = VrHand.Left;
            }
            else if (thumbPressThreshold < thumbstick.x)
            {
                havePressedThumb = true;
                flipDirection    = VrHand.Right;
            }
        }
    }

    /// <summary>
    /// The Vector2 converts to a Vector3 with z = 0, so the stick's y lands in y here, while the
    /// OpenVr version puts it in z.
    /// </summary>
    Vector3 OculusGetThumbpad()
    {
        switch (Hand)
        {
            case VrHand.Left:
                return OVRInput.Get(OVRInput.RawAxis2D.LThumbstick);
            case VrHand.Right:
                return OVRInput.Get(OVRInput.RawAxis2D.RThumbstick);
            default:
                return Vector2.zero;
        }
    }

    /// <summary>
    /// Taking the larger of index and grip makes the modelled trigger follow whichever finger is
    /// pressed further.
    /// </summary>
    float OculusGetTrigger()
    {
        switch (Hand)
        {
            case VrHand.Left:
                float lIndexTrigger = OVRInput.Get(OVRInput.RawAxis1D.LIndexTrigger);
                float lHandTrigger  = OVRInput.Get(OVRInput.RawAxis1D.LHandTrigger);
                return Mathf.Max(lIndexTrigger, lHandTrigger);
            case VrHand.Right:
                float rIndexTrigger = OVRInput.Get(OVRInput.RawAxis1D.RIndexTrigger);
                float rHandTrigger  = OVRInput.Get(OVRInput.RawAxis1D.RHandTrigger);
                return Mathf.Max(rIndexTrigger, rHandTrigger);
            default:
                return 0;
        }
    }

    void OculusTrackpadLvlSel()
    {
        Vector2 thumbstick = Vector2.zero;
        switch (Hand)
        {
            case VrHand.Left:
                thumbstick = OVRInput.Get(OVRInput.RawAxis2D.LThumbstick);
                break;
            case VrHand.Right:
                thumbstick = OVRInput.Get(OVRInput.RawAxis2D.RThumbstick);
                break;
            default:
                break;
        }

        bool LvlSelToTheLeft = false;
        bool didRotate       = false;
        // With a threshold of 0.75, x = 0.9 rotates the carousel with LvlSelToTheLeft false. The
        // stick must then return inside ±0.1 before it can rotate again.
        if (didTrackpadMove)
        {
            if (0.1f > Mathf.Abs(thumbstick.x))
                didTrackpadMove = false;
        }
        else
        {
            if (lvlSelCarouselThresh < Mathf.Abs(thumbstick.x))
            {
                didRotate = true;
                LvlSelToTheLeft = (0 > thumbstick.x);
            }
        }

        if (didRotate)
        {
            didTrackpadMove = true;

            // The carousel is looked up lazily on the first rotation.
            if (null == lvlSelCarousel)
                lvlSelCarousel = FindObjectOfType<LevelSelectCarousel>();

            lvlSelCarousel.UiButtonCarouselRotation(LvlSelToTheLeft);
        }

    }

    void OculusUpdateWand() { }

    /// <summary>
    /// Sleeping wands do not vibrate. The frequency argument is fixed at 1.0 and only the amplitude
    /// scales with intensity.
    /// </summary>
    void OculusSetVibration(float intensity)
    {
        if (IsIdle) return;
        switch (Hand)
        {
            case VrHand.Left:
                OVRInput.SetControllerVibration(1.0f, oculusVibrationFactor * intensity, OVRInput.Controller.LTouch);
                break;
            case VrHand.Right:
                OVRInput.SetControllerVibration(1.0f, oculusVibrationFactor * intensity, OVRInput.Controller.RTouch);
                break;
            case VrHand.Unknown:
                break;
        }
    }

    #endregion Oculus

    #region OpenVr
    void OpenVrSetup()
    {
        // The counterpart of OculusSetup: the simple model stays and the Oculus model is
        // destroyed, with no mirroring.
        xfmSimpleRoot.gameObject.SetActive(true);
        Destroy(xfmOculusRoot.gameObject);
    }

    void OpenVrUpdateWandXfm()
    {
        // Any hand other than Left reads the right-hand node.
        XRNode node = (VrHand.Left == Hand) ? XRNode.LeftHand : XRNode.RightHand;
        transform.position = InputTracking.GetLocalPosition(node);
        transform.localRotation = InputTracking.GetLocalRotation(node);
    }

    void OpenVrCheckTriggerPressed()
    {
        if (isTriggerPressed) return;

        // A single Input Manager axis drives both the press and release checks on this branch.
        float axis = Input.GetAxis("GnogVrTrigger");
        if (triggerPressThreshold < axis)
        {
            havePressedTrigger = true;
            isTriggerPressed   = true;
        }
    }

    void OpenVrCheckTriggerReleased()
    {
        if (isTriggerPressed)
        {
            float axis = Input.GetAxis("GnogVrTrigger");
            if (triggerPressThreshold > axis)
            {
                haveReleasedTrigger = true;
                isTriggerPressed    = false;
            }
        }

    }

    bool OpenVrFaceButtonWasPressed()
    {
        return Input.GetButtonDown("GnogVrThumbPress");
    }

    bool OpenVrPauseWasPressed()
    {
        return Input.GetButtonDown("GnogVrPause");
    }

    bool OpenVrCheckActive()
    {
        // Because this always reports activity, DoPollForIdle never starts the inactivity
        // countdown on this branch, so the wand never sleeps.
        return true;
    }

    void OpenVrCheckThumb()
    {
    }

    Vector3 OpenVrGetThumbpad()
    {
        // The pad's X goes to x and its Y to z, with y left at 0.
        return new Vector3(Input.GetAxis("GnogVrThumbpadX"), 0, Input.GetAxis("GnogVrThumbpadY"));
    }

    float OpenVrGetTrigger()
    {
        return Input.GetAxis("GnogVrTrigger");
    }

    void OpenVrTrackpadLvlSel()
    {

    }

    void OpenVrUpdateWand() { }

    void OpenVrSetVibration(float intensity)
    {
        if (IsIdle) return;
    }
    #endregion OpenVR

    #region Wand API Implementation
    /// <summary>
    /// Set the hand that this wand will be using
    /// </summary>
    /// <param name="h"> Left or Right </param>
    public void SetHand(VrHand h)
    {
        // Start waits until this sets a hand other than Unknown, and Update and the trigger
        // callbacks do nothing before then.
        Hand = h;
    }

    /// <summary>
    /// Determine whether the main action button (not grip or index, the physical trigger) was pressed during the previous frame
    /// </summary>
    /// <returns> Did press the action button? </returns>
    public bool ActionButtonWasPressed()
    { return havePressedTrigger; }

    /// <summary>
    /// Determine whether the main action button (not grip or index, the physical trigger) was released during the previous frame
    /// </summary>
    /// <returns> Did release the action button? </returns>
    public bool ActionButtonWasReleased()
    { return haveReleasedTrigger; }

    /// <summary>
    /// Determine whether either of the face buttons (X and Y on left hand, A and B on right) 
    /// were pressed during the previous frame
    /// </summary>
    /// <returns> Did press either of the facing buttons? </returns>
    public bool FaceButtonWasPressed()
    { return d_FaceButtonPressed(); }

    /// <summary>
    /// Determine whether the pause button was pressed
    /// </summary>
    /// <returns> Was the pause button pressed? </returns>
    public bool PauseWasPressed()
    { return d_PausePressed(); }

    /// <summary>
    /// Determine whether any button or the touchpad is active
    /// </summary>
    /// <returns> Is there any control input? </returns>
    public bool IsActive()
    { return d_IsActive(); }

    /// <summary>
    /// Get the location of the thumb on the touchpad of the controller.
    /// Returned values should range from -1 -> 1 for each axis in the Vector3 object
    /// </summary>
    /// <returns> The location of the finger on the normalized axis of the touchpad </returns>
    public Vector3 GetThumbpad()
    { return d_Thumbpad(); }

    /// <summary>
    /// Get the physical trigger (index finger) OR grip (dominant hand) axis
    /// </summary>
    /// <returns> Axis value of the trigger </returns>
    public float GetTrigger()
    { return d_Trigger(); }

    /// <summary>
    /// Per-frame update that will be used if the implementation needs to poll for any input
    /// </summary>
    public void UpdateWand()
    { d_UpdateWand(); }

    #endregion Wand API:
    
    #region Idle Management

    /// <summary>
    /// A three-state loop that runs every checkIdleInterval seconds: asleep, counting down, and
    /// active. Only a poll without input starts the countdown, and only a poll with input ends the
    /// countdown or wakes the wand.
    /// </summary>
    IEnumerator DoPollForIdle()
    {
        bool checking       = true;
        bool activeThisFrame= false;
        while (checking)
        {
            // Sampled once per poll, so input that comes and goes between polls is not seen.
            activeThisFrame = d_IsActive();

            if (IsIdle)
            {
                if (activeThisFrame)
                    GoActive();
            }
            else if (isNotMoving)
            {
                // Input during the countdown cancels it without any state change; otherwise the
                // wand sleeps once the elapsed time passes immobileTimeBeforeIdle.
                if (activeThisFrame)
                    isNotMoving = false;
                else if (Time.time - timeBecameIdle > immobileTimeBeforeIdle)
                    GoIdle();
            }
            else
            {
                if (!activeThisFrame)
                {
                    // Starts the countdown from this poll's time.
                    isNotMoving = true;
                    timeBecameIdle = Time.time;
                }
            }

            prevTrackedPosition = transform.position;
            // Time between polls; because the loop never exits, polling lasts for the life of the
            // component.
            yield return new WaitForSeconds(checkIdleInterval);
        }
        yield break;
    }

    private void GoIdle()
    {
        // Disabling first clears the grab and tracked object and plays the disappear trigger, and
        // IsIdle is then set so that later enable and disable messages are ignored.
        DisableThisControl();
        IsIdle = true;

        if (null == m_animComp)
        {
            m_animComp = GetComponent<Animator>();
        }
        if (null == m_animComp)
        {
            Debug.LogError("[GNOG] On Idle, VR wand cannot find Animator component.");
        }
        else
        {
            m_animComp.SetBool(ANIM_BOOL_IDLE, true);
        }
    }

    private void GoActive()
    {
        // IsIdle is cleared before enabling; EnableThisControl itself does not check the flag.
        IsIdle = false;
        EnableThisControl();

        if (null == m_animComp)
        {
            m_animComp = GetComponent<Animator>();
        }
        if (null == m_animComp)
        {
            Debug.LogError("[GNOG] On Active, VR wand cannot find Animator component.");
        }
        else
        {
            m_animComp.SetBool(ANIM_BOOL_IDLE, false);
        }
    }

    #endregion Idle Management

    #region Unity Events

    private void Awake()
    {
        // The manager's HmdType chooses the delegate set; any type other than Oculus or Vive
        // leaves every delegate unbound.
        vrManager = FindObjectOfType<VrManagerStandalone>();

        switch (vrManager.HmdType)
        {
            case StandaloneHmdType.Oculus:
                d_UpdateWandXfm          += OculusUpdateWandXfm;
                d_CheckTriggerPress      += OculusCheckTriggerPressed;
                d_CheckTriggerRelease    += OculusCheckTriggerReleased;
                d_FaceButtonPressed      += OculusFaceButtonPressed;
                d_PausePressed           += OculusPauseWasPressed;
                d_IsActive               += OculusCheckActive;
                d_Thumbpad               += OculusGetThumbpad;
                d_CheckThumb             += OculusCheckThumb;
                d_Trigger                += OculusGetTrigger;
                d_CheckLvlSel            += OculusTrackpadLvlSel;
                d_UpdateWand             += OculusUpdateWand;
                d_SetVibration           += OculusSetVibration;
                break;
            case StandaloneHmdType.Vive:
                d_UpdateWandXfm          += OpenVrUpdateWandXfm;
                d_CheckTriggerPress      += OpenVrCheckTriggerPressed;
                d_CheckTriggerRelease    += OpenVrCheckTriggerReleased;
                d_FaceButtonPressed      += OpenVrFaceButtonWasPressed;
                d_PausePressed           += OpenVrPauseWasPressed;
                d_IsActive               += OpenVrCheckActive;
                d_Thumbpad               += OpenVrGetThumbpad;
                // Assigning and += give the same result on a null field, so each field gets one
                // handler as long as Awake runs once.
                d_CheckThumb              = OpenVrCheckThumb;
                d_Trigger                += OpenVrGetTrigger;
                d_CheckLvlSel            += OpenVrTrackpadLvlSel;
                d_UpdateWand             += OpenVrUpdateWand;
                d_SetVibration           += OpenVrSetVibration;
                break;
            default:
                break;
        }

        Utility.AddSendMessageComponent(gameObject, Events.EvtControlsDisabled);
        Utility.AddSendMessageComponent(gameObject, Events.EvtControlsEnabled);
        Utility.AddSendMessageComponent(gameObject, Events.EvtGrabbedWidget);
        Utility.AddSendMessageComponent(gameObject, Events.EvtReleasedWidget);
        Utility.AddSendMessageComponent(gameObject, Events.EvtSetControllerVibration);
        Utility.AddSendMessageComponent(gameObject, Events.EvtPause);
        Utility.AddSendMessageComponent(gameObject, Events.EvtUnpause);
    }

    IEnumerator Start()
    {
        m_animComp = GetComponent<Animator>();

        // Wait to set the disabled/enabled state of this object until after
        // Awake() has happened on any new Controller objects that may have
        // been created.
        if (!Utility.GetVrPresent())
        {
            yield return new WaitForSeconds(1f);
        }

        // Waits until SetHand assigns a hand; nothing below can pick a model or controller without
        // one.
        while (VrHand.Unknown == Hand)
            yield return null;
        
        PauseMenu      pause = FindObjectOfType<PauseMenu>();
        TitleScreenMenu title = FindObjectOfType<TitleScreenMenu>();

        // The claw and indicator show only when there is neither a pause menu nor a title screen,
        // and in those menus the laser shows only on the right hand.
        objClaw.SetActive(null == pause && null == title);
        objIndicator.SetActive(null == pause && null == title);
        objLaser.SetActive((null != pause || null != title) && VrHand.Right == Hand);

        ResetControllerTracking();

        // Whichever setup runs destroys the other model.
        switch (vrManager.HmdType)
        {
            case StandaloneHmdType.Oculus:
                OculusSetup();
                break;
            case StandaloneHmdType.Vive:
                OpenVrSetup();
                break;
        }

        levelMaster = FindObjectOfType<LevelMaster>();
        if (levelMaster)
        {
            // Level select routes thumb input to the carousel, and controls are enabled now only
            // if the level has started or this is the basic title screen.
            if (GameLevel.LevelSelectCarousel ==  levelMaster.thisLevel)
                isLevelSelect = true;
            if (levelMaster.LevelHasStarted || GameLevel.TitleScreenBasic == levelMaster.thisLevel)
                EnableThisControl();
        }
        // Polling starts last, after the hand and the model are settled.
        StartCoroutine(DoPollForIdle());
        yield break;
    }

    /// <summary>
    /// Poll for any input from the Vr Wand hardware, etc
    /// </summary>
    private void Update()
    {
        // LateUpdate still runs while this returns early, so the edge flags remain cleared.
        if (IsIdle || VrHand.Unknown == Hand) return;

        // The pose is updated before the press and release checks, so the edge flags are fresh
        // when CheckActionButton reads them below.
        d_UpdateWand();
        
        d_UpdateWandXfm();
        d_CheckTriggerPress();
        d_CheckTriggerRelease();

        // The cursor follows the wand position even while controls are disabled.
        if (cursorControls)
            cursorControls.PlayerInput = transform.position;

        if (controlsEnabled)
        {
            CheckActionButton();

            if (!IsGrabbing)
            {
                d_CheckThumb();
                // Only one of the carousel and flip paths runs each frame, chosen once in Start.
                if (isLevelSelect) d_CheckLvlSel();
                else CheckFlipInput();

                CheckPauseButton();
            }
        }
        else
        {
            // DO NOT CHECK INPUT IF CONTROLS DISABLED
        }


        // The tracked collider might have been destroyed, or the GameObject may have been set inactive.
        // We need to set the trackedCollider and trackedObject to null, or else things will get confused
        // in Update().
        if (null == trackedCollider || !trackedCollider.enabled || !TrackedObject.activeInHierarchy)
        {
            trackedCollider = null;
            TrackedObject   = null;
        }

        // Runs even when controls are disabled, so the model's trigger keeps moving.
        UpdateDiegeticModel();

    }

    private void LateUpdate()
    {
        // Clearing here limits the public press and release queries to the frame of the edge, for
        // callers that read them in Update.
        havePressedTrigger = haveReleasedTrigger = false;
    }

	private void OnTriggerEnter(Collider other)
	{
        if (VrHand.Unknown == Hand) return;

        // Only Decorative or Interactive objects are tracked, and the most recent entry replaces
        // any earlier one.
        if ("Decorative" == other.gameObject.tag || "Interactive" == other.gameObject.tag)
        {
            trackedCollider = other;
            TrackedObject   = other.gameObject;
        }
    }

	private void OnTriggerExit(Collider other)
	{
        if (VrHand.Unknown == Hand) return;

        if ("Decorative" == other.gameObject.tag || "Interactive" == other.gameObject.tag)
        {
            // Leaving an object that is no longer the tracked one keeps the newer target.
            if (TrackedObject == other.gameObject)
            {
                trackedCollider = null;
                TrackedObject   = null;
            }
        }
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            // Regaining focus wakes the wand even without input; the next polls can put it back to
            // sleep after the usual delay.
            GoActive();
        }
    }

    #endregion Unity Events
}

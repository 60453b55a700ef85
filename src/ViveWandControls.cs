using System.Collections;
using UnityEngine;
using UnityEngine.XR;

/// <summary>
/// Steers the pointer cursor with the right-hand controller pose projected onto a plane, and
/// forwards pause presses to the pause menu.
/// </summary>
public class ViveWandControls : MonoBehaviour, IVrWandImpl
{
	bool m_grabbing = false;
	CursorControls cursorControls;
	LevelMaster levelMaster;
	PauseMenuBase pauseMenuBase;
	bool isLevelSelect = false;

	[SerializeField] float wandDirPlaneDist = 5;                  // from the origin of the wand, distance to the plane along which the button map governs the curors pos
	[SerializeField] float wandPlaneMaxW = 5;							  // the max width of the button map plane
	[SerializeField] float wandPlaneMaxH = 5;							  // the max height of the button map plane
	[SerializeField] float lvlSelCarouselThresh = 0.75f;		// used for solving the levelselect carousel issue
	[SerializeField] float triggerPressThreshold = 0.75f;		// the trigger's pull past which the action button is down
	bool controlsEnabled = true;
	bool havePressedFlip = false;
	bool isTriggerPressed = false;
	bool havePressedTrigger = false;
	bool haveReleasedTrigger = false;

	public bool Grabbing
	{
		get { return m_grabbing; }

		private set { m_grabbing = value; }
	}

	void MsgPause()
	{
		enabled = false;
	}

	void MsgUnpause()
	{
		enabled = true;
	}

	private void MsgControlsEnabled()
	{
		controlsEnabled = true;
		GetCursorRef();
	}

	/// <summary>
	/// Clearing Grabbing lets the cursor update again once controls are re-enabled.
	/// </summary>
	private void MsgControlsDisabled( bool recentre )
	{
		Grabbing = false;
		controlsEnabled = false;
	}

	#region Event functions
	void MsgGnogStartFlip(FlipFacingInfo info)
	{
	}
	void MsgGnogStopFlip()
	{
	}
	#endregion

	// Device successfully connected
	void OnDeviceConnected(int i, bool connected)
	{
	}

	public void ResetControllerTracking()
	{
	}

	public void SetHand( VrHand hand )
	{
		
	}

	public bool ActionButtonWasPressed()
	{
		return havePressedTrigger;
	}

	public bool ActionButtonWasReleased()
	{
		return haveReleasedTrigger;
	}

	public bool FaceButtonWasPressed()
	{
		return false;
	}

	public bool PauseWasPressed()
	{
		return Input.GetButtonDown( "GnogVrPause" );
	}

	public bool IsActive()
	{
		return true;
	}

	public Vector3 GetThumbpad()
	{
		float thumbpad_x = Input.GetAxis( "GnogVrThumbpadX" );
		float thumbpad_y = Input.GetAxis( "GnogVrThumbpadY" );

		// The Vector2 converts implicitly to a Vector3 with z = 0.
		return new Vector2( thumbpad_x, thumbpad_y );
	}

	public float GetTrigger()
	{
		return Input.GetAxis( "GnogVrTrigger" );
	}

	/// <summary>
	/// Takes the trigger's press and release edges for this frame.
	/// </summary>
	public void UpdateWand()
	{
		bool pressed = triggerPressThreshold < GetTrigger();
		havePressedTrigger = pressed && !isTriggerPressed;
		haveReleasedTrigger = !pressed && isTriggerPressed;
		isTriggerPressed = pressed;
	}

	#region implementation functions
	void UpdateWandXfm()
	{
		// The tracking-space pose is written as the world position, so the cursor mapping assumes
		// tracking space and world space line up.
		transform.position = InputTracking.GetLocalPosition( XRNode.RightHand );
		transform.localRotation = InputTracking.GetLocalRotation( XRNode.RightHand );
	}

	void UpdateCursorPosition()
	{
		if( cursorControls )
		{
			// The plane faces -Z and passes through z = wandDirPlaneDist, so with the default of 5
			// the ray is cut at z = 5.
			Plane plane = new Plane( Vector3.back, wandDirPlaneDist * Vector3.forward );
			//cursor is in local space while the wand and ray is in world coords
			//we could move the cursor to worldspace, but then cursorControls module would also have to change
			Ray ray = new Ray( transform.position, transform.forward );
			float ndist = 0;
			// When the wand points away from or along the plane, Raycast returns false with ndist
			// zero or negative. The clamp below still bounds the result.
			plane.Raycast( ray, out ndist );
			Vector3 curPos = ray.GetPoint( ndist );

			// Clamps to a box centred on the origin. A width of 5 gives an x range of -2.5..2.5.
			curPos.x = Mathf.Clamp( curPos.x, -0.5f * wandPlaneMaxW, 0.5f * wandPlaneMaxW );
			curPos.y = Mathf.Clamp( curPos.y, -0.5f * wandPlaneMaxH, 0.5f * wandPlaneMaxH );

			cursorControls.PlayerInput = curPos;
		}

		if(controlsEnabled)
		{
			CheckFlipInput();
		}
	}

	/// <summary>
	/// Pointer mode is set only when a CursorControls is first found.
	/// </summary>
	void GetCursorRef()
	{
		if( cursorControls )
		{
			return;
		}
		else
		{
			cursorControls = FindObjectOfType<CursorControls>();

			if( cursorControls )
			{
				cursorControls.SetMode( CursorControls.InputMode.Pointer );
			}
		}
	}

	void CheckActionButton()
	{
		if( ActionButtonWasPressed() )
		{
			GetCursorRef();
			
			if( cursorControls )
			{
				cursorControls.PressActionButton();
			}
		}
		else if( ActionButtonWasReleased() )
		{
			GetCursorRef();
			
			if( cursorControls )
			{
				cursorControls.ReleaseActionButton();
			}
		}
	}

	bool FlipWasPressed()
	{
		return false;
	}

	void CheckFlipInput()
	{
		if( FlipWasPressed() )
		{
			GenericFacingControls[] objFlippers = FindObjectsOfType<GenericFacingControls>();
			
			foreach( GenericFacingControls flipper in objFlippers )
			{
				if( !flipper.Flipping )
				{
					// Each idle flipper picks its direction at random. Flippers already flipping
					// are left alone.
					flipper.Flip( 0.5f > Random.value );
				}
			}
		}
	}

	void CheckPauseButton()
	{
		if( PauseWasPressed() )
		{
			if( null == pauseMenuBase )
			{
				pauseMenuBase = FindObjectOfType<PauseMenuBase>();
			}
			
			pauseMenuBase.PauseButtonClicked();
		}
	}
	#endregion

	private void Awake()
	{
		Gnog.Utility.AddSendMessageComponent( gameObject, Events.EvtControlsDisabled );
		Gnog.Utility.AddSendMessageComponent( gameObject, Events.EvtControlsEnabled );
	}

	/// <summary>
	/// Polls once a second until a headset is present, and only then looks up the level.
	/// </summary>
	IEnumerator Start() 
	{
		while( !Gnog.Utility.GetVrPresent() )
		{
			yield return new WaitForSeconds( 1f );
		}

		ResetControllerTracking();
		levelMaster = FindObjectOfType<LevelMaster>();
		if( GameLevel.LevelSelectCarousel == levelMaster.thisLevel )
			isLevelSelect = true;
	}

	void OnEnable() 
	{
		// The listener is removed in OnDisable, so MsgPause, which disables this component, also
		// stops device-connected events.
		SteamVR_Events.DeviceConnected.Listen(OnDeviceConnected);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// While controls are disabled, only UpdateWand and the wand's pose run. While grabbing, the
		// cursor, flip and pause checks are skipped.
		UpdateWand();
		UpdateWandXfm();

		// Abort rest of update if controls are disabled
		if(controlsEnabled)
		{
			CheckActionButton();
		}
		else
			return;

		// Not useful if dragging something
		if( !Grabbing )
		{
			UpdateCursorPosition();

			CheckFlipInput();

			CheckPauseButton();
		}
	}

	void OnDisable()
	{
		SteamVR_Events.DeviceConnected.Remove(OnDeviceConnected);
	}
}

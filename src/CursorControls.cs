using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System;

using UnityEngine;
using Gnog;

// Main manager script attached to the pointer prefab, generally driven by player input
public class CursorControls : MonoBehaviour
{
	public enum InputMode
	{
		Unknown = 0,
		Continuous,		// player has one key in each direction, movement = on when held down, off when released
		Discrete,		// player can move to reveal new information - most standard is mouse 3d/2d
		Pointer = 4,	// fixed cursor location (centre of screen), player input directly controls 3d object position
		Touch = 5,
		Tactile	= 10,	// VR tactile controls
	}

	[System.Serializable]
	public class HoverParams
	{
		public float hoverInterval = 0.1f;		// min time between checks for hover object
	}

	[System.Serializable]
	public class SnapOnGrab
	{
		public Interpolator snapGrabInterpolator;
		public float snapGrabLerp = 0.1f;		// lerp speed when grabbing a widget
		public float snapGrabUnlerp = 0.4f;		// lerp speed when releasing a widget
	}

	[System.Serializable]
	public class FailTapParams
	{
		public bool doFailTapSound;
		public AudioClip sndFailTap;
		public UnityEngine.Audio.AudioMixerGroup amxChannel;
		public float minPitch = 1f;
		public float maxPitch = 1f;
	}

	private bool m_controlsEnabled;			// if disabled, cursor will still stay in position but not look for input
	private bool m_grabbing;				// true if the player has selected an object to manipulate
	private Vector2 m_screenPos;
	private GameObject m_hoveredObject;		// for global hover effects
	private const string ANIM_PARAM_GRABBING = "Grabbing";

	public float flowMomentum = 0.15f;
	public float smoothTime = 0.1f;
	[SerializeField]
	private float scaleMult = 0.08f;		// proportion of normal (scale 1) objects

	/* References and instances */
	public Transform xfmCursor;		// the transform operated on by this script
	public Animator cursorAnimator;	// animator for cursor

	private Transform xfmCentrePoint;		// hidden centre point of cursor which objects can follow
	private JoystickVibrateOnHover hoverVibrate;
	private GnogJoystickWiggle wiggleJoystick;
	private CursorFading cursorFading;

	[SerializeField]
	private AudioSource srcAudio;			// generic source for sample playing

	[SerializeField]
	private GameObject[] spheres;			// actual rings of the cursor animation
	[SerializeField]
	private GameObject[] sphereLeaders;	// where rings are at the start of an animation

	private Camera mainCam;					// camera the cursor is seen through

	private LevelMaster levelMaster;		// just for grabbing data about chosen animation
	private Transform xfmCursorMesh;		// child object of the cursor that is never destroyed (in Gnog prefabs, and keeps animating)

	// smoothdamping stuff
	private Interpolator recentreInterpolator;
	private Vector3 v3speed;
	private Vector3 recentreStartPos;
	private Vector3 recentreDestPos;

	[SerializeField]
	private float deltaTimeMult = 1f;		// multiplier for read input events
	[SerializeField]
	private float recentreLerp = 0.05f;		// how quickly to do it

	private Dictionary<GameObject, List<Widget>> mapColliderToWidgets = new Dictionary<GameObject, List<Widget>>();

	// movement bounds
	[SerializeField]
	private Vector2 screenBoundsVr;		// bounds for doVrLook mode, since it looks centred on pitch or yaw (-height/2 to height/2)
	[SerializeField]
	private float timeBeforeFollow = 0.25f;	// time after a click before the cursor follows
	[SerializeField]
	private bool followMovingTransforms;	// if true, cursor moves with widget if it has changed position
	[SerializeField]
	private HoverParams hoverParams;

	private bool checkingButtons = true;		// if false, ignores button presses
	private bool checkingHover = true;			// if false, gets no new objects for hover
	private bool overObject = true;				// if not, need to send hover exit messages so other systems know cursor ain't here no more
	private bool doVrCursorOffset = false;		// set true if in VR and player has asked to use the off-centre cursor
	[SerializeField]
	private LayerMask checkHoverLayerMask;		// layers checked for hover events
	[SerializeField]
	private LayerMask checkCursorDepthMask;		// layers checked for 3d position of the cursor
	private float nextHoverCheck;				// timestamp of next time to do a hoverrayhit
	public Rect screenBounds;	
	private Plane cursorPlane;					// for raycasting mouse

	// button state values
	private bool buttonWasPressed;
	private bool buttonWasReleased;
	private bool buttonIsPressed;
	private GameObject activeObject;			// object that was tapped on and is about to be manipulated
	private float buttonPressStartTime;			// timestamp of button press (timer start)

	[SerializeField]
	private FailTapParams failTapParams;

	private GnogDebug debug;
	private bool introAnimFinished;
	private Widget storedWidget;
	private bool didUnhover;

	#region EVENT HANDLING
	private void MsgStartHovering(GameObject obj)
	{
		overObject = true;
		HoveredObject = obj;
		var widgets = FindWidgetFromColliderObject(HoveredObject);
		if (null == widgets || 0 == widgets.Count)
		{
			Debug.LogWarning("Hover, but no widget on " + HoveredObject.name);
			return;
		}
		EventManager.Push(Events.EvtHoverWidget.ToString(), new object[] { widgets });
	}

	private void MsgStopHovering()
	{
		// Once set, didUnhover is passed as doStartHovers, so hover checks start new hovers
		// until MsgGnogStartFlip clears it.
		didUnhover = true;
		if (null != HoveredObject)
		{
			var widgets = FindWidgetFromColliderObject(HoveredObject);
			if (0 == widgets.Count)
			{
				Debug.LogWarning("Unhover, but no widget on " + HoveredObject.name);
			}
			else
			{
				EventManager.Push(Events.EvtUnhoverWidget.ToString(), new object[] { true });
			}
		}
		overObject = false;
		HoveredObject = null;
	}

	private void MsgGrabbedWidget(GameObject obj)
	{
		if(null != storedWidget && string.Empty != storedWidget.grabAnimParamName)
			cursorAnimator.SetBool(storedWidget.grabAnimParamName, true);
		else
			cursorAnimator.SetBool(ANIM_PARAM_GRABBING, true);
	}

	private void MsgReleasedWidget()
	{
		// Clears the same parameter MsgGrabbedWidget set, as long as storedWidget is unchanged
		// between grab and release.
		if (null != storedWidget && string.Empty != storedWidget.grabAnimParamName)
			cursorAnimator.SetBool(storedWidget.grabAnimParamName, false);
		else
			cursorAnimator.SetBool(ANIM_PARAM_GRABBING, false);
	}

	private void MsgPause()
	{
		this.enabled = false;
	}

	private void MsgUnpause()
	{
		this.enabled = true;
	}

	private void MsgControlsEnabled()
	{
		ControlsEnabled = true;
		checkingButtons = true;
		checkingHover = true;
		// Stops any recentre still running, so it doesn't fight the player's input.
		if (null != recentreInterpolator)
			Destroy(recentreInterpolator);
	}

	private void MsgControlsDisabled(bool recentre)
	{
		Grabbing = false;
		ControlsEnabled = false;
		checkingButtons = checkingHover = false;
		// Release comes before unhover, so listeners get the release while the object is still
		// hovered.
		if (null != activeObject)
		{
			ReleaseActiveObject();
		}
		if(null != HoveredObject)
		{
			EventManager.Push(Events.EvtUnhoverWidget.ToString(), new object[] { false });
			HoveredObject = null;
		}
		if (recentre)
		{
			// Recentring keeps z and moves x and y to 0. Update lerps from here using the
			// interpolator value, which goes from 0 toward 1.
			recentreStartPos = xfmCursor.position;
			recentreDestPos = recentreStartPos;
			recentreDestPos.x = recentreDestPos.y = 0f;
			recentreInterpolator = gameObject.AddComponent<Interpolator>();
			recentreInterpolator.Value = 0f;
			recentreInterpolator.GoTo(new SmoothingData(1f, recentreLerp, 0f), Smoothing.LowPass);
		}
	}

	// an event with info was sent over from the level
	private void MsgGnogStartFlip(FlipFacingInfo info)
	{
		checkingButtons = checkingHover = false;
		// Clearing didUnhover keeps hover checks from starting new hovers until the next unhover.
		didUnhover = false;
		if (null != activeObject)
		{
			EventManager.Push(Events.EvtReleasedWidget.ToString(), null);
		}
		else if(null != HoveredObject)
		{
			HoveredObject = null;
			EventManager.Push(Events.EvtUnhoverWidget.ToString(), new object[] {false});
		}
	}

	private void MsgGnogStopFlip()
	{
		checkingButtons = true;
		checkingHover = true;
	}

	private void MsgGnogLevelDoEndingAnim()
	{
		StartCoroutine(DestroyDelayed());
	}
	#endregion

	private IEnumerator DestroyDelayed()
	{
		// Waits one frame before destroying, so this frame's handlers of the ending event still
		// find the cursor.
		yield return null;
		Destroy(gameObject);
	}

	public bool ControlsEnabled
	{
		get { return m_controlsEnabled; }
		private set { m_controlsEnabled = value; }
	}
	public bool Grabbing
	{
		get { return m_grabbing; }
		private set { m_grabbing = value; }
	}
	public Vector3 PlayerInput { get; set; }		// set from any system with helpful adjustments
	public Vector2 ScreenPos
	{
		get { return m_screenPos; }
		private set { m_screenPos = value; }
	}
	public GameObject HoveredObject
	{
		get { return m_hoveredObject; }
		private set { m_hoveredObject = value; }
	}
	public InputMode Mode { get; private set; }	// how player control is interpreted
	public ControlType ControlType {get;set;}

	public void PlayCursorSfx(AudioClip clip)
	{
		srcAudio.PlayOneShot(clip);
	}

	private void MsgVrDisabled()
	{
		doVrCursorOffset = false;
		// Resets to the screen centre and rebuilds the bounds, since the VR and flat bounds use
		// different formulas.
		m_screenPos = 0.5f * Vector2.one;
		xfmCentrePoint.position = Vector3.forward;
		CalculateScreenBounds(mainCam);
	}

	private void MsgVrEnabled()
	{
		// doVrCursorOffset is only read from the manager when VR is actually on, so otherwise it
		// keeps its earlier value.
		if (Utility.GetVrEnabled())
		{
			GnogVrManager vrManager = UnityEngine.Object.FindObjectOfType<GnogVrManager>();
			doVrCursorOffset = vrManager.doVrCursorOffset;
		}
		m_screenPos = 0.5f * Vector2.one;
		xfmCentrePoint.position = Vector3.forward;
		CalculateScreenBounds(mainCam);
	}

	// return all widgets attached to the given collider object
	public List<Widget> FindWidgetFromColliderObject(GameObject colliderObj)
	{
		// Results are cached per collider object, including empty lists. This class never removes
		// an entry, so widgets created later for an already cached collider are not seen.
		List<Widget> result = new List<Widget>();
		if (mapColliderToWidgets.ContainsKey(colliderObj))
			return mapColliderToWidgets[colliderObj];

		// this object can receive multiple widgets so this is inherently slow, hence the cache
		Widget[] widgetArray = Resources.FindObjectsOfTypeAll(typeof(Widget)) as Widget[];
		if(null != widgetArray)
		{
			foreach(Widget w in widgetArray)
			{
				if(colliderObj == w.colliderObject)
				{
					result.Add(w);
				}
			}
		}
		mapColliderToWidgets.Add(colliderObj, result);
		return mapColliderToWidgets[colliderObj];
	}

	private void GetCentrePoint()
	{
		foreach (Transform child in transform)
		{
			if ("Cursor centre point" == child.name)
			{
				xfmCentrePoint = child;
				return;
			}
		}
	}

	bool CanCheckHover()
	{
		// No hover checks while faded, so a hidden cursor can't highlight widgets.
		return checkingHover && Time.time > nextHoverCheck && !cursorFading.IsFaded;
	}

	private Ray GetHoverRay()
	{
		// Going world to screen and back gives a ray from the camera through the cursor, so it
		// also works when the cursor sits off the camera axis.
		return mainCam.ScreenPointToRay(mainCam.WorldToScreenPoint(xfmCursor.position));
	}

	private bool IsWigglingTooMuch()
	{
		if(wiggleJoystick)
		{
			return(wiggleJoystick.IsWiggling);
		}
		return false;
	}

	/// <summary>
	/// screenBounds keeps y as the top edge and height as the distance downward, so the vertical
	/// range is y - height to y. For example, corners (-8,-4.5) and (8,4.5) give Rect(-8, 4.5, 16,
	/// 9).
	/// </summary>
	private void CalculateScreenBounds(Camera cam)
	{
		if (Utility.GetVrEnabled())
		{
			// VR bounds are centred on the origin. For example, screenBoundsVr (4,2) gives x from
			// -2 to 2 and y from 1 down to -1.
			screenBounds = new Rect(-screenBoundsVr.x * 0.5f, screenBoundsVr.y * 0.5f, screenBoundsVr.x, screenBoundsVr.y);
		}
		else
		{
			// use the cursor's depth, viewport corners give the world space bounds
			float z = transform.position.z;
			Vector3 vBottomLeft = cam.ViewportToWorldPoint(new Vector3(0, 0, z));
			Vector3 vTopRight = cam.ViewportToWorldPoint(new Vector3(1, 1, z));
			screenBounds = new Rect(vBottomLeft.x, vTopRight.y, vTopRight.x - vBottomLeft.x, vTopRight.y - vBottomLeft.y);
		}
	}

	private void UpdateCursorDepth()
	{
		if (xfmCursor)
		{
			// hit objects with the cursor depth mask and move the centre point to that depth
			Ray ray = GetHoverRay();
			RaycastHit hit;
			// The centre point only moves on a hit within 1000 units, otherwise it keeps its last
			// depth.
			if (Physics.Raycast(ray, out hit, 1000, checkCursorDepthMask))
			{
				xfmCentrePoint.position = hit.point;
			}
		}
	}

	void UpdateContinuous()
	{
		// if holding directional keys, move
		xfmCursor.position += PlayerInput * Time.deltaTime * deltaTimeMult;
		if (xfmCursor.position.x < screenBounds.x)
		{
			Vector3 v = xfmCursor.position;
			v.x = screenBounds.x;
			xfmCursor.position = v;
		}
		else if (xfmCursor.position.x > screenBounds.x + screenBounds.width)
		{
			Vector3 v = xfmCursor.position;
			v.x = screenBounds.x + screenBounds.width;
			xfmCursor.position = v;
		}
		// y is clamped against the top edge first, then against top minus height.
		if (xfmCursor.position.y > screenBounds.y)
		{
			Vector3 v = xfmCursor.position;
			v.y = screenBounds.y;
			xfmCursor.position = v;
		}
		else if (xfmCursor.position.y < screenBounds.y - screenBounds.height)
		{
			Vector3 v = xfmCursor.position;
			v.y = screenBounds.y - screenBounds.height;
			xfmCursor.position = v;
		}
		// Maps the cursor to 0..1 across the bounds. With Rect(-8, 4.5, 16, 9), x = 0 gives 0.5, y
		// = 4.5 (top) gives 1 and y = -4.5 gives 0.
		m_screenPos.x = (xfmCursor.position.x - screenBounds.x) / screenBounds.width;
		m_screenPos.y = 1f - (screenBounds.y - xfmCursor.position.y) / screenBounds.height;

		if (CanCheckHover())
		{
			// Only starts new hovers once an unhover has happened; stop messages are still sent.
			CheckHover(didUnhover);		// if we've previously unhovered then that's our cue to stop checking, not when moving the mouse just to the edge of a widget

			if (doVrCursorOffset)
			{
				UpdateCursorDepth();
			}
		}
	}

	void UpdateMouse()
	{
		if (!mainCam)
		{
			return;
		}
		Vector3 worldPos = PlayerInput;

		// apply mouse intersect
		Ray ray = mainCam.ScreenPointToRay(worldPos);
		float hitDist;
		if (cursorPlane.Raycast(ray, out hitDist))
		{
			worldPos = ray.GetPoint(hitDist);
		}
		xfmCursor.position = worldPos;
		m_screenPos.x = (xfmCursor.position.x - screenBounds.x) / screenBounds.width;
		m_screenPos.y = 1f - (screenBounds.y - xfmCursor.position.y) / screenBounds.height;

		if (CanCheckHover())
		{
			CheckHover(didUnhover);		// if we've previously unhovered then that's our cue to stop checking, not when moving the mouse just to the edge of a widget
		}
	}

	void UpdateTouch()
	{
		Vector3 worldPos = PlayerInput;

		// apply touch intersect
		Ray ray = mainCam.ScreenPointToRay(worldPos);
		float hitDist;
		if (cursorPlane.Raycast(ray, out hitDist))
		{
			worldPos = ray.GetPoint(hitDist);
		}
		xfmCursor.position = worldPos;
		m_screenPos.x = (xfmCursor.position.x - screenBounds.x) / screenBounds.width;
		m_screenPos.y = 1f - (screenBounds.y - xfmCursor.position.y) / screenBounds.height;

		if (CanCheckHover())
		{
			CheckHover(didUnhover);		// if we've previously unhovered then that's our cue to stop checking, not when moving the mouse just to the edge of a widget
		}
	}

	void UpdatePointer()
	{
		Vector3 dir = PlayerInput;
		// Clamps to half the bounds on each side of the origin. For example, a width of 16 gives
		// -8 to 8.
		dir.x = Mathf.Clamp(dir.x, -screenBounds.width * 0.5f, screenBounds.width * 0.5f);
		dir.y = Mathf.Clamp(dir.y, -screenBounds.height * 0.5f, screenBounds.height * 0.5f);
		xfmCursor.position = new Vector3(dir.x, dir.y, 1f);
		// The pointer mode treats the cursor as fixed at screen centre.
		m_screenPos.x = m_screenPos.y = 0.5f;

		if (CanCheckHover())
		{
			CheckHover(didUnhover);		// if we've previously unhovered then that's our cue to stop checking, not when moving the mouse just to the edge of a widget

			if(doVrCursorOffset)
			{
				UpdateCursorDepth();
			}
		}
	}

	void UpdateTactile()
	{
		if (CanCheckHover())
		{
			if (null == tactileVrControls || 0 == tactileVrControls.Count)
			{
				// no tactile controllers to track
			}
			// single controller case, e.g. one handed mode
			else if (1 == tactileVrControls.Count)
			{
				if (null == tactileVrControls[0].TrackedObject)
				{
					if (overObject || !didUnhover)
					{
						gameObject.SendMessage("MsgStopHovering");
					}
				}
				else
				{
					HoveredObject = tactileVrControls[0].TrackedObject;
					ResolveHoverInteractable(didUnhover, HoveredObject);
				}
			}
			else
			{
				// With two controllers, index 0 is treated as the left hand and is preferred when
				// both track something.
				GameObject handL = tactileVrControls[0].TrackedObject;
				GameObject handR = tactileVrControls[1].TrackedObject;
				if (null == handL && null == handR)
				{
					if (overObject || !didUnhover)
					{
						gameObject.SendMessage("MsgStopHovering");
					}
				}
				else 
				{
					if (overObject)
					{
						// A new left-hand target replaces the current hover; the right hand's
						// takes it only while the left hand tracks nothing.
						if (null != handL && HoveredObject != handL)
						{
							gameObject.SendMessage("MsgStopHovering");
							HoveredObject = handL;
						}
						else if (null == handL && null != handR && HoveredObject != handR)
						{
							gameObject.SendMessage("MsgStopHovering");
							HoveredObject = handR;
						}
						ResolveHoverInteractable(didUnhover, HoveredObject);
					}
					else
					{
						if (null != handL)
							HoveredObject = handL;
						else
							HoveredObject = handR;
						ResolveHoverInteractable(didUnhover, HoveredObject);
					}
				}
			}
			// Tactile mode has its own throttle here because CheckHover is not used.
			nextHoverCheck = Time.time + hoverParams.hoverInterval;
		}
		// In tactile mode PlayerInput is a world position, used without clamping.
		xfmCursor.position = PlayerInput;
	}

	public Vector2 GetScreenPosition()
	{
		return new Vector2(xfmCursor.position.x / screenBounds.width * 0.5f, xfmCursor.position.y / screenBounds.height * 0.5f);
	}

	public void ForceScreenPosition(Vector2 pos01)
	{
		Vector3 pos = xfmCursor.position;
		pos.x = screenBounds.width * pos01.x;
		pos.y = screenBounds.height * pos01.y;
		xfmCursor.position = pos;
	}

	/**
	 * Variable to determine control mode for everything
	 */
	public void SetMode(InputMode mode)
	{
		Mode = mode;
		switch (Mode)
		{
		case InputMode.Continuous:
			ControlType = ControlType.Joystick;
			break;
		case InputMode.Discrete:
			ControlType = ControlType.Mouse;
			break;
		case InputMode.Pointer:
			ControlType = ControlType.VrPointer;
			break;
		case InputMode.Tactile:
			// The controller list is a snapshot taken when the mode is set. Controllers created
			// later are not tracked. Tactile leaves ControlType unchanged.
			tactileVrControls = new List<TactileVrControls>(FindObjectsOfType<TactileVrControls>());
			break;
		case InputMode.Touch:
			ControlType = ControlType.Touch;
			break;

		}
	}

	/********************** INPUT **************************************** */
	private void CheckHover(bool doStartHovers = true)
	{
		// if doing the joystick thing, then don't bother doing the hover raycast if the player is stirring away too much
		if (wiggleJoystick && wiggleJoystick.IsWiggling)
		{
			if (overObject)
			{
				gameObject.SendMessage("MsgStopHovering");
			}
			return;
		}

		Ray ray = GetHoverRay();
		RaycastHit hit;

		if (Physics.Raycast(ray, out hit, 1000f, checkHoverLayerMask))
		{
			if ("Interactive" == hit.transform.gameObject.tag)
			{
				ResolveHoverInteractable(doStartHovers, hit.transform.gameObject);
			}
			else if ("Decorative" == hit.transform.gameObject.tag)
			{
				ResolveHoverSimpleWidget(doStartHovers, hit.transform.gameObject);
			}
			else
			{
				// A hit on an untagged object counts as hovering nothing.
				if (overObject || !didUnhover)
				{
					gameObject.SendMessage("MsgStopHovering");
				}
			}
		}
		else
		{
			if(overObject || !didUnhover)
			{
				gameObject.SendMessage("MsgStopHovering");
			}
		}
		// Throttles raycasts to one per hoverInterval; CanCheckHover compares against this
		// timestamp.
		nextHoverCheck = Time.time + hoverParams.hoverInterval;
	}

	private void ResolveHoverInteractable(bool doStartHovers, GameObject hitObj)
	{
		if (overObject)
		{
			if (null != HoveredObject && HoveredObject != hitObj)
			{
				gameObject.SendMessage("MsgStopHovering");
				if (doStartHovers)
					gameObject.SendMessage("MsgStartHovering", hitObj);
			}
		}
		else if (doStartHovers)
		{
			gameObject.SendMessage("MsgStartHovering", hitObj);
		}
		HoveredObject = hitObj;
	}

	/// <summary>
	/// Unlike ResolveHoverInteractable, HoveredObject is not set here except through
	/// MsgStartHovering.
	/// </summary>
	private void ResolveHoverSimpleWidget(bool doStartHovers, GameObject hitObj)
	{
		if (overObject)
		{
			// Switching straight from one object to another sends stop then start, so listeners
			// never see two hovers at once.
			if (null != HoveredObject && HoveredObject != hitObj)
			{
				gameObject.SendMessage("MsgStopHovering");
				if (doStartHovers)
					gameObject.SendMessage("MsgStartHovering", hitObj);
			}
		}
		else if (doStartHovers)
		{
			gameObject.SendMessage("MsgStartHovering", hitObj);
		}
	}

	public void PressActionButton()
	{
		buttonWasPressed = true;
		buttonIsPressed = true;
	}

	public void ReleaseActionButton()
	{
		buttonWasReleased = true;
		buttonIsPressed = false;
	}

	/*
	 * Pressing a game object should:
	 * 
	 * 1. Record that the button was hit so widgets can test against it next frame, AFTER calclating all game object movement.
	 * If a widget is touched this frame, it will still appear to be not touched
	 * 
	 * 
	 */
	private void CheckActionButton()
	{
		if (buttonWasPressed)
		{
			buttonPressStartTime = Time.time;

			// do a hover check since its the quickest way of making sure we've got the right object
			if (Mode != InputMode.Tactile)
			{
				CheckHover(true);
			}

			// Anything not tagged Interactive, including nothing, counts as a failed grab.
			activeObject = HoveredObject;
			if (null != activeObject && "Interactive" == activeObject.tag)
			{
				GrabActiveObject();
			}
			else
			{
				FailGrab();
			}
		}
		else if (buttonWasReleased && Grabbing)
		{
			ReleaseActiveObject();
		}
	}

	private void FailGrab()
	{
		gameObject.GetComponent<Animator>().SetTrigger("grabbedNothing");

		if(failTapParams.doFailTapSound)
		{
			// Each failed tap adds its own AudioSource, so overlapping taps don't cut each other
			// off. Each source is removed after 3 seconds.
			AudioSource src = gameObject.AddComponent<AudioSource>();
			src.outputAudioMixerGroup = failTapParams.amxChannel;
			// The pitch is picked uniformly between minPitch and maxPitch. For example, 0.9 and
			// 1.1 with Random.value 0.5 gives 1.0.
			src.pitch = failTapParams.minPitch + (failTapParams.maxPitch - failTapParams.minPitch) * UnityEngine.Random.value;
			src.PlayOneShot(failTapParams.sndFailTap);
			Destroy(src, 3f);
		}
	}

	private void GrabActiveObject()
	{
		Grabbing = true;
		EventManager.Push(Events.EvtGrabbedWidget.ToString(), new object[] { activeObject });
		// button press => get widget => grab message to construct object that takes over player control
	}

	private void ReleaseActiveObject()
	{
		Grabbing = false;

		if (null != activeObject)
		{
			var widgets = FindWidgetFromColliderObject(activeObject);
			bool anyMovement = false;
			foreach (Widget w in widgets)
			{
				if (w.widgetMoves)
				{
					anyMovement = true;
					break;
				}
			}

			/*
			 * Follow code placement deliberately below the button presses AND below the release message for the object, 
			 * to preserve the possibility of a few more frames with the active object available incase the cursor needs
			 * to lerp around or something.
			 */
			if (followMovingTransforms)
			{
				// put the cursor in the spot where the moving widget is.
				if (Time.time - buttonPressStartTime > timeBeforeFollow)
				{
					if (anyMovement)
					{
						PutCursorOnMovableWidget();
					}
				}
			}
		}

		// activeObject is cleared before the release event goes out.
		activeObject = null;
		EventManager.Push(Events.EvtReleasedWidget.ToString(), new object[] { null, SendMessageOptions.DontRequireReceiver });
	}

	private void PutCursorOnMovableWidget()
	{
		Transform xfmObject = activeObject.transform;
		// Cast from the camera toward the widget onto a plane at the cursor's current z, so the
		// cursor covers the widget on screen without changing depth.
		Plane zplane = new Plane(Vector3.back, xfmCursor.position);
		Vector3 camPos = Camera.main.transform.position;
		Vector3 argDir = (xfmObject.position - camPos).normalized;
		Ray ray = new Ray(camPos, argDir);
		float rayDist = 0f;
		zplane.Raycast(ray, out rayDist);

		xfmCursor.position = ray.GetPoint(rayDist);
		m_screenPos.x = (xfmCursor.position.x - screenBounds.x) / screenBounds.width;
		m_screenPos.y = 1f - (screenBounds.y - xfmCursor.position.y) / screenBounds.height;

		// move the spheres to their leaders
		for (int i = 0; i < spheres.Length; i++)
		{
			spheres[i].transform.position = sphereLeaders[i].transform.position;
		}
	}

	public void ForceTapRelease()
	{
		if (Grabbing)
		{
			ReleaseActiveObject();
		}
	}

	public GameObject GetActiveObject()
	{
		return activeObject;
	}

	#region UNITY_EVENTS
	void Awake()
	{
		cursorFading = gameObject.GetComponent<CursorFading>();
		hoverVibrate = gameObject.GetComponent<JoystickVibrateOnHover>();

		levelMaster = FindObjectOfType<LevelMaster>();

		if(null == cursorAnimator)
		{
			cursorAnimator = Utility.GetComponentOnSelf<Animator>(this, true);
			if (null != cursorAnimator && null != levelMaster && null != levelMaster.cursorController)
			{
				cursorAnimator.runtimeAnimatorController = levelMaster.cursorController;
			}
		}

		// A plane facing the camera through (0,0,1), so mouse and touch rays land at z = 1, the
		// same depth UpdatePointer uses.
		cursorPlane = new Plane(Vector3.back, Vector3.forward);		// for raycasting cursor following

		// Scales the prefab's own scale, so the cursor ends up scaleMult times its authored size.
		transform.localScale *= scaleMult;

		if (null == srcAudio)
		{
			// assume its a component on self, ease editor time tweaks if forgot to assign
			srcAudio = Utility.GetComponentOnSelf<AudioSource>(this, true);
		}

		GetCentrePoint();

		Mode = InputMode.Unknown;

		// adding handlers manually, I don't bother doing a scan for 'MsgNameOfMessageWithoutTheMsgPrefix', 
		// since there aren't many that I need this object to respond too, and that feels messy anyways.


		if (null == xfmCursor)
		{
			xfmCursor = transform;
		}

		Utility.AddSendMessageComponent(gameObject, Events.EvtPause);
		Utility.AddSendMessageComponent(gameObject, Events.EvtUnpause);
		Utility.AddSendMessageComponent(gameObject, Events.EvtControlsDisabled);
		Utility.AddSendMessageComponent(gameObject, Events.EvtControlsEnabled);
		Utility.AddSendMessageComponent(gameObject, Events.EvtGrabbedWidget);
		Utility.AddSendMessageComponent(gameObject, Events.EvtReleasedWidget);
		Utility.AddSendMessageComponent(gameObject, Events.EvtGnogStartFlip);
		Utility.AddSendMessageComponent(gameObject, Events.EvtGnogStopFlip);
		Utility.AddSendMessageComponent(gameObject, Events.EvtVrDisabled);
		Utility.AddSendMessageComponent(gameObject, Events.EvtVrEnabled);

	}

	private List<TactileVrControls> tactileVrControls = new List<TactileVrControls>();

	IEnumerator Start()
	{
		overObject = true;
		m_screenPos = 0.5f * Vector2.one;
		EventManager.Push(Events.EvtCursorSpawned.ToString(), null);
		mainCam = Camera.main;

		// keep the last child of the cursor as its mesh
		foreach (Transform child in xfmCursor)
		{
			xfmCursorMesh = child;
		}

		wiggleJoystick = FindObjectOfType<GnogJoystickWiggle>();

		foreach (GnogCursorFollow cursorFollow in FindObjectsOfType<GnogCursorFollow>())
		{
			cursorFollow.cursorXfm = xfmCentrePoint;
			cursorFollow.cursorCam = mainCam;
		}

		if (Utility.GetVrEnabled())
		{
			GnogVrManager vrManager = UnityEngine.Object.FindObjectOfType<GnogVrManager>();
			doVrCursorOffset = vrManager.doVrCursorOffset;
		}

		foreach (FollowObject follower in gameObject.GetComponentsInChildren<FollowObject>())
		{
			follower.momentumValue = flowMomentum;
		}

		// assign colours
		levelMaster = FindObjectOfType<LevelMaster>();
		if (null != levelMaster && levelMaster.cursorColours.Length > 0)
		{
			// Colours cycle over the spheres. With 3 colours and 5 spheres the indices are
			// 0,1,2,0,1. Spheres without AnimateMaterialColour don't advance the index.
			int idxColour = 0;
			for (int i = 0; i < spheres.Length; i++)
			{
				// it'll be easier to tweak the material on them manually
				AnimateMaterialColour anim = spheres[i].GetComponent<AnimateMaterialColour>();
				if (null != anim)
				{
					anim.colour = levelMaster.cursorColours[idxColour];
					idxColour = (idxColour + 1) % levelMaster.cursorColours.Length;
				}
			}
		}

		for (int i = 0; i < spheres.Length; i++)
		{
			Renderer r = spheres[i].GetComponent<Renderer>();
			r.sortingLayerName = "Cursor";
		}

		cursorAnimator.SetBool("doIntro", true);
		while (Animator.StringToHash("Intro") == cursorAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash ||
			Animator.StringToHash("IntroMobile") == cursorAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash)
		{
			yield return null;
		}
		if (doVrCursorOffset)
		{
			UpdateCursorDepth();
		}
		if (mainCam)
		{
			CalculateScreenBounds(mainCam);
		}
		// Controls are enabled only once the animator reaches the idle state, which ends the
		// intro.
		while (Animator.StringToHash("MouseGroup-Idle") != cursorAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash)
		{
			yield return null;
		}
		introAnimFinished = true;

		debug = FindObjectOfType<GnogDebug>();

		// Enabling goes through the event system, so MsgControlsEnabled runs like any other
		// enable.
		EventManager.Push(Events.EvtControlsEnabled.ToString(), null);

		yield return null;

	}

	void Update()
	{
		if (null != recentreInterpolator)
		{
			// Once the interpolator stops, it is destroyed, and this block is skipped from then
			// on.
			xfmCursor.position = Vector3.Lerp(recentreStartPos, recentreDestPos, recentreInterpolator.Value);
			if (!recentreInterpolator.Interpolating)
			{
				Destroy(recentreInterpolator);
			}
		}

		// The grabbed widget drives the cursor while Grabbing, so no input mode moves it here.
		if (ControlsEnabled)
		{
			if (Grabbing)
			{

			}
			else if (InputMode.Continuous == Mode && IsWigglingTooMuch())
			{
				// don't let the control system move the cursor, to avoid error
			}
			else
			{
				switch (Mode)
				{
					case InputMode.Continuous:
					{
						UpdateContinuous();
						break;
					}
					case InputMode.Discrete:
					{
						UpdateMouse();
						break;
					}
					case InputMode.Pointer:
					{
						UpdatePointer();
						break;
					}
					case InputMode.Tactile:
					{
						UpdateTactile();
						break;
					}
					case InputMode.Touch:
					{
						UpdateTouch();
						break;
					}
				}
			}
			if (checkingButtons)
			{
				CheckActionButton();
			}
		}

		else if (introAnimFinished)
		{
			// controls are off, but keep the screen position in step with the cursor
			m_screenPos.x = (xfmCursor.position.x - screenBounds.x) / screenBounds.width;
			m_screenPos.y = 1f - (screenBounds.y - xfmCursor.position.y) / screenBounds.height;
		}
	}

	/**
	 * Cleanup frame based events at end.
	 */
	void LateUpdate()
	{
		// Press and release are one-frame edges: set by PressActionButton/ReleaseActionButton,
		// read in Update, then cleared here after every Update has run.
		buttonWasPressed = false;
		buttonWasReleased = false;
	}
	#endregion

	private void OnDestroy()
	{
		EventManager.Push(Events.EvtCursorDestroyed.ToString(), null);
	}
}

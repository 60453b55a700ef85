/*
 * spins the wart with the left stick. Grabbing the wart collider swaps the flourish animation
 * control for the control one, and spinning the stick adds turns to spinCounter. The swish
 * interpolator is smoothed toward that count. Releasing swaps the two controls back.
 */
using UnityEngine;
using InControl;

/// <summary>
/// ah the face!
/// </summary>
public class BedroomFace : MonoBehaviour
{
	[SerializeField]
	GenericFacingControls facingControls;

	[SerializeField]
	Interpolator interpolator;

	[SerializeField]
	Collider wartCollider;
	[SerializeField]
	InterpolatorControlledAnimation flourishAnimControl;
	[SerializeField]
	InterpolatorControlledAnimation controlAnimControl;

	[SerializeField]
	float wartSwishLerp = 0.1f;
	[SerializeField]
	Interpolator wartSwishInterpolator;

	bool grabbed = false;

	float spinCounter;
	Vector3 prevAngle;

	void MsgGrabbedWidget(GameObject obj)
	{
		if(obj == wartCollider.gameObject)
		{
			Grab();
		}
	}
	void MsgReleasedWidget()
	{
		if(grabbed)
		{
			Release();
		}
	}

	void Grab()
	{
		grabbed = true;
		// setting Value and the GoTo target to the same number makes the change instant, with
		// nothing left to smooth.
		interpolator.Value = 0.0f;
		interpolator.GoTo(new SmoothingData(0.0f, 1.0f, 0.0f), Smoothing.LowPass);

		flourishAnimControl.enabled = false;
		controlAnimControl.enabled = true;

		// the first reading after a grab is measured from straight up, so a stick held to the
		// right adds a quarter turn at once.
		prevAngle = Vector3.up;
	}

	void Release()
	{
		grabbed = false;

		interpolator.Value = 1.0f;
		interpolator.GoTo(new SmoothingData(1.0f, 1.0f, 0.0f), Smoothing.LowPass);

		flourishAnimControl.enabled = true;
		controlAnimControl.enabled = false;
	}

	void UpdateGrabbed()
	{
		var xAxis = InputManager.ActiveDevice.LeftStickX.Value;
		var yAxis = InputManager.ActiveDevice.LeftStickY.Value;

		// magnitude is too close to the center, ignore it
		var magnitude = Mathf.Sqrt(((xAxis * xAxis) + (yAxis * yAxis)));

		// readings under 0.75, e.g. a stick at (0.5, 0.5) with about 0.71, are skipped and
		// prevAngle is kept.
		if(0.75f > magnitude) return;

		var axis = (xAxis * Vector3.right) + (yAxis * Vector3.up);
		var newAngle = Vector3.Angle(axis, prevAngle);
		// the sign of the cross product's z gives the direction: going from up to right,
		// cross(right, up).z is 1, so 90 degrees stays positive and adds 0.25.
		if(0.0f > Vector3.Cross(axis, prevAngle).z)
		{
			newAngle = -newAngle;
		}

		// spinCounter is never reset, so turns build up across grabs.
		spinCounter += (newAngle / 360.0f);

		wartSwishInterpolator.GoTo(new SmoothingData(spinCounter, wartSwishLerp, 0.0f), Smoothing.LowPass);
		prevAngle = axis;
	}

	public bool IsGrabbed()
	{
		return grabbed;
	}
	
	// Awake is called when the script instance is being loaded.
	void Awake()
	{
		wartCollider.enabled = false;
	}

	// Use this for initialization
	void Start()
	{
		if(null == facingControls)
		{
			facingControls = FindObjectOfType(typeof(GenericFacingControls)) as GenericFacingControls;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		if(grabbed) UpdateGrabbed();
	}
}

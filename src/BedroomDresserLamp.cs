using UnityEngine;
using InControl;

public class BedroomDresserLamp : MonoBehaviour
{
	[SerializeField]
	GameObject affordanceObj;

	[SerializeField]
	Interpolator interpolator;
	public AnimationClip animClip;

	[SerializeField]
	Interpolator dresserOnInterpolator;
	public AnimationClip dresserOnAnimClip;

	[SerializeField]
	float startValue;

	[SerializeField]
	float moveLerp = 0.01f;
	bool grabbed = false;

	[SerializeField]
	float stickMult = 0.5f;

	[SerializeField]
	Interpolator volInterpolator;
	[SerializeField]
	AudioClip sndSnapForward;
	[SerializeField]
	AudioClip sndSnapBackward;

	[SerializeField]
	float snapOnThresh = 0.8f;
	float realValue;

	bool initialState = true;
	[SerializeField]
	float topVol = 0.5f;
	[SerializeField]
	float onLerp = 0.1f;
	[SerializeField]
	float offLerp = 0.1f;
	[SerializeField]
	float snapLerp = 0.01f;

	// default to false, it is updated to indicate we are playing the continual sound
	bool playingAudio = false;

	void MsgGrabbedWidget(GameObject obj)
	{
		if(obj == affordanceObj)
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
	}

	/// <summary>
	/// release the switch, determine if it is in the on or off section and flip it
	/// </summary>
	void Release()
	{
		grabbed = false;

		// On release the switch snaps fully on above snapOnThresh, otherwise off, and realValue is
		// snapped with it.
		if(snapOnThresh < interpolator.Value)
		{
			interpolator.GoTo(new SmoothingData(1.0f, snapLerp, 0.0f), Smoothing.LowPass);
			realValue = 1.0f;
		}
		else
		{
			interpolator.GoTo(new SmoothingData(0.0f, snapLerp, 0.0f), Smoothing.LowPass);
			realValue = 0.0f;
		}

		StopContinualAudio();
	}

	/// <summary>
	/// update the realValue on the dresser lamp
	/// </summary>
	void UpdateGrabbed()
	{
		var axis = 0.0f;
		// Uses the stick when joystick controls are present and the horizontal mouse axis
		// otherwise. The search runs every frame while the switch is held.
		if(null != FindObjectOfType<JoystickControls>())
		{
			axis = InputManager.ActiveDevice.LeftStickX.Value;
		}
		else
		{
			axis = Input.GetAxis("mouse x");
		}

		var mult = axis * stickMult;
		realValue += mult;
		// Clamped inside the range so the exact ends mean "at the stop". Example: 0.98 plus 0.05
		// becomes 0.999, which stops the sound.
		realValue = Mathf.Clamp(realValue, 0.001f, 0.999f);

		if(playingAudio)
		{
			// The sound stops when input is near zero or the switch is at either stop, and starts
			// only when the switch is moving between them.
			if((0.05f > Mathf.Abs(axis)) ||
				(realValue == 0.001f) ||
				(realValue == 0.999f))
			{
				StopContinualAudio();
			}
		}
		else
		{
			if((0.05f < Mathf.Abs(axis)) && 
				(realValue != 0.001f) &&
				(realValue != 0.999f))
			{
				PlayContinualAudio();
			}
		}

		interpolator.GoTo(new SmoothingData(realValue, moveLerp, 0.0f), Smoothing.LowPass);
	}

	/// <summary>
	/// a continual sound plays while the switch is moved between the 2 ends
	/// 
	/// calling PlayContinualAudio and StopContinualAudio will fade in and out
	/// volInterpolator
	/// </summary>
	void PlayContinualAudio()
	{
		playingAudio = true;
		volInterpolator.GoTo(new SmoothingData(topVol, onLerp, 0.0f), Smoothing.LowPass);
	}

	void StopContinualAudio()
	{
		playingAudio = false;
		volInterpolator.GoTo(new SmoothingData(0.0f, offLerp, 0.0f), Smoothing.LowPass);
	}

	void Start()
	{
		initialState = true;

		interpolator.Value = startValue;

		realValue = startValue;
		// A smoothing of 1 jumps the switch straight to its start value without easing.
		interpolator.GoTo(new SmoothingData(startValue, 1.0f, 0.0f), Smoothing.LowPass);

		var widget = gameObject.GetComponent<Widget>();

		Gnog.Utility.ConnectWidgetToIca(widget, interpolator, animClip);
		Gnog.Utility.ConnectWidgetToIca(widget, dresserOnInterpolator, dresserOnAnimClip);

		// begin playing at 0 volume
		// the sound must be long running to follow the expectations placed on it
		GetComponent<AudioSource>().volume = 0.0f;
		// The source plays silently from the start; only the volume interpolator makes it heard.
		GetComponent<AudioSource>().Play();
	}

	void Update()
	{
		var value = interpolator.Value;
		// Only the fractional part is checked. initialState clears once the value sits between
		// 0.25 and 0.75 of a turn.
		value -= Mathf.Floor(value);

		if(initialState)
		{
			if((0.25f < value) && (0.75f > value))
			{
				initialState = false;
			}
		}

		if(grabbed)
		{
			UpdateGrabbed();
		}

		GetComponent<AudioSource>().volume = volInterpolator.Value;
	}
}

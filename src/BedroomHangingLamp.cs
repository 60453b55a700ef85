using UnityEngine;
using InControl;

/// <summary>
/// the hanging lamp
/// </summary>
public class BedroomHangingLamp : MonoBehaviour
{
	[SerializeField]
	GameObject animatingObj;

	[SerializeField]
	GameObject affordanceObj;
	[SerializeField]
	Transform affordancePt;

	[SerializeField]
	Interpolator interpolator;
	public AnimationClip animClip;

	public Interpolator lampOnInterpolator;
	public AnimationClip lampOnAnimClip;


	[SerializeField]
	float moveLerp = 0.01f;
	[SerializeField]
	float startValue = 1.0f;
	[SerializeField]
	float stickMult = 1.0f;
	bool grabbed = false;

	float realValue;
	float lastSnap;

	bool playingAudio = false;
	[SerializeField]
	float topVol = 0.5f;
	[SerializeField]
	float onLerp = 0.1f;
	[SerializeField]
	float offLerp = 0.1f;

	[SerializeField]
	float onThresh = 0.95f;
	[SerializeField]
	float onRewindLerp = 0.1f;

	[SerializeField]
	float offThresh = 0.05f;
	[SerializeField]
	float offRewindLerp = 0.1f;

	[SerializeField]
	Interpolator volInterpolator;
	[SerializeField]
	AudioClip sndSnapBackward;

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

		// pick up from where the lamp currently is
		realValue = interpolator.Value;
	}

	void UpdateGrabbed()
	{
		var axis = 0.0f;
		if(null != FindObjectOfType<JoystickControls>())
		{
			axis = InputManager.ActiveDevice.LeftStickX.Value;
		}
		else
		{
			axis = Input.GetAxis("mouse x");
		}

		var mult = axis * stickMult;
		// The added value is stored and then clamped to the range 0 to 1.
		realValue = Mathf.Clamp(realValue += mult, 0.0f, 1.0f);

		interpolator.GoTo(new SmoothingData(realValue, moveLerp, 0.0f), Smoothing.LowPass);

		if(playingAudio)
		{
			// Volume follows the smoothed position, not the target, and the sound only plays
			// between 0.05 and 0.95 while the stick moves.
			if((0.05f > interpolator.Value) || (0.95f < interpolator.Value) || (0.05f > Mathf.Abs(axis)))
			{
				StopContinualAudio();
			}
		}
		else
		{
			if((0.05f < interpolator.Value) && (0.95f > interpolator.Value) && (0.05f < Mathf.Abs(axis)))
			{
				PlayContinualAudio();
			}
		}
	}

	/// <summary>
	/// let the lamp go. based on where it is, rewind or fastforward
	/// </summary>
	void Release()
	{
		grabbed = false;

		// The lamp changes state only when released past the far threshold; otherwise it rewinds
		// to the last state.
		if(0.0f == lastSnap)
		{
			if(onThresh < realValue)
			{
				lastSnap = 1.0f;
			}
		}
		else if(1.0f == lastSnap)
		{
			if(offThresh > realValue)
			{
				lastSnap = 0.0f;
			}
		}

		StopContinualAudio();
		// Each direction has its own rewind speed, chosen by the state being returned to.
		interpolator.GoTo(new SmoothingData(lastSnap, (0.0f == lastSnap) ? offRewindLerp : onRewindLerp, 0.0f), Smoothing.LowPass);
	}

	/// <summary>
	/// a continual sound plays while the lamp is moved between the 2 ends (0.05ish to 0.95ish)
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

	// Use this for initialization
	void Start()
	{
		// With startValue 1 the lamp begins in the on state.
		interpolator.Value = realValue = lastSnap = startValue;

		var widget = gameObject.GetComponent<Widget>();
		Gnog.Utility.ConnectWidgetToIca(widget, interpolator, animClip);
		Gnog.Utility.ConnectWidgetToIca(widget, lampOnInterpolator, lampOnAnimClip);
		
		// begin playing at 0 volume
		// the sound must be long running to follow the expectations placed on it
		GetComponent<AudioSource>().volume = 0.0f;
		GetComponent<AudioSource>().Play();
	}
	
	// Update is called once per frame
	void Update()
	{
		if(grabbed)
		{
			UpdateGrabbed();
		}

		GetComponent<AudioSource>().volume = volInterpolator.Value;
	}
}

/*
 * Drives a mouth widget that stays locked until Unlock is called, with the collider of its
 * SimpleMouth opening disabled at Start. Grab and release messages track whether the mouth's own
 * widget is held. When it is not held and the mouth is not open, the mouth interpolator eases back
 * toward zero. Every frame the audio source's volume follows that interpolator. After unlocking,
 * the first arrival message plays a singing animation, a rumble and hides the tooth objects.
 */
using UnityEngine;

public class BedroomMouth : MonoBehaviour
{
	[SerializeField] private float returnLerp = 0.01f;

	Widget widget;
	WidgetHoverOneShot widgetHover;
 	SimpleMouth mouthOpening;

	[SerializeField] Interpolator mouthInterpolator;
	[SerializeField] Animation animationComponent;
	[SerializeField] AnimationClip startSingingClip;
	[SerializeField] AnimationClip unlockedHoverClip;

	[SerializeField] SendMessageOnEvent evtHover;

	[SerializeField] 
	private VibrationType vibRumbleType;

	[SerializeField] private System.Collections.Generic.List<GameObject> toothThings = new System.Collections.Generic.List<GameObject>();

	[SerializeField] 
	private AudioClip sndOpenMouth;

	bool isLocked = true;
	bool grabbed = false;
	bool hasPlayedSinging = false;
	Vector2 prevstick;

	float currentLerp;

	void MsgGrabbedWidget(GameObject obj)
	{
		// Only grabs of this mouth's own widget collider count, so grab messages for other widgets
		// are ignored.
		if (obj == widget.colliderObject)
			Grab();

	}

	void MsgReleasedWidget()
	{
		if (grabbed)
			Release();	
	}

	void MsgArriveAtGnoggin(params object[] args)
	{
		// Singing needs the mouth unlocked and happens at most once, because StartSinging sets
		// hasPlayedSinging.
		if (!isLocked && !hasPlayedSinging && null != startSingingClip)
			StartSinging();	
		
	}

	void Grab()
	{
		grabbed = true;
	}

	void Release()
	{
		grabbed = false;
	}

	void Lock()
	{
		mouthOpening.widget.colliderObject.GetComponent<Collider>().enabled = false;
	}

	public void Unlock()
	{
		// The isLocked guard makes repeated calls harmless: only the first one swaps the hover
		// clip, re-enables the collider turned off in Lock and stops the hover event.
		if (isLocked)
		{
			isLocked = false;
			widgetHover.hoverClip = unlockedHoverClip;
			mouthOpening.widget.colliderObject.GetComponent<Collider>().enabled = true;
			evtHover.enabled = false;
			widget.colliderObject.tag = "Interactive";
		}
	}

	void StartSinging()
	{
		hasPlayedSinging = true;

		animationComponent.Blend(startSingingClip.name, 1, 0.01f);

		Vibration.Instance.PlayVibrationType(vibRumbleType);
		foreach (GameObject go in toothThings)
		{
			go.SetActive(false);
		}
	}

	void Awake()
	{
		mouthOpening = Gnog.Utility.GetComponentOnSelf<SimpleMouth>(this, true);
		widget = Gnog.Utility.GetComponentOnSelf<Widget>(this, true);
		widgetHover = gameObject.GetComponent<WidgetHoverOneShot>();
		// The source starts at volume zero and Update then sets its volume from the interpolator,
		// so it is only heard as the mouth opens.
		GetComponent<AudioSource>().volume = 0.0f;
		GetComponent<AudioSource>().Play();
	}

	void Start()
	{
		Lock();
		// Replaces the serialized evtHover with the first SendMessageOnEvent on this object whose
		// message is MsgHoverWidget; if none matches, the serialized reference is kept.
		foreach (SendMessageOnEvent s in gameObject.GetComponents<SendMessageOnEvent>())
		{
			if ("MsgHoverWidget" == s.message)
			{
				evtHover = s;
				break;
			}
		}
	}

	void Update()
	{
		// While the mouth is held nothing drives the interpolator here.
		if (grabbed)
		{
		}
		else if (!mouthOpening.Opened)
			mouthInterpolator.GoTo(new SmoothingData(0, returnLerp, 0), Smoothing.LowPass);
	
		GetComponent<AudioSource>().volume = mouthInterpolator.Value;
	}

}

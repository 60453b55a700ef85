/*
 * Raises a continuously playing sound while a widget is held and lowers it on release. Grab and
 * release messages, or the public Grab and Release calls, set the glide target of an interpolator
 * created in Awake. Update copies the interpolator's value into the volume.
 */
using UnityEngine;

public class AudioVolOnJoystickHold : MonoBehaviour
{
    [SerializeField]
    Widget widget;
    public AudioSource srcAudio;

    [System.NonSerialized]
    public Interpolator interpolator;

    [SerializeField]
    float onLerp = 0.1f;
    [SerializeField]
    float offLerp = 0.1f;

    bool grabbed;

    /// <summary>
    /// Only a grab whose object matches this widget's collider counts.
    /// </summary>
    void MsgGrabbedWidget(GameObject obj)
    {
        if (obj == widget.colliderObject)
        {
            Grab();
        }
    }

    /// <summary>
    /// Release is ignored unless this component recorded a grab.
    /// </summary>
    void MsgReleasedWidget()
    {
        if (grabbed)
        {
            Release();
        }
    }

    public void Grab()
    {
        grabbed = true;

        interpolator.GoTo(new SmoothingData(1.0f, onLerp, 0.0f), Smoothing.LowPass);
    }

    public void Release()
    {
        grabbed = false;

        interpolator.GoTo(new SmoothingData(0.0f, offLerp, 0.0f), Smoothing.LowPass);
    }

    void Awake()
    {
        if (null == srcAudio)
        {
            srcAudio = GetComponent<AudioSource>();

            if (null == srcAudio)
            {
                Object.Destroy(this);
                return;
            }
        }
        // The widget found on this object replaces any widget set in the inspector.
        widget = Gnog.Utility.GetComponentOnSelf<Widget>(this, true);
        // The source starts muted, and the interpolator's first target is 0, so nothing is heard
        // until a grab.
        srcAudio.volume = 0.0f;
        interpolator = gameObject.AddComponent<Interpolator>();
        interpolator.GoTo(new SmoothingData(0.0f, 1.0f, 0.0f), Smoothing.LowPass);
    }

    void Start () {
        // The clip plays from the start, and the interpolator alone decides how loud it is.
        srcAudio.Play();
	}
	
	// Update is called once per frame
	void Update () {
        
        srcAudio.volume = interpolator.Value;
	}
}

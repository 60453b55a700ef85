/*
 * Plays a click repeatedly while the left stick is pushed sideways. The stick amount picks the
 * time between clicks from freqCurve, and lastTick holds the time of the last click.
 */
using UnityEngine;
using InControl;

public class AudioWinchOnJoystickLeftRight : MonoBehaviour
{

    [SerializeField]
    AudioSource srcAudio;
    [SerializeField]
    AudioClip sndClick;
    [SerializeField]
    AnimationCurve freqCurve;
    [SerializeField]
    float minStick = 0.05f;

    float lastTick;

    void Tick()
    {
        srcAudio.PlayOneShot(sndClick);
        lastTick = Time.time;
    }

    // Use this for initialization
    void Start()
    {
    }

    void OnEnable()
    {
        // Resetting on enable means no click fires until a full interval has passed.
        lastTick = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        float val = Mathf.Abs(InputManager.ActiveDevice.LeftStickX.Value);
        if (minStick > val)
        {
            return;
        }

        // The curve returns seconds between clicks; if it gives 0.25 for the current push, a click
        // fires on the first frame more than 0.25 s after the last one.
        if ((Time.time - lastTick) > freqCurve.Evaluate(val))
        {
            Tick();
        }
    }
}

/*
 * Plays a click repeatedly while the left stick is pushed up or down. The stick amount picks the
 * interval from freqCurve, and each click uses the clip and volume of sndClick.
 */
using UnityEngine;
using InControl;

public class AudioWinchOnJoystickUpDown : MonoBehaviour
{

    [SerializeField]
    AudioSource srcAudio;
    [SerializeField]
    SoundEffectBasic sndClick;
    [SerializeField]
    AnimationCurve freqCurve;
    [SerializeField]
    float minStick = 0.05f;

    float lastTick;

    void Tick()
    {
        srcAudio.PlayOneShot(sndClick.snd, sndClick.vol);
        lastTick = Time.time;
    }

    // Use this for initialization
    void Start()
    {
    }

    void OnEnable()
    {
        // Starting the timer on enable stops a click from firing right away.
        lastTick = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        float val = Mathf.Abs(InputManager.ActiveDevice.LeftStickY.Value);
        if (minStick > val)
        {
            return;
        }

        // With a curve value of 0.1, holding the stick gives roughly ten clicks a second,
        // depending on frame timing.
        if ((Time.time - lastTick) > freqCurve.Evaluate(val))
        {
            Tick();
        }
    }
}

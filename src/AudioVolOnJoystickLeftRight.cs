/*
 * Sets volume from how far the left stick is pushed sideways. A response curve shapes the volume,
 * and a dead zone mutes the sound without stopping it.
 */
using UnityEngine;
using InControl;

public class AudioVolOnJoystickLeftRight : MonoBehaviour {

    [SerializeField]
    AudioSource srcAudio;
    [SerializeField]
    AnimationCurve responseCurve;
    [SerializeField]
    float minStick = 0.1f;
    
	// Use this for initialization
	void Start () {
        if (null == srcAudio)
        {
            srcAudio = GetComponent<AudioSource>();

            if (null == srcAudio)
            {
                Object.Destroy(this);
                return;
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
        // The absolute value treats pushes to the left and to the right alike.
        float val = Mathf.Abs(InputManager.ActiveDevice.LeftStickX.Value);
        // Below minStick the volume is zeroed, but the source keeps playing.
        if (minStick > val)
        {
            srcAudio.volume = 0.0f;
            return;
        }

        if (!srcAudio.isPlaying)
        {
            srcAudio.Play();
        }

        // The curve receives a value between minStick and 1 and returns the volume.
        srcAudio.volume = responseCurve.Evaluate(val);
	}
}

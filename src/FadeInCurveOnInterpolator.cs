/*
 * Waits until an interpolator reaches threshold, then plays a volume curve over time, scaled by
 * volMult. After that it removes itself, its game object or nothing, as destroyType says. A
 * coroutine Start handles the waiting and the timing.
 */
using System.Collections;
using UnityEngine;

public class FadeInCurveOnInterpolator : MonoBehaviour {

    [SerializeField]
    AudioSource srcAudio;
    [SerializeField]
    Interpolator interpolator;
    [SerializeField]
    AnimationCurve curve;
    [SerializeField]
    float threshold = 0.9f;

    bool fired = false;

    [SerializeField]
    float volMult = 1.0f;

    [SerializeField]
    Destroyables destroyType;


	// Use this for initialization
	IEnumerator Start () {
	    // Polls once per frame until the watched value reaches threshold.
	    while (interpolator.Value < threshold)
        {
            yield return null;
        }

        // The time of the last key sets how long the fade runs.
        Keyframe lastFrame = curve[curve.length - 1];
        float lastFrameTime = lastFrame.time;

        // Curve time counts from the moment the threshold was crossed.
        float startTime = Time.time;
        while (true)
        {
            float durTime = Time.time - startTime;
            float val = curve.Evaluate(durTime);
            srcAudio.volume = val * volMult;

            // The volume is written before this check, so the last write happens one frame after
            // the last key time.
            if (durTime > lastFrameTime)
            {
                break;
            }
            yield return null;
        }

        switch (destroyType)
        {
            case Destroyables.Component:
                Object.Destroy(this);
                break;
            case Destroyables.GameObject:
                Object.Destroy(gameObject);
                break;
            case Destroyables.None:
                break;
        }
	}
}

/*
 * Pans an AudioSource between two stereo values depending on whether a watched head faces the
 * camera. Start picks the initial pan target, and Update looks for a change in facing on each
 * frame. On a change it starts one low-pass glide on the interpolator, then copies the
 * interpolator's current value into panStereo.
 */
using UnityEngine;

public class AudioPanningHeadFacingControl : MonoBehaviour
{
    [SerializeField]
    AudioSource srcAudio;
    [SerializeField]
    GenericFacingControls watchedHead;
    [SerializeField]
    float insidePanning;
    [SerializeField]
    float outsidePanning;
    [SerializeField]
    Interpolator interpolator;

    [SerializeField]
    float lerp = 0.1f;

    /// <summary>
    /// Facing from the last frame; comparing it with currFacing lets Update call GoTo once per turn
    /// instead of on every frame.
    /// </summary>
    FacingDirection prevFacing;
    FacingDirection currFacing;

    void GoToFront()
    {
        interpolator.GoTo(new SmoothingData(outsidePanning, lerp, 0.0f), Smoothing.LowPass);
    }
    void GoInside()
    {
        interpolator.GoTo(new SmoothingData(insidePanning, lerp, 0.0f), Smoothing.LowPass);
    }
    // Use this for initialization
    void Start()
    {
        if (null == srcAudio)
        {
            srcAudio = GetComponent<AudioSource>();
        }

        if (null == interpolator)
        {
            interpolator = gameObject.AddComponent<Interpolator>();
            interpolator.description = "Audio panning";
        }

        // The nested assignments set prevFacing and currFacing to the same value, so the first
        // Update sees no change and triggers nothing.
        currFacing = watchedHead.FacingCamera ? prevFacing = FacingDirection.Front : prevFacing = FacingDirection.Back;

        // When facing back at start no target is set here, so the pan stays at whatever value the
        // interpolator already holds.
        if (FacingDirection.Front == currFacing)
        {
            GoToFront();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (watchedHead.FacingCamera)
        {
            currFacing = FacingDirection.Front;
        }
        else
        {
            currFacing = FacingDirection.Back;
        }

        // Trigger changes
        if (FacingDirection.Front == prevFacing)
        {
            // Front to back starts a glide toward insidePanning.
            if (FacingDirection.Back == currFacing) // change from front to back
            {
                GoInside();
            }
            else
            {
                // front to front, no change
            }
        }
        else
        {
            // Back to front starts a glide toward outsidePanning.
            if (FacingDirection.Front == currFacing) // Change from back to front
            {
                GoToFront();
            }
            else
            {
                // back to back, no change
            }
        }
        prevFacing = currFacing;
        // This is written every frame, so the glide shows up as a smooth sweep of the stereo
        // position.
        srcAudio.panStereo = interpolator.Value;
    }
}

/*
 * Eases a dragged interpolator value to 0 or 1 when it is released near either end. A grab of this
 * widget's collider object stops the interpolator. On release the value can first be wrapped into
 * range, as 2.3 to 0.3 or -0.3 to 0.7, and is then snapped with low-pass smoothing. Awake finds
 * the widget if none is assigned, requires an interpolator and registers send-message components
 * for the grab and release events.
 */
using UnityEngine;

public class AdjustInterpolatorZeroOne : MonoBehaviour
{
    public Interpolator interpolator;
    [SerializeField] private Widget widget;
    [SerializeField] private float zeroThreshold = 0.05f;
    [SerializeField] private float oneThreshold = 0.05f;
    [SerializeField] private float lerpToTick = 0.1f;
    [SerializeField] private bool renormaliseOnRelease = true;

    private bool grabbed = false;

    /// the interaction is (somewhat)
    /// 1. Grab
    /// 2. Release
    /// ... repeat
    private void MsgGrabbedWidget(GameObject obj)
    {
        if (enabled && obj == widget.colliderObject)
        {
            Grab();
        }
    }

    private void MsgReleasedWidget()
    {
        if (enabled && grabbed)
        {
            Release();
        }
    }

    private void Grab()
    {
        grabbed = true;

        interpolator.ForceStop();
    }

    private void Release()
    {
        grabbed = false;

        if (renormaliseOnRelease)
        {
            if (interpolator.Value > 1f)
                interpolator.Value = interpolator.Value - (int)interpolator.Value;
            else if (interpolator.Value < 0f)
                interpolator.Value =
                    1f - Mathf.Abs(interpolator.Value - (int)interpolator.Value);
        }

        SetClosestTarget();
    }

    private void SetClosestTarget()
    {
        // With both thresholds at 0.05, 0.03 and -0.03 go to 0, 0.97 goes to 1 and 0.5 stays put.
        // Zero is tested first, so it wins where the two ranges overlap.
        if (Mathf.Abs(interpolator.Value) < zeroThreshold)
        {
            interpolator.GoTo(new SmoothingData(0.0f, lerpToTick), Smoothing.LowPass);
        }
        else if (Mathf.Abs(1.0f - interpolator.Value) < oneThreshold)
        {
            interpolator.GoTo(new SmoothingData(1.0f, lerpToTick), Smoothing.LowPass);
        }
    }

    void Awake()
    {
        if (null == widget)
        {
            widget = GetComponent<Widget>();
        }

        if (null == interpolator)
        {
            Debug.LogError(name + " " + GetType().Name + " needs an interpolator! Destroying...");
            UnityEngine.Object.Destroy(this);

            // exit
            return;
        }

        Gnog.Utility.AddSendMessageComponent(gameObject, Events.EvtGrabbedWidget);
        Gnog.Utility.AddSendMessageComponent(gameObject, Events.EvtReleasedWidget);
    }

    void Start()
    {
    }
}

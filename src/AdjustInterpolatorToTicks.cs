/*
 * Snaps a dragged interpolator value to tick marks when its widget is let go. Awake finds the
 * widget, checks that an interpolator and at least two ticks exist, and registers send-message
 * components for the grab and release events. Start settles the tick array and snaps once. A grab
 * stops the interpolator and records its value, and Update then tracks the ticks passed while
 * grabbed. A release can first wrap the value into range, then eases it with low-pass smoothing to
 * the nearest tick or to the last tick passed.
 */
using UnityEngine;

public class AdjustInterpolatorToTicks : MonoBehaviour
{
    public Interpolator interpolator;
    [SerializeField] private TickSpacing tickSpacing;
    [SerializeField] private int numTicks;
    [SerializeField] private float[] tickValues;
    [SerializeField] private float lerpToTick = 0.1f;
    [SerializeField] private AdjustmentType snapType;
    [SerializeField] private bool renormaliseOnRelease = true;

    private Widget widget;
    private bool grabbed;

    private float prevVal;
    /// <summary>
    /// Tick last passed during the current grab, or the grab-time value when none was passed;
    /// ToLastPoint releases go here.
    /// </summary>
    private float lastTickVal;

    /// the interaction is (somewhat)
    /// 1. Grab
    /// 2. Adjust (only if AdjustmentType.ToLastPoint)
    /// 3. Release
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


    public enum TickSpacing
    {
        EquallyDistributed,
        Custom
    }

    public enum AdjustmentType
    {
        ToNearestPoint,
        ToLastPoint
    }


    private void CreateTickDistribution()
    {
        tickValues = new float[numTicks];
        // Spreads ticks evenly over 0 to 1 inclusive: numTicks 5 gives a step of 0.25 and ticks 0,
        // 0.25, 0.5, 0.75 and 1.
        float tempResolution = 1.0f / (numTicks - 1);
        for (int i = 0; i < numTicks; i++)
        {
            tickValues[i] = i * tempResolution;
        }
    }

    private void Grab()
    {
        grabbed = true;

        lastTickVal = interpolator.Value;
        // Crossings are counted from the value at grab time, not from where an earlier grab left it.
        prevVal = interpolator.Value;
        interpolator.ForceStop();
    }

    private void Release()
    {
        grabbed = false;

        if (renormaliseOnRelease)
        {
            // Keeps only the fraction, so 2.3 becomes 0.3 and exactly 1 stays as it is. Below zero
            // the int cast truncates towards zero, so -0.3 and -1.3 both become 0.7.
            if (interpolator.Value > 1f)
                interpolator.Value = interpolator.Value - (int)interpolator.Value;
            else if (interpolator.Value < 0f)
                interpolator.Value =
                    1f - Mathf.Abs(interpolator.Value - (int)interpolator.Value);
        }

        switch (snapType)
        {
            case AdjustmentType.ToLastPoint:
                SetLastTarget();
                break;
            case AdjustmentType.ToNearestPoint:
                SetClosestTarget();
                break;
        }
    }

    private void UpdateGrabbed()
    {
        if (snapType == AdjustmentType.ToLastPoint)
        {
            float newVal = interpolator.Value;

            // get the largest of the ticks crossed
            for (int i = 0; i < tickValues.Length; i++)
            {
                // Mathf.Sign gives 1 for zero, so landing on a tick from below counts as passing
                // it but landing on it from above does not. Later ticks overwrite earlier ones:
                // with quarter ticks, moving from 0.3 to 0.8 and moving from 0.8 to 0.3 both leave
                // 0.75.
                if (Mathf.Sign(newVal - tickValues[i]) != Mathf.Sign(prevVal - tickValues[i]))
                {
                    lastTickVal = tickValues[i];
                    print("Last tick val was " + lastTickVal);
                }
            }

            prevVal = newVal;
        }
    }

    private void SetClosestTarget()
    {
        float minDist = float.MaxValue;
        int mindex = -1;
        for (int i = 0; i < numTicks; i++)
        {
            float dist = Mathf.Abs(interpolator.Value - tickValues[i]);
            // A tie keeps the lower index. With quarter ticks, 0.6 lies 0.1 from 0.5 and 0.15 from
            // 0.75, so 0.5 is chosen.
            if (dist < minDist)
            {
                minDist = dist;
                mindex = i;
            }
        }

        interpolator.GoTo(new SmoothingData(tickValues[mindex], lerpToTick), Smoothing.LowPass);
    }

    private void SetLastTarget()
    {
        interpolator.GoTo(new SmoothingData(lastTickVal, lerpToTick), Smoothing.LowPass);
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

        // Checked before Start builds an equal distribution; with Custom spacing the ticks are the
        // array's, whose length Start takes as numTicks.
        if ((TickSpacing.Custom == tickSpacing ? tickValues.Length : numTicks) < 2)
        {
            Debug.LogError(name + " " + GetType().Name + " must have at least 2 ticks! Destroying...");
            UnityEngine.Object.Destroy(this);

            // exit
            return;
        }

        Gnog.Utility.AddSendMessageComponent(gameObject, Events.EvtGrabbedWidget);
        Gnog.Utility.AddSendMessageComponent(gameObject, Events.EvtReleasedWidget);
    }

    void Start()
    {
        if (tickSpacing == TickSpacing.Custom)
        {
            numTicks = tickValues.Length;
        }
        else if (tickSpacing == TickSpacing.EquallyDistributed)
        {
            CreateTickDistribution();
        }

        SetClosestTarget();
    }

    void Update()
    {
        if (grabbed)
        {
            UpdateGrabbed();
        }
    }
}

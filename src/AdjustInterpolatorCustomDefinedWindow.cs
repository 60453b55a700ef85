/*
 * Handles grab and release like a threshold-based snapper, but chooses each snap point by a value
 * window and eases to a separate target. Grabbing stops the interpolator and can enable
 * DriveInterpolatorSpeed. Releasing optionally wraps the value into the unit range, finds the
 * first window that contains it and low-pass eases to that point's target.
 */
using UnityEngine;


/// <summary>
/// Alternate version that uses min and max value to distinguish correct target
/// Variant of AdjustInterpolator that is able to handle loops.
/// </summary>
public class AdjustInterpolatorCustomDefinedWindow : MonoBehaviour
{
    public Interpolator interpolator;
    [SerializeField] private SnapPoint[] snapPoints;

    [SerializeField] private bool renormaliseOnRelease = true;

    [SerializeField] private bool shutDownDriveInterpSpeed;

    private Widget widget;
    private bool grabbed;

    [System.Serializable]
    public class SnapPoint
    {
        /// <summary>
        /// Value the interpolator eases to; it need not lie inside minVal..maxVal.
        /// </summary>
        public float target;
        /// <summary>
        /// Window bounds are both inclusive, and overlapping windows resolve to the earlier array
        /// entry.
        /// </summary>
        public float minVal;
        public float maxVal;
        public float lerp = 0.1f;
    }

    void MsgGrabbedWidget(GameObject obj)
    {
        // SendMessage still reaches disabled components, so this check is what mutes a disabled
        // one.
        if (enabled && (obj == widget.colliderObject))
        {
            Grab();
        }
    }

    void MsgReleasedWidget()
    {
        if (enabled && grabbed)
        {
            Release();
        }
    }

    void Grab()
    {
        grabbed = true;
        interpolator.ForceStop();

        // Check interp speed and turn on
        if (shutDownDriveInterpSpeed)
        {
            var interpSpeed = GetComponent<DriveInterpolatorSpeed>();

            if (interpSpeed)
            {
                interpSpeed.enabled = true;
            }
        }

    }
    void Release()
    {
        grabbed = false;
        if (renormaliseOnRelease)
        {
            if (1 < interpolator.Value)
            {
                // Example: 2.0 % 1 is 0, so a value of exactly 2 lands at 0.
                interpolator.Value = interpolator.Value % 1;
            }
            else if (0 > interpolator.Value)
            {
                // C# % keeps the sign, so -1.25 % 1 is -0.25, giving 0.75.
                interpolator.Value = 1 - Mathf.Abs(interpolator.Value % 1);
            }
        }
        SetClosestTarget();
    }


    void SetClosestTarget()
    {
        int spLen = snapPoints.Length;
        int targetIndex = -1;
        for (int i = 0; i < spLen; i++)
        {
            // Example: a value of 0.9 with a window of 0.8..1.0 and a target of 1.0 eases to 1.0.
            // A value in no window leaves the interpolator stopped.
            if (snapPoints[i].minVal <= interpolator.Value && snapPoints[i].maxVal >= interpolator.Value)
            {
                targetIndex = i;
                break;
            }
        }
        if (targetIndex != -1)
        {
            // Check interp speed and turn off
            if (shutDownDriveInterpSpeed)
            {
                var interpSpeed = GetComponent<DriveInterpolatorSpeed>();

                if (interpSpeed)
                {
                    interpSpeed.enabled = false;
                }
            }

            interpolator.GoTo(new SmoothingData(snapPoints[targetIndex].target, snapPoints[targetIndex].lerp, 0f), Smoothing.LowPass);
        }
    }


    void Awake()
    {
        if (null == widget) { widget = GetComponent<Widget>(); }
        // With no interpolator, only this component is destroyed and message registration is
        // skipped.
        if (null == interpolator)
        {
            Debug.LogError(name + " " + GetType().Name + " needs an interpolator! Destroying...");
            Destroy(this);
            return;
        }
        Gnog.Utility.AddSendMessageComponent(this.gameObject, Events.EvtGrabbedWidget);
        Gnog.Utility.AddSendMessageComponent(this.gameObject, Events.EvtReleasedWidget);

    }

    void Start()
    {

    }
}

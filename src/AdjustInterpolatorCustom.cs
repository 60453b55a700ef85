/*
 * Stops an interpolator while its widget is held and, on release, eases it onto a snap point.
 * Awake registers for grab and release messages or, with no interpolator set, destroys itself.
 * Release wraps the value into the unit range, picks a snap point and optionally disables
 * DriveInterpolatorSpeed, which grabbing re-enables.
 */
using UnityEngine;

/// <summary>
/// Variant of AdjustInterpolator that is able to handle loops
/// </summary>
public class AdjustInterpolatorCustom : MonoBehaviour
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
        public float value;
        public float threshold;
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
                // Example: 1.3 becomes 0.3, while exactly 1 is left as it is.
                interpolator.Value = interpolator.Value % 1;
            }
            else if (0 > interpolator.Value)
            {
                // C# % keeps the sign, so -0.3 % 1 is -0.3, giving 1 - 0.3 = 0.7.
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
            // The first point whose distance is strictly under its threshold wins, not the nearest
            // one. For example, a value of 0.3 against a point at 0.25 with threshold 0.1 matches.
            if (snapPoints[i].threshold > Mathf.Abs(interpolator.Value - snapPoints[i].value))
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

            // With no match the interpolator stays stopped where it was released.
            interpolator.GoTo(new SmoothingData(snapPoints[targetIndex].value, snapPoints[targetIndex].lerp, 0f), Smoothing.LowPass);
        }
    }


    void Awake()
    {
        if (null == widget) { widget = GetComponent<Widget>(); }
        if (null == interpolator)
        {
            Debug.LogError(name + " " + GetType().Name + " needs an interpolator! Destroying...");
            // Removes only this component, and the return skips message registration.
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

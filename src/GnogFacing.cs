using UnityEngine;
using Gnog;

/// <summary>
/// Control an object such that mouse movement makes it tend to point in the relevant direction.
/// If an accompanying GnogJoystickWiggle component exists, combine the effect of the movement of the mouse with the effect of the joystick.
/// </summary>
public class GnogFacing : MonoBehaviour 
{
    [SerializeField]
    private float followAngleX = 10;
    [SerializeField]
    private float followAngleY = 5;
    
    [SerializeField]
    private float wiggleAngleX = 75;
    [SerializeField]
    private float wiggleAngleY = 20;
    
    [SerializeField]
    private Transform vertAxis;
    [SerializeField]
    private Transform horizAxis;
    
    // x,y lerp rate
    [SerializeField]
    private float lerpx = 0.1f;
    [SerializeField]
    private float lerpy = 0.1f;
    
    [SerializeField]
    private Interpolator interpolatorX;
    [SerializeField]
    private Interpolator interpolatorY;

    
    
    private GnogCursorFollow follow;
    private GnogJoystickWiggle wiggle;
    
    private Vector3 vRight = Vector3.right;
    private Vector3 vLeft = Vector3.left;
    private Vector3 vDown = Vector3.down;
    
    #region Mono
    
    void Awake() 
    {
        follow = Gnog.Utility.GetComponentOnSelf<GnogCursorFollow>(this, false);
        wiggle = Gnog.Utility.GetComponentOnSelf<GnogJoystickWiggle>(this, false);
        
        // if the axes have not been configured, go ahead and configure, for terminally lazy designers
        if (null == vertAxis && null == horizAxis) 
        {
            GameObject norot = new GameObject("horiz axis");
            norot.transform.position = transform.position;
            horizAxis = norot.transform;
            // Requires at least one child; otherwise GetChild throws.
            transform.GetChild(0).parent = horizAxis;
            horizAxis.parent = transform;
            
            norot = new GameObject("vert axis");
            norot.transform.position = transform.position;
            vertAxis = norot.transform;
            transform.GetChild(0).parent = vertAxis;
            vertAxis.parent = transform;
        }
    }

    // Update is called once per frame
    void LateUpdate() 
    {
        var targetAngleX = 0f;
        var targetAngleY = 0f;
        
        var wiggleAngleXvar = 0f;
        var wiggleAngleYvar = 0f;
        
        // something we want to follow, like the cursor
        if (follow) 
        {
            targetAngleX = follow.X * followAngleX;
            targetAngleY = follow.Y * followAngleY;
        }
        
        // something we don't want to follow, like the cursor, but where we want to incorporate movement from
        if (wiggle) 
        {
            wiggleAngleXvar = wiggle.X * wiggleAngleX;
            wiggleAngleYvar = wiggle.Y * wiggleAngleY;
        }
        
        // Cursor and wiggle angles are added, so both can push at once; for example, full right
        // gives 10 + 75 degrees.
        interpolatorX.GoTo(new SmoothingData(targetAngleX + wiggleAngleXvar, lerpx), Smoothing.LowPass);
        interpolatorY.GoTo(new SmoothingData(targetAngleY + wiggleAngleYvar, lerpy), Smoothing.LowPass);
        
        // The tilt axis flips with the object's facing so that vertical tilt stays the same way
        // round on screen.
        Quaternion r = Quaternion.AngleAxis(-interpolatorY.Value, (0 > transform.forward.z) ? vRight : vLeft);
        vertAxis.localRotation = r;
        
        r = Quaternion.AngleAxis(interpolatorX.Value, vDown);
        horizAxis.localRotation = r;
    }
    
    #endregion
}

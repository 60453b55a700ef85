using UnityEngine;

/// <summary>
/// Load a cursor's position with meaning regarding where the cursor is, that can then be read from
/// by others without them knowing where the cursor is. This class will read those values and use
/// them to control something associated.
/// 
/// Use on a positionable thing in the hierarchy. Any eventualities are undefined.
/// </summary>
public class GnogCursorFollow : MonoBehaviour
{
    /// <summary>
    /// The gameobject that is having its position monitored. Defaults to this instance's object
    /// </summary>
    public Transform cursorXfm;
    
    /// <summary>
    /// The camera with which the cursor is connected. Defaults to Camera.main
    /// </summary>
    public Camera cursorCam;
    
    private float _xval;
    private float _yval;
    
    /// <summary>
    /// Get the X axis normalised offset from the cursor position to the center of the screen
    /// </summary>
    public float X { get { return _xval; } }
    /// <summary>
    /// Get the Y axis normalised offset from the cursor position to the center of the screen
    /// </summary>
    public float Y { get { return _yval; } }
    
    private CursorControls cursorControls;
    
    private bool grabbing;
    
    /// <summary>
    /// The cursor is looked up lazily, when controls are first enabled, since it may not exist
    /// before then.
    /// </summary>
    void MsgControlsEnabled() 
    {
        if (!cursorControls) 
        {
            cursorControls = FindObjectOfType<CursorControls>();
        }
    }
    
    void MsgGrabbedWidget(GameObject obj) 
    {
        // Grab messages are ignored while disabled, so the grabbing state can go out of step.
        if (!enabled) 
        {
            return;
        }
        
        grabbing = true;
    }
    
    void MsgReleasedWidget() 
    {
        if (!enabled) 
        {
            return;
        }
        
        grabbing = false;
    }
    
    
    void Start() 
    {
        if (null == cursorXfm) 
        {
            cursorXfm = transform;
        }
        if (null == cursorCam) 
        {
            cursorCam = Camera.main;
        }
        Gnog.Utility.AddSendMessageComponent(gameObject, Events.EvtControlsEnabled);
        Gnog.Utility.AddSendMessageComponent(gameObject, Events.EvtGrabbedWidget);
        Gnog.Utility.AddSendMessageComponent(gameObject, Events.EvtReleasedWidget);
    }
    
    // Update is called once per frame
    void Update() 
    {
        // In VR, or with any reference missing, the output falls back to screen centre.
        bool haveComponents = !Gnog.Utility.GetVrEnabled() 
            && null != cursorXfm 
            && null != cursorCam 
            && null != cursorControls;
        
        if (haveComponents)
        {
            _xval = cursorControls.ScreenPos.x;
            _yval = cursorControls.ScreenPos.y;
        }
        else 
        {
            _xval = 0.5f;
            _yval = 0.5f;
        }

        // Maps 0..1 to -1..1; centre 0.5 gives 0 and the right edge gives 1.
        _xval = _xval * 2.0f - 1.0f;
        _yval = _yval * 2.0f - 1.0f;
    }
}

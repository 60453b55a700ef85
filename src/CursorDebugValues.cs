/*
 * Shows and tunes cursor feel values at runtime behind a controller button combination. Start
 * takes the CursorControls on the same GameObject and any JoystickControls in the scene. Update
 * flips doGui on the combination and, while it is set, applies D-pad and face-button steps to
 * those components; OnGUI prints the current values under the same flag. Without a
 * JoystickControls, only momentum and smoothing can be changed and shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class CursorDebugValues : MonoBehaviour
{
    public GUIStyle style;

    private CursorControls cursor;
    private JoystickControls joystickControls;
    private bool doGui;

    void Start()
    {
        cursor = GetComponent<CursorControls>();
        joystickControls = GameObject.FindObjectOfType<JoystickControls>();
    }

    void Update()
    {

        // The left bumper must be over half pressed and the right trigger held on the frame
        // Action4 goes down; WasPressed is true for a single frame, so one press toggles once.
        if (0.5f < InControl.InputManager.ActiveDevice.LeftBumper.Value
            && InControl.InputManager.ActiveDevice.RightTrigger.IsPressed
            && InControl.InputManager.ActiveDevice.Action4.WasPressed)
        {
            doGui = !doGui;
        }

        if (doGui)
        {
            // Step sizes per press: one D-pad up press takes flowMomentum from 0.20 to 0.21, and
            // one Action2 press raises lStickMult by 0.001.
            const float incr = 0.01f;
            const float lstickIncr = 0.001f;
            const float incrDecel = 0.01f;

            if (null == joystickControls)
            {
                // The else-if chain applies at most one change per frame, taking the first
                // matching button in this order.
                if (InControl.InputManager.ActiveDevice.DPadUp.WasPressed)
                {
                    cursor.flowMomentum += incr;
                }
                else if (InControl.InputManager.ActiveDevice.DPadDown.WasPressed)
                {
                    cursor.flowMomentum -= incr;
                }
                else if (InControl.InputManager.ActiveDevice.DPadLeft.WasPressed)
                {
                    cursor.smoothTime -= incrDecel;
                }
                else if (InControl.InputManager.ActiveDevice.DPadRight.WasPressed)
                {
                    cursor.smoothTime += incrDecel;
                }
            }
            else
            {
                if (InControl.InputManager.ActiveDevice.DPadUp.WasPressed)
                {
                    cursor.flowMomentum += incr;
                }
                else if (InControl.InputManager.ActiveDevice.DPadDown.WasPressed)
                {
                    cursor.flowMomentum -= incr;
                }
                else if (InControl.InputManager.ActiveDevice.DPadLeft.WasPressed)
                {
                    cursor.smoothTime -= incrDecel;
                }
                else if (InControl.InputManager.ActiveDevice.DPadRight.WasPressed)
                {
                    cursor.smoothTime += incrDecel;
                }
                else if (InControl.InputManager.ActiveDevice.Action3.WasPressed)
                {
                    joystickControls.lStickMult -= lstickIncr;
                }
                else if (InControl.InputManager.ActiveDevice.Action2.WasPressed)
                {
                    joystickControls.lStickMult += lstickIncr;
                }
            }
        }
    }

    void OnGUI()
    {
        if (doGui)
        {
            // A fixed 500 by 500 box at the top-left corner, not scaled to the screen size.
            Rect rec = new Rect(0, 0, 500, 500);
            string str = string.Empty;

            if (null == joystickControls)
            {
                str += "Momentum: " + cursor.flowMomentum;
                str += "\nsmooth: " + cursor.smoothTime;
            }
            else
            {
                str += "Momentum: " + cursor.flowMomentum;
                str += "\nsmooth: " + cursor.smoothTime;
                str += "\nLStick mult: " + joystickControls.lStickMult;
            }

            GUI.TextField(rec, str, style);
        }
    }
}

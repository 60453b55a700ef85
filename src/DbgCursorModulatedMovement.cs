/*
 * Debug label that starts with a fixed acceleration caption and is rewritten by Toggle on each
 * right-stick click. Toggle also looks up a JoystickControls on first use.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class DbgCursorModulatedMovement : MonoBehaviour
{
    JoystickControls joystick;

    Text uiText;

    void Toggle()
    {
        if (null == joystick)
        {
            joystick = GameObject.FindObjectOfType<JoystickControls>();
        }

        string str = string.Empty;
        uiText.text = str;
    }

    void Awake()
    {
        // Awake runs even on a disabled component, so a disabled one removes itself here before
        // touching the label.
        if (!enabled)
        {
            Destroy(this);
            return;
        }

        uiText = GetComponentInChildren<Text>();
        uiText.text = "Cursor: default acceleration";
    }

    void Update()
    {
        if (InputManager.ActiveDevice.RightStickButton.WasPressed)
        {
            Toggle();
        }
    }
}

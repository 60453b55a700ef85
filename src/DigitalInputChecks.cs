/*
 * Static helpers that merge InControl device buttons with keyboard keys into single menu-style
 * checks, meant to be read once per frame.
 */
using Gnog;
using InControl;
using UnityEngine;

public class DigitalInputChecks
{
    public const float selectionThresh = 0.75f;

    public static bool PressedPause()
    {
        // True on the frame Command is pressed or Pause or Escape goes down; Escape also satisfies
        // PressedBackButton.
        return InputManager.ActiveDevice.CommandWasPressed
            || UnityEngine.Input.GetKeyDown(KeyCode.Pause)
            || UnityEngine.Input.GetKeyDown(KeyCode.Escape);
    }

    public static bool PressedUp()
    {
        return InputManager.ActiveDevice.DPadUp.WasPressed
            || UnityEngine.Input.GetKeyDown(KeyCode.UpArrow);
    }

    public static bool PressedDown()
    {
        return InputManager.ActiveDevice.DPadDown.WasPressed
            || UnityEngine.Input.GetKeyDown(KeyCode.DownArrow);
    }

    public static bool PressedLeft()
    {
        float lStickX = InputManager.ActiveDevice.LeftStickX.Value;

        // Unlike the D-pad and arrow key, the stick test is not edge-triggered: an x below -0.75
        // returns true every frame it is held, while -0.7 does not; PressedRight mirrors this.
        return -selectionThresh > lStickX
            || InputManager.ActiveDevice.DPadLeft.WasPressed
            || UnityEngine.Input.GetKeyDown(KeyCode.LeftArrow);
    }

    public static bool PressedRight()
    {
        float lStickX = InputManager.ActiveDevice.LeftStickX.Value;

        return selectionThresh < lStickX
            || InputManager.ActiveDevice.DPadRight.WasPressed
            || UnityEngine.Input.GetKeyDown(KeyCode.RightArrow);
    }

    public static bool PressedActionButton()
    {
        // True on the frame Action1 or Return goes down.
        return InputManager.ActiveDevice.Action1.WasPressed
            || UnityEngine.Input.GetKeyDown(KeyCode.Return);
    }

    public static bool PressedBackButton()
    {
        return UnityEngine.Input.GetKeyDown(KeyCode.Escape);
    }
}

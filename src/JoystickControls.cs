using InControl;
using UnityEngine;

/// <summary>
/// Gamepad input for the cursor it sits under: the left stick moves the cursor (the Continuous
/// mode, where PlayerInput is a velocity) and the action button presses and releases the cursor's
/// action button. The stick or the button takes the cursor over from the mouse. Runs before the
/// cursor each frame, so the cursor sees a press in the frame it happens.
/// </summary>
[DefaultExecutionOrder(-100)]
public class JoystickControls : MonoBehaviour
{
	// world units a second the cursor moves at full stick
	public float lStickMult = 1f;

	private CursorControls cursor;

	/// <summary>
	/// The gamepad's action button (the bottom face button), also read where there is no cursor.
	/// </summary>
	public static InputControl ActionButton
	{
		get { return InputManager.ActiveDevice.Action1; }
	}

	void Update()
	{
		if (null == cursor)
		{
			cursor = GetComponentInParent<CursorControls>();
			if (null == cursor)
			{
				return;
			}
		}

		Vector3 stick = new Vector3(InputManager.ActiveDevice.LeftStickX.Value, InputManager.ActiveDevice.LeftStickY.Value, 0f);
		if (CursorControls.InputMode.Unknown == cursor.Mode
			|| (CursorControls.InputMode.Discrete == cursor.Mode && (Vector3.zero != stick || ActionButton.WasPressed)))
		{
			cursor.SetMode(CursorControls.InputMode.Continuous);
		}
		if (CursorControls.InputMode.Continuous != cursor.Mode)
		{
			return;
		}

		cursor.PlayerInput = stick * lStickMult;
		if (ActionButton.WasPressed)
		{
			cursor.PressActionButton();
		}
		else if (ActionButton.WasReleased)
		{
			cursor.ReleaseActionButton();
		}
	}
}

using UnityEngine;

/// <summary>
/// Mouse input for the cursor it sits under: the cursor goes where the pointer is (the Discrete
/// mode, where PlayerInput is a screen point) and the left button presses and releases the
/// cursor's action button. Moving or clicking the mouse takes the cursor over from the gamepad.
/// Runs before the cursor each frame, so the cursor sees a click in the frame it happens.
/// </summary>
[DefaultExecutionOrder(-100)]
public class MouseControls : MonoBehaviour
{
	private CursorControls cursor;
	private Vector3 lastMousePosition;

	void Start()
	{
		lastMousePosition = Input.mousePosition;
	}

	void Update()
	{
		Vector3 mousePos = Input.mousePosition;
		bool moved = mousePos != lastMousePosition;
		lastMousePosition = mousePos;

		if (null == cursor)
		{
			cursor = GetComponentInParent<CursorControls>();
			if (null == cursor)
			{
				return;
			}
		}

		if ((moved || Input.GetMouseButtonDown(0))
			&& (CursorControls.InputMode.Unknown == cursor.Mode || CursorControls.InputMode.Continuous == cursor.Mode))
		{
			cursor.SetMode(CursorControls.InputMode.Discrete);
		}
		if (CursorControls.InputMode.Discrete != cursor.Mode)
		{
			return;
		}

		cursor.PlayerInput = mousePos;
		if (Input.GetMouseButtonDown(0))
		{
			cursor.PressActionButton();
		}
		else if (Input.GetMouseButtonUp(0))
		{
			cursor.ReleaseActionButton();
		}
	}
}

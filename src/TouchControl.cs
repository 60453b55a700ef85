using UnityEngine;

/// <summary>
/// Touch input for the cursor it sits under: the first finger down puts the cursor at its point
/// (the Touch mode, where PlayerInput is a screen point) and presses the cursor's action button;
/// the cursor follows that finger and releases when it lifts. Runs before the cursor each frame,
/// so the cursor sees a touch in the frame it begins.
/// </summary>
[DefaultExecutionOrder(-100)]
public class TouchControl : MonoBehaviour
{
	private CursorControls cursor;
	private int fingerId = -1;		// the finger that holds the cursor, -1 for none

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

		bool fingerSeen = false;
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			if (-1 == fingerId && TouchPhase.Began == touch.phase)
			{
				fingerId = touch.fingerId;
				cursor.SetMode(CursorControls.InputMode.Touch);
				cursor.PlayerInput = touch.position;
				cursor.PressActionButton();
				return;
			}
			if (touch.fingerId == fingerId)
			{
				fingerSeen = true;
				cursor.PlayerInput = touch.position;
				if (TouchPhase.Ended == touch.phase || TouchPhase.Canceled == touch.phase)
				{
					fingerSeen = false;
				}
			}
		}

		// A finger that lifted, or went without an end, lets go of the cursor.
		if (-1 != fingerId && !fingerSeen)
		{
			fingerId = -1;
			cursor.ReleaseActionButton();
		}
	}
}

using UnityEngine;

/// <summary>
/// On the cursor: a hover that starts while the gamepad drives the cursor plays a vibration
/// (through the Vibration singleton).
/// </summary>
public class JoystickVibrateOnHover : MonoBehaviour
{
	[SerializeField]
	private VibrationType hoverVibration = VibrationType.Rumble;

	private CursorControls cursor;

	// sent by CursorControls on this object
	void MsgStartHovering(GameObject obj)
	{
		if (ControlType.Joystick == cursor.ControlType && null != Vibration.Instance)
		{
			Vibration.Instance.PlayVibrationType(hoverVibration);
		}
	}

	void Awake()
	{
		cursor = GetComponent<CursorControls>();
	}
}

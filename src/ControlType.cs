/// <summary>
/// What the cursor is driven by.
/// </summary>
public enum ControlType
{
	Joystick,
	Mouse,
	VrPointer,
	Touch
}

/// <summary>
/// A controller vibration pattern.
/// </summary>
public enum VibrationType
{
	None,
	Rumble
}

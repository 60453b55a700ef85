/// <summary>
/// The hand a VR wand is held in; Unknown until it is assigned.
/// </summary>
public enum VrHand
{
	Unknown,
	Left,
	Right
}

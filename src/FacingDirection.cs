/// <summary>
/// Which side of a head something applies to; Both means either side.
/// </summary>
public enum FacingDirection
{
	Front,
	Back,
	Both
}

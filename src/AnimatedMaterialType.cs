/// <summary>
/// Instance animates the renderer's own copy of its material; Shared writes to the shared one.
/// </summary>
public enum AnimatedMaterialType
{
	Instance,
	Shared
}

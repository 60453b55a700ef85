/// <summary>
/// The VR runtime a standalone build talks to.
/// </summary>
public enum StandaloneVrLibrary
{
	Oculus,
	OpenVr
}

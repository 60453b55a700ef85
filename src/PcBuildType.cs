/// <summary>
/// The PC store a standalone build is made for.
/// </summary>
public enum PcBuildType
{
	Unknown,
	Gog,
	Oculus,
	Standalone,
	Steam
}

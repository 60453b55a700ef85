/// <summary>
/// Platform families from Utility.GetPlatformType: iOS and Android are Mobile, PS4 is PlayStation,
/// everything else Standalone.
/// </summary>
public enum PlatformType
{
	Standalone,
	Mobile,
	PlayStation
}

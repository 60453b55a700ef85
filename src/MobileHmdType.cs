/// <summary>
/// Mobile headset models; Unknown is first, so it is the default value.
/// </summary>
public enum MobileHmdType
{
	Unknown,
	GearVr,
	OculusGo
}

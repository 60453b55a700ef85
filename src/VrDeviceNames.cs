/// <summary>
/// String constants naming VR devices, including None and Unknown.
/// </summary>
public class VrDeviceNames
{
	public const string None		= "None";
	public const string Unknown		= "Unknown";

	public const string OpenVR		= "OpenVR";
	public const string PlayStationVR = "PlayStationVR";
}

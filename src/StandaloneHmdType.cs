/// <summary>
/// Headset kind from VrManagerStandalone.HmdType: Vive when XRDevice.model contains "Vive",
/// otherwise Oculus.
/// </summary>
public enum StandaloneHmdType
{
	Oculus,
	Vive
}

using UnityEngine;
using UnityEngine.XR;

/// <summary>
/// Standalone VR: which headset is worn and which VR runtime drives it, read from the engine's XR
/// device (a Vive through OpenVR, otherwise an Oculus headset through its own runtime).
/// </summary>
public class VrManagerStandalone : MonoBehaviour
{
	public StandaloneHmdType HmdType
	{
		get { return XRDevice.model.Contains("Vive") ? StandaloneHmdType.Vive : StandaloneHmdType.Oculus; }
	}

	public StandaloneVrLibrary VrLibrary
	{
		get { return VrDeviceNames.OpenVR == XRSettings.loadedDeviceName ? StandaloneVrLibrary.OpenVr : StandaloneVrLibrary.Oculus; }
	}
}

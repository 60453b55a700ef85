// Stand-in for the Unity engine's UnityEngine.XR.XRSettings: whether XR is on, and the loaded XR
// device's name, which the host sets with SetLoadedDeviceName (empty when none).
namespace UnityEngine.XR
{
	public static class XRSettings
	{
		static string deviceName = "";

		static XRSettings()
		{
			EngineHost.AddResetHook(() =>
			{
				deviceName = "";
				enabled = false;
			});
		}

		public static bool enabled { get; set; }

		public static string loadedDeviceName
		{
			get { return deviceName; }
		}

		// The host's: the XR device the player loaded.
		public static void SetLoadedDeviceName(string name)
		{
			deviceName = name ?? "";
		}
	}
}

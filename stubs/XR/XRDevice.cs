// Stand-in for the Unity engine's UnityEngine.XR.XRDevice and UserPresenceState: whether a headset
// is present, its model and whether it is worn. The host sets them with SetPresent, SetModel and
// SetUserPresence (OVRManager.SetHmdMounted sets the presence too). No headset by default.
namespace UnityEngine.XR
{
	public enum UserPresenceState
	{
		Unsupported = -1,
		NotPresent = 0,
		Present = 1,
		Unknown = 2
	}

	public static class XRDevice
	{
		static bool present;
		static string modelName = "";
		static UserPresenceState presence = UserPresenceState.Unknown;

		static XRDevice()
		{
			EngineHost.AddResetHook(() =>
			{
				present = false;
				modelName = "";
				presence = UserPresenceState.Unknown;
			});
		}

		public static bool isPresent
		{
			get { return present; }
		}

		public static string model
		{
			get { return modelName; }
		}

		public static UserPresenceState userPresence
		{
			get { return presence; }
		}

		// ------------------------------------------------------------------
		// The host's part

		public static void SetPresent(bool isPresent)
		{
			present = isPresent;
		}

		public static void SetModel(string model)
		{
			modelName = model ?? "";
		}

		public static void SetUserPresence(UserPresenceState state)
		{
			presence = state;
		}
	}
}

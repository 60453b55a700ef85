// Stand-in for the SteamVR plugin's SteamVR_Events: named events that scripts listen to. The host
// raises one with its Send, e.g. SteamVR_Events.DeviceConnected.Send(1, true) (device index,
// connected). Reset drops every listener.
using UnityEngine;

public static class SteamVR_Events
{
	public class Event<T0, T1>
	{
		System.Action<T0, T1> listeners;

		public void Listen(System.Action<T0, T1> action)
		{
			listeners += action;
		}

		public void Remove(System.Action<T0, T1> action)
		{
			listeners -= action;
		}

		public void Send(T0 arg0, T1 arg1)
		{
			if (listeners != null)
				listeners(arg0, arg1);
		}
	}

	public static Event<int, bool> DeviceConnected = new Event<int, bool>();

	static SteamVR_Events()
	{
		EngineHost.AddResetHook(() => DeviceConnected = new Event<int, bool>());
	}
}

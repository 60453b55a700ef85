// Stand-in for the Oculus SDK's OVRManager: the component that runs the headset, and its static
// mount events. The headset's proximity sensor is the host's: SetHmdMounted(bool) raises
// HMDMounted or HMDUnmounted when the state changes (and sets XRDevice.userPresence to match).
// ConfirmQuitRequests counts PlatformUIConfirmQuit calls, for the host to read.
using UnityEngine;
using UnityEngine.XR;

public class OVRManager : MonoBehaviour
{
	public static event System.Action HMDMounted;
	public static event System.Action HMDUnmounted;

	public static int ConfirmQuitRequests { get; private set; }

	static bool mounted;

	static OVRManager()
	{
		EngineHost.AddResetHook(() =>
		{
			HMDMounted = null;
			HMDUnmounted = null;
			ConfirmQuitRequests = 0;
			mounted = false;
		});
	}

	// The host's: the headset is put on (true) or taken off (false).
	public static void SetHmdMounted(bool isMounted)
	{
		XRDevice.SetUserPresence(isMounted ? UserPresenceState.Present : UserPresenceState.NotPresent);
		if (isMounted == mounted)
			return;
		mounted = isMounted;
		System.Action handler = isMounted ? HMDMounted : HMDUnmounted;
		if (handler != null)
			handler();
	}

	// Shows the platform's "quit the application?" dialog; here it is only counted.
	public static void PlatformUIConfirmQuit()
	{
		ConfirmQuitRequests++;
	}
}

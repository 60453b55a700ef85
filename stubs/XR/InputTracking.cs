// Stand-in for the Unity engine's UnityEngine.XR.InputTracking and XRNode: the tracked poses of XR
// nodes, which the host sets with SetLocalPose (zero position and no rotation until then).
using System.Collections.Generic;

namespace UnityEngine.XR
{
	public enum XRNode
	{
		LeftHand = 4,
		RightHand = 5
	}

	public static class InputTracking
	{
		static readonly Dictionary<XRNode, Vector3> positions = new Dictionary<XRNode, Vector3>();
		static readonly Dictionary<XRNode, Quaternion> rotations = new Dictionary<XRNode, Quaternion>();

		static InputTracking()
		{
			EngineHost.AddResetHook(() =>
			{
				positions.Clear();
				rotations.Clear();
			});
		}

		// The host's: the node's pose in the tracking space.
		public static void SetLocalPose(XRNode node, Vector3 localPosition, Quaternion localRotation)
		{
			positions[node] = localPosition;
			rotations[node] = localRotation;
		}

		public static Vector3 GetLocalPosition(XRNode node)
		{
			Vector3 p;
			return positions.TryGetValue(node, out p) ? p : Vector3.zero;
		}

		public static Quaternion GetLocalRotation(XRNode node)
		{
			Quaternion q;
			return rotations.TryGetValue(node, out q) ? q : Quaternion.identity;
		}
	}
}

// Stand-in for the Unity ARKit plugin's UnityARSessionNativeInterface: the AR session's camera pose
// and projection, hit tests and plane anchor events. There is no camera or ARKit here: the host sets
// what the device would report, in ARKit's right-handed space (see UnityARMatrixOps):
//   SetCameraPose / SetCameraProjection   (identity until set)
//   SetHitTestResults(results...)         what a hit test at any point finds, nearest first;
//                                         HitTest returns those whose type it asks for
//   AddPlane / UpdatePlane / RemovePlane  raise ARAnchorAddedEvent / ARAnchorUpdatedEvent /
//                                         ARAnchorRemovedEvent with the anchor
// Reset drops the session, the host's values and every event handler.
using System.Collections.Generic;

namespace UnityEngine.XR.iOS
{
	public class UnityARSessionNativeInterface
	{
		public delegate void ARAnchorAdded(ARPlaneAnchor anchorData);
		public delegate void ARAnchorUpdated(ARPlaneAnchor anchorData);
		public delegate void ARAnchorRemoved(ARPlaneAnchor anchorData);

		public static event ARAnchorAdded ARAnchorAddedEvent;
		public static event ARAnchorUpdated ARAnchorUpdatedEvent;
		public static event ARAnchorRemoved ARAnchorRemovedEvent;

		static UnityARSessionNativeInterface session;
		static Matrix4x4 cameraPose = Matrix4x4.identity;
		static Matrix4x4 cameraProjection = Matrix4x4.identity;
		static readonly List<ARHitTestResult> hitResults = new List<ARHitTestResult>();

		static UnityARSessionNativeInterface()
		{
			EngineHost.AddResetHook(() =>
			{
				ARAnchorAddedEvent = null;
				ARAnchorUpdatedEvent = null;
				ARAnchorRemovedEvent = null;
				session = null;
				cameraPose = cameraProjection = Matrix4x4.identity;
				hitResults.Clear();
			});
		}

		public static UnityARSessionNativeInterface GetARSessionNativeInterface()
		{
			if (session == null)
				session = new UnityARSessionNativeInterface();
			return session;
		}

		public Matrix4x4 GetCameraPose()
		{
			return cameraPose;
		}

		public Matrix4x4 GetCameraProjection()
		{
			return cameraProjection;
		}

		// The point is in viewport coordinates (0 to 1); the results are the host's.
		public List<ARHitTestResult> HitTest(ARPoint point, ARHitTestResultType types)
		{
			return hitResults.FindAll(r => (r.type & types) != 0);
		}

		// ------------------------------------------------------------------
		// The host's part

		public static void SetCameraPose(Matrix4x4 pose)
		{
			cameraPose = pose;
		}

		public static void SetCameraProjection(Matrix4x4 projection)
		{
			cameraProjection = projection;
		}

		public static void SetHitTestResults(params ARHitTestResult[] results)
		{
			hitResults.Clear();
			hitResults.AddRange(results);
		}

		public static void AddPlane(ARPlaneAnchor anchor)
		{
			if (ARAnchorAddedEvent != null)
				ARAnchorAddedEvent(anchor);
		}

		public static void UpdatePlane(ARPlaneAnchor anchor)
		{
			if (ARAnchorUpdatedEvent != null)
				ARAnchorUpdatedEvent(anchor);
		}

		public static void RemovePlane(ARPlaneAnchor anchor)
		{
			if (ARAnchorRemovedEvent != null)
				ARAnchorRemovedEvent(anchor);
		}
	}
}

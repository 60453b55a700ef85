// Stand-in for the Unity ARKit plugin's UnityARAnchorManager and ARPlaneAnchorGameObject: from its
// construction until Destroy, the manager keeps one GameObject per plane anchor the session reports,
// placed at the anchor's position and rotation, moved on updates and destroyed on removal.
using System.Collections.Generic;

namespace UnityEngine.XR.iOS
{
	public class ARPlaneAnchorGameObject
	{
		public GameObject gameObject;
		public ARPlaneAnchor planeAnchor;
	}

	public class UnityARAnchorManager
	{
		readonly Dictionary<string, ARPlaneAnchorGameObject> planes = new Dictionary<string, ARPlaneAnchorGameObject>();

		public UnityARAnchorManager()
		{
			UnityARSessionNativeInterface.ARAnchorAddedEvent += AddAnchor;
			UnityARSessionNativeInterface.ARAnchorUpdatedEvent += UpdateAnchor;
			UnityARSessionNativeInterface.ARAnchorRemovedEvent += RemoveAnchor;
		}

		public List<ARPlaneAnchorGameObject> GetCurrentPlaneAnchors()
		{
			return new List<ARPlaneAnchorGameObject>(planes.Values);
		}

		// Destroys the plane objects and stops following the session.
		public void Destroy()
		{
			foreach (ARPlaneAnchorGameObject plane in planes.Values)
				Object.Destroy(plane.gameObject);
			planes.Clear();
			UnityARSessionNativeInterface.ARAnchorAddedEvent -= AddAnchor;
			UnityARSessionNativeInterface.ARAnchorUpdatedEvent -= UpdateAnchor;
			UnityARSessionNativeInterface.ARAnchorRemovedEvent -= RemoveAnchor;
		}

		void AddAnchor(ARPlaneAnchor anchor)
		{
			var plane = new ARPlaneAnchorGameObject { gameObject = new GameObject("ARPlaneAnchor " + anchor.identifier) };
			planes[anchor.identifier] = plane;
			Place(plane, anchor);
		}

		void UpdateAnchor(ARPlaneAnchor anchor)
		{
			ARPlaneAnchorGameObject plane;
			if (planes.TryGetValue(anchor.identifier, out plane))
				Place(plane, anchor);
		}

		void RemoveAnchor(ARPlaneAnchor anchor)
		{
			ARPlaneAnchorGameObject plane;
			if (planes.TryGetValue(anchor.identifier, out plane))
			{
				Object.Destroy(plane.gameObject);
				planes.Remove(anchor.identifier);
			}
		}

		static void Place(ARPlaneAnchorGameObject plane, ARPlaneAnchor anchor)
		{
			plane.planeAnchor = anchor;
			plane.gameObject.transform.position = UnityARMatrixOps.GetPosition(anchor.transform);
			plane.gameObject.transform.rotation = UnityARMatrixOps.GetRotation(anchor.transform);
		}
	}
}

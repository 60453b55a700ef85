// Stand-in for Unity's ARInterface (namespace UnityARInterface): BoundedPlane, a detected plane in
// the engine's space: id, centre, rotation and extents (width, depth).
using UnityEngine;

namespace UnityARInterface
{
	public struct BoundedPlane
	{
		public string id;
		public Vector3 center;
		public Quaternion rotation;
		public Vector2 extents;
	}
}

// Stand-in for the Unity ARKit plugin's data types: ARPoint (a viewport point), ARHitTestResultType,
// ARHitTestResult and ARPlaneAnchor. Transforms are in ARKit's right-handed space; read them into
// the engine's space with UnityARMatrixOps.
namespace UnityEngine.XR.iOS
{
	public struct ARPoint
	{
		public double x;
		public double y;
	}

	[System.Flags]
	public enum ARHitTestResultType : long
	{
		ARHitTestResultTypeFeaturePoint = 1,
		ARHitTestResultTypeHorizontalPlane = 2,
		ARHitTestResultTypeExistingPlane = 8
	}

	public struct ARHitTestResult
	{
		public ARHitTestResultType type;
		public Matrix4x4 worldTransform;
	}

	// A detected plane: its origin and orientation (transform), and its centre and size in the
	// plane's own axes (the plane lies in its x-z plane).
	public struct ARPlaneAnchor
	{
		public string identifier;
		public Matrix4x4 transform;
		public Vector3 center;
		public Vector3 extent;
	}
}

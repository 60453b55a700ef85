// Stand-in for the Unity ARKit plugin's UnityARMatrixOps: reads a position and a rotation out of an
// ARKit transform, turning ARKit's right-handed axes into the engine's left-handed ones by
// mirroring z (a pose (p, r) in the engine is the ARKit matrix S * TRS(p, r, 1) * S, S = diag(1,1,-1)).
namespace UnityEngine.XR.iOS
{
	public static class UnityARMatrixOps
	{
		public static Vector3 GetPosition(Matrix4x4 matrix)
		{
			Vector3 p = matrix.GetColumn(3);
			p.z = -p.z;
			return p;
		}

		public static Quaternion GetRotation(Matrix4x4 matrix)
		{
			Quaternion q = Quaternion.LookRotation(matrix.GetColumn(2), matrix.GetColumn(1));
			return new Quaternion(-q.x, -q.y, q.z, q.w);
		}
	}
}

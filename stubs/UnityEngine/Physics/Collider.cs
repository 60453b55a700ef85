// Stand-in for the Unity engine's Collider, BoxCollider, SphereCollider and MeshCollider: shapes in
// their transform's space (position, rotation and scale) that Physics.Raycast tests and that report
// their world bounds. Nothing moves or collides by itself.
namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The world-space box around the shape.
		public abstract Bounds bounds { get; }

		// Where a ray (in world space, unit direction) first enters the shape, within maxDistance. A
		// ray that starts inside the shape does not hit it, as in the engine.
		internal abstract bool Cast(Ray ray, float maxDistance, out float distance, out Vector3 normal);

		// The world box around a local box: its eight corners through the transform.
		internal Bounds WorldBox(Vector3 center, Vector3 size)
		{
			Matrix4x4 m = transform.localToWorldMatrix;
			Bounds b = new Bounds(m.MultiplyPoint3x4(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f));
				b.Encapsulate(m.MultiplyPoint3x4(corner));
			}
			return b;
		}

		// Slab test in the box's local space; the ray's parameter stays in world units because the
		// local direction is not renormalised.
		internal bool CastBox(Vector3 center, Vector3 size, Ray ray, float maxDistance, out float distance, out Vector3 normal)
		{
			Matrix4x4 w2l = transform.localToWorldMatrix.inverse;
			Vector3 o = w2l.MultiplyPoint3x4(ray.origin), d = w2l.MultiplyVector(ray.direction);
			Vector3 lo = center - size * 0.5f, hi = center + size * 0.5f;
			float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
			int axis = 0;
			float sign = 0f;
			distance = 0f;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
						return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				float s = -1f;
				if (t1 > t2)
				{
					float t = t1; t1 = t2; t2 = t;
					s = 1f;
				}
				if (t1 > tNear)
				{
					tNear = t1;
					axis = i;
					sign = s;
				}
				if (t2 < tFar)
					tFar = t2;
			}
			if (tNear > tFar || tNear < 0f || tNear > maxDistance)
				return false;
			distance = tNear;
			// A face normal goes to world space through the transpose of the world-to-local matrix.
			normal = new Vector3(w2l[axis, 0], w2l[axis, 1], w2l[axis, 2]).normalized * sign;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get { return WorldBox(center, size); }
		}

		internal override bool Cast(Ray ray, float maxDistance, out float distance, out Vector3 normal)
		{
			return CastBox(center, size, ray, maxDistance, out distance, out normal);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		Vector3 WorldCenter
		{
			get { return transform.TransformPoint(center); }
		}

		// The radius scales with the largest axis of the transform's scale, as in the engine.
		float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		public override Bounds bounds
		{
			get { return new Bounds(WorldCenter, Vector3.one * (2f * WorldRadius)); }
		}

		internal override bool Cast(Ray ray, float maxDistance, out float distance, out Vector3 normal)
		{
			Vector3 c = WorldCenter, oc = ray.origin - c;
			float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r;
			float disc = b * b - q;
			distance = 0f;
			normal = Vector3.zero;
			if (q < 0f || disc < 0f)
				return false;
			float t = -b - Mathf.Sqrt(disc);
			if (t < 0f || t > maxDistance)
				return false;
			distance = t;
			normal = (ray.GetPoint(t) - c).normalized;
			return true;
		}
	}

	// A mesh collider is its mesh's box here: the host gives it the mesh's local bounds.
	public class MeshCollider : Collider
	{
		Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);

		// For the host: the mesh's bounds in the collider's local space.
		public void SetLocalBounds(Bounds local)
		{
			localBounds = local;
		}

		public override Bounds bounds
		{
			get { return WorldBox(localBounds.center, localBounds.size); }
		}

		internal override bool Cast(Ray ray, float maxDistance, out float distance, out Vector3 normal)
		{
			return CastBox(localBounds.center, localBounds.size, ray, maxDistance, out distance, out normal);
		}
	}
}

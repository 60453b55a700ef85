// Stand-in for the Unity engine's Bounds (UnityEngine): real math, no engine behind it.
namespace UnityEngine
{
	// Axis-aligned box: center and extents (half the size)
	[System.Serializable]
	public struct Bounds
	{
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public Vector3 extents
		{
			get { return m_Extents; }
			set { m_Extents = value; }
		}

		public Vector3 size
		{
			get { return m_Extents * 2f; }
			set { m_Extents = value * 0.5f; }
		}

		public Vector3 min
		{
			get { return m_Center - m_Extents; }
		}

		public Vector3 max
		{
			get { return m_Center + m_Extents; }
		}

		// Sets the box from its corners
		public void SetMinMax(Vector3 min, Vector3 max)
		{
			m_Extents = (max - min) * 0.5f;
			m_Center = min + m_Extents;
		}

		// Faces count as inside
		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		// Grows to take in the point
		public void Encapsulate(Vector3 point)
		{
			SetMinMax(Min(min, point), Max(max, point));
		}

		public void Encapsulate(Bounds bounds)
		{
			SetMinMax(Min(min, bounds.min), Max(max, bounds.max));
		}

		// Touching boxes intersect
		public bool Intersects(Bounds bounds)
		{
			Vector3 aMin = min, aMax = max, bMin = bounds.min, bMax = bounds.max;
			return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y && aMin.z <= bMax.z && aMax.z >= bMin.z;
		}

		public bool IntersectRay(Ray ray)
		{
			float distance;
			return IntersectRay(ray, out distance);
		}

		// distance: along the ray to where it enters the box, 0 when it starts inside
		public bool IntersectRay(Ray ray, out float distance)
		{
			// slab test, one axis at a time
			Vector3 o = ray.origin, d = ray.direction, lo = min, hi = max;
			double tNear = double.NegativeInfinity, tFar = double.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
					{
						distance = 0f;
						return false;
					}
					continue;
				}
				double t1 = (lo[i] - (double)o[i]) / d[i];
				double t2 = (hi[i] - (double)o[i]) / d[i];
				if (t1 > t2)
				{
					double t = t1; t1 = t2; t2 = t;
				}
				tNear = System.Math.Max(tNear, t1);
				tFar = System.Math.Min(tFar, t2);
			}
			if (tNear > tFar || tFar < 0.0)
			{
				distance = 0f;
				return false;
			}
			distance = (float)System.Math.Max(tNear, 0.0);
			return true;
		}

		// The point inside (or on) the box nearest to point
		public Vector3 ClosestPoint(Vector3 point)
		{
			return Max(min, Min(max, point));
		}

		static Vector3 Min(Vector3 a, Vector3 b)
		{
			return new Vector3(System.Math.Min(a.x, b.x), System.Math.Min(a.y, b.y), System.Math.Min(a.z, b.z));
		}

		static Vector3 Max(Vector3 a, Vector3 b)
		{
			return new Vector3(System.Math.Max(a.x, b.x), System.Math.Max(a.y, b.y), System.Math.Max(a.z, b.z));
		}

		public override string ToString()
		{
			return "Center: " + m_Center + ", Extents: " + m_Extents;
		}
	}
}

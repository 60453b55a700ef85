// Stand-in for the Unity engine's Random (UnityEngine): real math, no engine behind it.
namespace UnityEngine
{
	// One shared generator; InitState makes the sequence repeatable
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed)
		{
			rng = new System.Random(seed);
		}

		// 0..1
		public static float value { get { return (float)rng.NextDouble(); } }

		// min..max, both ends included (either order)
		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * (float)rng.NextDouble();
		}

		// min..max-1; min when the range is empty
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (maxExclusive <= minInclusive)
			{
				return minInclusive;
			}
			return rng.Next(minInclusive, maxExclusive);
		}

		// Uniform point on the unit sphere's surface
		public static Vector3 onUnitSphere
		{
			get
			{
				double z = rng.NextDouble() * 2.0 - 1.0;
				double phi = rng.NextDouble() * 2.0 * System.Math.PI;
				double r = System.Math.Sqrt(1.0 - z * z);
				return new Vector3((float)(r * System.Math.Cos(phi)), (float)(r * System.Math.Sin(phi)), (float)z);
			}
		}

		// Uniform point inside the unit sphere
		public static Vector3 insideUnitSphere
		{
			get { return onUnitSphere * (float)System.Math.Cbrt(rng.NextDouble()); }
		}

		// Uniform point inside the unit circle
		public static Vector2 insideUnitCircle
		{
			get
			{
				double phi = rng.NextDouble() * 2.0 * System.Math.PI;
				double r = System.Math.Sqrt(rng.NextDouble());
				return new Vector2((float)(r * System.Math.Cos(phi)), (float)(r * System.Math.Sin(phi)));
			}
		}

		// Uniformly random rotation
		public static Quaternion rotation
		{
			get
			{
				double u1 = rng.NextDouble(), u2 = rng.NextDouble() * 2.0 * System.Math.PI, u3 = rng.NextDouble() * 2.0 * System.Math.PI;
				double a = System.Math.Sqrt(1.0 - u1), b = System.Math.Sqrt(u1);
				return new Quaternion((float)(a * System.Math.Sin(u2)), (float)(a * System.Math.Cos(u2)), (float)(b * System.Math.Sin(u3)), (float)(b * System.Math.Cos(u3)));
			}
		}
	}
}

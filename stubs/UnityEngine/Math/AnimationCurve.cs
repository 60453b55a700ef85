// Stand-in for the Unity engine's AnimationCurve (UnityEngine): real math, no engine behind it.
using System.Collections.Generic;

namespace UnityEngine
{
	// Keys sorted by time; between two keys the value follows a cubic Hermite spline
	// built from the left key's outTangent and the right key's inTangent
	[System.Serializable]
	public class AnimationCurve
	{
		List<Keyframe> m_Keys = new List<Keyframe>();

		WrapMode m_PreWrapMode = WrapMode.ClampForever;
		WrapMode m_PostWrapMode = WrapMode.ClampForever;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public AnimationCurve()
		{
		}

		// A copy of the keys; setting replaces them all (sorted by time)
		public Keyframe[] keys
		{
			get { return m_Keys.ToArray(); }
			set
			{
				m_Keys = new List<Keyframe>();
				if (value != null)
				{
					foreach (Keyframe key in value)
					{
						AddKey(key);
					}
				}
			}
		}

		public int length { get { return m_Keys.Count; } }

		// Before the first key and after the last (Default, Once and ClampForever hold the end value)
		public WrapMode preWrapMode
		{
			get { return m_PreWrapMode; }
			set { m_PreWrapMode = value; }
		}

		public WrapMode postWrapMode
		{
			get { return m_PostWrapMode; }
			set { m_PostWrapMode = value; }
		}

		public Keyframe this[int index] { get { return m_Keys[index]; } }

		// Index of the new key, or -1 when a key already sits at that time
		public int AddKey(Keyframe key)
		{
			int i = 0;
			while (i < m_Keys.Count && m_Keys[i].time < key.time)
			{
				i++;
			}
			if (i < m_Keys.Count && m_Keys[i].time == key.time)
			{
				return -1;
			}
			m_Keys.Insert(i, key);
			return i;
		}

		public int AddKey(float time, float value)
		{
			return AddKey(new Keyframe(time, value));
		}

		public float Evaluate(float time)
		{
			int n = m_Keys.Count;
			if (n == 0)
			{
				return 0f;
			}
			Keyframe first = m_Keys[0];
			Keyframe last = m_Keys[n - 1];
			if (n == 1)
			{
				return first.value;
			}
			float start = first.time;
			float span = last.time - start;
			if (time < start)
			{
				time = Wrap(m_PreWrapMode, time, start, span);
			}
			else if (time > last.time)
			{
				time = Wrap(m_PostWrapMode, time, start, span);
			}
			if (time <= start)
			{
				return first.value;
			}
			if (time >= last.time)
			{
				return last.value;
			}
			int k = 1;
			while (m_Keys[k].time < time)
			{
				k++;
			}
			return Hermite(m_Keys[k - 1], m_Keys[k], time);
		}

		// Brings time outside the keys back into them; clamps for the other modes
		static float Wrap(WrapMode mode, float time, float start, float span)
		{
			if (span <= 0f)
			{
				return start;
			}
			if (mode == WrapMode.Loop)
			{
				return start + Mathf.Repeat(time - start, span);
			}
			if (mode == WrapMode.PingPong)
			{
				return start + Mathf.PingPong(time - start, span);
			}
			return Mathf.Clamp(time, start, start + span);
		}

		static float Hermite(Keyframe a, Keyframe b, float time)
		{
			float dt = b.time - a.time;
			if (dt <= 0f)
			{
				return a.value;
			}
			// an infinite tangent makes a step: hold the left value
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent))
			{
				return a.value;
			}
			float t = (time - a.time) / dt;
			float t2 = t * t;
			float t3 = t2 * t;
			float h00 = 2f * t3 - 3f * t2 + 1f;
			float h10 = t3 - 2f * t2 + t;
			float h01 = -2f * t3 + 3f * t2;
			float h11 = t3 - t2;
			return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
		}

		// Straight line from (timeStart, valueStart) to (timeEnd, valueEnd)
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd)
			{
				return new AnimationCurve(new Keyframe(timeStart, valueStart));
			}
			float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, slope, slope), new Keyframe(timeEnd, valueEnd, slope, slope));
		}

		// S-shaped: flat at both ends
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd)
			{
				return new AnimationCurve(new Keyframe(timeStart, valueStart));
			}
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}

		public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
		{
			return Linear(timeStart, value, timeEnd, value);
		}
	}
}

// Stand-in for the Unity engine's Time: the clock the host advances one frame at a time.
namespace UnityEngine
{
	public static class Time
	{
		internal static float timeValue;
		internal static float deltaTimeValue;
		internal static float unscaledTimeValue;
		internal static float unscaledDeltaTimeValue;
		internal static float timeScaleValue = 1f;
		internal static int frameCountValue;

		public static float time
		{
			get { return timeValue; }
		}

		public static float deltaTime
		{
			get { return deltaTimeValue; }
		}

		public static float unscaledTime
		{
			get { return unscaledTimeValue; }
		}

		public static float unscaledDeltaTime
		{
			get { return unscaledDeltaTimeValue; }
		}

		/// <summary>
		/// The same as unscaledTime here, so it moves only per frame; the engine's reads the real
		/// clock and changes within a frame.
		/// </summary>
		public static float realtimeSinceStartup
		{
			get { return unscaledTimeValue; }
		}

		public static int frameCount
		{
			get { return frameCountValue; }
		}

		public static float timeScale
		{
			get { return timeScaleValue; }
			set { timeScaleValue = value < 0f ? 0f : value; }
		}

		internal static void Advance(float unscaledDelta)
		{
			unscaledDeltaTimeValue = unscaledDelta;
			unscaledTimeValue += unscaledDelta;
			deltaTimeValue = unscaledDelta * timeScaleValue;
			timeValue += deltaTimeValue;
		}

		internal static void Reset()
		{
			timeValue = deltaTimeValue = unscaledTimeValue = unscaledDeltaTimeValue = 0f;
			timeScaleValue = 1f;
			frameCountValue = 0;
		}
	}
}

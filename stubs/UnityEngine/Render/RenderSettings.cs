// Stand-in for the Unity engine's RenderSettings (the scene's fog) and FogMode: values kept, back
// to the engine's defaults on the host's Reset. Nothing is drawn.
namespace UnityEngine
{
	public enum FogMode
	{
		Linear = 1,
		Exponential = 2,
		ExponentialSquared = 3
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor;
		public static float fogDensity;
		public static float fogStartDistance;
		public static float fogEndDistance;
		public static FogMode fogMode;

		static RenderSettings()
		{
			Reset();
			EngineHost.AddResetHook(Reset);
		}

		static void Reset()
		{
			fog = false;
			fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			fogDensity = 0.01f;
			fogStartDistance = 0f;
			fogEndDistance = 300f;
			fogMode = FogMode.ExponentialSquared;
		}
	}
}

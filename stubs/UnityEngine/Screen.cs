// Stand-in for the Unity engine's Screen: a fixed size that the host sets.
namespace UnityEngine
{
	public static class Screen
	{
		internal static int widthValue = 1280;
		internal static int heightValue = 720;

		public static int width
		{
			get { return widthValue; }
		}

		public static int height
		{
			get { return heightValue; }
		}

		internal static void Reset()
		{
			widthValue = 1280;
			heightValue = 720;
		}
	}
}

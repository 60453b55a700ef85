// Stand-in for the Unity engine's Cursor: the system pointer's lock state and visibility.
namespace UnityEngine
{
	public enum CursorLockMode
	{
		None = 0,
		Locked = 1,
		Confined = 2
	}

	public static class Cursor
	{
		public static CursorLockMode lockState = CursorLockMode.None;
		public static bool visible = true;
	}
}

// Stand-in for the Unity engine's Application: a player that is not the editor, on the platform
// the host sets, with its data folder under the temp folder.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		PS4 = 25
	}

	public static class Application
	{
		internal static RuntimePlatform platformValue = RuntimePlatform.LinuxPlayer;
		internal static bool quitRequested;
		// The player's data folder; the host may point it elsewhere (tests keep their own).
		internal static string persistentDataPathValue = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-player-data");

		public static event UnityEngine.Events.UnityAction onBeforeRender;

		public static bool isEditor
		{
			get { return false; }
		}

		public static RuntimePlatform platform
		{
			get { return platformValue; }
		}

		public static bool isMobilePlatform
		{
			get { return platformValue == RuntimePlatform.IPhonePlayer || platformValue == RuntimePlatform.Android; }
		}

		public static string persistentDataPath
		{
			get
			{
				System.IO.Directory.CreateDirectory(persistentDataPathValue);
				return persistentDataPathValue;
			}
		}

		// The player does not stop; the request is kept where the host can read it.
		public static void Quit()
		{
			quitRequested = true;
			Debug.Log("Application.Quit");
		}

		public static void LoadLevel(int index)
		{
			SceneManagement.SceneManager.LoadScene(index);
		}

		internal static void InvokeBeforeRender()
		{
			if (onBeforeRender != null)
				onBeforeRender();
		}

		internal static void Reset()
		{
			platformValue = RuntimePlatform.LinuxPlayer;
			quitRequested = false;
			onBeforeRender = null;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
}

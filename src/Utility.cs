using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.XR;

namespace Gnog
{
	/// <summary>
	/// Helpers shared by the game's scripts: event wiring, platform and VR queries, level names and
	/// the hand-over between scenes.
	/// </summary>
	public static class Utility
	{
		/// <summary>
		/// Registers the object for one game event: a SendMessageOnEvent sends it "Msg" and the
		/// event's name less "Evt" whenever the event is pushed.
		/// </summary>
		public static void AddSendMessageComponent(this GameObject go, Events evt)
		{
			// SendMessage reaches every script on the object, so one relay serves them all.
			string message = SendMessageOnEvent.MessageFor(evt);
			foreach (SendMessageOnEvent existing in go.GetComponents<SendMessageOnEvent>())
			{
				if (evt == existing.evt && message == existing.message)
					return;
			}
			SendMessageOnEvent listener = go.AddComponent<SendMessageOnEvent>();
			listener.evt = evt;
			listener.message = message;
		}

		/// <summary>
		/// The component of type T on the caller's own GameObject, or null. When it is expected
		/// (expected true), a missing one is reported as a warning.
		/// </summary>
		public static T GetComponentOnSelf<T>(Component self, bool expected) where T : Component
		{
			T found = self.GetComponent<T>();
			if (expected && null == found)
				Debug.LogWarning(self.name + " " + self.GetType().Name + " found no " + typeof(T).Name + " on itself");
			return found;
		}

		public static PlatformType GetPlatformType()
		{
			switch (Application.platform)
			{
				case RuntimePlatform.IPhonePlayer:
				case RuntimePlatform.Android:
					return PlatformType.Mobile;
				case RuntimePlatform.PS4:
					return PlatformType.PlayStation;
				default:
					// Desktop players and the editors.
					return PlatformType.Standalone;
			}
		}

		public static bool IsMobile()
		{
			return PlatformType.Mobile == GetPlatformType();
		}

		public static bool IsIos()
		{
			return RuntimePlatform.IPhonePlayer == Application.platform;
		}

		public static bool IsAndroid()
		{
			return RuntimePlatform.Android == Application.platform;
		}

		public static bool IsStandalone()
		{
			return PlatformType.Standalone == GetPlatformType();
		}

		public static bool IsPlayStation()
		{
			return PlatformType.PlayStation == GetPlatformType();
		}

		// Whether a headset is connected.
		public static bool GetVrPresent()
		{
			return XRDevice.isPresent;
		}

		// Whether the game runs in VR.
		public static bool GetVrEnabled()
		{
			return XRSettings.enabled;
		}

		public static void SetVrEnabled(bool vrEnabled)
		{
			XRSettings.enabled = vrEnabled;
		}

		// The connected headset's model name.
		public static string GetVrModel()
		{
			return XRDevice.model;
		}

		/// <summary>
		/// Makes the interpolator drive the clip from the widget's object: an
		/// InterpolatorControlledAnimation added there sets the clip's time from the value, on the
		/// Animation at or above the widget.
		/// </summary>
		public static void ConnectWidgetToIca(Widget widget, Interpolator interpolator, AnimationClip clip)
		{
			InterpolatorControlledAnimation ica = widget.gameObject.AddComponent<InterpolatorControlledAnimation>();
			ica.interpolator = interpolator;
			ica.animClip = clip;
		}

		/// <summary>
		/// The scene that holds a level: the level's name in camel case with "-final", except the
		/// title and level select scenes, which are named by screen and variant.
		/// </summary>
		public static string GameLevelToLevelName(GameLevel level)
		{
			switch (level)
			{
				case GameLevel.TitleScreenBasic: return "titleScreen-basic";
				case GameLevel.LevelSelectCarousel: return "levelSelect-carousel";
				case GameLevel.ArLvlSelCarousel: return "levelSelect-arCarousel";
				case GameLevel._NOT_SET: return string.Empty;
			}
			string name = level.ToString();
			return char.ToLowerInvariant(name[0]) + name.Substring(1) + "-final";
		}

		/// <summary>
		/// Starts loading a scene beside the current ones (additively unless a mode is given). It
		/// stays in the background: the active scene changes only with ActivateNextScene.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode? mode)
		{
			return SceneManager.LoadSceneAsync(sceneName, mode ?? LoadSceneMode.Additive);
		}

		/// <summary>
		/// Makes a scene loaded by LoadSceneAsync the active scene.
		/// </summary>
		public static void ActivateNextScene(string sceneName)
		{
			Scene next = SceneManager.GetSceneByName(sceneName);
			if (!next.isLoaded)
			{
				Debug.LogError("Scene " + sceneName + " is not loaded, so it cannot be activated");
				return;
			}
			SceneManager.SetActiveScene(next);
		}
	}
}

// Stand-in for the Unity engine's scenes (UnityEngine.SceneManagement) and AsyncOperation.
// The host registers each scene by name, in build order, as a function that builds its objects;
// loading a scene runs that function. No engine behind it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal System.Action<AsyncOperation> work;
		internal bool started;
		bool allowActivation = true;

		public bool isDone { get; internal set; }
		public float progress { get; internal set; }

		// While false, a scene load holds at 0.9 and does not build its scene.
		public bool allowSceneActivation
		{
			get { return allowActivation; }
			set { allowActivation = value; }
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	internal sealed class SceneData
	{
		internal string name;
		internal int buildIndex;
		internal bool isLoaded;
		internal int handle;
	}

	public struct Scene
	{
		internal readonly SceneData data;

		internal Scene(SceneData data)
		{
			this.data = data;
		}

		public string name
		{
			get { return data == null ? null : data.name; }
		}

		public int buildIndex
		{
			get { return data == null ? -1 : data.buildIndex; }
		}

		public bool isLoaded
		{
			get { return data != null && data.isLoaded; }
		}

		public int handle
		{
			get { return data == null ? 0 : data.handle; }
		}

		public bool IsValid()
		{
			return data != null;
		}

		public GameObject[] GetRootGameObjects()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in EngineHost.GameObjectsInPlay())
			{
				if (go.sceneOf.data == data && go.transform.parent == null)
					roots.Add(go);
			}
			return roots.ToArray();
		}

		public static bool operator ==(Scene a, Scene b)
		{
			return a.data == b.data;
		}

		public static bool operator !=(Scene a, Scene b)
		{
			return a.data != b.data;
		}

		public override bool Equals(object other)
		{
			return other is Scene && ((Scene)other).data == data;
		}

		public override int GetHashCode()
		{
			return handle;
		}
	}

	public static class SceneManager
	{
		internal static readonly List<SceneData> loaded = new List<SceneData>();
		internal static SceneData active;
		internal static SceneData dontDestroy;
		static int nextHandle = 1;

		internal static Scene DontDestroyScene
		{
			get { return new Scene(dontDestroy); }
		}

		internal static void Reset()
		{
			loaded.Clear();
			dontDestroy = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, isLoaded = true, handle = nextHandle++ };
			// Play starts in an untitled scene, as a test scene in the editor does.
			active = NewScene("", -1);
		}

		internal static SceneData NewScene(string name, int buildIndex)
		{
			SceneData s = new SceneData { name = name, buildIndex = buildIndex, isLoaded = true, handle = nextHandle++ };
			loaded.Add(s);
			return s;
		}

		public static int sceneCount
		{
			get { return loaded.Count; }
		}

		public static Scene GetActiveScene()
		{
			return new Scene(active);
		}

		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded)
				return false;
			active = scene.data;
			return true;
		}

		public static Scene GetSceneAt(int index)
		{
			return new Scene(loaded[index]);
		}

		/// <summary>
		/// Matches the exact name only; Unity also accepts a scene path here.
		/// </summary>
		public static Scene GetSceneByName(string name)
		{
			foreach (SceneData s in loaded)
			{
				if (s.name == name)
					return new Scene(s);
			}
			return new Scene();
		}

		// LoadScene takes effect at the start of the next frame, as the engine's does.
		public static void LoadScene(int sceneBuildIndex)
		{
			LoadScene(sceneBuildIndex, LoadSceneMode.Single);
		}

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			EngineHost.QueueSceneLoad(EngineHost.SceneNameAt(sceneBuildIndex), mode);
		}

		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			EngineHost.QueueSceneLoad(sceneName, mode);
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			return LoadSceneAsync(EngineHost.SceneNameAt(sceneBuildIndex), LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
		{
			return LoadSceneAsync(EngineHost.SceneNameAt(sceneBuildIndex), mode);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return LoadSceneAsync(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			if (!EngineHost.HasScene(sceneName))
			{
				Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			AsyncOperation op = new AsyncOperation();
			op.work = o => EngineHost.LoadSceneNow(sceneName, mode);
			EngineHost.QueueAsync(op);
			return op;
		}

		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			if (!scene.isLoaded)
				return null;
			AsyncOperation op = new AsyncOperation();
			SceneData data = scene.data;
			op.work = o => EngineHost.UnloadSceneNow(data);
			EngineHost.QueueAsync(op);
			return op;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			return UnloadSceneAsync(GetSceneByName(sceneName));
		}

		public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
		{
			return UnloadSceneAsync(GetSceneByName(EngineHost.SceneNameAt(sceneBuildIndex)));
		}
	}
}

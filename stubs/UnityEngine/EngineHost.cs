// Part of the stand-in for the Unity engine: the host's entry and the engine's player loop.
// The host (the example, or a test) registers scenes and resources, sets serialized fields and
// input, and runs frames; the loop sends Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate,
// OnGUI, OnDisable and OnDestroy by name (Start and the frame's messages in the scripts'
// DefaultExecutionOrder), runs coroutines and invokes, and applies Destroy at the end of a frame.
// Nothing is drawn or heard.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		sealed class PendingDestroy
		{
			internal Object target;
			internal float at;
		}

		sealed class PendingInvoke
		{
			internal MonoBehaviour target;
			internal string method;
			internal float at;
		}

		static readonly List<GameObject> gameObjects = new List<GameObject>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, System.Action> sceneBuilders = new Dictionary<string, System.Action>();
		static readonly List<PendingDestroy> destroyQueue = new List<PendingDestroy>();
		static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		static readonly List<KeyValuePair<string, LoadSceneMode>> sceneLoadQueue = new List<KeyValuePair<string, LoadSceneMode>>();
		static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();
		static readonly List<Component> deferredAwake = new List<Component>();
		static readonly List<System.Action> resetHooks = new List<System.Action>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static readonly Dictionary<System.Type, int> executionOrders = new Dictionary<System.Type, int>();
		static int deferDepth;
		static bool buildingAsset;
		static Scene? buildingScene;

		// Every error and exception the engine logged since the last Reset, for a test to read.
		public static readonly List<string> Errors = new List<string>();
		// Every line the engine logged (Log, LogWarning, LogError) since the last Reset.
		public static readonly List<string> Logs = new List<string>();
		// When set, the scene loads, unloads and object lifetimes are printed (the example sets it).
		public static bool Verbose;

		static EngineHost()
		{
			SceneManager.Reset();
		}

		// ------------------------------------------------------------------
		// The host's entry

		// Clears every object, scene, resource, queue, input and clock, and the state of the other
		// stand-ins, so each test starts from nothing.
		public static void Reset()
		{
			foreach (GameObject go in gameObjects.ToArray())
				MarkDestroyed(go);
			gameObjects.Clear();
			resources.Clear();
			sceneNames.Clear();
			sceneBuilders.Clear();
			destroyQueue.Clear();
			invokes.Clear();
			sceneLoadQueue.Clear();
			asyncOps.Clear();
			deferredAwake.Clear();
			deferDepth = 0;
			buildingAsset = false;
			buildingScene = null;
			Errors.Clear();
			Logs.Clear();
			SceneManager.Reset();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Application.Reset();
			PlayerPrefs.Reset();
			foreach (System.Action hook in resetHooks)
				hook();
		}

		// Lets another stand-in clear its own state on Reset.
		public static void AddResetHook(System.Action hook)
		{
			resetHooks.Add(hook);
		}

		// Adds a scene to the build, after those already there; build runs when the scene loads.
		public static void RegisterScene(string name, System.Action build)
		{
			if (!sceneBuilders.ContainsKey(name))
				sceneNames.Add(name);
			sceneBuilders[name] = build;
		}

		// Makes an object loadable with Resources.Load(name).
		public static void RegisterResource(string name, Object obj)
		{
			resources[name] = obj;
		}

		// Builds objects as the engine loads them: Awake and OnEnable are sent once build is done,
		// so fields set inside it are in place when Awake runs.
		public static void Build(System.Action build)
		{
			deferDepth++;
			try
			{
				build();
			}
			finally
			{
				deferDepth--;
			}
			if (deferDepth == 0)
				AwakenDeferred();
		}

		// Builds an asset (a prefab): its objects live in no scene, are not found by the Find
		// functions and receive no messages; Instantiate makes live copies.
		public static GameObject BuildAsset(System.Func<GameObject> build)
		{
			bool wasBuildingAsset = buildingAsset;
			buildingAsset = true;
			try
			{
				return build();
			}
			finally
			{
				buildingAsset = wasBuildingAsset;
			}
		}

		// Sets a field as the engine's serializer does, private [SerializeField] fields included.
		public static void SetField(object target, string fieldName, object value)
		{
			FieldInfo f = FindField(target.GetType(), fieldName);
			if (f == null)
				throw new System.ArgumentException("No field " + fieldName + " on " + target.GetType().Name);
			f.SetValue(target, ConvertTo(value, f.FieldType));
		}

		// Reads a field, private ones too.
		public static object GetField(object target, string fieldName)
		{
			FieldInfo f = FindField(target.GetType(), fieldName);
			if (f == null)
				throw new System.ArgumentException("No field " + fieldName + " on " + target.GetType().Name);
			return f.GetValue(target);
		}

		public static void SetKey(KeyCode key, bool down)
		{
			Input.SetKey(key, down);
		}

		public static void SetMouse(Vector3 position)
		{
			Input.mousePositionValue = position;
		}

		public static void SetMouseButton(int button, bool down)
		{
			Input.SetMouseButton(button, down);
		}

		public static void SetAxis(string axis, float value)
		{
			Input.axes[axis] = value;
		}

		public static void SetButton(string button, bool down)
		{
			Input.SetButton(button, down);
		}

		public static void SetTouches(params Touch[] touches)
		{
			Input.touches = touches;
		}

		public static void SetJoystickNames(params string[] names)
		{
			Input.joystickNames = names;
		}

		public static void SetScreenSize(int width, int height)
		{
			Screen.widthValue = width;
			Screen.heightValue = height;
		}

		// Points Application.persistentDataPath at another folder; Reset leaves it as it is.
		public static void SetDataFolder(string folder)
		{
			Application.persistentDataPathValue = folder;
		}

		public static void SetPlatform(RuntimePlatform platform)
		{
			Application.platformValue = platform;
		}

		// True once the game asked the player to quit.
		public static bool QuitRequested
		{
			get { return Application.quitRequested; }
		}

		// Sends OnApplicationFocus to every script in play, as the player does when the window
		// gains or loses focus.
		public static void SetApplicationFocus(bool focus)
		{
			Broadcast("OnApplicationFocus", focus);
		}

		// Runs one frame of the player loop with the given unscaled time step.
		public static void RunFrame(float deltaTime = 1f / 60f)
		{
			Time.frameCountValue++;
			ApplySceneLoads();
			Time.Advance(deltaTime);
			Input.BeginFrame();
			RunStarts();
			// FixedUpdate is sent exactly once each frame here, whatever the time step; in Unity
			// it runs zero or more times a frame, on its own fixed time step.
			SendToAll("FixedUpdate");
			SendToAll("Update");
			RunInvokes();
			RunAsyncOps();
			ResumeCoroutines(false);
			TickEngineComponents();
			SendToAll("LateUpdate");
			// As in the engine, the destroys of the update loop are done before rendering.
			ApplyDestroys();
			Application.InvokeBeforeRender();
			// OnGUI is sent once a frame here, with no GUI events; Unity calls it at least twice a
			// frame (layout and repaint) and again for each input event.
			SendToAll("OnGUI");
			ResumeCoroutines(true);
			ApplyDestroys();
			Input.EndFrame();
		}

		public static void RunFrames(int count, float deltaTime = 1f / 60f)
		{
			for (int i = 0; i < count; i++)
				RunFrame(deltaTime);
		}

		// Runs frames until the game's clock has moved on by the given seconds.
		public static void RunSeconds(float seconds, float deltaTime = 1f / 60f)
		{
			float end = Time.unscaledTimeValue + seconds - deltaTime * 0.5f;
			while (Time.unscaledTimeValue < end)
				RunFrame(deltaTime);
		}

		// ------------------------------------------------------------------
		// Objects and components

		internal static void RegisterGameObject(GameObject go)
		{
			gameObjects.Add(go);
		}

		internal static Scene SceneForNewObjects()
		{
			if (buildingAsset)
				return new Scene();
			if (buildingScene.HasValue)
				return buildingScene.Value;
			return SceneManager.GetActiveScene();
		}

		internal static Component CreateComponent(System.Type type)
		{
			if (type == typeof(Transform))
				throw new System.InvalidOperationException("A GameObject has one Transform already");
			if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
				throw new System.ArgumentException("Cannot add a component of type " + type.Name);
			return (Component)System.Activator.CreateInstance(type, true);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.gameObject.IsAsset)
				return;
			if (deferDepth > 0)
				deferredAwake.Add(c);
			else
				Awaken(c);
		}

		static void AwakenDeferred()
		{
			while (deferredAwake.Count > 0)
			{
				List<Component> batch = new List<Component>(deferredAwake);
				deferredAwake.Clear();
				foreach (Component c in batch)
					Awaken(c);
			}
		}

		// Sends Awake, then OnEnable, to a component whose GameObject is in play and active.
		static void Awaken(Component c)
		{
			if (c.awoken || c.destroyed || c.gameObject == null || c.gameObject.IsAsset || !c.gameObject.activeInHierarchy)
				return;
			c.awoken = true;
			if (c is MonoBehaviour)
			{
				Send(c, "Awake");
				Behaviour b = (Behaviour)c;
				if (b.enabled && !c.destroyed && c.gameObject.activeInHierarchy)
					Send(c, "OnEnable");
			}
			else if (!(c is Behaviour) || ((Behaviour)c).enabled)
				c.EngineEnabledChanged(true);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.awoken || b.destroyed || !b.gameObject.activeInHierarchy)
				return;
			if (!(b is MonoBehaviour))
				b.EngineEnabledChanged(b.enabled);
			else
				Send(b, b.enabled ? "OnEnable" : "OnDisable");
		}

		// The GameObjects of a subtree that are active now, to compare after a change.
		internal static List<GameObject> ActiveSubtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Subtree(root))
			{
				if (go.activeInHierarchy)
					list.Add(go);
			}
			return list;
		}

		internal static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			CollectSubtree(root, list);
			return list;
		}

		static void CollectSubtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.children.ToArray())
				CollectSubtree(child.gameObject, list);
		}

		// Sends Awake/OnEnable or OnDisable to the parts of a subtree whose activity changed.
		internal static void ActivationChanged(GameObject root, List<GameObject> activeBefore)
		{
			if (root.IsAsset)
				return;
			foreach (GameObject go in Subtree(root))
			{
				bool was = activeBefore.Contains(go);
				bool now = go.activeInHierarchy;
				if (was == now)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					if (now)
					{
						if (!c.awoken)
						{
							if (deferDepth == 0)
								Awaken(c);
						}
						else if (c is MonoBehaviour && ((Behaviour)c).enabled)
							Send(c, "OnEnable");
						else if (!(c is MonoBehaviour) && (!(c is Behaviour) || ((Behaviour)c).enabled))
							c.EngineEnabledChanged(true);
					}
					else if (c.awoken && c is MonoBehaviour)
					{
						if (((Behaviour)c).enabled)
							Send(c, "OnDisable");
						// Deactivating a GameObject stops its coroutines.
						((MonoBehaviour)c).StopAllCoroutines();
					}
					else if (c.awoken && (!(c is Behaviour) || ((Behaviour)c).enabled))
						c.EngineEnabledChanged(false);
				}
			}
		}

		internal static IEnumerable<GameObject> GameObjectsInPlay()
		{
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (!go.destroyed && !go.IsAsset)
					yield return go;
			}
		}

		// The objects of a type on active GameObjects in play.
		internal static IEnumerable<Object> FindInPlay(System.Type type)
		{
			foreach (GameObject go in GameObjectsInPlay())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					yield return go;
				foreach (Component c in go.components.ToArray())
				{
					if (!c.destroyed && type.IsInstanceOfType(c))
						yield return c;
				}
			}
		}

		// Every object the engine knows of: in play, inactive, and the host's assets and resources.
		internal static IEnumerable<Object> FindAll(System.Type type)
		{
			HashSet<Object> seen = new HashSet<Object>();
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (go.destroyed)
					continue;
				if (type.IsInstanceOfType(go) && seen.Add(go))
					yield return go;
				foreach (Component c in go.components.ToArray())
				{
					if (!c.destroyed && type.IsInstanceOfType(c) && seen.Add(c))
						yield return c;
				}
			}
			foreach (Object o in resources.Values)
			{
				if (o && type.IsInstanceOfType(o) && seen.Add(o))
					yield return o;
			}
		}

		internal static Object[] ToTypedArray(System.Type type, IEnumerable<Object> objects)
		{
			List<Object> list = new List<Object>(objects);
			System.Array arr = System.Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++)
				arr.SetValue(list[i], i);
			return (Object[])arr;
		}

		internal static Object LoadResource(string name, System.Type type)
		{
			Object o;
			if (resources.TryGetValue(name, out o) && o && (type == null || type.IsInstanceOfType(o)))
				return o;
			return null;
		}

		// ------------------------------------------------------------------
		// Messages

		static MethodInfo FindMethod(System.Type type, string name, System.Type argType, bool withArg)
		{
			string key = type.FullName + ":" + name + ":" + (withArg ? (argType == null ? "null" : argType.FullName) : "-");
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found))
				return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (System.Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				MethodInfo noArg = null;
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
						continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0)
						noArg = m;
					else if (withArg && ps.Length == 1 && (argType == null ? !ps[0].ParameterType.IsValueType || System.Nullable.GetUnderlyingType(ps[0].ParameterType) != null : ps[0].ParameterType.IsAssignableFrom(argType)))
						found = m;
				}
				// Without a value, the form without a parameter is preferred.
				if (found == null || (argType == null && noArg != null))
					found = noArg ?? found;
			}
			methodCache[key] = found;
			return found;
		}

		// Calls a message on one script; a method that returns an IEnumerator runs as a coroutine.
		// An exception is logged, as the engine does, and play goes on.
		static bool Send(Component c, string message, object arg = null, bool withArg = false)
		{
			MethodInfo m = FindMethod(c.GetType(), message, arg == null ? null : arg.GetType(), withArg);
			if (m == null)
				return false;
			object result = null;
			try
			{
				result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null && c is MonoBehaviour && !c.destroyed)
				((MonoBehaviour)c).StartCoroutine(routine);
			return true;
		}

		internal static void SendMessage(GameObject go, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour && !c.destroyed)
						received |= Send(c, methodName, value, true);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Sends a message with one argument to every script in play that has it.
		internal static void Broadcast(string message, object arg)
		{
			foreach (GameObject go in GameObjectsInPlay())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour && !c.destroyed)
						Send(c, message, arg, true);
				}
			}
		}

		static IEnumerable<MonoBehaviour> LiveScripts()
		{
			foreach (GameObject go in GameObjectsInPlay())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed && mb.awoken)
						yield return mb;
				}
			}
		}

		// The live scripts in their DefaultExecutionOrder, lowest first; the same order keeps the
		// order they came in.
		static List<MonoBehaviour> ScriptsInOrder()
		{
			return new List<MonoBehaviour>(System.Linq.Enumerable.OrderBy(LiveScripts(), ExecutionOrder));
		}

		static int ExecutionOrder(MonoBehaviour mb)
		{
			int order;
			if (!executionOrders.TryGetValue(mb.GetType(), out order))
			{
				DefaultExecutionOrder a = (DefaultExecutionOrder)System.Attribute.GetCustomAttribute(mb.GetType(), typeof(DefaultExecutionOrder));
				order = executionOrders[mb.GetType()] = a == null ? 0 : a.order;
			}
			return order;
		}

		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour mb in ScriptsInOrder())
				{
					if (mb.started || !mb.enabled || mb.destroyed || mb.pendingDestroy || !mb.gameObject.activeInHierarchy)
						continue;
					mb.started = true;
					any = true;
					Send(mb, "Start");
				}
			}
		}

		static void SendToAll(string message)
		{
			foreach (MonoBehaviour mb in ScriptsInOrder())
			{
				if (mb.started && mb.enabled && !mb.destroyed && !mb.pendingDestroy && mb.gameObject.activeInHierarchy)
					Send(mb, message);
			}
		}

		static void TickEngineComponents()
		{
			foreach (GameObject go in GameObjectsInPlay())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is MonoBehaviour) && !c.destroyed)
						c.EngineTick(Time.deltaTime);
				}
			}
		}

		// ------------------------------------------------------------------
		// Coroutines and invokes

		static readonly object nextFrame = new object();
		static readonly object endOfFrame = new object();

		// Runs a coroutine until it yields something to wait for, or ends.
		internal static void StepCoroutine(Coroutine c)
		{
			c.waitingFor = null;
			while (!c.finished && c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
					c.finished = true;
					break;
				}
				if (!more)
				{
					c.stack.Pop();
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator)
				{
					c.stack.Push((IEnumerator)yielded);
					continue;
				}
				if (yielded is WaitForSeconds)
				{
					c.resumeAt = Time.time + ((WaitForSeconds)yielded).seconds;
					c.waitingFor = yielded;
				}
				else if (yielded is WaitForEndOfFrame)
					c.waitingFor = endOfFrame;
				else if (yielded is Coroutine || yielded is AsyncOperation)
					c.waitingFor = yielded;
				else
				{
					c.waitingFor = nextFrame;
					c.resumeAt = Time.frameCountValue + 1;
				}
				return;
			}
			c.finished = true;
		}

		static bool ReadyToResume(Coroutine c, bool endOfFramePhase)
		{
			object w = c.waitingFor;
			if (w == endOfFrame)
				return endOfFramePhase;
			if (endOfFramePhase)
				return false;
			if (w == nextFrame)
				return Time.frameCountValue >= c.resumeAt;
			if (w is WaitForSeconds)
				return Time.time >= c.resumeAt;
			if (w is Coroutine)
				return ((Coroutine)w).finished;
			if (w is AsyncOperation)
				return ((AsyncOperation)w).isDone;
			return true;
		}

		static void ResumeCoroutines(bool endOfFramePhase)
		{
			foreach (GameObject go in GameObjectsInPlay())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component comp in go.components.ToArray())
				{
					MonoBehaviour mb = comp as MonoBehaviour;
					if (mb == null || mb.destroyed)
						continue;
					foreach (Coroutine c in mb.coroutines.ToArray())
					{
						if (!c.finished && !mb.destroyed && mb.gameObject.activeInHierarchy && ReadyToResume(c, endOfFramePhase))
							StepCoroutine(c);
					}
					mb.coroutines.RemoveAll(c => c.finished);
				}
			}
		}

		internal static void ScheduleInvoke(MonoBehaviour target, string method, float delay)
		{
			invokes.Add(new PendingInvoke { target = target, method = method, at = Time.time + delay });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (PendingInvoke i in invokes.ToArray())
			{
				if (Time.time < i.at)
					continue;
				invokes.Remove(i);
				if (i.target && i.target.gameObject.activeInHierarchy)
					Send(i.target, i.method);
			}
		}

		// ------------------------------------------------------------------
		// Scenes

		internal static bool HasScene(string name)
		{
			return name != null && sceneBuilders.ContainsKey(name);
		}

		internal static string SceneNameAt(int buildIndex)
		{
			return buildIndex >= 0 && buildIndex < sceneNames.Count ? sceneNames[buildIndex] : null;
		}

		internal static void QueueSceneLoad(string name, LoadSceneMode mode)
		{
			if (!HasScene(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			sceneLoadQueue.Add(new KeyValuePair<string, LoadSceneMode>(name, mode));
		}

		internal static void QueueAsync(AsyncOperation op)
		{
			asyncOps.Add(op);
		}

		static void ApplySceneLoads()
		{
			KeyValuePair<string, LoadSceneMode>[] loads = sceneLoadQueue.ToArray();
			sceneLoadQueue.Clear();
			foreach (KeyValuePair<string, LoadSceneMode> load in loads)
				LoadSceneNow(load.Key, load.Value);
		}

		// A queued operation starts on the frame after it was asked for; a scene load then builds
		// its scene once allowSceneActivation is set.
		static void RunAsyncOps()
		{
			foreach (AsyncOperation op in asyncOps.ToArray())
			{
				if (!op.started)
				{
					op.started = true;
					op.progress = 0.9f;
					continue;
				}
				if (!op.allowSceneActivation)
					continue;
				asyncOps.Remove(op);
				op.work(op);
				op.progress = 1f;
				op.isDone = true;
			}
		}

		internal static void LoadSceneNow(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (SceneData s in SceneManager.loaded.ToArray())
					UnloadSceneNow(s);
			}
			SceneData data = SceneManager.NewScene(name, sceneNames.IndexOf(name));
			if (mode == LoadSceneMode.Single || SceneManager.active == null)
				SceneManager.active = data;
			if (Verbose)
				System.Console.WriteLine("[engine] scene loaded: " + name + " (" + mode + ")");
			Scene? outer = buildingScene;
			buildingScene = new Scene(data);
			try
			{
				Build(sceneBuilders[name]);
			}
			finally
			{
				buildingScene = outer;
			}
		}

		internal static void UnloadSceneNow(SceneData data)
		{
			foreach (GameObject go in GameObjectsInPlay())
			{
				if (go.sceneOf.data == data && go.transform.parent == null)
					DestroyNow(go);
			}
			SceneManager.loaded.Remove(data);
			data.isLoaded = false;
			if (SceneManager.active == data)
				SceneManager.active = SceneManager.loaded.Count > 0 ? SceneManager.loaded[0] : null;
			if (Verbose && data.buildIndex >= 0)
				System.Console.WriteLine("[engine] scene unloaded: " + data.name);
		}

		// ------------------------------------------------------------------
		// Destroy

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (delay <= 0f)
				obj.pendingDestroy = true;
			destroyQueue.Add(new PendingDestroy { target = obj, at = Time.time + delay });
		}

		static void ApplyDestroys()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (PendingDestroy d in destroyQueue.ToArray())
				{
					if (d.at > Time.time)
						continue;
					destroyQueue.Remove(d);
					if (d.target)
					{
						DestroyNow(d.target);
						any = true;
					}
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				if (c is Transform)
				{
					Debug.LogError("Destroying the transform component is not allowed.");
					return;
				}
				DisableAndDestroyMessages(c);
				c.destroyed = true;
				if (c.gameObject != null)
					c.gameObject.components.Remove(c);
				if (c is MonoBehaviour)
					CancelInvoke((MonoBehaviour)c, null);
				return;
			}
			obj.destroyed = true;
		}

		static void DisableAndDestroyMessages(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || !mb.awoken)
				return;
			if (mb.enabled && mb.gameObject.activeInHierarchy)
				Send(mb, "OnDisable");
			mb.StopAllCoroutines();
			Send(mb, "OnDestroy");
		}

		static void DestroyGameObject(GameObject root)
		{
			List<GameObject> subtree = Subtree(root);
			if (Verbose && root.transform.parent == null)
				System.Console.WriteLine("[engine] destroyed: " + root.name);
			foreach (GameObject go in subtree)
			{
				foreach (Component c in go.components.ToArray())
				{
					if (!c.destroyed)
						DisableAndDestroyMessages(c);
				}
			}
			if (root.transform.parent != null)
				root.transform.parent.children.Remove(root.transform);
			foreach (GameObject go in subtree)
				MarkDestroyed(go);
		}

		static void MarkDestroyed(GameObject go)
		{
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour)
				{
					((MonoBehaviour)c).StopAllCoroutines();
					CancelInvoke((MonoBehaviour)c, null);
				}
			}
			go.destroyed = true;
			gameObjects.Remove(go);
		}

		// ------------------------------------------------------------------
		// Instantiate: a deep copy

		internal static Object Clone(Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation)
		{
			if (!original)
				throw new System.ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceGo = original as GameObject;
			if (sourceGo == null && original is Component)
				sourceGo = ((Component)original).gameObject;
			if (sourceGo == null)
			{
				Object copy = (Object)CopyValue(original, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> created = new List<Component>();
			GameObject root;
			deferDepth++;
			try
			{
				root = CopyGameObject(sourceGo, map, created);
				root.name = sourceGo.name + "(Clone)";
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				{
					if (pair.Key is Component)
						CopyFields(pair.Key, pair.Value, map, pair.Key.GetType().Assembly == typeof(Object).Assembly);
				}
				if (parent != null)
					root.transform.SetParent(parent, false);
				if (setPose)
				{
					root.transform.position = position;
					root.transform.rotation = rotation;
				}
			}
			finally
			{
				deferDepth--;
			}
			deferredAwake.AddRange(created);
			if (deferDepth == 0)
				AwakenDeferred();
			if (Verbose)
				System.Console.WriteLine("[engine] instantiated: " + root.name);
			return original is Component ? (Object)map[original] : root;
		}

		static GameObject CopyGameObject(GameObject source, Dictionary<object, object> map, List<Component> created)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			copy.tag = source.tag;
			copy.layer = source.layer;
			if (!source.activeSelf)
				copy.SetActive(false);
			Transform t = copy.transform;
			t.localPositionValue = source.transform.localPositionValue;
			t.localRotationValue = source.transform.localRotationValue;
			t.localScaleValue = source.transform.localScaleValue;
			map[source.transform] = t;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component cc = CreateComponent(c.GetType());
				copy.AttachComponent(cc);
				if (c is Behaviour)
					((Behaviour)cc).SetEnabledSilently(((Behaviour)c).enabled);
				map[c] = cc;
				created.Add(cc);
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CopyGameObject(child.gameObject, map, created);
				childCopy.transform.parentValue = t;
				t.children.Add(childCopy.transform);
				childCopy.MoveToScene(copy.scene);
			}
			return copy;
		}

		static bool IsBookkeeping(FieldInfo f)
		{
			System.Type d = f.DeclaringType;
			return d == typeof(Object) || d == typeof(Component) || d == typeof(Behaviour) || d == typeof(MonoBehaviour)
				|| d == typeof(GameObject) || d == typeof(Transform);
		}

		// What the engine's serializer keeps of a game script: public or [SerializeField] fields,
		// not static, readonly or [NonSerialized], of a type it can store.
		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized)
				return false;
			if (!f.IsPublic && f.GetCustomAttribute(typeof(SerializeField)) == null)
				return false;
			return IsSerializableType(f.FieldType);
		}

		static bool IsSerializableType(System.Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (t.IsGenericType)
				return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializableType(t.GetGenericArguments()[0]);
			if (t.IsInterface || typeof(System.Delegate).IsAssignableFrom(t))
				return false;
			return (t.Attributes & TypeAttributes.Serializable) != 0 || t.Assembly == typeof(Object).Assembly;
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map, bool allFields)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (System.Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(flags))
				{
					if (IsBookkeeping(f))
						continue;
					bool engineField = t.Assembly == typeof(Object).Assembly;
					if (!(allFields && engineField) && !IsSerialized(f))
						continue;
					f.SetValue(target, CopyValue(f.GetValue(source), map, engineField));
				}
			}
		}

		// Copies a field's value: objects of the copied hierarchy are mapped to their copies, other
		// engine objects are shared, lists, arrays and plain serializable data are copied.
		static object CopyValue(object value, Dictionary<object, object> map, bool engineData)
		{
			if (value == null)
				return null;
			System.Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string)
				return value;
			object mapped;
			if (map.TryGetValue(value, out mapped))
				return mapped;
			Object uo = value as Object;
			if (uo != null && map.Count > 0)
				return value;
			if (value is System.Delegate)
				return value;
			if (t.IsArray)
			{
				System.Array src = (System.Array)value;
				System.Array arr = System.Array.CreateInstance(t.GetElementType(), src.Length);
				map[value] = arr;
				for (int i = 0; i < src.Length; i++)
					arr.SetValue(CopyValue(src.GetValue(i), map, engineData), i);
				return arr;
			}
			if (value is IList && t.IsGenericType)
			{
				IList list = (IList)System.Activator.CreateInstance(t);
				map[value] = list;
				foreach (object item in (IList)value)
					list.Add(CopyValue(item, map, engineData));
				return list;
			}
			if (value is IDictionary && t.IsGenericType)
			{
				IDictionary dict = (IDictionary)System.Activator.CreateInstance(t);
				map[value] = dict;
				foreach (DictionaryEntry e in (IDictionary)value)
					dict[e.Key] = CopyValue(e.Value, map, engineData);
				return dict;
			}
			if (!((t.Attributes & TypeAttributes.Serializable) != 0 || t.Assembly == typeof(Object).Assembly) || t.Assembly == typeof(object).Assembly)
				return value;
			object copy = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null) == null
				? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t)
				: System.Activator.CreateInstance(t, true);
			if (!t.IsValueType)
				map[value] = copy;
			if (uo != null)
				((Object)copy).AssignNewId();
			CopyFields(value, copy, map, true);
			if (uo != null)
				((Object)copy).name = uo.name;
			return copy;
		}

		// ------------------------------------------------------------------
		// Reflection helpers

		static FieldInfo FindField(System.Type type, string name)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (System.Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, flags);
				if (f != null)
					return f;
			}
			return null;
		}

		static object ConvertTo(object value, System.Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
				return value;
			if (type.IsArray && value is System.Array)
			{
				System.Array src = (System.Array)value;
				System.Array arr = System.Array.CreateInstance(type.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++)
					arr.SetValue(ConvertTo(src.GetValue(i), type.GetElementType()), i);
				return arr;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && value is IEnumerable)
			{
				IList list = (IList)System.Activator.CreateInstance(type);
				foreach (object item in (IEnumerable)value)
					list.Add(ConvertTo(item, type.GetGenericArguments()[0]));
				return list;
			}
			if (type.IsEnum)
				return System.Enum.ToObject(type, value);
			if (typeof(Component).IsAssignableFrom(type) && value is GameObject)
				return ((GameObject)value).GetComponent(type);
			return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}

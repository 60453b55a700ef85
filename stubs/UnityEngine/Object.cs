// Stand-in for the Unity engine's UnityEngine.Object: names, the "destroyed equals null" rule,
// deferred Destroy, Instantiate as a deep copy, and the Find functions. No engine behind it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceId = 1;
		int instanceId = nextInstanceId++;
		string objectName = "";

		// Set once the object has been destroyed; from then on it compares equal to null.
		internal bool destroyed;
		// Set when Destroy has been asked for and the object waits for the end of the frame; from
		// then on the engine sends a script no Start, Update or LateUpdate.
		internal bool pendingDestroy;
		// Kept through single scene loads.
		internal bool dontDestroyOnLoad;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value ?? ""; }
		}

		// A copy made without its constructor gets an id of its own.
		internal void AssignNewId()
		{
			instanceId = nextInstanceId++;
		}

		public int GetInstanceID()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (other != null && o == null)
				return false;
			return this == o;
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		// ------------------------------------------------------------------
		// Destroy: takes effect at the end of the frame, or t seconds later.
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
				return;
			EngineHost.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj))
				return;
			EngineHost.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).gameObject;
			if (go == null)
				return;
			go = go.transform.root.gameObject;
			go.dontDestroyOnLoad = true;
			go.MoveToScene(SceneManagement.SceneManager.DontDestroyScene);
		}

		// ------------------------------------------------------------------
		// Instantiate: a deep copy of a GameObject with its children and components.
		public static Object Instantiate(Object original)
		{
			return EngineHost.Clone(original, null, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return EngineHost.Clone(original, null, true, position, rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			return EngineHost.Clone(original, parent, true, position, rotation);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return EngineHost.Clone(original, parent, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)EngineHost.Clone(original, null, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)EngineHost.Clone(original, null, true, position, rotation);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)EngineHost.Clone(original, parent, false, Vector3.zero, Quaternion.identity);
		}

		// ------------------------------------------------------------------
		// Find: objects in play (loaded scenes), active GameObjects only.
		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(System.Type type)
		{
			foreach (Object o in EngineHost.FindInPlay(type))
				return o;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (Object o in EngineHost.FindInPlay(typeof(T)))
				found.Add((T)o);
			return found.ToArray();
		}

		// The array is made of the asked type, as the engine's is, so `as T[]` works.
		public static Object[] FindObjectsOfType(System.Type type)
		{
			return EngineHost.ToTypedArray(type, EngineHost.FindInPlay(type));
		}
	}
}

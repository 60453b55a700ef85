// Stand-in for the Unity engine's GameObject: components, activation through the hierarchy,
// tag and layer, SendMessage and the Find functions. No engine behind it.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Scene sceneOf;
		bool activeSelfValue = true;
		Transform transformValue;

		/// <summary>
		/// Any string can be stored here; in Unity, tag is a property whose setter throws when the
		/// tag is not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept here; Unity's layer setter reports an error for a value outside 0..31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			sceneOf = EngineHost.SceneForNewObjects();
			transformValue = new Transform();
			AttachComponent(transformValue);
			EngineHost.RegisterGameObject(this);
		}

		public GameObject(string name, params System.Type[] components) : this(name)
		{
			foreach (System.Type t in components)
				AddComponent(t);
		}

		public Transform transform
		{
			get { return transformValue; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Scene scene
		{
			get { return sceneOf; }
		}

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !activeSelfValue)
					return false;
				Transform p = transformValue.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		// True for objects the host built as assets (prefabs, resources): they live in no scene and
		// never receive the engine's messages.
		internal bool IsAsset
		{
			get { return !sceneOf.IsValid(); }
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfValue)
				return;
			List<GameObject> before = EngineHost.ActiveSubtree(this);
			activeSelfValue = value;
			EngineHost.ActivationChanged(this, before);
		}

		public bool CompareTag(string t)
		{
			return tag == t;
		}

		internal void MoveToScene(Scene s)
		{
			sceneOf = s;
			foreach (Transform child in transformValue)
				child.gameObject.MoveToScene(s);
		}

		// ------------------------------------------------------------------
		internal void AttachComponent(Component c)
		{
			c.gameObjectValue = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(System.Type type)
		{
			Component c = EngineHost.CreateComponent(type);
			AttachComponent(c);
			// RequireComponent adds the components that this one needs first.
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (System.Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (needed != null && GetComponent(needed) == null)
						AddComponent(needed);
				}
			}
			EngineHost.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(System.Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (!c.destroyed && c is T)
					found.Add((T)(object)c);
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (T c in GetComponentsInChildren<T>(includeInactive))
				return c;
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			CollectInChildren(found, includeInactive);
			return found.ToArray();
		}

		void CollectInChildren<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			found.AddRange(GetComponents<T>());
			foreach (Transform child in transformValue)
				child.gameObject.CollectInChildren(found, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transformValue; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy)
					continue;
				T c = t.gameObject.GetComponent<T>();
				if (c != null && !c.Equals(null))
					return c;
			}
			return default(T);
		}

		// ------------------------------------------------------------------
		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			EngineHost.SendMessage(this, methodName, value, options);
		}

		// ------------------------------------------------------------------
		// Find: an active GameObject in play by name, or by a path of names separated by '/'.
		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineHost.GameObjectsInPlay())
			{
				if (!go.activeInHierarchy)
					continue;
				if (name.Contains("/"))
				{
					Transform root = go.transform;
					string path = name.TrimStart('/');
					int slash = path.IndexOf('/');
					if (root.parent == null && root.name == path.Substring(0, slash))
					{
						Transform t = root.Find(path.Substring(slash + 1));
						if (t != null && t.gameObject.activeInHierarchy)
							return t.gameObject;
					}
				}
				else if (go.name == name)
					return go;
			}
			return null;
		}
	}
}

// Stand-in for the Unity engine's Component and Behaviour: the link to the GameObject and the
// shortcuts that go through it; Behaviour's enabled flag with its OnEnable and OnDisable messages.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectValue;
		// Set once Awake has been sent (or, for engine components, once the object went into play).
		internal bool awoken;

		public GameObject gameObject
		{
			get { return gameObjectValue; }
		}

		public Transform transform
		{
			get { return gameObjectValue == null ? null : gameObjectValue.transform; }
		}

		public override string name
		{
			get { return gameObjectValue == null ? base.name : gameObjectValue.name; }
			set
			{
				if (gameObjectValue == null)
					base.name = value;
				else
					gameObjectValue.name = value;
			}
		}

		public string tag
		{
			get { return gameObjectValue.tag; }
			set { gameObjectValue.tag = value; }
		}

		public bool CompareTag(string t)
		{
			return gameObjectValue.CompareTag(t);
		}

		public T GetComponent<T>()
		{
			return gameObjectValue.GetComponent<T>();
		}

		public Component GetComponent(System.Type type)
		{
			return gameObjectValue.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return gameObjectValue.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObjectValue.GetComponentInChildren<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return gameObjectValue.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObjectValue.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return gameObjectValue.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return gameObjectValue.GetComponentInParent<T>();
		}

		public void SendMessage(string methodName)
		{
			gameObjectValue.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			gameObjectValue.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			gameObjectValue.SendMessage(methodName, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			gameObjectValue.SendMessage(methodName, value, options);
		}

		// Engine components that change with time (audio, animation, particles) override this; the
		// host calls it once a frame while their GameObject is active.
		internal virtual void EngineTick(float deltaTime)
		{
		}

		// Engine components that act when they come into play or leave it (an AudioSource that plays
		// on awake and stops when disabled, a ParticleSystem) override this; the host calls it where
		// it sends OnEnable and OnDisable to a script.
		internal virtual void EngineEnabledChanged(bool enabled)
		{
		}
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (value == enabledValue)
					return;
				enabledValue = value;
				EngineHost.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return enabledValue && awoken && !destroyed && gameObjectValue != null && gameObjectValue.activeInHierarchy; }
		}

		// Sets the flag without sending messages: used when a copy is made.
		internal void SetEnabledSilently(bool value)
		{
			enabledValue = value;
		}
	}
}

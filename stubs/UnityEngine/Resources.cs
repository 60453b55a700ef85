// Stand-in for the Unity engine's Resources: objects the host registered under a name, and every
// object the engine knows of.
namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			return EngineHost.LoadResource(path, null);
		}

		public static Object Load(string path, System.Type systemTypeInstance)
		{
			return EngineHost.LoadResource(path, systemTypeInstance);
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)EngineHost.LoadResource(path, typeof(T));
		}

		public static Object[] FindObjectsOfTypeAll(System.Type type)
		{
			return EngineHost.ToTypedArray(type, EngineHost.FindAll(type));
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			return (T[])FindObjectsOfTypeAll(typeof(T));
		}
	}
}

// Stand-in for the Unity engine's Debug: writes to the console and keeps what was logged where the
// host can read it (EngineHost.Logs, EngineHost.Errors).
namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string kind, object message)
		{
			string line = kind + (message == null ? "Null" : message.ToString());
			EngineHost.Logs.Add(line);
			System.Console.WriteLine(line);
		}

		public static void Log(object message)
		{
			Write("", message);
		}

		public static void Log(object message, Object context)
		{
			Write("", message);
		}

		public static void LogWarning(object message)
		{
			Write("Warning: ", message);
		}

		public static void LogWarning(object message, Object context)
		{
			Write("Warning: ", message);
		}

		public static void LogError(object message)
		{
			EngineHost.Errors.Add(message == null ? "Null" : message.ToString());
			Write("Error: ", message);
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void LogException(System.Exception exception)
		{
			EngineHost.Errors.Add(exception.ToString());
			Write("Exception: ", exception);
		}
	}
}

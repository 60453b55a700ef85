// Stand-in for the Unity engine's UnityException: the exception the engine's own calls throw.
namespace UnityEngine
{
	public class UnityException : System.Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}
}

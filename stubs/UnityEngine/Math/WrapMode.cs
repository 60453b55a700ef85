// Stand-in for the Unity engine's WrapMode (UnityEngine): no engine behind it.
namespace UnityEngine
{
	// How time outside a curve's or clip's range is read
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8,
	}
}

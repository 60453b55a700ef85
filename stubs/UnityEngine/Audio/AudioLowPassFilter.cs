// Stand-in for the Unity engine's AudioLowPassFilter: holds its cutoff frequency (Hz, 10 to 22000,
// 5000 by default) for the scripts that set and compare it; nothing is filtered.
namespace UnityEngine
{
	public sealed class AudioLowPassFilter : Behaviour
	{
		float cutoff = 5000f;

		public float cutoffFrequency
		{
			get { return cutoff; }
			set { cutoff = Mathf.Clamp(value, 10f, 22000f); }
		}
	}
}

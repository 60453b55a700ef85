// Stand-in for the Unity engine's AudioClip: a named clip of so many samples at a frequency, so it
// has a length in seconds; no sound data. The host makes one with the engine's own factory,
// AudioClip.Create(name, lengthSamples, channels, frequency, stream).
namespace UnityEngine
{
	public enum AudioDataLoadState
	{
		Unloaded,
		Loading,
		Loaded,
		Failed
	}

	public sealed class AudioClip : Object
	{
		int samples;
		int frequency;
		AudioDataLoadState state = AudioDataLoadState.Loaded;

		AudioClip()
		{
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			if (lengthSamples <= 0 || channels <= 0 || frequency <= 0)
				throw new System.ArgumentException("AudioClip.Create needs positive lengthSamples, channels and frequency");
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samples = lengthSamples;
			clip.frequency = frequency;
			return clip;
		}

		// Seconds.
		public float length
		{
			get { return (float)samples / frequency; }
		}

		internal int Frequency
		{
			get { return frequency; }
		}

		public AudioDataLoadState loadState
		{
			get { return state; }
		}

		public bool LoadAudioData()
		{
			state = AudioDataLoadState.Loaded;
			return true;
		}
	}
}

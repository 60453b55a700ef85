// Stand-in for the Unity engine's AudioMixerGroup: a group of an AudioMixer, named after the last
// part of its path ("Master/Music" is "Music"). Groups are made by the mixer.
namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
		internal string path;
		AudioMixer mixer;

		internal AudioMixerGroup(AudioMixer mixer, string path)
		{
			this.mixer = mixer;
			this.path = path;
			name = path.Substring(path.LastIndexOf('/') + 1);
		}

		public AudioMixer audioMixer
		{
			get { return mixer; }
		}
	}
}

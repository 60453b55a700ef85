// Stand-in for the Unity engine's AudioMixer: the groups of the mixer by path and its exposed float
// parameters, which SetFloat and GetFloat write and read (false for a name the mixer does not
// expose, as in the engine). Nothing is mixed. The host makes one with its group paths, then
// exposes its parameters:
//   new AudioMixer("masterMixer", "Master", "Master/Music", "Master/Cursor").Expose("MusicRootVol", 0f)
// and registers it with EngineHost.RegisterResource or sets it on the scripts' fields.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		// Every mixer has a Master group; the others follow in the order given.
		List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
		Dictionary<string, float> parameters = new Dictionary<string, float>();

		public AudioMixer(string name, params string[] groupPaths)
		{
			this.name = name;
			groups.Add(new AudioMixerGroup(this, "Master"));
			foreach (string path in groupPaths)
			{
				if (path != "Master")
					groups.Add(new AudioMixerGroup(this, path));
			}
		}

		// The host's part: exposes a parameter with its starting value.
		public AudioMixer Expose(string parameter, float value)
		{
			parameters[parameter] = value;
			return this;
		}

		public bool SetFloat(string name, float value)
		{
			if (name == null || !parameters.ContainsKey(name))
				return false;
			parameters[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value)
		{
			value = 0f;
			return name != null && parameters.TryGetValue(name, out value);
		}

		// The groups whose path holds subPath, ignoring case ("Master" or "" gives them all).
		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			return groups.FindAll(g => g.path.IndexOf(subPath ?? "", System.StringComparison.OrdinalIgnoreCase) >= 0).ToArray();
		}
	}
}

// Stand-in for the Unity engine's AudioSource: nothing is heard, but the source keeps its clip,
// volume, pitch, loop, pan and mixer group, and its playhead: `time` moves on with the real
// (unscaled) frame time times pitch while playing, wraps when looping and otherwise stops at the
// clip's end. It plays on awake (when enabled, if playOnAwake is set and it has a clip) and stops
// when disabled, as in the engine.
// For the host and tests: every PlayOneShot is recorded in `OneShots` (clip and volume scale, in
// order), e.g. `source.OneShots[0].clip`.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		// One PlayOneShot call: the clip and its volume scale.
		public struct OneShot
		{
			public AudioClip clip;
			public float volumeScale;
		}

		// Every PlayOneShot made on this source, oldest first.
		public List<OneShot> OneShots = new List<OneShot>();

		AudioClip clipValue;
		float volumeValue = 1f;
		float pitchValue = 1f;
		float pan;
		float playhead;
		bool playing;
		bool paused;

		public bool loop;
		public bool playOnAwake = true;
		public AudioMixerGroup outputAudioMixerGroup;

		// Changing the clip stops what was playing.
		public AudioClip clip
		{
			get { return clipValue; }
			set
			{
				if (value != clipValue)
					Stop();
				clipValue = value;
			}
		}

		public float volume
		{
			get { return volumeValue; }
			set { volumeValue = Mathf.Clamp01(value); }
		}

		public float pitch
		{
			get { return pitchValue; }
			set { pitchValue = Mathf.Clamp(value, -3f, 3f); }
		}

		public float panStereo
		{
			get { return pan; }
			set { pan = Mathf.Clamp(value, -1f, 1f); }
		}

		// Seconds into the clip; setting it seeks (within the clip), also before Play.
		public float time
		{
			get { return playhead; }
			set
			{
				if (clipValue != null)
					playhead = Mathf.Clamp(value, 0f, clipValue.length);
			}
		}

		public int timeSamples
		{
			get { return clipValue == null ? 0 : (int)(playhead * clipValue.Frequency); }
			set
			{
				if (clipValue != null)
					time = (float)value / clipValue.Frequency;
			}
		}

		public bool isPlaying
		{
			get { return playing && !paused; }
		}

		// Resumes a paused source; restarts a playing one; otherwise plays from `time`.
		public void Play()
		{
			if (clipValue == null || !CanPlay())
				return;
			if (playing && !paused)
				playhead = 0f;
			playing = true;
			paused = false;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			playhead = 0f;
		}

		public void Pause()
		{
			if (playing)
				paused = true;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null)
			{
				Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
				return;
			}
			if (CanPlay())
				OneShots.Add(new OneShot { clip = clip, volumeScale = volumeScale });
		}

		bool CanPlay()
		{
			if (enabled && gameObject != null && gameObject.activeInHierarchy)
				return true;
			Debug.LogWarning("Can not play a disabled audio source");
			return false;
		}

		internal override void EngineEnabledChanged(bool enabled)
		{
			if (!enabled)
				Stop();
			else if (playOnAwake && clipValue != null && !playing)
				Play();
		}

		// Audio runs on real time: Time.timeScale does not slow it, pitch does.
		internal override void EngineTick(float deltaTime)
		{
			if (!playing || paused || !enabled || clipValue == null)
				return;
			float length = clipValue.length;
			playhead += Time.unscaledDeltaTime * pitchValue;
			if (playhead >= 0f && playhead < length)
				return;
			if (loop)
				playhead = Mathf.Repeat(playhead, length);
			else
				Stop();
		}
	}
}

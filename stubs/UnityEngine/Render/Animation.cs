// Stand-in for the Unity engine's legacy Animation and AnimationState: named states over clips,
// whose time advances with the game's clock while the component is enabled; Once/Clamp stop at the
// clip's end (time held at the end), Loop wraps, PingPong bounces, ClampForever holds and keeps
// playing. Clip events are sent by name to the GameObject as playback passes them. Nothing is posed.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		internal List<AnimationState> states = new List<AnimationState>();
		AnimationClip clipValue;

		public bool playAutomatically = true;

		// The default clip; the engine keeps it among the states, so setting it adds its state.
		public AnimationClip clip
		{
			get { return clipValue; }
			set
			{
				clipValue = value;
				if (value != null && this[value.name] == null)
					AddClip(value, value.name);
			}
		}

		public AnimationState this[string name]
		{
			get { return states.Find(s => s.name == name); }
		}

		public bool isPlaying
		{
			get { return states.Exists(s => s.enabled); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s == null)
			{
				s = new AnimationState { owner = this, name = newName };
				states.Add(s);
			}
			s.clip = clip;
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public bool Play()
		{
			return clipValue != null && Play(clipValue.name);
		}

		// Plays a state at full weight and stops the others (all in the one layer here); a state
		// already playing carries on without rewinding.
		public bool Play(string animation)
		{
			AnimationState s = Find(animation);
			if (s == null)
				return false;
			foreach (AnimationState other in states)
			{
				if (other != s)
					other.Stop();
			}
			s.Start();
			s.weight = s.targetWeight = 1f;
			s.fadeSpeed = float.PositiveInfinity;
			return true;
		}

		// Fades a state's weight to targetWeight over fadeLength seconds, leaving the others playing.
		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
		{
			AnimationState s = Find(animation);
			if (s == null)
				return;
			s.Start();
			s.targetWeight = targetWeight;
			s.fadeSpeed = fadeLength > 0f ? 1f / fadeLength : float.PositiveInfinity;
			if (fadeLength <= 0f)
				s.weight = targetWeight;
		}

		// Stopping rewinds.
		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null)
				s.Stop();
		}

		AnimationState Find(string name)
		{
			AnimationState s = this[name];
			if (s == null)
				Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
			return s;
		}

		internal override void EngineEnabledChanged(bool on)
		{
			if (on && playAutomatically && clipValue != null)
				Play();
		}

		internal override void EngineTick(float dt)
		{
			if (!enabled)
				return;
			foreach (AnimationState s in states.ToArray())
			{
				if (s.enabled)
					s.Advance(dt);
			}
		}

		// Sends a clip event as the engine does: the receiver's parameter picks what it gets (the
		// event itself, or its float, int, string or object parameter).
		internal void SendEvent(AnimationEvent evt)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
			{
				foreach (MethodInfo m in mb.GetType().GetMethods(flags))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name != evt.functionName || ps.Length > 1)
						continue;
					if (ps.Length == 0)
					{
						gameObject.SendMessage(evt.functionName, SendMessageOptions.DontRequireReceiver);
						return;
					}
					System.Type t = ps[0].ParameterType;
					object arg = t == typeof(float) ? evt.floatParameter : t == typeof(int) ? evt.intParameter
						: t == typeof(string) ? evt.stringParameter : typeof(Object).IsAssignableFrom(t) ? evt.objectReferenceParameter : (object)evt;
					gameObject.SendMessage(evt.functionName, arg, SendMessageOptions.DontRequireReceiver);
					return;
				}
			}
			Debug.LogError("AnimationEvent '" + evt.functionName + "' has no receiver! Are you missing a component?");
		}
	}

	public sealed class AnimationState
	{
		internal Animation owner;
		internal float timeValue;
		internal float targetWeight = 1f;
		internal float fadeSpeed = float.PositiveInfinity;
		// Events at exactly this time still fire (set when playback starts from a rewind).
		internal bool fireAtStart = true;
		bool backwards;
		WrapMode wrapValue;

		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float weight;
		public float speed = 1f;

		public float length
		{
			get { return clip == null ? 0f : clip.length; }
		}

		public float time
		{
			get { return timeValue; }
			set
			{
				timeValue = value;
				fireAtStart = false;
			}
		}

		public float normalizedTime
		{
			get { return length > 0f ? timeValue / length : 0f; }
			set { time = value * length; }
		}

		// The state's own mode, else the clip's; Default plays once.
		public WrapMode wrapMode
		{
			get
			{
				if (wrapValue != WrapMode.Default)
					return wrapValue;
				return clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : WrapMode.Once;
			}
			set { wrapValue = value; }
		}

		internal void Start()
		{
			if (!enabled && (timeValue >= length || timeValue < 0f))
				Rewind();
			enabled = true;
		}

		internal void Stop()
		{
			enabled = false;
			Rewind();
		}

		void Rewind()
		{
			timeValue = 0f;
			backwards = false;
			fireAtStart = true;
		}

		internal void Advance(float dt)
		{
			weight = fadeSpeed == float.PositiveInfinity ? targetWeight : Mathf.MoveTowards(weight, targetWeight, fadeSpeed * dt);
			float len = length;
			float from = timeValue;
			bool inclusive = fireAtStart;
			fireAtStart = false;
			float to = from + dt * speed * (backwards ? -1f : 1f);
			WrapMode mode = wrapMode;
			if (len <= 0f)
				to = 0f;
			else if (mode == WrapMode.Loop && (to >= len || to < 0f))
			{
				float wrapped = Mathf.Repeat(to, len);
				timeValue = wrapped;
				if (Fire(from, to >= len ? len : 0f, inclusive, wrapped))
					Fire(to >= len ? 0f : len, wrapped, true, wrapped);
				return;
			}
			else if (mode == WrapMode.PingPong && (to > len || to < 0f))
			{
				float turn = to > len ? len : 0f;
				float back = turn - (to - turn);
				backwards = !backwards;
				timeValue = Mathf.Clamp(back, 0f, len);
				if (Fire(from, turn, inclusive, timeValue))
					Fire(turn, timeValue, false, timeValue);
				return;
			}
			bool ended = to >= len || to < 0f;
			to = Mathf.Clamp(to, 0f, len);
			timeValue = to;
			if (ended && mode != WrapMode.ClampForever)
				enabled = false;
			Fire(from, to, inclusive, to);
		}

		// Sends the clip's events passed between two times, in the order passed; stops (false) when a
		// receiver moved the state.
		bool Fire(float from, float to, bool inclusive, float expected)
		{
			if (clip == null || clip.eventList.Count == 0 || from == to && !inclusive)
				return true;
			List<AnimationEvent> evts = new List<AnimationEvent>(clip.eventList);
			if (to < from)
				evts.Reverse();
			foreach (AnimationEvent e in evts)
			{
				bool passed = to >= from
					? (e.time > from || inclusive && e.time == from) && e.time <= to
					: (e.time < from || inclusive && e.time == from) && e.time >= to;
				if (!passed)
					continue;
				owner.SendEvent(e);
				if (timeValue != expected)
					return false;
			}
			return true;
		}
	}
}

// Stand-in for the Unity engine's AnimationClip and AnimationEvent: a clip is a name, a length, a
// wrap mode and the events it sends at given times. No curves: nothing is posed.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		internal float lengthValue;
		internal readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

		public WrapMode wrapMode;

		public float length
		{
			get { return lengthValue; }
		}

		// The host's way to make a clip (the engine loads clips from assets): a legacy clip of this
		// name and length in seconds.
		public static AnimationClip Create(string name, float length, WrapMode wrapMode = WrapMode.Default)
		{
			AnimationClip c = new AnimationClip();
			c.name = name;
			c.lengthValue = Mathf.Max(0f, length);
			c.wrapMode = wrapMode;
			return c;
		}

		// Adds an event sent by name to the animated GameObject when playback passes its time.
		public void AddEvent(AnimationEvent evt)
		{
			eventList.Add(evt);
			eventList.Sort((a, b) => a.time.CompareTo(b.time));
		}
	}

	public sealed class AnimationEvent
	{
		public string functionName = "";
		public float time;
		public string stringParameter = "";
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
	}
}

// Stand-in for the Unity engine's Animator, AnimatorStateInfo and RuntimeAnimatorController. The
// engine runs a state machine from an asset that is not here: the Animator keeps its parameters
// (bools, floats, triggers) and a current state, a name that Play or the host sets, whose
// normalized time advances with the game's clock times speed while the Animator is enabled.
// Re-enabling it goes back to its first state from the start, as the engine's reset does.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
	}

	public struct AnimatorStateInfo
	{
		internal string stateName;
		internal float timeValue;
		internal float lengthValue;

		public int shortNameHash
		{
			get { return Animator.StringToHash(stateName ?? ""); }
		}

		public float length
		{
			get { return lengthValue; }
		}

		// Whole loops in the integer part, progress through the state in the fraction.
		public float normalizedTime
		{
			get { return lengthValue > 0f ? timeValue / lengthValue : 0f; }
		}

		public bool IsName(string name)
		{
			return stateName != null && (name == stateName || name == "Base Layer." + stateName);
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		// Bools and triggers: a trigger stays set until a transition uses it (none here); GetBool
		// reads it.
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, float> stateLengths = new Dictionary<string, float>();
		string firstState;
		string state;
		float stateTime;

		public float speed = 1f;
		public RuntimeAnimatorController runtimeAnimatorController;

		// The host's way to move the state machine (the engine follows the asset's transitions):
		// enters the named state from its start; length is the state's duration in seconds.
		public void SetCurrentState(string stateName, float length = 1f)
		{
			stateLengths[stateName] = length;
			Play(stateName);
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			if (firstState == null)
				firstState = stateName;
			state = stateName;
			stateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * StateLength(stateName);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { stateName = state, timeValue = stateTime, lengthValue = state == null ? 0f : StateLength(state) };
		}

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
		public void SetTrigger(string name) { bools[name] = true; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float v; floats.TryGetValue(name, out v); return v; }

		// The engine's name hash (CRC-32 of the UTF-8 bytes).
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return (int)~crc;
		}

		float StateLength(string stateName)
		{
			float len;
			return stateLengths.TryGetValue(stateName, out len) ? len : 1f;
		}

		internal override void EngineEnabledChanged(bool on)
		{
			if (on && firstState != null)
				Play(firstState);
		}

		internal override void EngineTick(float dt)
		{
			if (enabled && state != null)
				stateTime += dt * speed;
		}
	}
}

// Stand-in for the InControl asset's controls (OneAxisInputControl, InputControl): one analog or
// button value of a device with its pressed state and its changes from the previous frame.
// The host sets a control's value between frames with SetValue (e.g.
// InputManager.ActiveDevice.Action1.SetValue(1f) presses the button, LeftStickX.SetValue(-0.8f)
// pushes the stick left); the value holds from the next frame on until set again. Each frame's
// value is kept, so a script reads the same answers in a frame wherever it runs.
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
	public class OneAxisInputControl
	{
		// Above this (in either direction) the control counts as pressed.
		const float PressThreshold = 0.5f;
		// The values set by the host, each with the first frame it holds for, oldest first.
		readonly List<KeyValuePair<int, float>> values = new List<KeyValuePair<int, float>>();

		// For the host: the control's value from the next frame on (a button 0 or 1, an axis -1..1).
		public void SetValue(float value)
		{
			int from = Time.frameCount + 1;
			if (values.Count > 0 && values[values.Count - 1].Key == from)
				values.RemoveAt(values.Count - 1);
			values.Add(new KeyValuePair<int, float>(from, value));
			// Only the values of this frame and the previous one are still asked for.
			while (values.Count > 1 && values[1].Key <= Time.frameCount - 1)
				values.RemoveAt(0);
		}

		internal void Clear()
		{
			values.Clear();
		}

		float ValueAt(int frame)
		{
			float v = 0f;
			foreach (KeyValuePair<int, float> entry in values)
			{
				if (entry.Key <= frame)
					v = entry.Value;
			}
			return v;
		}

		public float Value
		{
			get { return ValueAt(Time.frameCount); }
		}

		public bool IsPressed
		{
			get { return Mathf.Abs(Value) > PressThreshold; }
		}

		// True in the one frame where the control became pressed.
		public bool WasPressed
		{
			get { return IsPressed && !(Mathf.Abs(ValueAt(Time.frameCount - 1)) > PressThreshold); }
		}

		// True in the one frame where the control stopped being pressed.
		public bool WasReleased
		{
			get { return !IsPressed && Mathf.Abs(ValueAt(Time.frameCount - 1)) > PressThreshold; }
		}

		public static implicit operator float(OneAxisInputControl control)
		{
			return control.Value;
		}
	}

	public class InputControl : OneAxisInputControl
	{
	}
}

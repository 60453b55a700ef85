// Stand-in for the Unity engine's Input: keys, mouse, named axes and buttons, touches and joystick
// names, all set by the host before a frame. "Down" and "Up" are the changes since the last frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		C = 99,
		F = 102,
		P = 112,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Insert = 277
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<string> held = new HashSet<string>();
		static readonly HashSet<string> heldLastFrame = new HashSet<string>();
		static readonly HashSet<string> heldThisFrame = new HashSet<string>();
		internal static Vector3 mousePositionValue;
		internal static Touch[] touches = new Touch[0];
		internal static string[] joystickNames = new string[0];

		internal static void SetKey(KeyCode key, bool down)
		{
			Set("key:" + key, down);
		}

		internal static void SetMouseButton(int button, bool down)
		{
			Set("mouse:" + button, down);
		}

		internal static void SetButton(string button, bool down)
		{
			Set("button:" + button, down);
		}

		static void Set(string id, bool down)
		{
			if (down)
				held.Add(id);
			else
				held.Remove(id);
		}

		// The state seen by the scripts during a frame is what the host had set when it began.
		// As in the engine, the first touch drives the mouse: its position, and button 0 held
		// until the touch ends.
		internal static void BeginFrame()
		{
			heldThisFrame.Clear();
			heldThisFrame.UnionWith(held);
			if (touches.Length > 0)
			{
				mousePositionValue = touches[0].position;
				if (touches[0].phase != TouchPhase.Ended && touches[0].phase != TouchPhase.Canceled)
					heldThisFrame.Add("mouse:0");
			}
		}

		internal static void EndFrame()
		{
			heldLastFrame.Clear();
			heldLastFrame.UnionWith(heldThisFrame);
		}

		internal static void Reset()
		{
			axes.Clear();
			held.Clear();
			heldLastFrame.Clear();
			heldThisFrame.Clear();
			mousePositionValue = Vector3.zero;
			touches = new Touch[0];
			joystickNames = new string[0];
		}

		static bool Down(string id)
		{
			return heldThisFrame.Contains(id) && !heldLastFrame.Contains(id);
		}

		static bool Up(string id)
		{
			return !heldThisFrame.Contains(id) && heldLastFrame.Contains(id);
		}

		public static bool GetKey(KeyCode key)
		{
			return heldThisFrame.Contains("key:" + key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return Down("key:" + key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return Up("key:" + key);
		}

		public static bool anyKey
		{
			get
			{
				foreach (string id in heldThisFrame)
				{
					if (id.StartsWith("key:") || id.StartsWith("mouse:"))
						return true;
				}
				return false;
			}
		}

		public static bool GetMouseButton(int button)
		{
			return heldThisFrame.Contains("mouse:" + button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return Down("mouse:" + button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return Up("mouse:" + button);
		}

		public static Vector3 mousePosition
		{
			get { return mousePositionValue; }
		}

		public static float GetAxis(string axisName)
		{
			float v;
			// A name missing from the table reads 0 in this stub, unlike Unity, which throws an
			// ArgumentException for an axis that is not set up in the input settings.
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static bool GetButton(string buttonName)
		{
			// An unknown button name simply reads as not held here (and GetButtonDown and
			// GetButtonUp give false), unlike Unity, which throws an ArgumentException for a
			// button that is not set up.
			return heldThisFrame.Contains("button:" + buttonName);
		}

		public static bool GetButtonDown(string buttonName)
		{
			return Down("button:" + buttonName);
		}

		public static bool GetButtonUp(string buttonName)
		{
			return Up("button:" + buttonName);
		}

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		public static string[] GetJoystickNames()
		{
			return joystickNames;
		}
	}
}

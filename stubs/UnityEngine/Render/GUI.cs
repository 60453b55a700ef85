// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUISkin, GUIStyle, TextAnchor) and
// Gizmos: nothing is drawn; each call is recorded in GUI.Drawn or Gizmos.Drawn, which hold the
// calls of the frame being run (or just run) and start empty each frame, for a test to read.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			alignment = other.alignment;
			fontSize = other.fontSize;
			normal = new GUIStyleState { textColor = other.normal.textColor };
		}
	}

	public class GUISkin
	{
		public GUIStyle box = new GUIStyle { alignment = TextAnchor.UpperCenter, normal = new GUIStyleState { textColor = new Color(0.8f, 0.8f, 0.8f, 1f) } };
	}

	public static class GUI
	{
		// One recorded call: its kind ("Box", "TextField"), place, text and style.
		public sealed class Item
		{
			public string kind;
			public Rect position;
			public string text;
			public GUIStyle style;
		}

		static readonly List<Item> drawn = new List<Item>();
		static int drawnFrame;

		public static GUISkin skin = new GUISkin();

		static GUI()
		{
			EngineHost.AddResetHook(() => { drawn.Clear(); skin = new GUISkin(); });
		}

		// What the game drew this frame (after RunFrame: in the frame just run).
		public static List<Item> Drawn
		{
			get
			{
				if (drawnFrame != Time.frameCount)
				{
					drawn.Clear();
					drawnFrame = Time.frameCount;
				}
				return drawn;
			}
		}

		public static void Box(Rect position, string text)
		{
			Box(position, text, skin.box);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Drawn.Add(new Item { kind = "Box", position = position, text = text, style = style });
		}

		// Returns the text, as no one types into it here.
		public static string TextField(Rect position, string text, GUIStyle style)
		{
			Drawn.Add(new Item { kind = "TextField", position = position, text = text, style = style });
			return text;
		}
	}

	public static class Gizmos
	{
		// One recorded call: its kind ("DrawIcon"), place and name.
		public sealed class Item
		{
			public string kind;
			public Vector3 center;
			public string name;
		}

		static readonly List<Item> drawn = new List<Item>();
		static int drawnFrame;

		static Gizmos()
		{
			EngineHost.AddResetHook(drawn.Clear);
		}

		// What was drawn this frame (gizmos are the editor's; only a test calls OnDrawGizmos here).
		public static List<Item> Drawn
		{
			get
			{
				if (drawnFrame != Time.frameCount)
				{
					drawn.Clear();
					drawnFrame = Time.frameCount;
				}
				return drawn;
			}
		}

		public static void DrawIcon(Vector3 center, string name, bool allowScaling)
		{
			Drawn.Add(new Item { kind = "DrawIcon", center = center, name = name });
		}
	}
}

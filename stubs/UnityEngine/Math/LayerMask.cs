// Stand-in for the Unity engine's LayerMask (UnityEngine): real math, no engine behind it.
using System.Collections.Generic;

namespace UnityEngine
{
	// A bit set of layers, one bit per layer index 0..31
	[System.Serializable]
	public struct LayerMask
	{
		int m_Mask;

		// Layer names by index: the engine's builtin layers, plus those the host adds
		static readonly Dictionary<int, string> names = new Dictionary<int, string>
		{
			{ 0, "Default" },
			{ 1, "TransparentFX" },
			{ 2, "Ignore Raycast" },
			{ 4, "Water" },
			{ 5, "UI" },
		};

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		// For the host: names a layer (as the project's tag manager would)
		public static void SetLayerName(int layer, string layerName)
		{
			if (layer < 0 || layer > 31)
			{
				throw new System.ArgumentOutOfRangeException("layer", "Layers are 0..31");
			}
			if (string.IsNullOrEmpty(layerName))
			{
				names.Remove(layer);
			}
			else
			{
				names[layer] = layerName;
			}
		}

		// -1 when no layer has that name
		public static int NameToLayer(string layerName)
		{
			foreach (KeyValuePair<int, string> pair in names)
			{
				if (pair.Value == layerName)
				{
					return pair.Key;
				}
			}
			return -1;
		}

		// "" for an unnamed layer
		public static string LayerToName(int layer)
		{
			string layerName;
			return names.TryGetValue(layer, out layerName) ? layerName : "";
		}

		// Mask of the named layers; unknown names are skipped
		public static int GetMask(params string[] layerNames)
		{
			if (layerNames == null)
			{
				throw new System.ArgumentNullException("layerNames");
			}
			int mask = 0;
			foreach (string layerName in layerNames)
			{
				int layer = NameToLayer(layerName);
				if (layer != -1)
				{
					mask |= 1 << layer;
				}
			}
			return mask;
		}
	}
}

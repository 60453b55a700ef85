// Stand-in for the Unity engine's PlayerPrefs: kept in memory, written to a file under
// persistentDataPath on Save and read back from it when play starts.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Keeps preferences in a dictionary, filled on first access from one text file where each line
	/// holds a type tag (i, f or s), the escaped key and the escaped invariant-culture value. Save
	/// rewrites the whole file, and Reset marks the data loaded so the deleted file is not read
	/// again.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static bool loaded;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); }
		}

		static void EnsureLoaded()
		{
			if (loaded)
				return;
			loaded = true;
			if (!File.Exists(FilePath))
				return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
					continue;
				string key = System.Uri.UnescapeDataString(parts[1]);
				string text = System.Uri.UnescapeDataString(parts[2]);
				System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;
				if (parts[0] == "i")
					values[key] = int.Parse(text, inv);
				else if (parts[0] == "f")
					values[key] = float.Parse(text, inv);
				else
					values[key] = text;
			}
		}

		public static void Save()
		{
			EnsureLoaded();
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in values)
			{
				string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string text = System.Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture);
				lines.Add(kind + "\t" + System.Uri.EscapeDataString(kv.Key) + "\t" + System.Uri.EscapeDataString(text));
			}
			File.WriteAllLines(FilePath, lines);
		}

		// Forgets the values in memory and the saved file, so play starts with none.
		internal static void Reset()
		{
			values.Clear();
			loaded = true;
			if (File.Exists(FilePath))
				File.Delete(FilePath);
		}

		public static bool HasKey(string key)
		{
			EnsureLoaded();
			return values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			EnsureLoaded();
			values.Remove(key);
		}

		public static void DeleteAll()
		{
			EnsureLoaded();
			values.Clear();
		}

		public static void SetInt(string key, int value)
		{
			EnsureLoaded();
			values[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			EnsureLoaded();
			values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			EnsureLoaded();
			values[key] = value;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			EnsureLoaded();
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			EnsureLoaded();
			object v;
			return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			EnsureLoaded();
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}
	}
}

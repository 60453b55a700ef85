// Stand-in for the Easy Save 2 asset (ES2): tagged values (bool, int, float, string) kept in one
// real text file per file path, read and written on each call. A path is "file?tag=name&...": a
// relative file lies under Application.persistentDataPath; the other query options (encrypt,
// encryptiontype, password) are accepted and the file is stored plainly. Reset deletes its files.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class ES2
{
	const string Header = "ES2 stand-in";

	// Registered when the stand-in assembly loads, so files left by an earlier run go too.
#pragma warning disable CA2255
	[System.Runtime.CompilerServices.ModuleInitializer]
#pragma warning restore CA2255
	internal static void RegisterReset()
	{
		EngineHost.AddResetHook(DeleteAllFiles);
	}

	static void DeleteAllFiles()
	{
		foreach (string file in Directory.GetFiles(Application.persistentDataPath, "*", SearchOption.AllDirectories))
		{
			try
			{
				bool ours;
				using (StreamReader r = new StreamReader(file))
					ours = r.ReadLine() == Header;
				if (ours)
					File.Delete(file);
			}
			catch (IOException)
			{
				// Gone or held by another player run meanwhile.
			}
		}
	}

	public static void Save<T>(T param, string path)
	{
		string tag;
		string file = Locate(path, out tag);
		Dictionary<string, object> entries = File.Exists(file) && tag != null ? Read(file) : new Dictionary<string, object>();
		if (typeof(T) != typeof(bool) && typeof(T) != typeof(int) && typeof(T) != typeof(float) && typeof(T) != typeof(string))
			throw new System.NotSupportedException("ES2 stand-in cannot save " + typeof(T));
		entries[tag ?? ""] = (object)param ?? "";
		Write(file, entries);
	}

	// Throws when the file or the tag is missing, as the asset does: callers check Exists first.
	public static T Load<T>(string path)
	{
		string tag;
		string file = Locate(path, out tag);
		object value;
		if (!Read(file).TryGetValue(tag ?? "", out value))
			throw new KeyNotFoundException("ES2: no tag '" + tag + "' in " + file);
		return (T)value;
	}

	// With a tag: whether that tag is saved; without: whether the file is there.
	public static bool Exists(string path)
	{
		string tag;
		string file = Locate(path, out tag);
		return File.Exists(file) && (tag == null || Read(file).ContainsKey(tag));
	}

	// With a tag: deletes that tag; without: the whole file.
	public static void Delete(string path)
	{
		string tag;
		string file = Locate(path, out tag);
		if (!File.Exists(file))
			return;
		if (tag == null)
		{
			File.Delete(file);
			return;
		}
		Dictionary<string, object> entries = Read(file);
		if (entries.Remove(tag))
			Write(file, entries);
	}

	static string Locate(string path, out string tag)
	{
		tag = null;
		int q = path.IndexOf('?');
		string file = q < 0 ? path : path.Substring(0, q);
		if (q >= 0)
		{
			foreach (string option in path.Substring(q + 1).Split('&'))
			{
				if (option.StartsWith("tag="))
					tag = option.Substring(4);
			}
		}
		return Path.IsPathRooted(file) ? file : Path.Combine(Application.persistentDataPath, file);
	}

	// One line a tag: type letter, tag, value (escaped).
	static Dictionary<string, object> Read(string file)
	{
		Dictionary<string, object> entries = new Dictionary<string, object>();
		foreach (string line in File.ReadAllLines(file))
		{
			string[] parts = line.Split('\t');
			if (parts.Length != 3)
				continue;
			string text = System.Uri.UnescapeDataString(parts[2]);
			CultureInfo inv = CultureInfo.InvariantCulture;
			entries[System.Uri.UnescapeDataString(parts[1])] = parts[0] == "b" ? text == "1"
				: parts[0] == "i" ? int.Parse(text, inv) : parts[0] == "f" ? float.Parse(text, inv) : (object)text;
		}
		return entries;
	}

	static void Write(string file, Dictionary<string, object> entries)
	{
		List<string> lines = new List<string> { Header };
		foreach (KeyValuePair<string, object> e in entries)
		{
			object v = e.Value;
			string type = v is bool ? "b" : v is int ? "i" : v is float ? "f" : "s";
			string text = v is bool ? ((bool)v ? "1" : "0") : v is float ? ((float)v).ToString("R", CultureInfo.InvariantCulture)
				: System.Convert.ToString(v, CultureInfo.InvariantCulture);
			lines.Add(type + "\t" + System.Uri.EscapeDataString(e.Key) + "\t" + System.Uri.EscapeDataString(text ?? ""));
		}
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllLines(file, lines);
	}
}

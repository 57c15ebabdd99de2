// Replacement for Easy Save 2: each "file?tag=name" value is kept in that file under the save folder,
// a tag a line, so values come back after a restart. int, float, bool, string and their arrays.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class ES2
{
	public static void Save<T>(T value, string path)
	{
		string file, tag;
		Split(path, out file, out tag);
		Dictionary<string, string> tags = Read(file);
		object v = value;
		tags[tag] = v is Array ? string.Join(",", ((Array)v).Cast<object>().Select(Write)) : Write(v);
		Directory.CreateDirectory(Engine.SaveFolder);
		File.WriteAllLines(Path.Combine(Engine.SaveFolder, file), tags.Select(p => Uri.EscapeDataString(p.Key) + "\t" + p.Value));
	}

	/// <summary>
	/// Only types Convert.ChangeType can read come back in this stub, while Easy Save 2 also loads
	/// Unity types such as Vector3.
	/// </summary>
	public static T Load<T>(string path) { return (T)Parse(Raw(path), typeof(T)); }

	public static T[] LoadArray<T>(string path)
	{
		string raw = Raw(path);
		return raw.Length == 0 ? new T[0] : raw.Split(',').Select(s => (T)Parse(s, typeof(T))).ToArray();
	}

	/// <summary>True for a saved tag of that file.</summary>
	public static bool Exists(string path)
	{
		string file, tag;
		Split(path, out file, out tag);
		return Read(file).ContainsKey(tag);
	}

	static string Raw(string path)
	{
		string file, tag, raw;
		Split(path, out file, out tag);
		if (!Read(file).TryGetValue(tag ?? "", out raw)) throw new IOException("ES2: " + path + " was never saved.");
		return raw;
	}

	static void Split(string path, out string file, out string tag)
	{
		int q = path.IndexOf("?tag=", StringComparison.Ordinal);
		file = q < 0 ? path : path.Substring(0, q);
		tag = q < 0 ? null : path.Substring(q + 5);
	}

	static Dictionary<string, string> Read(string file)
	{
		Dictionary<string, string> tags = new Dictionary<string, string>();
		string full = Path.Combine(Engine.SaveFolder, file);
		if (!File.Exists(full)) return tags;
		foreach (string line in File.ReadAllLines(full))
		{
			int i = line.IndexOf('\t');
			if (i > 0) tags[Uri.UnescapeDataString(line.Substring(0, i))] = line.Substring(i + 1);
		}
		return tags;
	}

	static string Write(object v)
	{
		return v is string ? Uri.EscapeDataString((string)v) : Convert.ToString(v, CultureInfo.InvariantCulture);
	}

	static object Parse(string s, Type t)
	{
		return t == typeof(string) ? Uri.UnescapeDataString(s) : Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}
}

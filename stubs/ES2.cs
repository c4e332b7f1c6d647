// Small working replacement of the Easy Save 2 API (ES2): tagged values in plain text files on disk.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>Settings object the game creates; encrypt is kept but files are always plain text.</summary>
public class ES2Settings
{
	public bool encrypt;
}

/// <summary>
/// Paths are "file" or "file?tag=name"; a relative file is under Application.persistentDataPath.
/// File format, one line per tag: tag TAB type TAB value (arrays: one TAB-separated field per
/// element). Texts are escaped (\\ \t \n \r). Supported: int, bool, string, float and arrays of those.
/// Saving a tag rewrites that entry and keeps the others.
/// </summary>
public static class ES2
{
	class Entry
	{
		public string tag;
		public string type;
		public string[] values;
	}

	public static void Save<T>(T value, string path)
	{
		string file, tag;
		Split(path, out file, out tag);
		Entry entry = new Entry { tag = tag, type = TypeName(typeof(T)) };
		if (typeof(T).IsArray)
		{
			Array array = (Array)(object)value;
			entry.values = new string[array == null ? 0 : array.Length];
			for (int i = 0; i < entry.values.Length; i++)
				entry.values[i] = ToText(array.GetValue(i));
		}
		else
			entry.values = new string[] { ToText(value) };

		List<Entry> entries = Read(file);
		int index = entries.FindIndex(e => e.tag == tag);
		if (index >= 0) entries[index] = entry; else entries.Add(entry);
		Write(file, entries);
	}

	public static T Load<T>(string path)
	{
		Entry entry = Find(path);
		return (T)FromText(entry.values.Length > 0 ? entry.values[0] : "", typeof(T));
	}

	public static T[] LoadArray<T>(string path)
	{
		Entry entry = Find(path);
		T[] result = new T[entry.values.Length];
		for (int i = 0; i < result.Length; i++)
			result[i] = (T)FromText(entry.values[i], typeof(T));
		return result;
	}

	/// <summary>"file": the file exists; "file?tag=name": it also holds that tag.</summary>
	public static bool Exists(string path)
	{
		string file, tag;
		Split(path, out file, out tag);
		if (!File.Exists(file)) return false;
		return tag == null || Read(file).Exists(e => e.tag == tag);
	}

	/// <summary>Deletes the file.</summary>
	public static void Delete(string path)
	{
		string file, tag;
		Split(path, out file, out tag);
		if (File.Exists(file)) File.Delete(file);
	}

	/// <summary>Writes the texture as a PNG file.</summary>
	public static void SaveImage(Texture2D texture, string path)
	{
		string file, tag;
		Split(path, out file, out tag);
		if (texture == null) { Debug.LogError("ES2.SaveImage: no texture for " + file); return; }
		string dir = Path.GetDirectoryName(file);
		if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
		File.WriteAllBytes(file, texture.EncodeToPNG());
	}

	static void Split(string path, out string file, out string tag)
	{
		tag = null;
		file = path;
		int q = path.IndexOf('?');
		if (q >= 0)
		{
			file = path.Substring(0, q);
			foreach (string part in path.Substring(q + 1).Split('&'))
				if (part.StartsWith("tag=")) tag = part.Substring(4);
		}
		if (!Path.IsPathRooted(file))
			file = Path.Combine(Application.persistentDataPath ?? "", file);
	}

	static Entry Find(string path)
	{
		string file, tag;
		Split(path, out file, out tag);
		if (!File.Exists(file)) throw new FileNotFoundException("ES2: no file " + file, file);
		Entry entry = Read(file).Find(e => e.tag == tag);
		if (entry == null) throw new KeyNotFoundException("ES2: no tag '" + tag + "' in " + file);
		return entry;
	}

	static List<Entry> Read(string file)
	{
		List<Entry> entries = new List<Entry>();
		if (!File.Exists(file)) return entries;
		foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
		{
			if (line.Length == 0) continue;
			string[] fields = line.Split('\t');
			if (fields.Length < 2) continue;
			Entry e = new Entry { tag = Unescape(fields[0]), type = fields[1], values = new string[fields.Length - 2] };
			for (int i = 0; i < e.values.Length; i++) e.values[i] = Unescape(fields[i + 2]);
			entries.Add(e);
		}
		return entries;
	}

	static void Write(string file, List<Entry> entries)
	{
		string dir = Path.GetDirectoryName(file);
		if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
		StringBuilder sb = new StringBuilder();
		foreach (Entry e in entries)
		{
			sb.Append(Escape(e.tag ?? "")).Append('\t').Append(e.type);
			foreach (string v in e.values) sb.Append('\t').Append(Escape(v));
			sb.Append('\n');
		}
		File.WriteAllText(file, sb.ToString(), Encoding.UTF8);
	}

	static string TypeName(Type t)
	{
		if (t.IsArray) return TypeName(t.GetElementType()) + "[]";
		if (t == typeof(int)) return "int";
		if (t == typeof(bool)) return "bool";
		if (t == typeof(string)) return "string";
		if (t == typeof(float)) return "float";
		throw new NotSupportedException("ES2: type " + t.Name + " is not supported");
	}

	static string ToText(object value)
	{
		if (value is bool) return (bool)value ? "true" : "false";
		return Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
	}

	static object FromText(string text, Type t)
	{
		if (t == typeof(string)) return text;
		return Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
	}

	static string Escape(string s)
	{
		return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
	}

	static string Unescape(string s)
	{
		if (s.IndexOf('\\') < 0) return s;
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < s.Length; i++)
		{
			char c = s[i];
			if (c == '\\' && i + 1 < s.Length)
			{
				char n = s[++i];
				sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
			}
			else sb.Append(c);
		}
		return sb.ToString();
	}
}

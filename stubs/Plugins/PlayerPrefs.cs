// Stand-in for PreviewLabs.PlayerPrefs (third-party file-backed prefs), written from RGame's calls:
// typed values kept in one text file, Application.persistentDataPath/SideSwype.prefs, one
// "key<TAB>type<TAB>value" line each, written on Flush and read back on the next start.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loaded_path;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "SideSwype.prefs"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loaded_path != FilePath)
				{
					loaded_path = FilePath;
					values = new Dictionary<string, string>();
					if (File.Exists(loaded_path))
					{
						foreach (string line in File.ReadAllLines(loaded_path))
						{
							string[] p = line.Split('\t');
							if (p.Length == 3) values[Uri.UnescapeDataString(p[0])] = p[1] + "\t" + Uri.UnescapeDataString(p[2]);
						}
					}
				}
				return values;
			}
		}

		static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v.Substring(v.IndexOf('\t') + 1) : null; }
		static void Set(string key, string type, string v) { Values[key] = type + "\t" + v; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static int GetInt(string key) { return int.Parse(Get(key) ?? "0", CultureInfo.InvariantCulture); }
		public static long GetLong(string key) { return long.Parse(Get(key) ?? "0", CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { return float.Parse(Get(key) ?? "0", CultureInfo.InvariantCulture); }
		public static bool GetBool(string key) { return Get(key) == "True"; }
		public static string GetString(string key, string default_value) { return Get(key) ?? default_value; }

		public static void SetInt(string key, int v) { Set(key, "int", v.ToString(CultureInfo.InvariantCulture)); }
		public static void SetLong(string key, long v) { Set(key, "long", v.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float v) { Set(key, "float", v.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetBool(string key, bool v) { Set(key, "bool", v.ToString()); }
		public static void SetString(string key, string v) { Set(key, "string", v); }

		public static void Flush()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			var lines = new List<string>();
			foreach (var kv in Values)
			{
				int tab = kv.Value.IndexOf('\t');
				lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + kv.Value.Substring(0, tab) + "\t" + Uri.EscapeDataString(kv.Value.Substring(tab + 1)));
			}
			File.WriteAllLines(FilePath, lines);
		}
	}
}

// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, string settings kept in the file
// PlayerPrefs.txt of the persistent-data folder (one "key=value" line each, both URI-escaped).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		internal static Dictionary<string, string> prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Prefs()
		{
			if (prefs != null) return prefs;
			prefs = new Dictionary<string, string>();
			if (File.Exists(FilePath))
				foreach (string line in File.ReadAllLines(FilePath))
				{
					int eq = line.IndexOf('=');
					if (eq > 0) prefs[Uri.UnescapeDataString(line.Substring(0, eq))] = Uri.UnescapeDataString(line.Substring(eq + 1));
				}
			return prefs;
		}

		public static bool HasKey(string key) { return Prefs().ContainsKey(key); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Prefs().TryGetValue(key, out v) ? v : defaultValue;
		}
		/// <summary>
		/// Only Save writes the file; Unity also saves when the application quits.
		/// </summary>
		public static void SetString(string key, string value) { Prefs()[key] = value; }

		public static void Save()
		{
			var lines = new List<string>();
			foreach (var kv in Prefs()) lines.Add(Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value ?? ""));
			File.WriteAllLines(FilePath, lines);
		}
	}
}

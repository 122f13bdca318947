// Stand-in for the Unity engine (UnityEngine): Resources and TextAsset. A path names a file of the data
// root (EngineLoop.DataRoot) without its extension; a file found is a TextAsset. Art is not here, so
// any other path gives a blank placeholder GameObject named as asked, or what the start's
// EngineLoop.AssetBuilder makes of it (a prefab's scripts, an AudioClip, or null for an absent asset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data;

		internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }

		public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
		public override string ToString() { return text; }
	}

	public sealed class Resources
	{
		internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = Key(path);
			if (EngineLoop.absent.Contains(key)) return null;
			Object found;
			if (!loaded.TryGetValue(key, out found))
			{
				string file = FindFile(key), leaf = key.Substring(key.LastIndexOf('/') + 1);
				if (file != null) found = new TextAsset(leaf, File.ReadAllBytes(file));
				else
				{
					GameObject blank = GameObject.Asset(leaf);
					found = EngineLoop.AssetBuilder != null ? EngineLoop.AssetBuilder(key, blank) : blank;
				}
				loaded[key] = found;
			}
			return found != null && systemTypeInstance.IsInstanceOfType(found) ? found : null;
		}

		internal static string Key(string path)
		{
			return string.Join("/", path.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
		}

		// The file whose name without extension matches the path, letter case ignored.
		static string FindFile(string key)
		{
			string dir = EngineLoop.DataRoot;
			string[] parts = key.Split('/');
			for (int i = 0; i < parts.Length; i++)
			{
				if (!Directory.Exists(dir)) return null;
				string next = null;
				if (i < parts.Length - 1)
				{
					foreach (string d in Directory.GetDirectories(dir))
						if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) { next = d; break; }
				}
				else
				{
					string[] files = Directory.GetFiles(dir);
					Array.Sort(files, StringComparer.Ordinal);
					foreach (string f in files)
						if (string.Equals(Path.GetFileNameWithoutExtension(f), parts[i], StringComparison.OrdinalIgnoreCase)) { next = f; break; }
				}
				if (next == null) return null;
				dir = next;
			}
			return dir;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}
}

using System.IO;
using UnityEngine;

/// <summary>
/// Keeps already encrypted save text, one file per key, under Application.persistentDataPath.
/// </summary>
public class DataIO
{
	public void Save(string key, string data)
	{
		File.WriteAllText(GetPath(key), data);
	}

	/// <summary>
	/// Null when nothing was saved under the key.
	/// </summary>
	public string Load(string key)
	{
		string path = GetPath(key);
		return File.Exists(path) ? File.ReadAllText(path) : null;
	}

	public bool CheckDataExsits(string key)
	{
		return File.Exists(GetPath(key));
	}

	private string GetPath(string key)
	{
		return Path.Combine(Application.persistentDataPath, key);
	}
}

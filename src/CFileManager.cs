using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// Finds and reads the game's data files under the data root (EngineLoop.DataRoot). With isTCP_load
/// set, files are asked from the developer data server at serverIP:serverPort instead: the request
/// is the path written with BinaryWriter.Write(string), the reply an Int32 length (-1 = no such file)
/// and the bytes. The server settings are empty until the developer overlay (IPSetGUI) fills them.
/// </summary>
public class CFileManager
{
	public static string serverIP = string.Empty;
	public static string serverPort = string.Empty;
	public static string serverPort_2 = string.Empty;
	public static bool isTCP_load = false;
	public static bool isTCP_logger_use = false;

	private TcpClient client;

	private CFileManager()
	{
	}

	public static CFileManager GetInstance
	{
		get
		{
			return Singleton<CFileManager>.GetInstance;
		}
	}

	/// <summary>
	/// Files of dir whose name starts with namePrefix and ends with ext, sorted, each given as what is
	/// left of its path once dir and ext are taken off: ("wave", "Stage01", ".pdt") gives "/Stage01",
	/// ("core/", ...) gives "Stage01". Never null.
	/// </summary>
	public static string[] GetFileListInDirectory(string dir, string namePrefix, string ext)
	{
		List<string> names = new List<string>();
		string folder = FindPath(dir);
		if (folder != null && Directory.Exists(folder))
		{
			foreach (string file in Directory.GetFiles(folder))
			{
				string name = Path.GetFileName(file);
				if (name.StartsWith(namePrefix, StringComparison.OrdinalIgnoreCase)
					&& name.EndsWith(ext, StringComparison.OrdinalIgnoreCase))
				{
					name = name.Substring(0, name.Length - ext.Length);
					names.Add(dir.EndsWith("/") ? name : "/" + name);
				}
			}
		}
		names.Sort(StringComparer.Ordinal);
		return names.ToArray();
	}

	/// <summary>
	/// The file's content, or null when there is no such file.
	/// </summary>
	public Stream LoadFile(string relPath)
	{
		if (isTCP_load)
		{
			try
			{
				return LoadFileFromServer(relPath);
			}
			catch (Exception e)
			{
				Debug.Log("Data server: " + e.Message);
				Reset();
			}
		}

		string path = FindPath(relPath);
		if (path == null || !File.Exists(path))
		{
			return null;
		}
		return File.OpenRead(path);
	}

	public void SaveFile(string path, Stream data)
	{
		string fullPath = Path.Combine(EngineLoop.DataRoot, path.TrimStart('/'));
		Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
		using (FileStream file = File.Create(fullPath))
		{
			data.CopyTo(file);
		}
	}

	/// <summary>
	/// Drops the server connection, so the next load uses the current settings.
	/// </summary>
	public void Reset()
	{
		if (client != null)
		{
			client.Close();
			client = null;
		}
	}

	private Stream LoadFileFromServer(string relPath)
	{
		if (client == null)
		{
			client = new TcpClient(serverIP, Convert.ToInt32(serverPort));
		}
		NetworkStream stream = client.GetStream();
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write(relPath);
		writer.Flush();

		BinaryReader reader = new BinaryReader(stream);
		int length = reader.ReadInt32();
		return length < 0 ? null : new MemoryStream(reader.ReadBytes(length));
	}

	/// <summary>
	/// Full path of a file or folder under the data root, matching each part of relPath without regard
	/// to case; "//" counts as "/". Null when not found.
	/// </summary>
	private static string FindPath(string relPath)
	{
		string path = EngineLoop.DataRoot;
		foreach (string part in relPath.Split(new char[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string next = Path.Combine(path, part);
			if (!File.Exists(next) && !Directory.Exists(next))
			{
				if (!Directory.Exists(path))
				{
					return null;
				}
				next = null;
				foreach (string entry in Directory.GetFileSystemEntries(path))
				{
					if (string.Equals(Path.GetFileName(entry), part, StringComparison.OrdinalIgnoreCase))
					{
						next = entry;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
			}
			path = next;
		}
		return path;
	}
}

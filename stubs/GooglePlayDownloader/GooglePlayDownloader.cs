// Stand-in for the Google Play OBB downloader plug-in (GooglePlayDownloader): the expansion folder is
// <Application.persistentDataPath>/obb and the main expansion file is the file main.*.obb in it (on a
// device main.<versionCode>.<package>.obb). Nothing is downloaded. See /work/notes/outside-api.md.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
	public static bool RunningOnAndroid ()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	public static string GetExpansionFilePath ()
	{
		return Path.Combine (Application.persistentDataPath, "obb");
	}

	/// <summary>
	/// The main expansion file in expansionFilePath, or null while there is none.
	/// </summary>
	public static string GetMainOBBPath (string expansionFilePath)
	{
		if (expansionFilePath == null || !Directory.Exists (expansionFilePath))
		{
			return null;
		}
		string[] files = Directory.GetFiles (expansionFilePath, "main.*.obb");
		if (files.Length == 0)
		{
			return null;
		}
		System.Array.Sort (files, System.StringComparer.Ordinal);
		return files[0];
	}

	/// <summary>
	/// On a device this opens the download screen; here no download service exists.
	/// </summary>
	public static void FetchOBB ()
	{
		Debug.Log ("GooglePlayDownloader.FetchOBB: no download service; waiting for the expansion file");
	}
}

// Stand-in for the Unity engine (UnityEngine): Application. Level loads are queued and carried out at
// the end of the frame by EngineLoop, which hands the scene's name to the start's SceneLoader hook.
// Quit only asks the loop to stop after the frame.
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, PS3 }

	public enum SystemLanguage { Chinese, English, French, German, Japanese, Korean, Spanish }

	public sealed class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback logCallback;
		internal static int level = -1;
		internal static string levelName = "";

		public static RuntimePlatform platform { get { return EngineLoop.Platform; } }
		public static SystemLanguage systemLanguage { get { return EngineLoop.Language; } }
		public static bool isEditor { get { return false; } }
		public static bool runInBackground { get; set; }
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(EngineLoop.PersistentDataPath); return EngineLoop.PersistentDataPath; }
		}

		public static int loadedLevel { get { return level; } }
		public static string loadedLevelName { get { return levelName; } }

		public static void LoadLevel(string name) { Queue(name, false); }
		public static void LoadLevelAdditive(string name) { Queue(name, true); }
		public static AsyncOperation LoadLevelAsync(string name) { return Queue(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Queue(name, true); }

		static AsyncOperation Queue(string name, bool additive)
		{
			var op = new AsyncOperation();
			EngineLoop.loads.Add(new EngineLoop.LevelLoad { name = name, additive = additive, op = op });
			return op;
		}

		public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
		public static void OpenURL(string url) { EngineLoop.Emit("OpenURL: " + url); }
		public static void Quit() { EngineLoop.QuitRequested = true; }
	}
}

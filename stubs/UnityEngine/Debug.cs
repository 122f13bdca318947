// Stand-in for the Unity engine (UnityEngine): Debug. Log lines go to standard output through
// EngineLoop.Log and to the callback set by Application.RegisterLogCallback; nothing is drawn.
using System;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public sealed class Debug
	{
		public static bool isDebugBuild { get { return EngineLoop.DebugBuild; } }

		public static void Log(object message) { Write(message, LogType.Log); }
		public static void LogWarning(object message) { Write(message, LogType.Warning); }
		public static void LogError(object message) { Write(message, LogType.Error); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

		internal static void Write(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			EngineLoop.Emit(type == LogType.Log ? text : type + ": " + text);
			Application.LogCallback cb = Application.logCallback;
			if (cb != null) cb(text, message is Exception ? ((Exception)message).StackTrace ?? "" : "", type);
		}
	}
}

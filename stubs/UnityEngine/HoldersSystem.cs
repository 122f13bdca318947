// Stand-in for the Unity engine (UnityEngine): device and system information, vibration, WWW and the
// profiler.
using System;
using System.IO;

namespace UnityEngine
{
	// The device the stand-in plays: values may be set by the start.
	public sealed class SystemInfo
	{
		public static string deviceModel { get; set; } = "Stand-in device";
		// Nothing is drawn, so image effects are not supported.
		public static bool supportsImageEffects { get { return false; } }
	}

	public class Handheld
	{
		public static void Vibrate() { }
	}

	// Profiling is supported in development builds only; the stand-in plays a release build.
	public sealed class Profiler
	{
		public static bool supported { get { return false; } }
		public static uint usedHeapSize { get { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); } }
	}

	// Only file:// URLs are read (at once, so the request is done when made); other URLs fail with an error.
	public sealed class WWW : IDisposable
	{
		byte[] m_Bytes = new byte[0];

		public WWW(string url)
		{
			this.url = url;
			if (url == null || !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				error = "Unsupported URL: " + url;
				return;
			}
			try { m_Bytes = File.ReadAllBytes(url.Substring("file://".Length)); }
			catch (Exception e) { error = e.Message; }
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public byte[] bytes { get { return (byte[])m_Bytes.Clone(); } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes); } }
		public void Dispose() { m_Bytes = new byte[0]; }
	}
}

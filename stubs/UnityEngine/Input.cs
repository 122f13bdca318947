// Stand-in for the Unity engine (UnityEngine): Input, Touch, TouchPhase, KeyCode. There is no device:
// the start feeds touches, keys and axes through EngineLoop (Tap, TouchBegin/Move/End, KeyPress, SetAxis).
// Finger 0 also drives mouse button 0, as a phone does. Undefined axes read 0 and buttons false.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None, Escape, Space, Menu, A, D, E, H, K, L, Q, S, W,
		KeypadPlus, KeypadMinus, LeftBracket, RightBracket, UpArrow, DownArrow, RightArrow, LeftArrow, F5, F7, F8
	}

	public struct Touch
	{
		internal int finger;
		internal Vector2 pos;
		internal TouchPhase ph;
		internal bool release;

		public int fingerId { get { return finger; } }
		public Vector2 position { get { return pos; } }
		public TouchPhase phase { get { return ph; } }
	}

	public sealed class Input
	{
		internal static readonly List<Touch> touchList = new List<Touch>();
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static bool mouseHeld, mouseDown, mouseUp;
		internal static Vector3 mouse;

		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static int touchCount { get { return touchList.Count; } }
		public static Vector3 mousePosition { get { return mouse; } }

		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKey(string name)
		{
			KeyCode k;
			return Enum.TryParse(name, true, out k) && held.Contains(k);
		}
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }

		// After a frame: Began and Moved touches become Stationary, a released touch Ends, Ended ones go;
		// keys pressed this frame are released next frame.
		internal static void EndFrame()
		{
			mouseDown = mouseUp = false;
			for (int i = touchList.Count - 1; i >= 0; i--)
			{
				Touch t = touchList[i];
				if (t.ph == TouchPhase.Ended || t.ph == TouchPhase.Canceled) { touchList.RemoveAt(i); continue; }
				t.ph = t.release ? TouchPhase.Ended : TouchPhase.Stationary;
				touchList[i] = t;
				if (t.finger == 0 && t.release) { mouseHeld = false; mouseUp = true; }
			}
			up.Clear();
			foreach (KeyCode k in down) { held.Remove(k); up.Add(k); }
			down.Clear();
		}

		internal static void Clear()
		{
			touchList.Clear(); held.Clear(); down.Clear(); up.Clear(); axes.Clear();
			mouseHeld = mouseDown = mouseUp = false;
			mouse = Vector3.zero;
		}
	}
}

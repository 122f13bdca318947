// Stand-in for the Unity engine (UnityEngine): the engine's main loop, which the start (player/) and the
// tests drive. Frame(dt) runs one frame in Unity's order; the start builds scenes through SceneLoader and
// feeds input here. Not a Unity type: the API the start plays Unity's part with.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal class LevelLoad { public string name; public bool additive; public AsyncOperation op; }
		internal class Invocation { public MonoBehaviour owner; public string method; public float at; }

		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<LevelLoad> loads = new List<LevelLoad>();
		internal static readonly HashSet<string> absent = new HashSet<string>();

		/// <summary>Builds the objects of the named scene; called at the end of the frame a level load was asked in
		/// (name, additive). A non-additive load has already destroyed what DontDestroyOnLoad did not keep.</summary>
		public static Action<string, bool> SceneLoader;
		/// <summary>Called once per Resources path that is no data file, with a blank off-scene GameObject named after it;
		/// returns what Resources.Load gives: that asset (the start may add the scripts the prefab holds: Instantiate
		/// copies them, the asset itself never runs), another asset (an AudioClip, ...) or null (absent).</summary>
		public static Func<string, GameObject, Object> AssetBuilder;
		/// <summary>Receives one line per event: Debug.Log/LogWarning/LogError, scene loads, OpenURL.</summary>
		public static Action<string> Log = Console.WriteLine;
		/// <summary>Set by Application.Quit; the loop should stop after the frame.</summary>
		public static bool QuitRequested;
		/// <summary>When set, an exception thrown by a script is rethrown instead of only logged as Unity does.</summary>
		public static bool Rethrow;
		/// <summary>Scene names in build order: Application.loadedLevel is the index of the loaded scene here.</summary>
		public static readonly List<string> LevelNames = new List<string>();
		public static string DataRoot, PersistentDataPath;
		public static RuntimePlatform Platform;
		public static SystemLanguage Language;
		public static bool DebugBuild;

		static EngineLoop() { Reset(); }

		internal static void Emit(string line) { if (Log != null) Log(line); }

		internal static void Fail(Exception e)
		{
			if (Rethrow) ExceptionDispatchInfo.Capture(e).Throw();
			Debug.Write(e, LogType.Exception);
		}

		/// <summary>Clears every object, time, input, level, hook and setting, for a clean start.</summary>
		public static void Reset()
		{
			foreach (GameObject g in GameObject.all) { g.destroyed = true; foreach (Component c in g.comps) c.destroyed = true; }
			GameObject.all.Clear();
			behaviours.Clear(); pendingStart.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); loads.Clear();
			absent.Clear();
			Resources.loaded.Clear();
			PlayerPrefs.prefs = null;
			Physics.Clear();
			Input.Clear();
			Time.now = Time.delta = Time.real = Time.fixedNow = Time.levelStart = 0f;
			Time.scale = 1f;
			Time.fixedStep = 0.02f;
			Time.frames = 0;
			Application.level = -1;
			Application.levelName = "";
			Application.logCallback = null;
			SceneLoader = null;
			AssetBuilder = null;
			Log = Console.WriteLine;
			QuitRequested = Rethrow = DebugBuild = false;
			LevelNames.Clear();
			DataRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
			PersistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
			Platform = RuntimePlatform.Android;
			Language = SystemLanguage.English;
		}

		/// <summary>Runs one frame of dt seconds; returns false once Application.Quit was called.</summary>
		public static bool Frame(float dt)
		{
			Time.frames++;
			Time.real += dt;
			Time.delta = dt * Time.scale;
			Time.now += Time.delta;

			RunStarts();
			while (Time.scale > 0f && Time.fixedNow + Time.fixedStep <= Time.now)
			{
				Time.fixedNow += Time.fixedStep;
				Time.inFixed = true;
				try
				{
					Broadcast("FixedUpdate");
					Physics.StepTriggers();
				}
				finally { Time.inFixed = false; }
			}
			Broadcast("Update");
			RunInvokes();
			Resume(c => c.ReadyAfterUpdate());
			Broadcast("LateUpdate");
			Resume(c => c.wait is WaitForEndOfFrame);

			var due = destroyQueue.FindAll(d => d.Value <= Time.now);
			destroyQueue.RemoveAll(d => d.Value <= Time.now);
			foreach (var d in due) Object.DestroyNow(d.Key);
			// Loads asked for while the scenes are built wait for the next frame.
			foreach (LevelLoad l in loads.ToArray())
			{
				loads.Remove(l);
				LoadNow(l);
			}
			Input.EndFrame();
			if (QuitRequested && PlayerPrefs.prefs != null) PlayerPrefs.Save();
			return !QuitRequested;
		}

		static void RunStarts()
		{
			bool ran = true;
			while (ran)
			{
				ran = false;
				pendingStart.RemoveAll(b => b.destroyed);
				foreach (MonoBehaviour b in pendingStart.ToArray())
				{
					if (b.destroyed || !b.en || !b.go.activeInHierarchy) continue;
					pendingStart.Remove(b);
					b.started = ran = true;
					Messages.Send(b, "Start");
				}
			}
		}

		static void Broadcast(string message)
		{
			behaviours.RemoveAll(b => b.destroyed);
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && b.en && !b.destroyed && b.go.activeInHierarchy) Messages.Send(b, message);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (Time.now < i.at || !invokes.Contains(i)) continue;
				invokes.Remove(i);
				if (!Messages.Send(i.owner, i.method)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		static void Resume(Predicate<Coroutine> ready)
		{
			coroutines.RemoveAll(c => c.done);
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && ready(c)) c.Step();
		}

		static void LoadNow(LevelLoad l)
		{
			if (!l.additive)
			{
				foreach (GameObject g in GameObject.all.ToArray())
					if (!g.destroyed && g.transform.parent == null && !g.keep) g.DestroyTree(true);
				Application.levelName = l.name;
				Application.level = LevelNames.IndexOf(l.name);
				Time.levelStart = Time.now;
			}
			Emit("LoadLevel" + (l.additive ? "Additive" : "") + ": " + l.name);
			if (SceneLoader != null) SceneLoader(l.name, l.additive);
			l.op.isDone = true;
		}

		/// <summary>Makes Resources.Load of this path (as written by the game, without extension) return null.</summary>
		public static void MarkAbsent(string path) { absent.Add(Resources.Key(path)); }

		// ---- input ----
		/// <summary>A finger touches (x, y) in screen pixels (origin bottom left): phase Began this frame.</summary>
		public static void TouchBegin(int finger, float x, float y)
		{
			Input.touchList.Add(new Touch { finger = finger, pos = new Vector2(x, y), ph = TouchPhase.Began });
			if (finger == 0) { Input.mouse = new Vector3(x, y, 0f); Input.mouseHeld = Input.mouseDown = true; }
		}

		/// <summary>A touching finger moves to (x, y): phase Moved this frame.</summary>
		public static void TouchMove(int finger, float x, float y)
		{
			int i = Input.touchList.FindIndex(t => t.finger == finger);
			if (i < 0) return;
			Touch m = Input.touchList[i];
			m.pos = new Vector2(x, y);
			if (m.ph != TouchPhase.Began) m.ph = TouchPhase.Moved;
			Input.touchList[i] = m;
			if (finger == 0) Input.mouse = new Vector3(x, y, 0f);
		}

		/// <summary>A finger lifts: phase Ended this frame, or next frame if it began this frame.</summary>
		public static void TouchEnd(int finger)
		{
			int i = Input.touchList.FindIndex(t => t.finger == finger);
			if (i < 0) return;
			Touch m = Input.touchList[i];
			if (m.ph == TouchPhase.Began) m.release = true;
			else
			{
				m.ph = TouchPhase.Ended;
				if (finger == 0) { Input.mouseHeld = false; Input.mouseUp = true; }
			}
			Input.touchList[i] = m;
		}

		/// <summary>A tap at (x, y): Began (mouse down) next frame, Ended (mouse up) the frame after.</summary>
		public static void Tap(float x, float y)
		{
			int finger = 0;
			while (Input.touchList.Exists(t => t.finger == finger)) finger++;
			TouchBegin(finger, x, y);
			TouchEnd(finger);
		}

		/// <summary>A key goes down for the next frame (GetKeyDown, GetKey) and up the frame after (GetKeyUp).</summary>
		public static void KeyPress(KeyCode key)
		{
			Input.down.Add(key);
			Input.held.Add(key);
		}

		/// <summary>Sets what Input.GetAxis/GetAxisRaw read for an axis name until changed.</summary>
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
	}
}

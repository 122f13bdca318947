// Stand-in for the Unity engine (UnityEngine): MonoBehaviour (script messages called by name,
// coroutines, Invoke), the yield instructions and the message lookup by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) { Debug.Log(message); }

		// Awake, then OnEnable when enabled; Start comes later, before the first Update.
		internal static void Wake(MonoBehaviour b)
		{
			b.awoken = true;
			Messages.Send(b, "Awake");
			if (!b.destroyed && b.en && b.go.activeInHierarchy) Messages.Send(b, "OnEnable");
			if (!b.destroyed) EngineLoop.pendingStart.Add(b);
		}

		// ---- coroutines ----
		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			var routine = (IEnumerator)Messages.Invoke(this, m, value);
			return routine == null ? null : StartCoroutine(routine, methodName);
		}

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!go.inScene || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this, method = methodName };
			c.stack.Push(routine);
			EngineLoop.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in EngineLoop.coroutines) if (c.owner == (object)this && c.method == methodName) c.done = true;
		}
		/// <summary>
		/// This is internal in the stub, so scripts outside this assembly cannot call it; Unity's
		/// MonoBehaviour.StopAllCoroutines is public.
		/// </summary>
		internal void StopAllCoroutines()
		{
			foreach (Coroutine c in EngineLoop.coroutines) if (c.owner == (object)this) c.done = true;
		}

		// ---- Invoke ----
		public void Invoke(string methodName, float time)
		{
			EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, at = Time.time + time });
		}
		public bool IsInvoking(string methodName) { return EngineLoop.invokes.Exists(i => i.owner == (object)this && i.method == methodName); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// An asynchronous level load: done once the load has happened at the end of a frame.
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	// A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object wait;
		internal int frame;
		internal float until;

		internal Coroutine() { }

		internal void Step()
		{
			while (!done)
			{
				if (owner.destroyed) { done = true; return; }
				IEnumerator e = stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x) { done = true; EngineLoop.Fail(x); return; }
				if (done) return;
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) done = true;
					continue;
				}
				wait = e.Current;
				if (wait is IEnumerator) { stack.Push((IEnumerator)wait); continue; }
				frame = Time.frameCount;
				if (wait is WaitForSeconds) until = Time.time + ((WaitForSeconds)wait).seconds;
				return;
			}
		}

		// Whether it may go on in the phase after Update: a plain yield waits one frame.
		internal bool ReadyAfterUpdate()
		{
			if (wait is WaitForEndOfFrame) return false;
			if (wait is Coroutine) return ((Coroutine)wait).done;
			if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
			return frame < Time.frameCount && (!(wait is WaitForSeconds) || Time.time >= until);
		}
	}

	// Finds script methods by name on the runtime type and its bases, public or not.
	internal static class Messages
	{
		static readonly Dictionary<(Type, string, bool), MethodInfo> cache = new Dictionary<(Type, string, bool), MethodInfo>();

		internal static MethodInfo Find(Type type, string name, bool withArg)
		{
			MethodInfo found;
			if (cache.TryGetValue((type, name, withArg), out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == 1 && withArg) { found = m; break; }
					if (n == 0 && found == null) found = m;
				}
			return cache[(type, name, withArg)] = found;
		}

		internal static bool Send(MonoBehaviour b, string name) { return Send(b, name, null, false); }
		internal static bool Send(MonoBehaviour b, string name, object arg, bool withArg)
		{
			MethodInfo m = Find(b.GetType(), name, withArg);
			if (m == null) return false;
			object r = Invoke(b, m, arg);
			if (r is IEnumerator && !b.destroyed) b.StartCoroutine((IEnumerator)r);
			return true;
		}

		internal static object Invoke(MonoBehaviour b, MethodInfo m, object arg)
		{
			try { return m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { EngineLoop.Fail(e.InnerException); }
			catch (ArgumentException e) { EngineLoop.Fail(e); }
			return null;
		}
	}
}

// Stand-in for the Unity engine (UnityEngine): legacy animation. No pose is computed; an Animation keeps
// its clips and their states, and a playing state's time runs on scaled game time (Time.time) at its
// speed, so isPlaying / IsPlaying / time / normalizedTime / enabled read as they would in Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		// Set by whoever makes the clip (the stand-in has no animation files to measure).
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
		public string stringParameter { get; set; }
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
		public AnimationState animationState { get; set; }
	}

	public class AnimationState
	{
		internal float m_Time;		// time at m_Since
		internal float m_Since;		// Time.time when m_Time was taken
		internal bool m_Enabled;
		float m_Speed = 1f;

		internal AnimationState(AnimationClip clip, string name)
		{
			this.clip = clip;
			this.name = name;
			wrapMode = clip.wrapMode;
			weight = 1f;
		}

		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }

		public AnimationClip clip { get; private set; }
		public string name { get; set; }
		public float length { get { return clip.length; } }
		public WrapMode wrapMode { get; set; }
		public float weight { get; set; }

		public float speed { get { return m_Speed; } set { Advance(); m_Speed = value; } }
		public float time { get { Advance(); return m_Time; } set { Advance(); m_Time = value; } }
		public float normalizedTime
		{
			get { float l = length; return l > 0f ? time / l : 0f; }
			set { time = value * length; }
		}
		public bool enabled
		{
			get { Advance(); return m_Enabled; }
			set { Advance(); m_Enabled = value; }
		}

		// A Once (Default, Clamp) state stops and rewinds when it runs past its end; the other wrap
		// modes keep running, their time growing past the length as in Unity.
		internal void Advance()
		{
			float now = Time.time;
			if (m_Enabled && now > m_Since)
			{
				m_Time += (now - m_Since) * m_Speed;
				bool once = wrapMode == WrapMode.Default || wrapMode == WrapMode.Once;
				if (once && (m_Speed >= 0f ? m_Time >= length : m_Time <= 0f))
				{
					m_Enabled = false;
					m_Time = 0f;
				}
			}
			m_Since = now;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States;
		int m_StatesOwner;	// instance id of the Animation that owns m_States (a copied component copies them on use)

		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }

		// The default clip plays when the object first becomes active in a scene (a copy: when it is made).
		// Off unless set: here AddClip makes the first clip the default, which Unity does not.
		public bool playAutomatically { get; set; }
		int m_Woken;	// instance id of the Animation that has been woken (a copy is woken anew)

		internal void Wake()
		{
			if (m_Woken == GetInstanceID()) return;
			m_Woken = GetInstanceID();
			if (playAutomatically) Play();
		}

		List<AnimationState> States
		{
			get
			{
				if (m_States == null) m_States = new List<AnimationState>();
				else if (m_StatesOwner != GetInstanceID())
				{
					var copy = new List<AnimationState>();
					foreach (AnimationState s in m_States) copy.Add(s.Copy());
					m_States = copy;
				}
				m_StatesOwner = GetInstanceID();
				return m_States;
			}
		}

		AnimationState Find(string name)
		{
			foreach (AnimationState s in States) if (s.name == name) return s;
			return null;
		}

		public AnimationState this[string name] { get { return Find(name); } }

		public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) return;
			RemoveClip(newName);
			AnimationState s = new AnimationState(clip, newName);
			if (s.wrapMode == WrapMode.Default) s.wrapMode = wrapMode;
			States.Add(s);
			if (this.clip == null) this.clip = clip;
		}

		public void RemoveClip(string clipName)
		{
			AnimationState s = Find(clipName);
			if (s != null) States.Remove(s);
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = Find(name);
			return s != null ? s.clip : null;
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in States) if (s.enabled) return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = Find(name);
			return s != null && s.enabled;
		}

		// Plays the default clip (added under its own name if it is not among the states yet).
		public bool Play()
		{
			if (clip == null) return false;
			if (Find(clip.name) == null) AddClip(clip, clip.name);
			return Play(clip.name);
		}

		// Stops the other states; a state already playing goes on from where it is.
		public bool Play(string name)
		{
			AnimationState s = Find(name);
			if (s == null)
			{
				Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState o in States)
				if (o != s && o.enabled) { o.enabled = false; o.time = 0f; }
			s.enabled = true;
			return true;
		}

		// No blending is computed: a cross-fade is a play.
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }

		public void Stop()
		{
			foreach (AnimationState s in States) { s.enabled = false; s.time = 0f; }
		}

		public void Stop(string name)
		{
			AnimationState s = Find(name);
			if (s != null) { s.enabled = false; s.time = 0f; }
		}

		public void Rewind()
		{
			foreach (AnimationState s in States) s.time = 0f;
		}

		public void Rewind(string name)
		{
			AnimationState s = Find(name);
			if (s != null) s.time = 0f;
		}

		// There is no pose to apply.
		public void Sample() { }
	}

	public struct Keyframe
	{
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}

		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
	}

	// Hermite curve through its keys; outside them it clamps, loops or ping-pongs per the wrap modes.
	[Serializable]
	public class AnimationCurve
	{
		[SerializeField] Keyframe[] m_Keys = new Keyframe[0];
		[SerializeField] WrapMode m_PreWrapMode;
		[SerializeField] WrapMode m_PostWrapMode;

		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public WrapMode preWrapMode { get { return m_PreWrapMode; } set { m_PreWrapMode = value; } }
		public WrapMode postWrapMode { get { return m_PostWrapMode; } set { m_PostWrapMode = value; } }
		public int length { get { return m_Keys.Length; } }
		public Keyframe this[int index] { get { return m_Keys[index]; } }

		public Keyframe[] keys
		{
			get { return (Keyframe[])m_Keys.Clone(); }
			set
			{
				m_Keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
			}
		}

		public float Evaluate(float t)
		{
			int n = m_Keys.Length;
			if (n == 0) return 0f;
			if (n == 1) return m_Keys[0].value;
			float start = m_Keys[0].time, end = m_Keys[n - 1].time, span = end - start;
			WrapMode mode = t < start ? preWrapMode : t > end ? postWrapMode : WrapMode.Clamp;
			if (span > 0f && mode == WrapMode.Loop) t = start + Mathf.Repeat(t - start, span);
			else if (span > 0f && mode == WrapMode.PingPong) t = start + Mathf.PingPong(t - start, span);
			if (t <= start) return m_Keys[0].value;
			if (t >= end) return m_Keys[n - 1].value;
			int i = 1;
			while (m_Keys[i].time < t) i++;
			Keyframe a = m_Keys[i - 1], b = m_Keys[i];
			float dt = b.time - a.time;
			if (dt <= 0f) return b.value;
			float u = (t - a.time) / dt, u2 = u * u, u3 = u2 * u;
			return (2f * u3 - 3f * u2 + 1f) * a.value + (u3 - 2f * u2 + u) * dt * a.outTangent
				+ (-2f * u3 + 3f * u2) * b.value + (u3 - u2) * dt * b.inTangent;
		}
	}
}

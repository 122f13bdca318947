// Stand-in for the Unity engine (UnityEngine): audio. Nothing is heard; a source plays its clip for
// the clip's length on the engine's real (unscaled) clock, at its pitch, and stops at the end unless it loops.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		// Set by whoever makes the clip (the stand-in has no audio files to measure).
		public float length { get; set; }
	}

	public class AudioListener : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		AudioClip m_Clip;
		bool m_Playing;
		float m_Time;		// position in the clip at m_Since
		float m_Since;		// clock when m_Time was taken
		float m_Pitch = 1f;
		bool m_Paused;

		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;

		static float Clock { get { return Time.realtimeSinceStartup; } }

		public AudioClip clip
		{
			get { return m_Clip; }
			set { if (value != m_Clip) { m_Clip = value; m_Playing = false; m_Paused = false; m_Time = 0f; } }
		}

		public float pitch
		{
			get { return m_Pitch; }
			set { Advance(); m_Pitch = value; }
		}

		public bool isPlaying { get { Advance(); return m_Playing; } }

		public float time
		{
			get { Advance(); return m_Time; }
			set { Advance(); m_Time = m_Clip == null ? 0f : Mathf.Clamp(value, 0f, m_Clip.length); }
		}

		void Advance()
		{
			float now = Clock;
			if (m_Playing && m_Clip != null && now > m_Since)
			{
				m_Time += (now - m_Since) * m_Pitch;
				float len = m_Clip.length;
				if (m_Time >= len || m_Time < 0f)
				{
					if (loop && len > 0f) m_Time = Mathf.Repeat(m_Time, len);
					else { m_Playing = false; m_Time = 0f; }
				}
			}
			m_Since = now;
		}

		public void Play()
		{
			Advance();
			if (m_Clip == null) return;
			// Play starts the clip again from the beginning, or resumes it after Pause.
			if (!m_Paused) m_Time = 0f;
			m_Playing = true;
			m_Paused = false;
		}

		public void Stop() { Advance(); m_Playing = false; m_Paused = false; m_Time = 0f; }
		public void Pause() { Advance(); m_Paused = m_Playing; m_Playing = false; }
	}
}

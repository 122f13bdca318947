// Stand-in for the Unity engine (UnityEngine): the legacy particle components. No particle is drawn
// or moved; an emitter keeps the particles emitted or set on it until they are cleared or replaced.
using System;

namespace UnityEngine
{
	public struct Particle
	{
		public Vector3 position { get; set; }
		public Vector3 velocity { get; set; }
		public float energy { get; set; }
		public float startEnergy { get; set; }
		public float size { get; set; }
		public Color color { get; set; }
	}

	public class ParticleEmitter : Component
	{
		Particle[] m_Particles = new Particle[0];
		bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool emit { get; set; }
		public float minSize { get; set; }
		public float maxSize { get; set; }
		public float minEnergy { get; set; }
		public float maxEnergy { get; set; }
		public float minEmission { get; set; }
		public float maxEmission { get; set; }
		public Vector3 localVelocity { get; set; }
		public bool useWorldSpace { get; set; }

		// A copy each way, as in Unity: changes take effect when the array is set back.
		public Particle[] particles
		{
			get { return (Particle[])m_Particles.Clone(); }
			set { m_Particles = value == null ? new Particle[0] : (Particle[])value.Clone(); }
		}

		public void ClearParticles() { m_Particles = new Particle[0]; }

		// A burst of minEmission..maxEmission particles.
		public void Emit() { Emit(Mathf.RoundToInt(Random.Range(minEmission, maxEmission))); }

		public void Emit(int count)
		{
			Vector3 at = useWorldSpace ? transform.position : Vector3.zero;
			Vector3 vel = useWorldSpace ? transform.TransformDirection(localVelocity) : localVelocity;
			for (int i = 0; i < count; i++)
				Emit(at, vel, Random.Range(minSize, maxSize), Random.Range(minEnergy, maxEnergy), Color.white);
		}

		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color)
		{
			Particle p = new Particle();
			p.position = pos;
			p.velocity = velocity;
			p.size = size;
			p.energy = energy;
			p.startEnergy = energy;
			p.color = color;
			Particle[] n = new Particle[m_Particles.Length + 1];
			Array.Copy(m_Particles, n, m_Particles.Length);
			n[m_Particles.Length] = p;
			m_Particles = n;
		}
	}

	public class ParticleAnimator : Component
	{
		public Vector3 force { get; set; }
	}
}

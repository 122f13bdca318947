// Stand-in for Perlin and FractalNoise of Unity's "Procedural Examples" (Perlin.cs): 3D gradient noise
// and a hybrid multifractal over it, written here.
using System;
using UnityEngine;

/// <summary>
/// Gradient noise: smooth, about -1..1, 0 on every integer lattice point. The same for every instance.
/// </summary>
public class Perlin
{
	private static readonly int[,] gradients =
	{
		{ 1, 1, 0 }, { -1, 1, 0 }, { 1, -1, 0 }, { -1, -1, 0 },
		{ 1, 0, 1 }, { -1, 0, 1 }, { 1, 0, -1 }, { -1, 0, -1 },
		{ 0, 1, 1 }, { 0, -1, 1 }, { 0, 1, -1 }, { 0, -1, -1 }
	};

	private int[] perm = new int[512];

	public Perlin ()
	{
		int[] p = new int[256];
		for (int i = 0; i < 256; i++)
		{
			p[i] = i;
		}
		System.Random rnd = new System.Random (1);
		for (int i = 255; i > 0; i--)
		{
			int j = rnd.Next (i + 1);
			int t = p[i];
			p[i] = p[j];
			p[j] = t;
		}
		for (int i = 0; i < 512; i++)
		{
			perm[i] = p[i & 255];
		}
	}

	public float Noise (float x, float y, float z)
	{
		int ix = (int)Math.Floor (x), iy = (int)Math.Floor (y), iz = (int)Math.Floor (z);
		float fx = x - ix, fy = y - iy, fz = z - iz;
		ix &= 255;
		iy &= 255;
		iz &= 255;
		float u = Fade (fx), v = Fade (fy), w = Fade (fz);
		float x00 = Lerp (u, Corner (ix, iy, iz, fx, fy, fz), Corner (ix + 1, iy, iz, fx - 1, fy, fz));
		float x10 = Lerp (u, Corner (ix, iy + 1, iz, fx, fy - 1, fz), Corner (ix + 1, iy + 1, iz, fx - 1, fy - 1, fz));
		float x01 = Lerp (u, Corner (ix, iy, iz + 1, fx, fy, fz - 1), Corner (ix + 1, iy, iz + 1, fx - 1, fy, fz - 1));
		float x11 = Lerp (u, Corner (ix, iy + 1, iz + 1, fx, fy - 1, fz - 1), Corner (ix + 1, iy + 1, iz + 1, fx - 1, fy - 1, fz - 1));
		return Lerp (w, Lerp (v, x00, x10), Lerp (v, x01, x11));
	}

	/// <summary>
	/// The lattice corner's gradient dotted with the offset from that corner.
	/// </summary>
	private float Corner (int ix, int iy, int iz, float dx, float dy, float dz)
	{
		int g = perm[perm[perm[ix] + iy] + iz] % 12;
		return gradients[g, 0] * dx + gradients[g, 1] * dy + gradients[g, 2] * dz;
	}

	private static float Fade (float t)
	{
		return t * t * t * (t * (t * 6 - 15) + 10);
	}

	private static float Lerp (float t, float a, float b)
	{
		return a + t * (b - a);
	}
}

public class FractalNoise
{
	private Perlin noise = new Perlin ();
	private float lacunarity;
	private float octaves;
	private float[] exponents;

	/// <summary>
	/// Octave i is weighted lacunarity^(-i*h); octaves may be fractional (the last octave is partly added).
	/// </summary>
	public FractalNoise (float h, float lacunarity, float octaves)
	{
		this.lacunarity = lacunarity;
		this.octaves = octaves;
		exponents = new float[(int)octaves + 1];
		float frequency = 1;
		for (int i = 0; i < exponents.Length; i++)
		{
			exponents[i] = Mathf.Pow (frequency, -h);
			frequency *= lacunarity;
		}
	}

	/// <summary>
	/// Hybrid multifractal at (x, y): each octave is weighted by the running product of the ones before,
	/// so rough detail gathers where the value is already high. The sum is scaled by range.
	/// </summary>
	public float HybridMultifractal (float x, float y, float offset, float range)
	{
		float result = (noise.Noise (x, y, 0) + offset) * exponents[0];
		float weight = result;
		x *= lacunarity;
		y *= lacunarity;
		int i = 1;
		for (; weight > 0.001f && i < (int)octaves; i++)
		{
			if (weight > 1)
			{
				weight = 1;
			}
			float signal = (noise.Noise (x, y, 0) + offset) * exponents[i];
			result += weight * signal;
			weight *= signal;
			x *= lacunarity;
			y *= lacunarity;
		}
		float remainder = octaves - (int)octaves;
		if (remainder != 0)
		{
			result += remainder * (noise.Noise (x, y, 0) + offset) * exponents[i];
		}
		return result * range;
	}
}

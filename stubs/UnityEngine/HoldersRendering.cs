// Stand-in for the Unity engine (UnityEngine): renderers, materials, shaders, textures, meshes, lights
// and render settings. Nothing is drawn; each holds what is set on it and reads it back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		int m_InstancedBy;	// instance id of the renderer that owns copies of its materials
		bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool useLightProbes { get; set; }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { SetFirst(value); m_InstancedBy = 0; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = (Material[])value.Clone(); m_InstancedBy = 0; }
		}

		// The first read gives this renderer its own copies of its materials, as Unity does; a renderer
		// with no material gets a blank one.
		public Material material
		{
			get { Instance(); return m_Materials[0]; }
			set { SetFirst(value); m_InstancedBy = GetInstanceID(); }
		}

		void SetFirst(Material m)
		{
			if (m_Materials.Length == 0) m_Materials = new Material[1];
			else m_Materials = (Material[])m_Materials.Clone();
			m_Materials[0] = m;
		}

		void Instance()
		{
			if (m_Materials.Length == 0) { m_Materials = new Material[] { new Material((Shader)null) }; m_InstancedBy = GetInstanceID(); return; }
			if (m_InstancedBy == GetInstanceID()) return;
			Material[] copies = new Material[m_Materials.Length];
			for (int i = 0; i < copies.Length; i++)
			{
				if (m_Materials[i] == null) continue;
				copies[i] = new Material(m_Materials[i]);
				copies[i].name = m_Materials[i].name + " (Instance)";
			}
			m_Materials = copies;
			m_InstancedBy = GetInstanceID();
		}

		// World box of the object's mesh when it has one, else a point at its position.
		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				Mesh m = f != null ? f.sharedMesh : null;
				if (m == null || m.vertexCount == 0) return new Bounds(transform.position, Vector3.zero);
				Matrix4x4 w = transform.localToWorldMatrix;
				Bounds lb = m.bounds, b = new Bounds(w.MultiplyPoint3x4(lb.min), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 c = new Vector3((i & 1) == 0 ? lb.min.x : lb.max.x, (i & 2) == 0 ? lb.min.y : lb.max.y, (i & 4) == 0 ? lb.min.z : lb.max.z);
					b.Encapsulate(w.MultiplyPoint3x4(c));
				}
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
	}

	public class ParticleRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
		public float time { get; set; }
		public float startWidth { get; set; }
		public float endWidth { get; set; }
	}

	public class Light : Behaviour
	{
		Color m_Color = Color.white;
		float m_Intensity = 0.5f;
		float m_Range = 10f;

		public Color color { get { return m_Color; } set { m_Color = value; } }
		public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
		public float range { get { return m_Range; } set { m_Range = value; } }
	}

	public class Projector : Behaviour
	{
		public Material material { get; set; }
		public bool orthographic { get; set; }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();
		static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();

		public static int globalMaximumLOD { get; set; }
		// Every shader runs on the stand-in: nothing is drawn.
		public bool isSupported { get { return true; } }

		/// <summary>
		/// Any name gives a shader here, created on its first lookup and returned again for the
		/// same name after that; Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (!s_Found.TryGetValue(name, out s)) { s = new Shader(); s.name = name; s_Found[name] = s; }
			return s;
		}

		public static void SetGlobalFloat(string name, float value) { s_Globals[name] = value; }
		public static void SetGlobalMatrix(string name, Matrix4x4 value) { s_Globals[name] = value; }
	}

	// Properties are kept by name; unset ones read as the usual shader defaults (white colour, zero
	// float and vector, identity matrix, no texture, zero offset, unit scale).
	public class Material : Object
	{
		Dictionary<string, object> m_Props = new Dictionary<string, object>();
		int m_PropsOwner;	// instance id of the material that owns m_Props (copies share until written)

		public Material(Shader shader) { this.shader = shader; m_PropsOwner = GetInstanceID(); }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			m_Props = new Dictionary<string, object>(source.m_Props);
			m_PropsOwner = GetInstanceID();
		}

		public Shader shader { get; set; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		void Set(string key, object value)
		{
			if (m_PropsOwner != GetInstanceID()) { m_Props = new Dictionary<string, object>(m_Props); m_PropsOwner = GetInstanceID(); }
			m_Props[key] = value;
		}
		T Get<T>(string key, T unset)
		{
			object v;
			return m_Props.TryGetValue(key, out v) && v is T ? (T)v : unset;
		}

		public void SetFloat(string name, float value) { Set(name, value); }
		public float GetFloat(string name) { return Get(name, 0f); }
		public void SetColor(string name, Color value) { Set(name, value); }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetVector(string name, Vector4 value) { Set(name, value); }
		public void SetMatrix(string name, Matrix4x4 value) { Set(name, value); }
		public Matrix4x4 GetMatrix(string name) { return Get(name, Matrix4x4.identity); }
		public void SetTexture(string name, Texture value) { Set(name, value); }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public void SetTextureOffset(string name, Vector2 value) { Set(name + "@offset", value); }
		public void SetTextureScale(string name, Vector2 value) { Set(name + "@scale", value); }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public float mipMapBias { get; set; }
	}

	// Pixels are kept, row by row from the bottom, as Unity lays them out.
	public class Texture2D : Texture
	{
		Color[] m_Pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		/// <summary>
		/// The mipmap argument is ignored in this stub; in Unity it decides whether the texture
		/// gets a mipmap chain.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			base.width = width;
			base.height = height;
			this.format = format;
			m_Pixels = new Color[width * height];
		}

		public TextureFormat format { get; private set; }

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= width || y >= height) return;
			m_Pixels[y * width + x] = color;
		}
		public Color GetPixel(int x, int y)
		{
			x = Mathf.Clamp(x, 0, width - 1);
			y = Mathf.Clamp(y, 0, height - 1);
			return m_Pixels[y * width + x];
		}
		/// <summary>
		/// Both Apply overloads do nothing here; in Unity they upload the pixels set so far to the
		/// GPU.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.ARGB32) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			base.width = width;
			base.height = height;
			this.depth = depth;
			this.format = format;
		}

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		public static RenderTexture active { get; set; }
	}

	// No image is drawn: a blit only records where it went.
	public class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { RenderTexture.active = dest; }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { RenderTexture.active = dest; }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { RenderTexture.active = dest; }
	}

	// Arrays are copied in and out, so a mesh never shares an array with a caller or a copy.
	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];
		Vector3[] m_Normals = new Vector3[0];
		Vector2[] m_Uv = new Vector2[0];
		Color[] m_Colors = new Color[0];
		int[] m_Triangles = new int[0];
		Bounds m_Bounds;

		public Mesh() { }

		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = Copy(value); RecalculateBounds(); } }
		public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = Copy(value); } }
		public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = Copy(value); } }
		public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = Copy(value); } }
		public int[] triangles
		{
			get { return (int[])m_Triangles.Clone(); }
			set
			{
				int[] t = Copy(value);
				foreach (int i in t)
					if (i < 0 || i >= m_Vertices.Length)
					{
						Debug.LogError("Mesh.triangles is out of bounds.");
						return;
					}
				m_Triangles = t;
			}
		}
		public int vertexCount { get { return m_Vertices.Length; } }
		public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

		static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_Normals = new Vector3[0];
			m_Uv = new Vector2[0];
			m_Colors = new Color[0];
			m_Triangles = new int[0];
			m_Bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { m_Bounds = new Bounds(); return; }
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
			m_Bounds = b;
		}

		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_Vertices.Length];
			for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
			{
				int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
				Vector3 f = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			m_Normals = n;
		}

		public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) { CombineMeshes(combine, mergeSubMeshes, true); }
		// Joins the meshes into this one (one list of triangles), each moved by its matrix.
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			// The mergeSubMeshes argument and each instance's subMeshIndex are ignored in this
			// stub; Unity, given false, keeps one submesh per instance.
			var verts = new List<Vector3>();
			var norms = new List<Vector3>();
			var uvs = new List<Vector2>();
			var cols = new List<Color>();
			var tris = new List<int>();
			bool hasNormals = true, hasUv = true, hasColors = true;
			foreach (CombineInstance ci in combine)
			{
				Mesh m = ci.mesh;
				if (m == null) continue;
				Matrix4x4 mat = useMatrices ? ci.transform : Matrix4x4.identity;
				int start = verts.Count;
				foreach (Vector3 v in m.m_Vertices) verts.Add(mat.MultiplyPoint3x4(v));
				hasNormals &= m.m_Normals.Length == m.m_Vertices.Length;
				hasUv &= m.m_Uv.Length == m.m_Vertices.Length;
				hasColors &= m.m_Colors.Length == m.m_Vertices.Length;
				if (hasNormals) foreach (Vector3 n in m.m_Normals) norms.Add(mat.MultiplyVector(n).normalized);
				if (hasUv) uvs.AddRange(m.m_Uv);
				if (hasColors) cols.AddRange(m.m_Colors);
				foreach (int t in m.m_Triangles) tris.Add(start + t);
			}
			Clear();
			m_Vertices = verts.ToArray();
			if (hasNormals) m_Normals = norms.ToArray();
			if (hasUv) m_Uv = uvs.ToArray();
			if (hasColors) m_Colors = cols.ToArray();
			m_Triangles = tris.ToArray();
			RecalculateBounds();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public int subMeshIndex { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	// mesh gives this filter its own copy of the shared mesh on first use (a blank mesh when it has none).
	public class MeshFilter : Component
	{
		Mesh m_Mesh;
		int m_OwnedBy;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; m_OwnedBy = 0; } }
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null) { m_Mesh = new Mesh(); m_OwnedBy = GetInstanceID(); }
				else if (m_OwnedBy != GetInstanceID()) { m_Mesh = (Mesh)Instantiate(m_Mesh); m_OwnedBy = GetInstanceID(); }
				return m_Mesh;
			}
			set { m_Mesh = value; m_OwnedBy = GetInstanceID(); }
		}
	}

	public class QualitySettings
	{
		public static int vSyncCount { get; set; }
		public static float shadowDistance { get; set; }
		public static int masterTextureLimit { get; set; }
		public static int maximumLODLevel { get; set; }
	}

	public class RenderSettings
	{
		public static bool fog { get; set; }
	}

	public class LightmapSettings
	{
		public static LightProbes lightProbes { get; set; }
	}

	// Nine coefficients per colour channel per probe (27 floats a probe).
	public class LightProbes : Object
	{
		Vector3[] m_Positions = new Vector3[0];
		float[] m_Coefficients = new float[0];

		public Vector3[] positions
		{
			get { return (Vector3[])m_Positions.Clone(); }
			set { m_Positions = value == null ? new Vector3[0] : (Vector3[])value.Clone(); if (m_Coefficients.Length != m_Positions.Length * 27) m_Coefficients = new float[m_Positions.Length * 27]; }
		}
		public float[] coefficients
		{
			get { return (float[])m_Coefficients.Clone(); }
			set
			{
				if (value == null || value.Length != m_Positions.Length * 27) { Debug.LogError("Coefficients array must have 27 floats per probe."); return; }
				m_Coefficients = (float[])value.Clone();
			}
		}
		public int count { get { return m_Positions.Length; } }
	}
}

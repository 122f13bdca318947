// Stand-in for the Unity engine (UnityEngine): Physics queries (Raycast, RaycastAll, Linecast,
// OverlapSphere) against the box, sphere and mesh colliders that exist, with layer masks; trigger
// messages (OnTriggerEnter/Stay/Exit) between overlapping box and sphere colliders; LayerMask.
// There is no physics simulation (no rigid bodies, no collisions).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		internal Vector3 p;
		internal float dist;
		internal int tri;
		internal Collider col;

		public Vector3 point { get { return p; } }
		public float distance { get { return dist; } }
		public int triangleIndex { get { return tri; } }
		public Transform transform { get { return col != null ? col.transform : null; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal bool Live { get { return enabled && !destroyed && go.inScene && go.activeInHierarchy; } }

		// The world-space box around the collider.
		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBox();
				var b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 e = local.extents;
					b.Encapsulate(transform.TransformPoint(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				}
				return b;
			}
		}
		internal virtual Bounds LocalBox() { return new Bounds(Vector3.zero, Vector3.zero); }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			return Live && Hit(ray, distance, out hitInfo);
		}

		// Casts in the collider's local space; the ray's parameter t is the same in both spaces.
		internal bool Hit(Ray ray, float max, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Matrix4x4 toLocal = transform.worldToLocalMatrix;
			Vector3 o = toLocal.MultiplyPoint3x4(ray.origin), d = toLocal.MultiplyVector(ray.direction);
			float t;
			int tri = 0;
			if (!LocalHit(o, d, max, out t, ref tri)) return false;
			hit.dist = t;
			hit.p = ray.origin + ray.direction * t;
			hit.tri = tri;
			hit.col = this;
			return true;
		}

		internal virtual bool LocalHit(Vector3 o, Vector3 d, float max, out float t, ref int tri)
		{
			t = 0f;
			return false;
		}

		// Whether a world-space sphere touches the collider.
		internal virtual bool Touches(Vector3 center, float radius)
		{
			return bounds.SqrDistance(center) <= radius * radius;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Bounds LocalBox() { return new Bounds(center, size); }

		internal override bool LocalHit(Vector3 o, Vector3 d, float max, out float t, ref int tri)
		{
			Vector3 lo = center - size * 0.5f, hi = center + size * 0.5f;
			float tin = float.NegativeInfinity, tout = float.PositiveInfinity;
			t = 0f;
			for (int a = 0; a < 3; a++)
			{
				if (Math.Abs(d[a]) < 1e-9f)
				{
					if (o[a] < lo[a] || o[a] > hi[a]) return false;
					continue;
				}
				float t1 = (lo[a] - o[a]) / d[a], t2 = (hi[a] - o[a]) / d[a];
				tin = Math.Max(tin, Math.Min(t1, t2));
				tout = Math.Min(tout, Math.Max(t1, t2));
				if (tin > tout) return false;
			}
			if (tout < 0f) return false;
			// A ray that starts inside the box hits it here at distance 0 with the ray's origin as
			// its point; Unity's raycasts do not detect a collider the ray starts inside.
			t = Math.Max(tin, 0f);
			return t <= max;
		}

		internal override bool Touches(Vector3 c, float radius)
		{
			Vector3 local = transform.InverseTransformPoint(c);
			Vector3 closest = Vector3.Max(center - size * 0.5f, Vector3.Min(center + size * 0.5f, local));
			return (transform.TransformPoint(closest) - c).sqrMagnitude <= radius * radius;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override Bounds LocalBox() { return new Bounds(center, Vector3.one * radius * 2f); }

		internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}

		internal override bool LocalHit(Vector3 o, Vector3 d, float max, out float t, ref int tri)
		{
			// Solves |o + t d - center| = radius for the nearest t >= 0.
			Vector3 m = o - center;
			float a = Vector3.Dot(d, d), b = Vector3.Dot(m, d), c = Vector3.Dot(m, m) - radius * radius;
			t = 0f;
			float disc = b * b - a * c;
			if (a == 0f || disc < 0f) return false;
			t = (-b - (float)Math.Sqrt(disc)) / a;
			// A ray from inside the sphere (c <= 0) is taken as a hit at distance 0 here, unlike
			// Unity, where a ray starting inside a collider does not detect it.
			if (t < 0f) t = c <= 0f ? 0f : float.NaN;
			return !float.IsNaN(t) && t <= max;
		}

		internal override bool Touches(Vector3 c, float r)
		{
			float sum = WorldRadius + r;
			return (WorldCenter - c).sqrMagnitude <= sum * sum;
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		internal override Bounds LocalBox()
		{
			Vector3[] v = sharedMesh != null ? sharedMesh.vertices : null;
			if (v == null || v.Length == 0) return base.LocalBox();
			var b = new Bounds(v[0], Vector3.zero);
			foreach (Vector3 p in v) b.Encapsulate(p);
			return b;
		}

		// Nearest triangle hit (both faces); tri is the triangle's number.
		internal override bool LocalHit(Vector3 o, Vector3 d, float max, out float t, ref int tri)
		{
			t = float.PositiveInfinity;
			if (sharedMesh == null) return false;
			Vector3[] v = sharedMesh.vertices;
			int[] ix = sharedMesh.triangles;
			for (int i = 0; i + 2 < ix.Length; i += 3)
			{
				Vector3 a = v[ix[i]], e1 = v[ix[i + 1]] - a, e2 = v[ix[i + 2]] - a;
				Vector3 p = Vector3.Cross(d, e2);
				float det = Vector3.Dot(e1, p);
				// Only a near-zero determinant is skipped, so back faces count as hits too;
				// Unity's queries skip back faces unless Physics.queriesHitBackfaces is set.
				if (Math.Abs(det) < 1e-12f) continue;
				Vector3 s = o - a;
				float u = Vector3.Dot(s, p) / det;
				if (u < 0f || u > 1f) continue;
				Vector3 q = Vector3.Cross(s, e1);
				float w = Vector3.Dot(d, q) / det;
				if (w < 0f || u + w > 1f) continue;
				float h = Vector3.Dot(e2, q) / det;
				if (h < 0f || h > max || h >= t) continue;
				t = h;
				tri = i / 3;
			}
			return !float.IsPositiveInfinity(t);
		}
	}

	public struct LayerMask
	{
		// Unity's built-in layers and the game's own, at fixed numbers; other names get the next free one.
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
			{ "NaviMesh", 8 }, { "UnitNavi", 9 }, { "CoreMesh", 10 }, { "TowerRange2", 11 },
		};

		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }

		public static int NameToLayer(string layerName)
		{
			int n;
			// A name missing from the table is given the next free layer here and remembered;
			// Unity's NameToLayer returns -1 for a layer name the project does not define.
			if (layers.TryGetValue(layerName, out n)) return n;
			for (n = 12; n < 32 && (n == 24 || layers.ContainsValue(n)); n++) { }
			if (n == 32) return -1;
			return layers[layerName] = n;
		}

	}

	public sealed class Physics
	{
		static List<Collider> Colliders(int mask)
		{
			var list = new List<Collider>();
			foreach (GameObject g in GameObject.all)
			{
				if ((mask & (1 << g.layer)) == 0 || !g.activeInHierarchy) continue;
				foreach (Component c in g.comps) if (c is Collider && ((Collider)c).enabled) list.Add((Collider)c);
			}
			return list;
		}

		static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Colliders(layerMask))
			{
				RaycastHit h;
				if (c.Hit(ray, distance, out h)) hits.Add(h);
			}
			return hits.ToArray();
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			return RaycastAll(new Ray(origin, direction), distance, layerMask);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool any = false;
			foreach (RaycastHit h in RaycastAll(ray, distance, layerMask))
				if (!any || h.dist < hitInfo.dist) { hitInfo = h; any = true; }
			return any;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
		{
			RaycastHit h;
			return Raycast(new Ray(start, end - start), out h, (end - start).magnitude, layerMask);
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Colliders(layerMask).FindAll(c => c.Touches(position, radius)).ToArray();
		}

		// One physics step: trigger messages for box/sphere pairs of which one is a trigger.
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void StepTriggers()
		{
			var list = Colliders(-1).FindAll(c => !(c is MeshCollider));
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < list.Count; i++)
				for (int j = i + 1; j < list.Count; j++)
				{
					Collider a = list[i], b = list[j];
					// No Rigidbody is required here, while Unity sends trigger messages only when
					// at least one of the two colliders has a Rigidbody.
					if ((!a.isTrigger && !b.isTrigger) || a.go == b.go || !Overlap(a, b)) continue;
					now.Add((a, b));
					string msg = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
					a.go.Deliver(msg, b);
					b.go.Deliver(msg, a);
				}
			foreach (var p in touching)
			{
				if (now.Contains(p) || !p.Item1.Live || !p.Item2.Live) continue;
				p.Item1.go.Deliver("OnTriggerExit", p.Item2);
				p.Item2.go.Deliver("OnTriggerExit", p.Item1);
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		static bool Overlap(Collider a, Collider b)
		{
			if (a is SphereCollider) return b.Touches(((SphereCollider)a).WorldCenter, ((SphereCollider)a).WorldRadius);
			if (b is SphereCollider) return a.Touches(((SphereCollider)b).WorldCenter, ((SphereCollider)b).WorldRadius);
			return a.bounds.Intersects(b.bounds);
		}

		internal static void Clear() { touching.Clear(); }
	}
}

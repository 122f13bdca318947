// Stand-in for the A* Pathfinding Project (3.0): the geometry helpers Polygon and Mathfx.
using UnityEngine;

namespace Pathfinding
{
	public static class Polygon
	{
		/// <summary>
		/// True when p lies inside triangle abc or on its edge, seen from above (x and z); either winding.
		/// </summary>
		public static bool ContainsPoint (Vector3 a, Vector3 b, Vector3 c, Vector3 p)
		{
			float d1 = Side (a, b, p), d2 = Side (b, c, p), d3 = Side (c, a, p);
			bool hasNeg = d1 < 0 || d2 < 0 || d3 < 0;
			bool hasPos = d1 > 0 || d2 > 0 || d3 > 0;
			return !(hasNeg && hasPos);
		}

		private static float Side (Vector3 a, Vector3 b, Vector3 p)
		{
			return (b.x - a.x) * (p.z - a.z) - (p.x - a.x) * (b.z - a.z);
		}

		/// <summary>
		/// The point of triangle abc nearest p: straight below or above p when the triangle covers p seen
		/// from above, else the nearest point of its edges.
		/// </summary>
		public static Vector3 ClosestPointOnTriangle (Vector3 a, Vector3 b, Vector3 c, Vector3 p)
		{
			float area = Side (a, b, c);
			if (area != 0 && ContainsPoint (a, b, c, p))
			{
				float wa = Side (b, c, p) / area, wb = Side (c, a, p) / area;
				float y = wa * a.y + wb * b.y + (1 - wa - wb) * c.y;
				return new Vector3 (p.x, y, p.z);
			}
			Vector3 best = Mathfx.NearestPointStrict (a, b, p);
			Vector3 q = Mathfx.NearestPointStrict (b, c, p);
			if ((q - p).sqrMagnitude < (best - p).sqrMagnitude)
			{
				best = q;
			}
			q = Mathfx.NearestPointStrict (c, a, p);
			if ((q - p).sqrMagnitude < (best - p).sqrMagnitude)
			{
				best = q;
			}
			return best;
		}
	}

	public static class Mathfx
	{
		/// <summary>
		/// The point of segment start-end nearest point.
		/// </summary>
		public static Vector3 NearestPointStrict (Vector3 start, Vector3 end, Vector3 point)
		{
			Vector3 dir = end - start;
			float lengthSq = dir.sqrMagnitude;
			if (lengthSq == 0)
			{
				return start;
			}
			float t = Mathf.Clamp01 (Vector3.Dot (point - start, dir) / lengthSq);
			return start + dir * t;
		}

		/// <summary>
		/// Distance from point to the segment start-end (not to its endless line).
		/// </summary>
		public static float DistancePointSegmentStrict (Vector3 start, Vector3 end, Vector3 point)
		{
			return (NearestPointStrict (start, end, point) - point).magnitude;
		}
	}
}

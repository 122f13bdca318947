using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The flying routes of a layout. Each route is a Catmull-Rom curve through the control points
/// of a "fly" line of the map file, cut into straight sections that flying units follow from the
/// first to the last; the last section ends on the last control point.
/// </summary>
public class CSplineManufacturer
{
	public class curvesection
	{
		public Vector3 _posSectionStart;
		public Vector3 _posSectionEnd;
		// Unit direction from start to end.
		public Vector3 _dirSection;
		public float _fLength;
	}

	// Sections per span between two control points.
	private const int SECTIONS_PER_SPAN = 8;

	private List<curvesection[]> m_listLineGuide = new List<curvesection[]>();

	public void LoadCurvePath_CMapTemplate(List<List<Vector3>> flyUnitPathList)
	{
		m_listLineGuide.Clear();
		foreach (List<Vector3> points in flyUnitPathList)
		{
			m_listLineGuide.Add(MakeSections(points));
		}
	}

	/// <summary>
	/// The sections of the route of a location, in flying order.
	/// </summary>
	public curvesection[] getLineGuide(int location)
	{
		return m_listLineGuide[location];
	}

	private static curvesection[] MakeSections(List<Vector3> points)
	{
		List<curvesection> sections = new List<curvesection>();
		for (int span = 0; span + 1 < points.Count; ++span)
		{
			Vector3 p0 = points[Mathf.Max(span - 1, 0)];
			Vector3 p1 = points[span];
			Vector3 p2 = points[span + 1];
			Vector3 p3 = points[Mathf.Min(span + 2, points.Count - 1)];

			Vector3 start = p1;
			for (int i = 1; i <= SECTIONS_PER_SPAN; ++i)
			{
				// A span ends exactly on its control point, so the next span starts where it ends.
				Vector3 end = i == SECTIONS_PER_SPAN ? p2 : CatmullRom(p0, p1, p2, p3, (float)i / SECTIONS_PER_SPAN);
				curvesection section = new curvesection();
				section._posSectionStart = start;
				section._posSectionEnd = end;
				section._fLength = Vector3.Distance(start, end);
				section._dirSection = (end - start).normalized;
				sections.Add(section);
				start = end;
			}
		}
		return sections.ToArray();
	}

	private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		float t2 = t * t;
		float t3 = t2 * t;
		return 0.5f * (2.0f * p1 + (p2 - p0) * t + (2.0f * p0 - 5.0f * p1 + 4.0f * p2 - p3) * t2 + (3.0f * p1 - p0 - 3.0f * p2 + p3) * t3);
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One tower base of a map layout: two navmesh triangles.
/// </summary>
public class CBASE__
{
	public Vector3 _v3PositionCenter;
	public List<int> _listIdxTris = new List<int>();
	// The corners of both triangles, three per triangle.
	public List<Vector3> _listv3PntsSrc = new List<Vector3>();
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A start, core or obstacle base of a map layout: the navmesh triangles it covers.
/// </summary>
public class BaseInfo
{
	// Renumbered each time a map is set up (IngameMapManager.Init); it is the wave location.
	public int StartBaseIndex { get; set; }
	// Obstacle prop kind: the obstacle uses prop model 1 + Type.
	public int Type;
	public Vector3 CenterPos;
	public List<int> CellIndex = new List<int>();
	// The corners of every triangle of CellIndex, three per triangle.
	public List<Vector3> CoreTriPntSrc = new List<Vector3>();
}

// Stand-in for Vectrosity (2.x, static Vector API): lines hold their points and settings; nothing is
// drawn. The types are global (DrawNaviLine names them without importing Vectrosity); the namespace
// Vectrosity exists for the files that import it.
using UnityEngine;

public enum LineType
{
	Continuous,
	Discrete
}

public class VectorLine
{
	public string name;
	public Vector3[] points3;
	public Material material;
	public float lineWidth;
	public LineType lineType;
	public int minDrawIndex;
	public int maxDrawIndex;

	public VectorLine (string name, Vector3[] points, Material material, float width, LineType lineType)
	{
		this.name = name;
		this.points3 = points;
		this.material = material;
		this.lineWidth = width;
		this.lineType = lineType;
		this.maxDrawIndex = points.Length - 1;
	}
}

public static class Vector
{
	/// <summary>
	/// Draws the line's points from minDrawIndex to maxDrawIndex; there is no screen to draw on.
	/// </summary>
	public static void DrawLine3D (VectorLine line)
	{
	}

	public static void DestroyLine (ref VectorLine line)
	{
		line = null;
	}
}

namespace Vectrosity
{
}

/// <summary>
/// Plain data holders for voxel contours and for meshes built from Int3 vertices and triangle
/// indices.
/// </summary>
public struct VoxelContour
{
	public int nverts;
	public int[] verts;
	public int[] rverts;
	public int reg;
	public int area;
}

public struct VoxelMesh
{
	public Pathfinding.Int3[] verts;
	public int[] tris;
}

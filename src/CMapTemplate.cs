using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One navigation layout of a stage, read by LoadStage from MapDirectory + m_Filename + MapExt
/// (e.g. "navimap/Stage21_00.wzd"; a second layout of the stage, used after a map change, is
/// "_01"). One record per line, the first field naming it:
///   camera,px,py,pz,ax,ay,az  the battle camera: position and rotation (Euler degrees)
///   v,x,y,z                   a navmesh vertex, numbered from 0 in file order
///   t,a,b,c                   a navmesh triangle of three vertex numbers, numbered from 0
///   start,tri,...             a start base (location n is the n-th start line); its first
///                             triangle is where walking units of that location appear
///   main,tri,...              a main core base; its triangles are the walkers' goal once the core is on
///   sub,tri,...               a sub core base
///   block,type,tri,...        an obstacle of prop type over these triangles (they are not walkable)
///   tower,tri,tri             a tower base of two triangles
///   fly,x,y,z,x,y,z,...       the control points of a flying route (location n is the n-th fly line)
/// </summary>
public class CMapTemplate
{
	/// <summary>
	/// One navmesh triangle, by its three corners.
	/// </summary>
	public class CTriangle
	{
		public Vector3 v0;
		public Vector3 v1;
		public Vector3 v2;

		public Vector3 GetCenterTri()
		{
			return (v0 + v1 + v2) / 3.0f;
		}

		/// <summary>
		/// A point spread evenly over the triangle: a sample of the parallelogram folded back
		/// into it.
		/// </summary>
		public Vector3 GetRandomPosition()
		{
			float a = Random.value;
			float b = Random.value;
			if (a + b > 1.0f)
			{
				a = 1.0f - a;
				b = 1.0f - b;
			}
			return v0 + (v1 - v0) * a + (v2 - v0) * b;
		}
	}

	public string m_Filename;

	public Vector3 cameraPosition;
	public Quaternion cameraRotation = Quaternion.identity;

	public List<Vector3> MapVertex = new List<Vector3>();
	// Three vertex numbers per triangle, as the navmesh Mesh takes them.
	public List<int> MapTriangleIndex = new List<int>();
	public List<CTriangle> MapTriangle = new List<CTriangle>();

	public List<BaseInfo> StartbaseList = new List<BaseInfo>();
	public List<BaseInfo> BlockBaseList = new List<BaseInfo>();
	public List<BaseInfo> MainCoreList = new List<BaseInfo>();
	public List<BaseInfo> SubCoreList = new List<BaseInfo>();

	public List<CBASE__> BaseTower = new List<CBASE__>();
	// Triangle number -> index in BaseTower, for both triangles of every base.
	public Dictionary<int, int> BaseTowerMeshIndex = new Dictionary<int, int>();

	public List<int> GoalPoint_List = new List<int>();
	// Triangles the road is blocked on (towers standing there): walkers pay the tower cost to pass.
	public List<int> GroundBlockRoadPoint_List = new List<int>();
	public List<int> GroundStartPoint_List = new List<int>();
	public List<List<Vector3>> FlyUnitPath_List = new List<List<Vector3>>();

	public void LoadStage()
	{
		CSVLoader csv = new CSVLoader(FileConstants.MapDirectory + m_Filename + FileConstants.MapExt);

		for (int i = 0; i < csv.LineMaxNum; ++i)
		{
			string kind = csv.GetString();
			switch (kind)
			{
			case "camera":
				cameraPosition = ReadVector(csv);
				cameraRotation = Quaternion.Euler(ReadVector(csv));
				break;
			case "v":
				MapVertex.Add(ReadVector(csv));
				break;
			case "t":
				MapTriangleIndex.Add(csv.GetInt());
				MapTriangleIndex.Add(csv.GetInt());
				MapTriangleIndex.Add(csv.GetInt());
				break;
			case "fly":
				List<Vector3> path = new List<Vector3>();
				while (HasValue(csv))
				{
					path.Add(ReadVector(csv));
				}
				FlyUnitPath_List.Add(path);
				break;
			case "tower":
				CBASE__ towerBase = new CBASE__();
				towerBase._listIdxTris.Add(csv.GetInt());
				towerBase._listIdxTris.Add(csv.GetInt());
				BaseTower.Add(towerBase);
				break;
			case "start":
			case "main":
			case "sub":
			case "block":
				BaseInfo info = new BaseInfo();
				if (kind == "block")
				{
					info.Type = csv.GetInt();
				}
				while (HasValue(csv))
				{
					info.CellIndex.Add(csv.GetInt());
				}
				GetBaseList(kind).Add(info);
				break;
			}
			csv.NextLine();
		}

		for (int i = 0; i + 2 < MapTriangleIndex.Count; i += 3)
		{
			CTriangle tri = new CTriangle();
			tri.v0 = MapVertex[MapTriangleIndex[i]];
			tri.v1 = MapVertex[MapTriangleIndex[i + 1]];
			tri.v2 = MapVertex[MapTriangleIndex[i + 2]];
			MapTriangle.Add(tri);
		}

		foreach (BaseInfo info in AllBases())
		{
			info.CenterPos = Vector3.zero;
			foreach (int cell in info.CellIndex)
			{
				AddCorners(info.CoreTriPntSrc, cell);
				info.CenterPos += MapTriangle[cell].GetCenterTri() / info.CellIndex.Count;
			}
		}
		foreach (BaseInfo info in StartbaseList)
		{
			GroundStartPoint_List.Add(info.CellIndex[0]);
		}
		foreach (BaseInfo info in MainCoreList)
		{
			GoalPoint_List.AddRange(info.CellIndex);
		}

		for (int i = 0; i < BaseTower.Count; ++i)
		{
			CBASE__ towerBase = BaseTower[i];
			AddCorners(towerBase._listv3PntsSrc, towerBase._listIdxTris[0]);
			AddCorners(towerBase._listv3PntsSrc, towerBase._listIdxTris[1]);
			towerBase._v3PositionCenter = (MapTriangle[towerBase._listIdxTris[0]].GetCenterTri() + MapTriangle[towerBase._listIdxTris[1]].GetCenterTri()) * 0.5f;
			BaseTowerMeshIndex[towerBase._listIdxTris[0]] = i;
			BaseTowerMeshIndex[towerBase._listIdxTris[1]] = i;
		}
	}

	/// <summary>
	/// The navmesh of this layout: its vertices and triangles in file order, so a triangle's
	/// number on the mesh is its number in the map file.
	/// </summary>
	public Mesh BuildMesh()
	{
		Mesh mesh = new Mesh();
		mesh.vertices = MapVertex.ToArray();
		mesh.triangles = MapTriangleIndex.ToArray();
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		return mesh;
	}

	/// <summary>
	/// Centre of the start triangle of a location; a location with no ground start (a flying
	/// route only) gives the start of its route.
	/// </summary>
	public Vector3 GetStartTriagleCenterPosition(int location)
	{
		if (location >= GroundStartPoint_List.Count)
		{
			return FlyUnitPath_List[location][0];
		}
		return MapTriangle[GroundStartPoint_List[location]].GetCenterTri();
	}

	public Vector3 GetStartTriangleRandomPosition(int location)
	{
		return GetTriangleRandomPosition(GroundStartPoint_List[location]);
	}

	public Vector3 GetTriangleRandomPosition(int tri)
	{
		return MapTriangle[tri].GetRandomPosition();
	}

	/// <summary>
	/// Index in StartbaseList of the start base holding the location's start triangle, or -1.
	/// </summary>
	public int GetLocationToBaseIndex(int location)
	{
		if (location < 0 || location >= GroundStartPoint_List.Count)
		{
			return -1;
		}
		return StartbaseList.FindIndex(info => info.CellIndex.Contains(GroundStartPoint_List[location]));
	}

	private List<BaseInfo> GetBaseList(string kind)
	{
		switch (kind)
		{
		case "start":
			return StartbaseList;
		case "main":
			return MainCoreList;
		case "sub":
			return SubCoreList;
		default:
			return BlockBaseList;
		}
	}

	private IEnumerable<BaseInfo> AllBases()
	{
		List<BaseInfo> all = new List<BaseInfo>(StartbaseList);
		all.AddRange(MainCoreList);
		all.AddRange(SubCoreList);
		all.AddRange(BlockBaseList);
		return all;
	}

	private void AddCorners(List<Vector3> points, int tri)
	{
		points.Add(MapTriangle[tri].v0);
		points.Add(MapTriangle[tri].v1);
		points.Add(MapTriangle[tri].v2);
	}

	private static Vector3 ReadVector(CSVLoader csv)
	{
		float x = csv.GetFloat();
		float y = csv.GetFloat();
		float z = csv.GetFloat();
		return new Vector3(x, y, z);
	}

	/// <summary>
	/// True when the row has another field; the field is left for the next Get.
	/// </summary>
	private static bool HasValue(CSVLoader csv)
	{
		string field = csv.GetString();
		if (string.IsNullOrWhiteSpace(field))
		{
			return false;
		}
		csv.ValueIndex--;
		return true;
	}
}

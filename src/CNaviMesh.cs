using UnityEngine;
using Pathfinding;

/// <summary>
/// Sits on the navi map model of the current layout. InitializeNaviMesh makes the model's
/// navmesh pickable (a MeshCollider on the "NaviMesh" layer, whose hit triangle numbers are the
/// map file's) and builds from it the A* graph walking units search.
/// </summary>
public class CNaviMesh : MonoBehaviour
{
	// The flying routes of the layout; IngameMapManager loads them after InitializeNaviMesh.
	public CSplineManufacturer splinecurve = new CSplineManufacturer();

	public void InitializeNaviMesh()
	{
		IngameMapManager mapManager = GameAssetManagers.GetInstance.ingameMapManager;
		CMapTemplate template = mapManager.GetCurrenteMapTemplate();

		// A model that brings its own navmesh keeps it; a blank one gets the layout's.
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter == null)
		{
			filter = gameObject.AddComponent<MeshFilter>();
			filter.mesh = template.BuildMesh();
		}
		Mesh mesh = filter.mesh;

		MeshCollider meshCollider = GetComponent<MeshCollider>();
		if (meshCollider == null)
		{
			meshCollider = gameObject.AddComponent<MeshCollider>();
		}
		meshCollider.sharedMesh = mesh;
		gameObject.layer = LayerMask.NameToLayer("NaviMesh");

		if (AstarPath.active == null)
		{
			new GameObject("A*").AddComponent<AstarPath>();
		}
		NavMeshGraph graph = AstarPath.active.graphs[0] as NavMeshGraph;
		graph.sourceMesh = mesh;
		AstarPath.active.Scan();

		// The scan gives fresh nodes (node i is triangle i): towers already standing on the
		// layout cost their price again, and obstacles close their triangles.
		foreach (int tri in template.GroundBlockRoadPoint_List)
		{
			if (tri >= 0 && tri < graph.nodes.Length)
			{
				graph.nodes[tri].penalty = (uint)GameAssetManagers.GetInstance.towerConstructionManager.towerNodeCost;
			}
		}
		mapManager.RefreshObstaclesInfo();

		processCycle.GetInstance.m_meshNavigation_global = this;
	}
}

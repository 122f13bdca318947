using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using Xunit;

// The A* search a walking unit's Seeker runs over a navmesh (stubs/Pathfinding with the game's UnitwalkingMover
// and MidpointModifier). A strip of quads two rows deep (z 0..2) along x; node 4x+2r and 4x+2r+1 are the two
// triangles of column x, row r.
[Collection("Game")]
public class LibsTests
{
	static NavMeshGraph ScanStrip(int columns)
	{
		EngineLoop.Reset();
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		for (int x = 0; x <= columns; x++)
			for (int z = 0; z <= 2; z++)
				vertices.Add(new Vector3(x, 0, z));
		for (int x = 0; x < columns; x++)
			for (int z = 0; z < 2; z++)
			{
				int a = x * 3 + z, b = a + 3;
				triangles.AddRange(new int[] { a, a + 1, b, b, a + 1, b + 1 });
			}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices.ToArray();
		mesh.triangles = triangles.ToArray();
		AstarPath astar = new GameObject("A*").AddComponent<AstarPath>();
		NavMeshGraph graph = (NavMeshGraph)astar.graphs[0];
		graph.sourceMesh = mesh;
		astar.Scan();
		return graph;
	}

	static Pathfinding.Path WalkAlongNearRow()
	{
		GameObject unit = new GameObject("Unit");
		unit.AddComponent<UnitwalkingMover>();
		Pathfinding.Path found = null;
		unit.GetComponent<Seeker>().StartPath(new Vector3(0.2f, 0, 0.5f), new Vector3(4.8f, 0, 0.5f), p => found = p);
		return found;
	}

	[Fact]
	public void UnitPathGoesRoundATowerThroughTheEdgeMidpoints()
	{
		NavMeshGraph graph = ScanStrip(5);
		// A tower on column 2 of the near row, priced as TowerConstructionManager does it.
		((Node)AstarPath.active.GetNearest(new Vector3(2.3f, 0, 0.3f))).penalty = 10000000;
		((Node)AstarPath.active.GetNearest(new Vector3(2.7f, 0, 0.7f))).penalty = 10000000;

		Pathfinding.Path path = WalkAlongNearRow();

		Assert.False(path.error);
		Assert.Same(graph.nodes[0], path.path[0]);
		Assert.Same(graph.nodes[17], path.path[path.path.Length - 1]);
		for (int i = 1; i < path.path.Length; i++)
		{
			Assert.Contains(path.path[i], path.path[i - 1].connections);
			Assert.Equal(0u, path.path[i].penalty);
		}
		Assert.Contains(graph.nodes[10], path.path);
		Assert.Equal(new Vector3(0.2f, 0, 0.5f), path.vectorPath[0]);
		Assert.Equal(new Vector3(0.5f, 0, 0.5f), path.vectorPath[1]);
		Assert.Equal(new Vector3(4.8f, 0, 0.5f), path.vectorPath[path.vectorPath.Length - 1]);
	}

	[Fact]
	public void NoPathWhenObstaclesCloseTheStrip()
	{
		NavMeshGraph graph = ScanStrip(5);
		for (int i = 8; i < 12; i++)
			graph.nodes[i].walkable = false;

		Pathfinding.Path path = WalkAlongNearRow();

		Assert.True(path.error);
		Assert.Null(path.vectorPath);
	}
}

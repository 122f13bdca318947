using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

/// <summary>
/// Path modifier of the walking units: the route runs through the middle of each edge shared by
/// two successive navmesh triangles (the portal between them) instead of through the triangle
/// centres, so units keep to the middle of the road. Start and end points stay as they are.
/// </summary>
[AddComponentMenu ("Pathfinding/Modifiers/Midpoint Modifier")]
public class MidpointModifier : MonoModifier {
	
	public override ModifierData input {
		get {return ModifierData.NodePath;}
	}
	
	public override ModifierData output {
		get {return ModifierData.VectorPath;}
	}
	
	public override void Apply (Path p, ModifierData source)
	{
		if (p.error || p.path == null || p.vectorPath == null || p.vectorPath.Length < 2) return;
		if (AstarPath.active == null || AstarPath.active.graphs == null || AstarPath.active.graphs.Length <= 0) return;
		
		NavMeshGraph graph = AstarPath.active.graphs[0] as NavMeshGraph;
		if (graph == null) return;
		
		List<Vector3> points = new List<Vector3>();
		points.Add (p.vectorPath[0]);
		
		for (int i = 0; i < p.path.Length-1; i++) {
			MeshNode a = p.path[i] as MeshNode;
			MeshNode b = p.path[i+1] as MeshNode;
			if (a == null || b == null) return;
			
			// The two vertex indices the triangles share are their portal.
			List<int> shared = new List<int>();
			foreach (int v in new int[] {a.v1, a.v2, a.v3}) {
				if (v == b.v1 || v == b.v2 || v == b.v3) shared.Add (v);
			}
			
			if (shared.Count == 2) {
				points.Add (((Vector3)graph.vertices[shared[0]] + (Vector3)graph.vertices[shared[1]]) * 0.5f);
			} else {
				points.Add ((Vector3)b.position);
			}
		}
		
		points.Add (p.vectorPath[p.vectorPath.Length-1]);
		
		p.vectorPath = points.ToArray ();
	}
}

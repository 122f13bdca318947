// Stand-in for the A* Pathfinding Project (3.0): AstarPath, the scene's pathfinding object (global, as
// in the library). Its Awake makes it AstarPath.active with one empty NavMeshGraph; Scan() builds the
// graphs (a NavMeshGraph from its sourceMesh). See /work/notes/astar-api.md.
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class AstarPath : MonoBehaviour
{
	public static AstarPath active;

	public NavGraph[] graphs;

	void Awake ()
	{
		active = this;
		if (graphs == null)
		{
			graphs = new NavGraph[] { new NavMeshGraph () };
		}
	}

	void OnDestroy ()
	{
		if (active == this)
		{
			active = null;
		}
	}

	/// <summary>
	/// Builds every graph again: nodes are new, so walkable and penalty start over.
	/// </summary>
	public void Scan ()
	{
		foreach (NavGraph graph in graphs)
		{
			graph.Scan ();
		}
	}

	/// <summary>
	/// The node nearest to position over all graphs, walkable or not.
	/// </summary>
	public NNInfo GetNearest (Vector3 position)
	{
		return GetNearest (position, false);
	}

	public NNInfo GetNearest (Vector3 position, bool walkableOnly)
	{
		NNInfo best = new NNInfo (null, position);
		float bestDist = float.PositiveInfinity;
		if (graphs == null)
		{
			return best;
		}
		foreach (NavGraph graph in graphs)
		{
			NNInfo info = graph.GetNearest (position, walkableOnly);
			float dist = (info.clampedPosition - position).sqrMagnitude;
			if (info.node != null && dist < bestDist)
			{
				bestDist = dist;
				best = info;
			}
		}
		return best;
	}

	/// <summary>
	/// A* from the walkable node nearest start to the nearest of the walkable nodes nearest the end
	/// points. Entering a node costs the distance between the node centres (Int3 units) plus its
	/// penalty. The path runs start, the centre of every node on the route, then the end point reached;
	/// error is set when a node is missing or no route exists.
	/// </summary>
	public Path FindPath (Vector3 start, Vector3[] endPoints)
	{
		Path p = new Path ();
		Node startNode = GetNearest (start, true).node;
		Dictionary<Node, int> goals = new Dictionary<Node, int> ();
		for (int i = 0; endPoints != null && i < endPoints.Length; i++)
		{
			Node goal = GetNearest (endPoints[i], true).node;
			if (goal != null && !goals.ContainsKey (goal))
			{
				goals.Add (goal, i);
			}
		}
		if (startNode == null || goals.Count == 0)
		{
			p.error = true;
			return p;
		}

		Dictionary<Node, long> cost = new Dictionary<Node, long> ();
		Dictionary<Node, Node> parent = new Dictionary<Node, Node> ();
		HashSet<Node> closed = new HashSet<Node> ();
		PriorityQueue<Node, long> open = new PriorityQueue<Node, long> ();
		cost[startNode] = 0;
		open.Enqueue (startNode, Heuristic (startNode, goals.Keys));
		while (open.Count > 0)
		{
			Node node = open.Dequeue ();
			if (!closed.Add (node))
			{
				continue;
			}
			if (goals.ContainsKey (node))
			{
				List<Node> route = new List<Node> ();
				for (Node n = node; n != null; n = parent.ContainsKey (n) ? parent[n] : null)
				{
					route.Insert (0, n);
				}
				p.path = route.ToArray ();
				p.vectorPath = new Vector3[route.Count + 2];
				p.vectorPath[0] = start;
				for (int i = 0; i < route.Count; i++)
				{
					p.vectorPath[i + 1] = (Vector3)route[i].position;
				}
				p.vectorPath[route.Count + 1] = endPoints[goals[node]];
				return p;
			}
			for (int i = 0; i < node.connections.Length; i++)
			{
				Node next = node.connections[i];
				if (!next.walkable || closed.Contains (next))
				{
					continue;
				}
				long g = cost[node] + node.connectionCosts[i] + next.penalty;
				long old;
				if (!cost.TryGetValue (next, out old) || g < old)
				{
					cost[next] = g;
					parent[next] = node;
					open.Enqueue (next, g + Heuristic (next, goals.Keys));
				}
			}
		}
		p.error = true;
		return p;
	}

	private static long Heuristic (Node node, IEnumerable<Node> goals)
	{
		long best = long.MaxValue;
		foreach (Node goal in goals)
		{
			best = System.Math.Min (best, Int3.Cost (node.position, goal.position));
		}
		return best;
	}
}

// Stand-in for the A* Pathfinding Project (3.0, Node-class era): Int3, the nodes and the navmesh graph.
// A NavMeshGraph is built from a Mesh by Scan(): one MeshNode per triangle, in the mesh's triangle order
// (nodes[i] is triangle i), linked to the triangles that share an edge with it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	/// <summary>
	/// An integer position: world units times Precision.
	/// </summary>
	public struct Int3 : IEquatable<Int3>
	{
		public const int Precision = 1000;

		public int x;
		public int y;
		public int z;

		public Int3 (int x, int y, int z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static explicit operator Int3 (Vector3 v)
		{
			return new Int3 ((int)Math.Round (v.x * Precision), (int)Math.Round (v.y * Precision), (int)Math.Round (v.z * Precision));
		}

		public static explicit operator Vector3 (Int3 i)
		{
			return new Vector3 (i.x / (float)Precision, i.y / (float)Precision, i.z / (float)Precision);
		}

		public bool Equals (Int3 o)
		{
			return x == o.x && y == o.y && z == o.z;
		}

		public override bool Equals (object o)
		{
			return o is Int3 && Equals ((Int3)o);
		}

		public override int GetHashCode ()
		{
			return x * 73856093 ^ y * 19349663 ^ z * 83492791;
		}

		/// <summary>
		/// Distance between two positions in Int3 units (1000 per world unit), the unit of connection costs.
		/// </summary>
		public static int Cost (Int3 a, Int3 b)
		{
			double dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
			return (int)Math.Round (Math.Sqrt (dx * dx + dy * dy + dz * dz));
		}
	}

	/// <summary>
	/// A graph node. penalty is added to the cost of entering the node; unwalkable nodes are never entered.
	/// </summary>
	public class Node
	{
		public bool walkable = true;
		public uint penalty;
		public Int3 position;
		public Node[] connections = new Node[0];
		public int[] connectionCosts = new int[0];
		public int nodeIndex;
	}

	/// <summary>
	/// A navmesh triangle: v1, v2, v3 index its graph's vertices; position is its centre.
	/// </summary>
	public class MeshNode : Node
	{
		public int v1;
		public int v2;
		public int v3;
	}

	/// <summary>
	/// The result of a nearest-node query; clampedPosition is the nearest point on that node.
	/// </summary>
	public struct NNInfo
	{
		public Node node;
		public Vector3 clampedPosition;

		public NNInfo (Node node, Vector3 clampedPosition)
		{
			this.node = node;
			this.clampedPosition = clampedPosition;
		}

		public static explicit operator Node (NNInfo info)
		{
			return info.node;
		}
	}

	public abstract class NavGraph
	{
		public Node[] nodes;

		public abstract void Scan ();

		/// <summary>
		/// The node nearest to position; walkableOnly skips unwalkable nodes. node is null when there is none.
		/// </summary>
		public abstract NNInfo GetNearest (Vector3 position, bool walkableOnly);
	}

	public class NavMeshGraph : NavGraph
	{
		public Mesh sourceMesh;
		public Int3[] vertices = new Int3[0];

		public override void Scan ()
		{
			Vector3[] meshVertices = sourceMesh != null ? sourceMesh.vertices : new Vector3[0];
			int[] triangles = sourceMesh != null ? sourceMesh.triangles : new int[0];

			// Vertices at the same position are merged, so triangles that share an edge share its indices.
			List<Int3> merged = new List<Int3> ();
			Dictionary<Int3, int> indexOf = new Dictionary<Int3, int> ();
			int[] remap = new int[meshVertices.Length];
			for (int i = 0; i < meshVertices.Length; i++)
			{
				Int3 v = (Int3)meshVertices[i];
				int index;
				if (!indexOf.TryGetValue (v, out index))
				{
					index = merged.Count;
					merged.Add (v);
					indexOf.Add (v, index);
				}
				remap[i] = index;
			}
			vertices = merged.ToArray ();

			MeshNode[] meshNodes = new MeshNode[triangles.Length / 3];
			Dictionary<long, List<MeshNode>> edges = new Dictionary<long, List<MeshNode>> ();
			for (int t = 0; t < meshNodes.Length; t++)
			{
				MeshNode node = new MeshNode ();
				node.nodeIndex = t;
				node.v1 = remap[triangles[t * 3]];
				node.v2 = remap[triangles[t * 3 + 1]];
				node.v3 = remap[triangles[t * 3 + 2]];
				Int3 a = vertices[node.v1], b = vertices[node.v2], c = vertices[node.v3];
				node.position = new Int3 ((a.x + b.x + c.x) / 3, (a.y + b.y + c.y) / 3, (a.z + b.z + c.z) / 3);
				meshNodes[t] = node;
				AddEdge (edges, node.v1, node.v2, node);
				AddEdge (edges, node.v2, node.v3, node);
				AddEdge (edges, node.v3, node.v1, node);
			}

			List<Node>[] links = new List<Node>[meshNodes.Length];
			for (int t = 0; t < meshNodes.Length; t++)
			{
				links[t] = new List<Node> ();
			}
			foreach (List<MeshNode> shared in edges.Values)
			{
				foreach (MeshNode a in shared)
				{
					foreach (MeshNode b in shared)
					{
						if (a != b && !links[a.nodeIndex].Contains (b))
						{
							links[a.nodeIndex].Add (b);
						}
					}
				}
			}
			for (int t = 0; t < meshNodes.Length; t++)
			{
				MeshNode node = meshNodes[t];
				node.connections = links[t].ToArray ();
				node.connectionCosts = new int[node.connections.Length];
				for (int i = 0; i < node.connections.Length; i++)
				{
					node.connectionCosts[i] = Int3.Cost (node.position, node.connections[i].position);
				}
			}
			nodes = meshNodes;
		}

		private static void AddEdge (Dictionary<long, List<MeshNode>> edges, int a, int b, MeshNode node)
		{
			long key = a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
			List<MeshNode> list;
			if (!edges.TryGetValue (key, out list))
			{
				list = new List<MeshNode> ();
				edges.Add (key, list);
			}
			list.Add (node);
		}

		/// <summary>
		/// The triangle containing the point seen from above (the one nearest in height when several do),
		/// else the triangle whose edge is nearest.
		/// </summary>
		public override NNInfo GetNearest (Vector3 position, bool walkableOnly)
		{
			NNInfo best = new NNInfo (null, position);
			float bestDist = float.PositiveInfinity;
			if (nodes == null)
			{
				return best;
			}
			foreach (Node n in nodes)
			{
				MeshNode node = n as MeshNode;
				if (node == null || (walkableOnly && !node.walkable))
				{
					continue;
				}
				Vector3 a = (Vector3)vertices[node.v1], b = (Vector3)vertices[node.v2], c = (Vector3)vertices[node.v3];
				Vector3 q = Polygon.ClosestPointOnTriangle (a, b, c, position);
				float dist = (q - position).sqrMagnitude;
				if (dist < bestDist)
				{
					bestDist = dist;
					best = new NNInfo (node, q);
				}
			}
			return best;
		}
	}

	/// <summary>
	/// Names used by the game's own graph interfaces (src/Pathfinding); the stand-in's navmesh searches
	/// its triangles directly and serializes nothing.
	/// </summary>
	public class BBTree
	{
	}

	public struct GraphHitInfo
	{
	}

	public class AstarSerializer
	{
	}

	public class GraphUpdateObject
	{
	}
}

namespace Pathfinding.Util
{
	// Imported by AnticipationForFunnel; nothing in it is used.
}

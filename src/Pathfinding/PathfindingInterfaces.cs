/*
 * Contracts that navigation graphs implement: a navmesh exposes Int3 vertices and a BBTree,
 * raycastable graphs offer three Linecast overloads with an optional hint node and hit output,
 * serializable types pair save and load through AstarSerializer, and updatable graphs apply a
 * GraphUpdateObject.
 */
using UnityEngine;

namespace Pathfinding
{
	public interface INavmesh
	{
		Int3[] vertices { get; set; }
		BBTree bbTree { get; set; }
	}

	public interface IRaycastableGraph
	{
		bool Linecast (Vector3 start, Vector3 end);
		bool Linecast (Vector3 start, Vector3 end, Node hint);
		bool Linecast (Vector3 start, Vector3 end, Node hint, out GraphHitInfo hit);
	}

	public interface ISerializableGraphEditor
	{
		void SerializeSettings (NavGraph target, AstarSerializer serializer);
		void DeSerializeSettings (NavGraph target, AstarSerializer serializer);
	}

	public interface ISerializableObject
	{
		void SerializeSettings (AstarSerializer serializer);
		void DeSerializeSettings (AstarSerializer serializer);
	}

	public interface IUpdatableGraph
	{
		void UpdateArea (GraphUpdateObject o);
	}
}

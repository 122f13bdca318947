/*
 * Setting enums for collider shape, nearest-node priority, neighbour count and ray direction.
 */
namespace Pathfinding
{
	public enum ColliderType
	{
		Sphere,
		Capsule,
		Ray
	}

	/// <summary>
	/// A lower value means higher priority: ReallyHigh is 0 and ReallyLow is 20.
	/// </summary>
	public enum NearestNodePriority
	{
		ReallyLow = 20,
		Low = 8,
		Normal = 5,
		High = 1,
		ReallyHigh = 0
	}

	public enum NumNeighbours
	{
		Four,
		Eight
	}

	public enum RayDirection
	{
		Up,
		Down,
		Both
	}
}

// Stand-in for the A* Pathfinding Project (3.0): Seeker, Path and the path modifiers' base MonoModifier.
// A request is searched at once by AstarPath.active; the enabled MonoModifiers on the Seeker's object,
// in the order they were added, then Apply to a path found, and the callback gets the Path before
// StartPath returns.
using UnityEngine;

namespace Pathfinding
{
	public class Path
	{
		public Vector3[] vectorPath;
		public Node[] path;
		public bool error;
	}

	public enum ModifierData
	{
		None,
		NodePath,
		VectorPath
	}

	public abstract class MonoModifier : MonoBehaviour
	{
		public abstract ModifierData input { get; }
		public abstract ModifierData output { get; }
		public abstract void Apply (Path p, ModifierData source);
	}

	public class Seeker : MonoBehaviour
	{
		public Path StartPath (Vector3 start, Vector3 end, OnPathDelegate callback)
		{
			return StartMultiTargetPath (start, new Vector3[] { end }, false, callback);
		}

		/// <summary>
		/// The path to whichever end point is cheapest to reach (pathsForAll, paths to every end point,
		/// is not offered: the game asks for one).
		/// </summary>
		public Path StartMultiTargetPath (Vector3 start, Vector3[] endPoints, bool pathsForAll, OnPathDelegate callback)
		{
			Path p;
			if (AstarPath.active == null || AstarPath.active.graphs == null)
			{
				p = new Path ();
				p.error = true;
			}
			else
			{
				p = AstarPath.active.FindPath (start, endPoints);
			}
			if (!p.error)
			{
				foreach (MonoModifier modifier in GetComponents<MonoModifier> ())
				{
					if (modifier.enabled)
					{
						modifier.Apply (p, modifier.input);
					}
				}
			}
			if (callback != null)
			{
				callback (p);
			}
			return p;
		}
	}
}

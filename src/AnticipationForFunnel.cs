/*
 * A pathfinding modifier that takes a vector path and drops consecutive duplicate points. It then
 * pushes each interior corner outward, away from the inside of the turn, and keeps the first and
 * last points fixed.
 */
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;
using Pathfinding.Util;

[System.Serializable]
[AddComponentMenu ("Pathfinding/Modifiers/Jalsavel Anticipation for Funnel")]
public class AnticipationForFunnel : MonoModifier {
	
	public float offset = 0.2f;
	
	public override ModifierData input {
		get {return ModifierData.VectorPath;}
	}
	
	public override ModifierData output {
		get {return ModifierData.VectorPath;}
	}
	
	 
	public override void Apply (Path p, ModifierData source)
	{
		// A path with fewer than three points has no interior corner, so it is left unchanged.
		if (p.error || p.vectorPath == null || p.vectorPath.Length < 3) return;
		
		List<Vector3> pathNodes = new List<Vector3>();
		
		pathNodes.Add (p.vectorPath[0]);
		// Copy all nodes from the path
		for(int i=1;i < p.vectorPath.Length;i++) {
			// Skip identical nodes
			if (pathNodes[pathNodes.Count-1] != p.vectorPath[i]) {
				pathNodes.Add (p.vectorPath[i]);
			}
		}
		
		Vector3[] res = new Vector3[pathNodes.Count];
		res[0] = pathNodes[0];
		for(int i=1;i < pathNodes.Count-1;i++) 
		{
			Vector3 p1 = pathNodes[i-1]-pathNodes[i];
			Vector3 p2 = pathNodes[i+1]-pathNodes[i];
			Vector2 po1	= new Vector2(p1.x,p1.z).normalized;
			Vector2 po2	= new Vector2(p2.x,p2.z).normalized;
			Vector2 po3 = po1+po2;
			
			// The shift grows as the turn sharpens and is capped at offset. A straight run gives
			// dot -1, so 0. A right angle gives 0.5, clamped to 0.2 by the default offset.
			po3	=po3.normalized *-Mathf.Clamp( Vector2.Dot(po1,po2)*0.5f+0.5f, 0 ,offset);
			
			res[i] = pathNodes[i]+new Vector3(po3.x,0,po3.y);
		}
		
		res[res.Length-1] = pathNodes[pathNodes.Count-1];

		p.vectorPath = res;
	}
}

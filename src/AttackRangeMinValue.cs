/*
 * Reshapes a range-indicator mesh around a centre point. Take the nearer of the first two vertices
 * and halve its distance to the centre. Vertices closer than that are scaled by minRadius, and all
 * others by half of maxRadius. SetVertex saves the unmodified vertices first so that ResetVertex
 * can restore them.
 */
using UnityEngine;

public class AttackRangeMinValue : MonoBehaviour {
	public float maxRadius;
	public float minRadius;
	private Mesh m_mesh;
	private Vector3[] m_vertex;


	public void ResetVertex()
	{
		if(m_vertex != null)
		{
			m_mesh.vertices = m_vertex;
		}
	}
	
	public void SetVertex(Vector3 CenterPos)
	{
		Mesh mesh = GetComponent<MeshFilter>().mesh;

		Vector3[] vertices = mesh.vertices;
		m_mesh = GetComponent<MeshFilter>().mesh;
		m_vertex = mesh.vertices;

		
		
		if ( mesh.vertexCount > 0)
		{
			if ( mesh.vertexCount > 0)	
			{
				Vector3 point	= vertices[0];
				if(Vector3.Distance(vertices[1], CenterPos) < Vector3.Distance(vertices[0],CenterPos))
				{
					point	= vertices[1];
				}
				float cutLine	= Vector3.Distance(point, CenterPos)*0.5f;
				for ( int i = 0; i < vertices.Length; ++ i )
				{
					if(Vector3.Distance(CenterPos, vertices[i]) < cutLine)
					{
						// Scale multiplies each component, so every vertex moves relative to the
						// mesh's local origin, not relative to CenterPos.
						vertices[i].Scale(new Vector3(this.minRadius,this.minRadius,this.minRadius));
					}
					else
					{
						vertices[i].Scale(new Vector3(this.maxRadius*0.5f,this.maxRadius*0.5f,this.maxRadius*0.5f));
					}
				}
					
				mesh.vertices = vertices;
			}
		}
	}
}

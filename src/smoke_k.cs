using UnityEngine;

public class smoke_k : MonoBehaviour 
{
	Vector3 lastPos;
	ParticleAnimator pa;
	
	// Use this for initialization
	void Start () {
	
		lastPos = transform.position;
		pa = GetComponent<ParticleAnimator>();
		
	}
	
	// Update is called once per frame
	void Update () {
	
		// Points the particle force along the direction of movement. The force has unit length
		// whatever the speed, and stays the same while the object is still.
		if(transform.position != lastPos)
		{
			Vector3 dirFlow = transform.position - lastPos;
			
			dirFlow.Normalize();
			
			pa.force = dirFlow;
			
			lastPos = transform.position;
		}
	
	}
}

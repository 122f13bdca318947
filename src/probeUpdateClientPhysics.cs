/*
 * While this light overlaps a slice trigger, it parses the slice's name as a container index and
 * lights that slice's probes.
 */
using UnityEngine;

public class probeUpdateClientPhysics : MonoBehaviour
{

	void OnTriggerStay(Collider collisionInfo) {
		int index; 
		int.TryParse(collisionInfo.gameObject.name, out index);
		probeUpdateSystemPhysics.UpdateProbe(light, index);  
		
	}
}

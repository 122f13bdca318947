using UnityEngine;

public class emitScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Emission follows the left mouse button each frame; releasing it stops emission.
		if( Input.GetMouseButton(0) ) 
		{
				particleEmitter.emit = true;
		}
		else
		{
			particleEmitter.emit = false;
		}
	}
}

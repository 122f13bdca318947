/*
 * Empty placeholder; Unity does not call Start or Update on a class that is not a MonoBehaviour.
 */
using UnityEngine;

public class TouchManager {
	void Start () {
	
	}
	
	void Update () {
	
	}

}

using UnityEngine;

/// <summary>
/// Start and Update do nothing, so attaching this component has no effect.
/// </summary>
public class EventTest : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

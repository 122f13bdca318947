/*
 * Adds this object's Light to probeUpdateSystem each interval, using its own timer. The interval
 * is read once in Start, so the system's Start must run first; otherwise it stays 0 and updates
 * every frame.
 */
using UnityEngine;

public class probeUpdateClient : MonoBehaviour
{
	private probeUpdateSystem probeUpdateSystemScript;
	private float time;
	private float FramePer60SecondsINTERNAL;

	private Light l;
	
	void Start(){
		l = light;
		
		time = Time.time;
		FramePer60SecondsINTERNAL = probeUpdateSystem.FramePer60SecondsINTERNAL;
	}
	
	void Update ()
	{	
		if(Time.time > time){
			probeUpdateSystem.UpdateProbe(l);
			time += FramePer60SecondsINTERNAL;
		}
	}
}

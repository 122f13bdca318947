/*
 * Spins this object about its local Y axis, starting from an extra rotateOffset. Each frame it
 * also sets the height to the start height plus a cosine wave, scaled by curveAmplitude and that
 * frame's deltaTime. X and Z stay pinned to the start point.
 */
using UnityEngine;

public class BGFX_techRing : MonoBehaviour
{
	public float rotateOffset;
	public float rotateSpeed;
	public float curveFrequency;
	public float curveAmplitude;
	private Vector3 originalPos;
	
	// Use this for initialization
	void Start ()
	{
		originalPos = transform.position;
		
		transform.Rotate(new Vector3(0, rotateOffset, 0));
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.Rotate(new Vector3(0, rotateSpeed*Time.deltaTime, 0));
	
		Vector3 targetPos = new Vector3(originalPos.x, originalPos.y + Mathf.Cos(Time.time%(Mathf.PI*2)*curveFrequency)*Time.deltaTime*curveAmplitude, originalPos.z);
		transform.position = targetPos;
	}
}

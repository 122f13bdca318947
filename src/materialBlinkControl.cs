/*
 * Drives a named color on the assigned Material from alphaCurve, sampled at the time since level
 * load. Because it writes the asset itself, every renderer using it changes.
 */
using UnityEngine;

public class materialBlinkControl : MonoBehaviour
{
	public Material mat;
	public string color;
	public AnimationCurve alphaCurve;
	public bool rgb;
	public bool a;
	
	Color currentColor;
	float result;
	
	void Start(){
		currentColor = mat.GetColor(color);
	}
	
	void Update(){	
		result = alphaCurve.Evaluate( Time.timeSinceLevelLoad );
		
		if(rgb){
			// The curve value sets RGB, alpha, or both, depending on the flags.
			currentColor = new Color(result, result, result, currentColor.a);
		}
		if(a){
			currentColor.a = result;
		}

		mat.SetColor(color, currentColor);
	}
}

/*
 * Scrolls two textures of this renderer's material independently. _MainTex and _SecondTex each get
 * their own speed, inspector offset and optional random start, combined with game time and wrapped
 * by % 1. The random starts sit in separate fields, so uOffset and the others keep their inspector
 * values. OnDestroy frees the renderer's material instance.
 */
using UnityEngine;

/////////////////////////////////////////////////////////////////////
/// テクスチャ流し
/////////////////////////////////////////////////////////////////////
public class BGFX_textScrollDouble : MonoBehaviour
{
	///1枚目
	public float USpeed;
	public float VSpeed;
	public float uOffset;
	public float vOffset;
	public bool randomStartOffsetU;
	public bool randomStartOffsetV;

	Vector2 offset;
	float uOff;
	float vOff;

	float uStart;
	float vStart;
	
	///2枚目
	public float USpeed2;
	public float VSpeed2;
	public float uOffset2;
	public float vOffset2;
	public bool randomStartOffsetU2;
	public bool randomStartOffsetV2;

	Vector2 offset2;
	float uOff2;
	float vOff2;

	float uStart2;
	float vStart2;
	
	void Start(){
		if(randomStartOffsetU)uStart = Random.Range(0.0f,1.0f);
		if(randomStartOffsetV)vStart = Random.Range(0.0f,1.0f);
	
		if(randomStartOffsetU2)uStart2 = Random.Range(0.0f,1.0f);
		if(randomStartOffsetV2)vStart2 = Random.Range(0.0f,1.0f);
	}

	void Update ()
	{
		// Example: uStart 0.3, uOffset 0.5, USpeed 0.2 and Time.time 2 give 1.2 % 1 = 0.2.
		uOff = (uStart+uOffset+USpeed*Time.time)%1;
		vOff = (vStart+vOffset+VSpeed*Time.time)%1;
		offset = new Vector2(uOff,vOff);
		
		renderer.material.SetTextureOffset("_MainTex", offset);
		
		uOff2 = (uStart2+uOffset2+USpeed2*Time.time)%1;
		vOff2 = (vStart2+vOffset2+VSpeed2*Time.time)%1;
		offset2 = new Vector2(uOff2,vOff2);
		
		renderer.material.SetTextureOffset("_SecondTex", offset2);
	}
	
	/// <summary>
	/// Reading renderer.material gives this renderer its own material instance, and that instance
	/// is destroyed here with the object.
	/// </summary>
	void OnDestroy() {
    	if (renderer && renderer.material) {
       	 Destroy(renderer.material);
    	}
	}
	
}

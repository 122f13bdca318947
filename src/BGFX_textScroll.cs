/*
 * Scrolls texture offsets. Each frame, every property in texNames gets (uOffset + USpeed·t,
 * vOffset + VSpeed·t), wrapped by % 1, where t is the real time since startup. Start can add a
 * random shift of 0 to 1 to either axis.
 */
using UnityEngine;

/////////////////////////////////////////////////////////////////////
/// テクスチャ流し
/////////////////////////////////////////////////////////////////////
public class BGFX_textScroll : MonoBehaviour
{
	public float USpeed;
	public float VSpeed;
	public float uOffset;
	public float vOffset;
	public bool randomStartOffsetU;
	public bool randomStartOffsetV;

	Vector2 offset;
	float uOff;
	float vOff;
	
	public bool sharedMat;
	public string[] texNames = new string[]{"_MainTex"};
	
	void Start(){
		if(randomStartOffsetU)uOffset+=Random.Range(0.0f,1.0f);
		if(randomStartOffsetV)vOffset+=Random.Range(0.0f,1.0f);
	}

	void Update ()
	{
		// realtimeSinceStartup ignores timeScale. Example: uOffset 0.2, USpeed 0.1 and t 13 s give
		// 1.5 % 1 = 0.5. A negative sum stays negative under %.
		uOff = (uOffset+USpeed*Time.realtimeSinceStartup)%1;
		vOff = (vOffset+VSpeed*Time.realtimeSinceStartup)%1;
		offset = new Vector2(uOff,vOff);
		
		// With sharedMat, the shared material moves for every renderer that uses it. Otherwise
		// this renderer works on its own material copy.
		if(!sharedMat){
			for(int i=0; i<texNames.Length; i++){
				renderer.material.SetTextureOffset(texNames[i], offset);
			}
		}else{
			for(int i=0; i<texNames.Length; i++){
				renderer.sharedMaterial.SetTextureOffset(texNames[i], offset);
			}
		}
	}
}

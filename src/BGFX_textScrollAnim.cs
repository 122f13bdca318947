/*
 * Combines a texture scroll with a flipbook. A local clock, reset in Start and advanced by
 * deltaTime, gives a wrapped scroll offset. The current tile's offset is added to it, and the sum
 * is written to every property in texNames. The tile scale is set on _MainTex only and is widened
 * or shrunk by multiply. With oneShot, the object deactivates once the frame count is reached.
 */
using UnityEngine;

/////////////////////////////////////////////////////////////////////
/// テクスチャ流し & アニメーション
/////////////////////////////////////////////////////////////////////
public class BGFX_textScrollAnim : MonoBehaviour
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
	
	//from textAnim
	public float time;
	public float framePerSecond;
	public int tileX;
	public int tileY;
	public Vector2 multiply;
	public bool oneShot;
	
	int index;
	int uIndex;
	int vIndex;
	int numberOfFrames;
	Vector2 size;
	
	void Start(){
		if(randomStartOffsetU)uOffset+=Random.Range(0.0f,1.0f);
		if(randomStartOffsetV)vOffset+=Random.Range(0.0f,1.0f);
		
		time = 0;
		
		// Example: tileX 4 with multiply.x 1 gives a U scale of 0.25, and multiply.x 2 shows two
		// tiles' width.
		size = new Vector2(1.0f/tileX * multiply.x, 1.0f/tileY * multiply.y);
		renderer.material.SetTextureScale("_MainTex", size);
		numberOfFrames = tileX*tileY-1;
	}

	void Update ()
	{
		///////////////////////////////////////////////
		//テクスチャ流し
		///////////////////////////////////////////////
		time += Time.deltaTime;
		
		uOff = (uOffset+USpeed*time)%1;
		vOff = (vOffset+VSpeed*time)%1;
		offset = new Vector2(uOff,vOff);
				
		///////////////////////////////////////////////
		//アニメーションの処理
		///////////////////////////////////////////////
	 	 index = (int)(framePerSecond * time);
	 	// Deactivating stops later Updates, but this frame's offset is still written below.
	 	if(index >= numberOfFrames && oneShot){
	 		this.gameObject.SetActive(false);
	 	}
        index = index % numberOfFrames;

        uIndex = index % tileX;
        vIndex = index / tileX;
        
        // Only the scroll part was wrapped, so this sum can exceed 1.
        offset += new Vector2(uIndex * size.x, 1.0f - size.y - vIndex * size.y);
		
		
		////////////////////////////////////////////////// Apply
		//テクスチャ流し
		if(!sharedMat){
			// Without sharedMat, each texture name is written to this renderer's own material
			// instance. With sharedMat, the change moves every renderer sharing the material.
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

/*
 * Plays a sprite-sheet flipbook on this renderer's material at a fixed frame rate. When tintColor
 * is set, it also sets the alpha of _TintColor by passing an entry of the shared BGFX_common
 * random table through alphaCurve. Awake picks a random start frame and a random table position,
 * so copies of the effect differ. Update advances both once per frame interval.
 */
using UnityEngine;

public class BGFX_lightning : MonoBehaviour
{
 
	public float framePerSecond;
	public int tileX;
	public int tileY;
	public float flickFrequency;
	public float RotationalSpeed;
	public bool tintColor;
	public AnimationCurve alphaCurve;
	
	int index;
	int frameNumber;
	float currentTime;
	Vector2 size;
	int randomOffset;
	BGFX_common BGFX_commonObject;
	Color currentColor;
	int uIndex;
	int vIndex;
	Vector2 offset;
	
	void Awake(){
		BGFX_commonObject = (BGFX_common)GameObject.Find("BGFX_commonObject").GetComponent("BGFX_common");
		randomOffset = Random.Range(0, 1000-1);
		currentTime = 0;
		frameNumber = tileX*tileY;
		index = Random.Range(0, frameNumber);
		// Example: tileX 4 and tileY 2 give 8 frames, and each tile covers 0.25 of the width and
		// 0.5 of the height.
		size = new Vector2(1.0f/tileX, 1.0f/tileY);
		renderer.material.SetTextureScale("_MainTex", size);
		
		if(tintColor){
			currentColor = renderer.material.GetColor("_TintColor");
		}
	}
	
	// Update is called once per frame
	void Update () {
		currentTime += Time.deltaTime;
			
		if (currentTime >= 1.0f / framePerSecond){
			index++;
			if(index > frameNumber){
				index=0;
			}
			
			if(tintColor){
				float r_float = BGFX_commonObject.BGFX_randomTable[randomOffset];
				float alpha_float =  alphaCurve.Evaluate(r_float);
				
				currentColor.a = alpha_float;
				renderer.material.SetColor("_TintColor", currentColor);
			}
			
			uIndex = index % tileX;
			vIndex = index / tileX;
			// Index 5 with tileX 4 gives column 1 and row 1, so the offset is (0.25, 0); row 0
			// sits at the top of the texture.
			offset = new Vector2(uIndex*size.x, 1.0f-size.y-vIndex*size.y);
			renderer.material.SetTextureOffset("_MainTex", offset);
			
			randomOffset++;
			// BGFX_randomTable must hold at least 1000 entries, because randomOffset runs from 0
			// to 999.
			if(randomOffset>1000-1){
				randomOffset=0;
			}
			
			currentTime = 0;		
		}
	}
	
	void OnDestroy() {
    	if (renderer && renderer.material) {
       	 Destroy(renderer.material);
    	}
	}
	
}

using UnityEngine;

/// <summary>
/// Plays a sprite sheet from Time.time; with oneShot the object is deactivated once the sequence
/// has played.
/// </summary>
public class BGFX_textAnim : MonoBehaviour
{
 	
	public float framePerSecond;
	public int tileX;
	public int tileY;
	public bool oneShot;
	
	int index;
	int uIndex;
	int vIndex;
	int numberOfFrames;
	Vector2 size;
	Vector2 offset;
	float startTime;

	void OnEnable(){
		if(oneShot){
			startTime = Time.time;
		}
	}

	void Start(){
		size = new Vector2(1.0f/tileX, 1.0f/tileY);
		renderer.material.SetTextureScale("_MainTex", size);
		// One less than the cell count, so the last cell is never shown by the modulo below.
		numberOfFrames = tileX*tileY-1;
	}

	// Update is called once per frame
	void Update ()
	{
	 	// Looping instances derive it from global time, so every one on the same sheet stays in step;
	 	// one-shot instances count from when they were enabled. Example: 10 fps at 2.35 s gives index 23.
	 	index = (int)(framePerSecond * (Time.time - startTime));
	 	if(index >= numberOfFrames && oneShot){
	 		this.gameObject.SetActive(false);
	 	}
	 	
        index = index % numberOfFrames;

        uIndex = index % tileX;
        vIndex = index / tileX;
        
        // Row 0 is the top row of the sheet, starting at v 1.0 minus one row height.
        offset = new Vector2(uIndex * size.x, 1.0f - size.y - vIndex * size.y);
        renderer.material.SetTextureOffset("_MainTex", offset);
	}
	
	void OnDestroy() {
    	if (renderer && renderer.material) {
       	 Destroy(renderer.material);
    	}
	}
	
}

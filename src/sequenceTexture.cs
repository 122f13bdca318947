/*
 * Animates a tiled texture sheet by moving the material's _UVZone to the next tile every frameTime
 * seconds, looping after tileX*tileY tiles.
 */
using UnityEngine;

public class sequenceTexture : MonoBehaviour {

    private Material mat;
	
    private float timePassed;
    private int currentTile;
	
    public int tileX = 2;
    public int tileY = 2;
    public float frameTime = 0.1f;
	
    void Start () 
    {
        mat = renderer.material;
        mat.SetVector("_UVZone", new Vector4(0,0,1f/tileX,1f/tileY));
        timePassed = 0;
        currentTile = 0;
    }
	
    void Update () {
        timePassed += Time.deltaTime;

        if(timePassed >= frameTime)
        {
            currentTile++;
            // Subtracting keeps the leftover time, but at most one tile advances per frame.
            timePassed -= frameTime;

            if(currentTile >=tileX*tileY)
            {
                currentTile -= tileX*tileY;
            }
            // With a 2x2 sheet, tile 3 gives an offset of (0.5, 0.5) and tile 0 gives (0, 1).
            mat.SetVector("_UVZone", new Vector4((currentTile%tileX)/(float)tileX, 1-(currentTile/tileX)/(float)tileY, 1f/tileX, 1f/tileY));
        }
    }
}

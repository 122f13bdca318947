/*
 * Sets the battlefield camera's background colour once such a camera exists, then destroys its own
 * GameObject.
 */
using UnityEngine;
using System.Collections;

public class CamClearColorApply : MonoBehaviour
{
    public Color colorToApply = Color.black;
    public static CamClearColorApply CreateCamClearColorApply(Color color)
    {
        // Reuses an instance already in the scene, so a second call only overwrites the pending
        // colour.
        CamClearColorApply changer = FindObjectOfType(typeof(CamClearColorApply)) as CamClearColorApply;

        if(!changer)
        {
            GameObject temp = new GameObject("ColorChanger");
            
            changer = temp.AddComponent<CamClearColorApply>();
        }
        changer.colorToApply = color;
      
        return changer;  
    }
    IEnumerator Start() 
    {
        var cam = null as BattleFieldCamera;
        
        // Polls once per frame until a BattleFieldCamera appears in the scene.
        while (!cam)
        {    
            cam = FindObjectOfType(typeof(BattleFieldCamera)) as BattleFieldCamera;
            yield return new WaitForEndOfFrame();
        }
        
        cam.camera.backgroundColor = colorToApply;

        Destroy(this.gameObject);
    }
}

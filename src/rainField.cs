/*
 * Picks a material by stage number (9 or 20) and, each frame, moves the _UVPos vector with the
 * stick past a 0.3 deadzone.
 */
using UnityEngine;

public class rainField : MonoBehaviour
{
	public Material[] mat;
	
	private float posx;
	private float posy;
	private Vector4 pos = new Vector4(0,0,0,0);

	void Start () {	
	int stagenum = GameContext.GetInstance.StageNum;
		switch (stagenum)
		{
			case 9:
				renderer.material = mat[0];
				break;
			case 20:
				renderer.material = mat[1];
				break;
	    }
	}
	
	void Update () {
		posx = Input.GetAxis("AXIS_1_0");
		posy = Input.GetAxis("AXIS_2_0");
		if(Mathf.Abs(posx)>0.3f){
			pos.x += posx*0.1f;
		}
		if(Mathf.Abs(posy)>0.3f){
			// Y always decreases by a tenth of the axis magnitude, whichever way the stick points.
			pos.y += -Mathf.Abs(posy*0.1f);
		}
		renderer.material.SetVector ("_UVPos", pos);
	}
}

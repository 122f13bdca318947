/*
 * Chooses one of six materials from mat by stage number (5, 6, 9, 13, 18, 20), so mat needs at
 * least six entries. Other stages keep the current material.
 */
using UnityEngine;

public class magneticField : MonoBehaviour
{
	public Material[] mat;
	
	private float posx;
	private float posy;
	private Vector4 pos = new Vector4(0,0,0,0);

	void Start () {	
	int stagenum = GameContext.GetInstance.StageNum;
		switch (stagenum)
		{
			case 5:
				renderer.material = mat[0];
				break;
			case 6:
				renderer.material = mat[1];
				break;
			case 9:
				renderer.material = mat[2];
				break;
			case 13:
				renderer.material = mat[3];
				break;
			case 18:
				renderer.material = mat[4];
				break;
			case 20:
				renderer.material = mat[5];
				break;
	    }
	}
	
	/// <summary>
	/// Acts only when Cameraside is false. Each call moves pos by a tenth of any axis beyond 0.3,
	/// so 0.8 adds 0.08. The drift rate therefore depends on how often callers invoke it.
	/// </summary>
	public void SetPos(bool Cameraside){
			
		if(!Cameraside){
			posx = Input.GetAxis("AXIS_1_0");
			posy = Input.GetAxis("AXIS_2_0");
			if(Mathf.Abs(posx)>0.3f){
				pos.x += posx*0.1f;
			}
			if(Mathf.Abs(posy)>0.3f){
				pos.y += posy*0.1f;
			}
		renderer.material.SetVector ("_UVPos", pos);
		}
	}
}

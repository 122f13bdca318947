/*
 * Picks a material from mat by the GameContext stage number; stages 9 and 20 are mapped, and other
 * stages keep the current material. SetPos moves the _UVPos shader vector by a tenth of any stick
 * axis beyond 0.3, but only when Cameraside is false.
 */
using UnityEngine;

public class cloudField : MonoBehaviour
{
	public Material[] mat;
	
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
	
	public void SetPos(bool Cameraside){
			
		if(!Cameraside){
			float posX = Input.GetAxis("AXIS_1_0");
			float posY = Input.GetAxis("AXIS_2_0");
			if(Mathf.Abs(posX)>0.3f){
				pos.x += posX*0.1f;
			}
			if(Mathf.Abs(posY)>0.3f){
				pos.y += posY*0.1f;
			}
		renderer.material.SetVector ("_UVPos", pos);
		}
	}
}

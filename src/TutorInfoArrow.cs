/*
 * Shows a tutorial arrow on a Scaleform clip. Start waits until the clip exists, sets the arrow's
 * direction and placement from the tutorial state, then pauses game time. DeleteTargetPos switches
 * the HUD arrow off and destroys the object.
 */
using UnityEngine;
using System.Collections;
using Scaleform;
using Scaleform.GFx;

public class TutorInfoArrow : MonoBehaviour 
{
	private const float ARROW_HALF_SIZE = 35;
	
	public Vector3 Pos;
	public bool IsSteadyArrow = false;
	
	private Value clip = null;
	
	// Use this for initialization
	IEnumerator Start () 
	{
		// Start runs as a coroutine and polls once per frame, because the UIClip's flashclip can
		// still be null on the first frames.
		while(clip == null)
		{
			clip = GetComponent<UIClip>().flashclip;
			
			yield return null;
		}
		
		int tutocur = GameContext.GetInstance.gameData.TutorialCurrentState;
		// In tutorial states 18 and 26 the arrow is flipped by 180 degrees and the HUD's own
		// tutorial arrow is used; it is not given a position here.
		if(tutocur == 18 || tutocur == 26)
		{
			UI_Scene_BattleField crntHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
			IsSteadyArrow = true;
			
			crntHUD.TurnSilverEyeTutorialArrwoOn(true);
			
			clip.rotation = 180;
		}
		else
		{
			clip.rotation = 0;
			IsSteadyArrow = false;
			UpdateTargetPos();
		}
		
		GameContext.GetInstance.gameData.PauseGameTime();
	}
	
	void UpdateTargetPos()
	{
		if(Camera.mainCamera != null)
		{
			// These ratios map screen pixels into an 800x480 layout, so the result does not depend
			// on resolution. For example, x = 400 - 52.5 = 347.5 and y = 480 * 0.3 - 35 = 109 on
			// any screen.
			float screenRatioX = 800.0f / Screen.width;
			float screenRatioY = 480.0f / Screen.height;
			
			Vector3 ts = Vector3.zero;
			
			// ¹«½À°î ¹Ù¶óº»´Ù 52.5 +
			ts.x = Screen.width * 0.5f * screenRatioX - 52.5f;
			ts.y = Screen.height * 0.3f * screenRatioY - ARROW_HALF_SIZE;
			
			SetPosition2D(ts);
		}
	}
	
	public void DeleteTargetPos()
	{
		// Clearing clip first turns any later SetPosition2D call into a no-op.
		clip = null;
		
		UI_Scene_BattleField crntHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		crntHUD.TurnSilverEyeTutorialArrwoOn(false);
		
		DestroyObject(transform.gameObject);
	}
	
	/// <summary>
	/// Does nothing while clip is null, that is before Start has found it or after DeleteTargetPos.
	/// </summary>
	public void SetPosition2D(Vector2 pos)
	{
		if(clip != null)
		{
			clip.SetMember("x",pos.x);
			clip.SetMember("y",pos.y);
		}
	}
}

/*
 * Credits screen movie whose registration callback does nothing. The back button destroys this
 * movie, shows the info menu again if the broker still returns it, and plays the OK sound.
 */
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

public class UI_Scene_Credit : Movie
{
	
	
	public UI_Scene_Credit(SFManager sfmgr, SFMovieCreationParams cp) : base(sfmgr, cp) {}
	

	
	public void OneRegisterCreditCallback(Value flashValue)
	{
	
	}
	
	public void  OneEbackBtn_Clicked()
	{
		sfMgr.DestroyMovie(this);
		
		UI_Scene_InfoMenu flashUI	= SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INFOMAION_MENU) as UI_Scene_InfoMenu;
	
		if (flashUI != null) {
			flashUI.VisibleInfoMenu(true);
		}
		
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
	}
}

/*
 * Runs the opening story as a Scaleform movie with four text scenes and skip, previous and next
 * buttons. The Flash side calls OnRegisterOpeningCallback to get the localized text.
 * EndFrameOpening, which is also bound to the back key, closes the movie and returns to the pause
 * menu, to a scenario that is waiting, or to the title scene.
 */
using UnityEngine;

using System.Text;

public class UI_Scene_Opening : Scaleform.GFx.Movie
{
	public static bool forceView = false;
	
	public UI_Scene_Opening(Scaleform.SFManager sfmgr, Scaleform.SFMovieCreationParams cp) : base(sfmgr, cp)
	{
		bAdvanceWhenGamePaused = true; //게임이 멈춰도 스케일폼 무비는 움직여야 하기 때문
		SetFocus(true);
		GameContext.GetInstance.gameData.GetOptionFromSaveData();
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(EndFrameOpening);
		
	}
	
	public void OnRegisterOpeningCallback(Scaleform.GFx.Value flashValue)
	{
		Scaleform.GFx.Value scene;
		// Fills textScene01 to textScene04 from GetStringOfScene(0) to GetStringOfScene(3) and
		// makes them non-selectable.
		for (int i = 0 ; i < 4 ; i++)
		{
			scene = flashValue.GetMember("textScene0" + (i+1));
			scene.SetText(GetStringOfScene(i));
			scene.SetMember("selectable", false);
		}
		
		Scaleform.SFDisplayInfo info;
		Scaleform.GFx.Value btn =flashValue.GetMember("UIcontents").GetMember("Skip");
		// Each button's current display position is copied into its x and y members.
		info = btn.GetDisplayInfo();
		btn.SetMember("x", info.X);
		btn.SetMember("y", info.Y);
		
		btn =flashValue.GetMember("UIcontents").GetMember("Prev");
		info = btn.GetDisplayInfo();
		btn.SetMember("x", info.X);
		btn.SetMember("y", info.Y);
						
		btn =flashValue.GetMember("UIcontents").GetMember("Next");
		info = btn.GetDisplayInfo();
		btn.SetMember("x", info.X);
		btn.SetMember("y", info.Y);
	}
	
	public void EndFrameOpening()
	{
		forceView = false;
		
		sfMgr.DestroyMovie(this);
		Scaleform.GFx.Movie pauseMenu = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_PAUSEMENU);
		// No pause menu means the opening was not opened from a running story. After a scenario
		// only the flag is reset; otherwise the title scene loads, with a persistent background
		// object kept by the scene mover.
		if (pauseMenu == null )
		{
			//시나리오 본 후 시작될 때
			if (UI_Scene_InfoMenu.playScenario)
			{
				UI_Scene_InfoMenu.playScenario = false;				
			}
			else
			{
				Application.LoadLevel("Title_Scaleform");
				
				SWF_UI_Broker.GetInstance.nextSWF = SWF_UI_Broker.SWF_TITLE;
				GameObject back = Instantiate(Resources.Load("BackGround")) as GameObject;
				back.name = "BackGround";
				DontDestroyOnLoad(back);				
				GameContext.GetInstance.sceneMover.backGround = back;	
				
				
			}
		}
		//스토리 진행 중 본 경우
		else
		{
			pauseMenu = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_PAUSEMENU);
			// The opening was opened from the pause menu during the story, so that menu is shown
			// again.
			pauseMenu.SetMovieVisible(true);
		}
				
		
	}
	
	/// <summary>
	/// Each scene's text is its localized strings joined together, and an index outside 0 to 3
	/// gives no text.
	/// </summary>
	private string GetStringOfScene(int scene)
	{
		StringBuilder strBuilding = new StringBuilder(1000);
		LocalizedStringData localStrData = GameContext.GetInstance.localizedStringData;
		
		switch(scene)
		{
		case 0:
			strBuilding.Append(localStrData.GetString(1801));
			strBuilding.Append(localStrData.GetString(1802));			
			break;
		case 1:
			strBuilding.Append(localStrData.GetString(1803));
			strBuilding.Append(localStrData.GetString(1804));
			strBuilding.Append(localStrData.GetString(1805));
			break;
		case 2:
			strBuilding.Append(localStrData.GetString(1806));
			break;
		case 3:
			strBuilding.Append(localStrData.GetString(1807));
			strBuilding.Append(localStrData.GetString(1808));
			strBuilding.Append(localStrData.GetString(1809));
			break;
		}
		
		return strBuilding.ToString();
	}
}

/*
 * A Scaleform movie that holds the tutorial popup clips the Flash side hands over through the
 * OnRegister callbacks. Register calls must come before the matching Display and SetText calls,
 * which dereference those clips. Display methods show a popup, turn on the HUD black background
 * and block HUD input via BlockHUDInput. The OK and cancel handlers hide the popup, resume game
 * time, and restore input directly or through CloseModalPopup or TipClipOff. The tip popup has
 * three image layers, and the last Set image call decides which click handler OnOK_TipClicked
 * runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Scaleform;
using Scaleform.GFx;

public class UI_InGameMessage : Movie
{
	public UI_InGameMessage(SFManager sfmgr, SFMovieCreationParams cp) : base(sfmgr,cp){}
	
	#region TutorialA
	/// <summary>
	/// DisplayTutorial checks this clip for null, but SetTextTutorial and the click handlers use it
	/// without checking.
	/// </summary>
	Value clip_tutorial;
	
	public void OnRegisterTutorialCallback(Value flashValue)
	{
		clip_tutorial = flashValue;
	}
	
	public void DisplayTutorial()
	{
		if(clip_tutorial != null)
		{
			clip_tutorial.visible = true;
			
			UI_Scene_BattleField UIScene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
			// The second argument is true when a popup opens and false in every close path of this
			// class.
			UIScene.VisibleBlackBG(true, true);
			
 			BlockHUDInput();
		}
	}
	
	public void SetTextTutorial(string Title, string Subject)
	{
		clip_tutorial.GetMember("TutorialTitle").SetText(Title);
		clip_tutorial.GetMember("TutorialEx").SetText(Subject);
	}
	
	public void OnOK_tutorialClicked()
	{
		GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = false;
		GameAssetManagers gameAsset = GameAssetManagers.GetInstance;

		TuTorialEvent curState = (TuTorialEvent)GameContext.GetInstance.gameData.TutorialCurrentState;
		UI_Scene_BattleField crntHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		

		//  TutorialIDForInGame Index ¼ø¼­´ë·Î °¡ »ç¿ëÇÔ.
		if ((int)curState-1 == 6)
		{
			// ±¤ÀÎ »èÁË
			if (crntHUD != null)
			{
				// Runs only when the tutorial state is 7, because curState - 1 == 6.
				crntHUD.VisiblePauseBtn(false);
			}
		}

		// Game time resumes in both branches below.
		GameContext.GetInstance.gameData.ResumeGameTime();
		
		// Æ®·¹ÀÌ·Î ³¡ÀÏ°æ¿ì ½ºÅ×ÀÌÁö Å¬¸® ¾îÇÑÅ­ ÇÕ´Ï´Ù.
		if(gameAsset.EventTutorial.uninterruptMessage)
		{
			// In this branch the popup clip and background are left as they are, and the current
			// state goes back to the tutorial controller. Only the else branch hides them and
			// opens the core-defence tip.
			gameAsset.EventTutorial.TutorialEvent(curState);
		}
		else
		{
			clip_tutorial.visible = false;

			UI_Scene_BattleField UIScene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
			UIScene.VisibleBlackBG(true, false);
			
			gameAsset.EventTutorial.Tutorial_TipEvent(TuTorialEvent.TIP_CORE_DEFENCE);
		}
		
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
	}
	
	public void OnCancel_tutorialClicked()
	{
		// Cancel undoes DisplayTutorial completely: it hides the clip, resumes time, lifts the
		// background, re-enables HUD input and pause, and turns off the glow.
		clip_tutorial.visible = false;
		GameContext.GetInstance.gameData.ResumeGameTime();
		GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = false;
		
		UI_Scene_BattleField crntHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		crntHUD.VisibleBlackBG(true, false);
		
		crntHUD.SetInputEnable(true);
		crntHUD.clickablePause = true;
		crntHUD.DisableGlow();
		
		GameAssetManagers.GetInstance.ingameUI.enableInput = true;
	}
	
	#endregion
	
	#region TutorialExit
	Value clip_tutorialExit;
	
	public void OnRegisterTutorial_exitCallback(Value flashValue)
	{
		clip_tutorialExit = flashValue;
	}
	
	public void DisplayTutorial_Exit()
	{
		// Unlike DisplayTutorial, this dereferences the clip with no null check.
		clip_tutorialExit.visible = true;
		
		UI_Scene_BattleField UIScene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		UIScene.VisibleBlackBG(true, true);
		
		BlockHUDInput();
	}
	
	public void SetTextTutorial_Exit(string Title, string Subject)
	{
		clip_tutorialExit.GetMember("TutorialTitle_end").SetText(Title);
		clip_tutorialExit.GetMember("TutorialEx_end").SetText(Subject);
	}
	
	
	public void OnOK_exitClicked()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		
		GameContext.GetInstance.gameData.ResumeGameTime();
		CloseModalPopup(clip_tutorialExit);
	}
	
	public void OnCancel_exitClicked()
	{
		
	}
	
	#endregion
	
	#region TutorialTip
	Value clip_tutorialTip;
	Value clip_tutorialImage;
	Value clip_tutorialImage_Enemy;
	Value clip_tutorialImage_Tower;

	
	
	/// <summary>
	/// The three image children are looked up once, here; TipClipOff and the Set image methods use
	/// these cached references.
	/// </summary>
	public void OnRegisterTutorial_TipCallback(Value flashValue)
	{
		clip_tutorialTip = flashValue;
		
		clip_tutorialImage = clip_tutorialTip.GetMember("Tip_img");
		clip_tutorialImage_Enemy = clip_tutorialTip.GetMember("img07");
		clip_tutorialImage_Tower= clip_tutorialTip.GetMember("img08");
	}
	
	/// <summary>
	/// ÆË¾÷ÀÇ ÇÁ·íÆ®¹é±×¶ó¿îµå¸¦ ²ôÁö ¾Ê±â À§ÇØ¼­ ÇÁ·¹ÀÓ¹ÙÀÎµùÀ» false ·Î ¼³Á¤ÇÏ¸é µÇ°Ú´Ù.
	/// </summary>
	public void DisplayTutorial_Tip(bool frontBackGroundOn = true)
	{
		// With frontBackGroundOn false, the background is left in its current state, but input is
		// still blocked.
		clip_tutorialTip.visible = true;

		UI_Scene_BattleField UIScene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		if(frontBackGroundOn)
		{
			UIScene.VisibleBlackBG(true, true);
		}

		BlockHUDInput();
	}
	
	public void SetTextTutorial_Tip(string Title, string Subject)
	{
		clip_tutorialTip.GetMember("TutorialEx_Tip").SetText(Subject);
		clip_tutorialTip.GetMember("TutorialTitle_Tip").SetText(Title);
	}
	
	void OnBasicTutorialTipClicked()
	{
		GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = false;

		TutorialEventControl tutoCls = GameAssetManagers.GetInstance.EventTutorial;
		// The state counts as part of the tutorial when it is from 7 to 32 inclusive; for example,
		// state 6 gives false.
		TuTorialEvent curTutoValue = (TuTorialEvent)GameContext.GetInstance.gameData.TutorialCurrentState;
		
		// Æ®·¹ÀÌ·Î ³¡ÀÏ°æ¿ì ½ºÅ×ÀÌÁö Å¬¸® ¾îÇÑÅ­ ÇÕ´Ï´Ù.
		bool isTutorial = (7 <= (int)curTutoValue) && ((int)curTutoValue <= 32);
		
		// ¹«½ÃÇÏ±â.
		TipClipOff();
		
		// Æ®·¹ÀÌ·Î ³¡°ú ´Ù¸®ÀÇ Åø¾÷ Å¬¸¯¿¡ ´ëÇÑ Ã³¸®.
		GameData gameData = GameContext.GetInstance.gameData;
		
		// ½¬ÁöÀÇ ÇÔ¾ÕÀ» Å¬¸¯½Ã ´ÙÀ½ ¿öÅ©¸¦ ºÒ·¯¿·´Ù. Æ÷Ä¿½Ì ÂÉÀÖÀ½
		if(tutoCls.uninterruptMessage && (isTutorial) && !isToolTipDisplayed)
		{
			// The next tip step is requested only when messages are uninterruptible, the state is
			// in the tutorial range, and no enemy or tower tooltip has been shown. In this class,
			// isToolTipDisplayed is only ever set to true.
			GameContext.GetInstance.gameData.ResumeGameTime();

			tutoCls.Tutorial_TipEvent(curTutoValue);
		}
		
		GameContext.GetInstance.gameData.ResumeGameTime();
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
	}
	
	
	/// <summary>
	/// Same flow as OnBasicTutorialTipClicked. It is reached after Settutorial_EnemyImage, which
	/// also sets isToolTipDisplayed, so its tip-event branch is skipped.
	/// </summary>
	void OnToolTip_Enemy_Clicked()
	{
		GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = false;

		TutorialEventControl tutoCls = GameAssetManagers.GetInstance.EventTutorial;
		TuTorialEvent curTutoValue = (TuTorialEvent)GameContext.GetInstance.gameData.TutorialCurrentState;
		
		// Æ®·¹ÀÌ·Î ³¡ÀÏ°æ¿ì ½ºÅ×ÀÌÁö Å¬¸® ¾îÇÑÅ­ ÇÕ´Ï´Ù.
		bool isTutorial = (7 <= (int)curTutoValue) && ((int)curTutoValue <= 32);
		
		// ¹«½ÃÇÏ±â.
		TipClipOff();
		
		// Æ®·¹ÀÌ·Î ³¡°ú ´Ù¸®ÀÇ Åø¾÷ Å¬¸¯¿¡ ´ëÇÑ Ã³¸®.
		GameData gameData = GameContext.GetInstance.gameData;
		
		// ½¬ÁöÀÇ ÇÔ¾ÕÀ» Å¬¸¯½Ã ´ÙÀ½ ¿öÅ©¸¦ ºÒ·¯¿·´Ù. Æ÷Ä¿½Ì ÂÉÀÖÀ½
		if(tutoCls.uninterruptMessage && (isTutorial) && !isToolTipDisplayed)
		{
			GameContext.GetInstance.gameData.ResumeGameTime();

			tutoCls.Tutorial_TipEvent(curTutoValue);
		}
		
		GameContext.GetInstance.gameData.ResumeGameTime();
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
	}
	
	void OnToolTip_TowerClicked()
	{
		GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage = false;

		TutorialEventControl tutoCls = GameAssetManagers.GetInstance.EventTutorial;
		TuTorialEvent curTutoValue = (TuTorialEvent)GameContext.GetInstance.gameData.TutorialCurrentState;
		
		// Æ®·¹ÀÌ·Î ³¡ÀÏ°æ¿ì ½ºÅ×ÀÌÁö Å¬¸® ¾îÇÑÅ­ ÇÕ´Ï´Ù.
		bool isTutorial = (7 <= (int)curTutoValue) && ((int)curTutoValue <= 32);
		
		// ¹«½ÃÇÏ±â.
		TipClipOff();
		
		// Æ®·¹ÀÌ·Î ³¡°ú ´Ù¸®ÀÇ Åø¾÷ Å¬¸¯¿¡ ´ëÇÑ Ã³¸®.
		GameData gameData = GameContext.GetInstance.gameData;
		// While new tower IDs are queued, each click dequeues one and shows its tip instead of
		// advancing the tutorial. When that dequeue empties the queue, the HUD tower tooltip is
		// switched off.
		Queue<int> TowerList = GameContext.GetInstance.gameData.GetNewTowerList();
		
		if( TowerList.Count > 0)
		{
			GameContext.GetInstance.gameData.ResumeGameTime();
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
			// Å¸¿ö ¿ÀÇÂ³¡.
			tutoCls.Tutorial_TipTowerDisplay(TowerList.Dequeue());
			
			if(TowerList.Count == 0)
			{
				UI_Scene_BattleField crntHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
				if(crntHUD != null)
				{
					crntHUD.TurnOffTowerToolTip();
				}
			}
		}
		else
		{
			// ½¬ÁöÀÇ ÇÔ¾ÕÀ» Å¬¸¯½Ã ´ÙÀ½ ¿öÅ©¸¦ ºÒ·¯¿·´Ù. Æ÷Ä¿½Ì ÂÉÀÖÀ½
			if(tutoCls.uninterruptMessage && (isTutorial) && !isToolTipDisplayed)
			{
				GameContext.GetInstance.gameData.ResumeGameTime();

				tutoCls.Tutorial_TipEvent(curTutoValue);
			}
			
			GameContext.GetInstance.gameData.ResumeGameTime();
			GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
		}
	}
	
	
	/// <summary>
	/// Runs whichever handler the last Set image call chose; it does nothing if none has been
	/// called yet.
	/// </summary>
	public void OnOK_TipClicked()
	{
		if(onTipClicked != null)
			onTipClicked();
	}
	
	public delegate void CALLBACK_TUTORIALMSGBOX();
	CALLBACK_TUTORIALMSGBOX onTipClicked;
	bool isToolTipDisplayed = false;
	
	/// <summary>
	/// Hides every tip layer and restores HUD input and pause. It clears both background layers
	/// only when no UI glow is active.
	/// </summary>
	public void TipClipOff()
	{
		clip_tutorialImage.visible = false;
        clip_tutorialImage_Enemy.visible = false;
        clip_tutorialImage_Tower.visible = false;
        clip_tutorialTip.visible = false;
        
		UI_Scene_BattleField crntHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		crntHUD.SetInputEnable(true);
		
		crntHUD.clickablePause = true;
        GameAssetManagers.GetInstance.ingameUI.enableInput = true;

		
		if(!GameAssetManagers.GetInstance.EventTutorial.isUIGlowingOn)
		{
			crntHUD.VisibleBlackBG(true, false);
			crntHUD.VisibleBlackBG(false, false);
		}
	}
	
	/// <summary>
	/// Each Set image method shows just its own layer, at the given frame, and picks the matching
	/// click handler.
	/// </summary>
	public void Settutorial_TipImage(int frame)
	{
		clip_tutorialImage_Enemy.visible = false;
		clip_tutorialImage_Tower.visible = false;
		
		clip_tutorialImage.visible = true;
		clip_tutorialImage.GotoAndStop(frame);
		
		onTipClicked = OnBasicTutorialTipClicked;
	}
	
	public void Settutorial_EnemyImage(int frame)
	{
		clip_tutorialImage.visible = false;
		clip_tutorialImage_Tower.visible = false;
		
		clip_tutorialImage_Enemy.visible = true;
		clip_tutorialImage_Enemy.GotoAndStop(frame);
		
		onTipClicked = OnToolTip_Enemy_Clicked;
		
		isToolTipDisplayed = true;
	}
	
	public void SetTutorial_TowerImage(int frame)
	{
		clip_tutorialImage.visible = false;
		clip_tutorialImage_Enemy.visible = false;
		
		clip_tutorialImage_Tower.visible = true;
		clip_tutorialImage_Tower.GotoAndStop(frame);
		
		onTipClicked = OnToolTip_TowerClicked;
		
		isToolTipDisplayed = true;
	}
	#endregion
	
	#region TutorialSU
	Value clip_tutorialSpecial;
	
	public void OnRegisterTutorial_SUCallback(Value flashValue)
	{
		clip_tutorialSpecial = flashValue;
	}
	
	public void DisplayTutorial_Special(Value flashValue)
	{
		clip_tutorialSpecial.visible = true;
		
		UI_Scene_BattleField UIScene = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		UIScene.VisibleBlackBG(true, true);
		
		BlockHUDInput();
	}
	
	public void SetTextTutorial_Special(string Title, string Subject)
	{
		clip_tutorialSpecial.GetMember("TutorialTitle_SU").SetText(Title);
		clip_tutorialSpecial.GetMember("TutorialEx_SU").SetText(Subject);
	}
	
	
	
	public void OnOK_SUClicked()
	{
		GameContext.GetInstance.gameData.ResumeGameTime();
		CloseModalPopup(clip_tutorialSpecial);
	}
	
	#endregion

	#region HUDBackground
	public void OnRegisterTutorial_BGCallback(Value flashvalue)
	{
	}
	#endregion
	/// <summary>
	/// Reverses BlockHUDInput and hides the given popup with its background.
	/// </summary>
	void CloseModalPopup(Value clip)
	{
		clip.visible = false;
		UI_Scene_BattleField crntHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
		crntHUD.VisibleBlackBG(true, false);
		crntHUD.SetInputEnable(true);
		crntHUD.clickablePause = true;
		GameAssetManagers.GetInstance.ingameUI.enableInput = true;
	}

	/// <summary>
	/// Turns off pause clicks, HUD input and in-game input together; CloseModalPopup and TipClipOff
	/// turn them back on.
	/// </summary>
	void BlockHUDInput()
    {
        UI_Scene_BattleField crntHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
        crntHUD.clickablePause = false;
        crntHUD.SetInputEnable(false);
        GameAssetManagers.GetInstance.ingameUI.enableInput = false;
    }
}

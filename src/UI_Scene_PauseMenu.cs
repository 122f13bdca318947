/*
 * Scaleform pause menu shown over the in-game HUD. Its constructor disables in-game input and
 * routes the back key to resume. Each button handler toggles the HUD's pause menu, sets up a
 * confirm dialog, or hides this movie and loads a help scene additively, usually with a UI sound.
 * The back-key delegate is reassigned at each step: resume, the HUD option handler, or the confirm
 * dialog's no-handler. SetLocalString fills the labels of the main page (frame 1) or the help page
 * (any other frame).
 */
using System.Collections.Generic;
using Scaleform.GFx;

public class UI_Scene_PauseMenu : Movie
{
    public UI_Scene_PauseMenu(Scaleform.SFManager sfmgr, Scaleform.SFMovieCreationParams cp) : base(sfmgr, cp)
    {
        bAdvanceWhenGamePaused = true;
		GameAssetManagers.GetInstance.ingameUI.enableInput = false;
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(Pause_ResumeGame_Clicked);
		// SetLocalString reads a Root entry from this dictionary; it is first called right after
		// RegisterRootMovie in OnRegisterPauseMenuCallback.
		valueDictionary = new Dictionary<string, Value>(1);

    }

	public void SetBackKeyEvent()
	{
		// Points the back key at resume again, as the constructor and SetMovieVisible(true) also
		// do.
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(Pause_ResumeGame_Clicked);
	}

    public void OnRegisterPauseMenuCallback(Value flashValue)
    {
        // Called from Flash with the root value; once it is registered, the main-page labels
        // (frame 1) are filled.
        RegisterRootMovie(flashValue);
		SetLocalString (1);
    }

    public void Pause_ResumeGame_Clicked()
    {
		UI_Scene_BattleField pauseBoss = (UI_Scene_BattleField)SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI);
		pauseBoss.TogglePauseMenu();
		
		// Resuming gives the back key to the HUD's OptionCliked_InGame and re-enables in-game
		// input, reversing what the constructor set.
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(pauseBoss.OptionCliked_InGame);
		GameAssetManagers.GetInstance.ingameUI.enableInput = true;
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay (EffectSoundPlayer.UI_SOUND.OK, true);
	}

    public void Pause_StartGame_Clicked()
    {
		GameContext gameContext = GameContext.GetInstance;
		CStageBase curStage = gameContext.stage;

		// Nothing happens when there is no current stage.
		if (curStage == null)
			return;

		UI_Scene_CheckButton checkUI = (UI_Scene_CheckButton)SWF_UI_Broker.GetInstance.GetSWFMovie (SWF_UI_Broker.SWF_CHECKBUTTON);
		checkUI.SetCheckMsg (gameContext.localizedStringData.GetString(2506), false, true);
		// Confirming restarts the current stage; cancelling hands the back key back to the HUD
		// through Cancel_ExitToMainMenu.
		checkUI.OnConfirm = curStage.RestartStage;
		checkUI.OnCancel = Cancel_ExitToMainMenu;

		// Game data is saved before the pause menu is toggled off and the dialog takes over the
		// back key.
		gameContext.gameData.Save();

		UI_Scene_BattleField pauseBoss = (UI_Scene_BattleField) SWF_UI_Broker.GetInstance.GetSWFMovie (SWF_UI_Broker.SWF_INGAMEHUD_UI);
		pauseBoss.TogglePauseMenu ();

		FlurryManager.GetInstance.LogEvent (FlurryManager.FLURRY_EVENT_TYPE.ON_GAME_RESTART);
		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(checkUI.OnNo_exitClicked);

		GameContext.GetInstance.gameData.PauseGameTime ();
	}

    public void Pause_Achivement_Clicked()
    {
    }

    public void Pause_LeaderBoard_Clicked()
    {
    }

    public void Pause_Quit_Clicked()
    {
		GameContext gameContext = GameContext.GetInstance;

		UI_Scene_CheckButton checkUI = (UI_Scene_CheckButton)SWF_UI_Broker.GetInstance.GetSWFMovie (SWF_UI_Broker.SWF_CHECKBUTTON);
		checkUI.SetCheckMsg (gameContext.localizedStringData.GetString(2507), false, true);
		// Same dialog flow as restart but confirms into the main menu; it skips the stage check
		// and the save, and leaves in-game input disabled while the dialog is up.
		checkUI.OnConfirm = gameContext.sceneMover.GotoMainMenu;
		checkUI.OnCancel = Cancel_ExitToMainMenu;

		UI_Scene_BattleField pauseBoss = (UI_Scene_BattleField) SWF_UI_Broker.GetInstance.GetSWFMovie (SWF_UI_Broker.SWF_INGAMEHUD_UI);
		pauseBoss.TogglePauseMenu ();

		GameContext.GetInstance.inputHandler.SetDelegateToBackKey(checkUI.OnNo_exitClicked);
		GameContext.GetInstance.gameData.PauseGameTime ();
        GameAssetManagers.GetInstance.ingameUI.enableInput = false;
    }

	public void OnClickedHelpOption(Value trash)
	{
		// The Flash argument is ignored; the labels switch to the help page.
		SetLocalString (2);
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay (EffectSoundPlayer.UI_SOUND.OK, true);
	}

	public void Pause_Help_TowerInformation_Clicked()
	{
		SetMovieVisible (false);
		UnityEngine.Application.LoadLevelAdditive ("TowerInfo_SF");

		UI_Scene_BattleField pauseBoss = (UI_Scene_BattleField) SWF_UI_Broker.GetInstance.GetSWFMovie (SWF_UI_Broker.SWF_INGAMEHUD_UI);
		// clickablePause on the HUD is set false while the help scene is open;
		// SetMovieVisible(true) sets it back to true.
		pauseBoss.clickablePause = false;
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay (EffectSoundPlayer.UI_SOUND.OK, true);
	}

	public void Pause_Help_EnemyInformation_Clicked()
	{
		SetMovieVisible (false);
		UnityEngine.Application.LoadLevelAdditive ("EnemyInfo_SF");

		UI_Scene_BattleField pauseBoss = (UI_Scene_BattleField) SWF_UI_Broker.GetInstance.GetSWFMovie (SWF_UI_Broker.SWF_INGAMEHUD_UI);
		pauseBoss.clickablePause = false;
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay (EffectSoundPlayer.UI_SOUND.OK, true);
	}

	public void Pause_Help_Scenario_Clicked()
	{
		UI_Scene_BattleField pauseBoss = (UI_Scene_BattleField) SWF_UI_Broker.GetInstance.GetSWFMovie (SWF_UI_Broker.SWF_INGAMEHUD_UI);
		pauseBoss.clickablePause = false;

		SetMovieVisible (false);
		UnityEngine.Application.LoadLevelAdditive ("Opening_Scaleform");
		// Set after the load call; Application.LoadLevelAdditive completes at the end of the
		// frame, so the flag is already set when the loaded scene's objects start.
		UI_Scene_Opening.forceView = true;
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay (EffectSoundPlayer.UI_SOUND.OK, true);
	}

	public void Pause_Help_Tutorial_Clicked()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay (EffectSoundPlayer.UI_SOUND.OK, true);
	}

	public void Pause_Help_Option_Clicked()
	{
		SetMovieVisible (false);
		// Unlike the tower, enemy and scenario entries, this one leaves clickablePause unchanged.
		UnityEngine.Application.LoadLevelAdditive ("Option_SF");
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay (EffectSoundPlayer.UI_SOUND.OK, true);
	}

	// Confirm function
	private void ExitApplication()
	{
        UnityEngine.Application.Quit();
	}

	private void Cancel_ExitToMainMenu()
	{
		// Cancel handler for both the restart and quit dialogs, returning back-key handling to the
		// HUD.
		UI_Scene_BattleField pauseBoss = (UI_Scene_BattleField) SWF_UI_Broker.GetInstance.GetSWFMovie (SWF_UI_Broker.SWF_INGAMEHUD_UI);
		pauseBoss.SetBackKeyEvent ();
	}

	private void RemovePauseMenu()
	{
		UI_Scene_BattleField pauseBoss = (UI_Scene_BattleField) SWF_UI_Broker.GetInstance.GetSWFMovie (SWF_UI_Broker.SWF_INGAMEHUD_UI);
		pauseBoss.TogglePauseMenu ();
	}

	public override void SetMovieVisible(bool visible)
	{
		base.SetMovieVisible (visible);

		// Showing the menu again re-enables the HUD pause button and restores resume on the back
		// key; hiding only hides the movie.
		if (visible) {
			UI_Scene_BattleField pauseBoss = (UI_Scene_BattleField) SWF_UI_Broker.GetInstance.GetSWFMovie (SWF_UI_Broker.SWF_INGAMEHUD_UI);
			pauseBoss.clickablePause = true;
			GameContext.GetInstance.inputHandler.SetDelegateToBackKey(Pause_ResumeGame_Clicked);
		}
	}

	private void SetLocalString(int frame)
	{
		LocalizedStringData localizedStringData = GameContext.GetInstance.localizedStringData;

		// Frame 1 fills the main-page labels; any other value fills the help-page labels, which
		// OnClickedHelpOption and ResetLocalString request with 2.
		if (frame == 1)
		{
			valueDictionary["Root"].GetMember("resume").GetMember("RESUME_GAME_txt").SetText(localizedStringData.GetString(2498));
			valueDictionary["Root"].GetMember("restart").GetMember("RESTART_txt").SetText(localizedStringData.GetString(2499));
			valueDictionary["Root"].GetMember("helpOption").GetMember("HELP_OPTION_txt").SetText(localizedStringData.GetString(2500));
			valueDictionary["Root"].GetMember("quit").GetMember("QuitToMainmenu_txt").SetText(localizedStringData.GetString(2401));
		}
		else
		{
			valueDictionary["Root"].GetMember("back").GetMember("BACK_txt").SetText(localizedStringData.GetString(2407));
			valueDictionary["Root"].GetMember("tower").GetMember("TOWERInformation_txt").SetText(localizedStringData.GetString(2409));
			valueDictionary["Root"].GetMember("enemy").GetMember("ENEMYInformation_txt").SetText(localizedStringData.GetString(2410));
			valueDictionary["Root"].GetMember("scene").GetMember("SCENARIO_txt").SetText(localizedStringData.GetString(2413));
			valueDictionary["Root"].GetMember("option").GetMember("OPTION_txt").SetText(localizedStringData.GetString(2405));
		}
	}

	public void ResetLocalString()
	{
		SetLocalString (2);
	}

	public void OnBackToMainPauseFrame()
	{
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay (EffectSoundPlayer.UI_SOUND.OK, true);
	}

}

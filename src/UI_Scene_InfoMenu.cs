/*
 * Runs the information menu, whose buttons open the tower or enemy screens, start the opening
 * scenario, or return to the main menu. The static playScenario flag gates the navigation
 * handlers: while it is true they return at once, so none of them leaves the menu.
 * Scenario_Clicked sets the flag, and VisibleInfoMenu sets it to the opposite of the visibility it
 * applies.
 */
using UnityEngine;
using Scaleform;
using Scaleform.GFx;

public class UI_Scene_InfoMenu : Movie
{
    /// <summary>
    /// Static, so its value survives this movie being destroyed and is shared with any later
    /// instance. Achivement_Clicked and LeaderBoard_Clicked do not check it.
    /// </summary>
    public static bool playScenario = false;

    private Value infoMenu;

    /// <summary>
    /// Replaces any existing back-key handler with BackBtn_Clicked.
    /// </summary>
    public UI_Scene_InfoMenu(SFManager sfmgr, SFMovieCreationParams cp) : base(sfmgr, cp)
	{
        GameContext.GetInstance.inputHandler.ClearBackKeyEvent();
        GameContext.GetInstance.inputHandler.SetDelegateToBackKey(BackBtn_Clicked);
	}

    /// <summary>
    /// Keeps the root value for VisibleInfoMenu and hides the credit button, then writes the
    /// captions, including the caption of the now hidden credit button.
    /// </summary>
    public void OnRegisterInfoMenuCallback(Value flashValue)
    {
        infoMenu = flashValue;
        infoMenu.GetMember("credit").visible = false;
        SetLocalString(ref flashValue);
    }

    /// <summary>
    /// Destroys this movie first. Only if the main menu movie is found does it play the sound, show
    /// the main menu and give the back key back to it; with no main menu, nothing else happens and
    /// no sound plays.
    /// </summary>
    private void BackBtn_Clicked()
    {
        if (playScenario)
            return;
        
        sfMgr.DestroyMovie(this);
        var _mainMenu = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_MAINMENU);
        if (_mainMenu != null)
        {
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
            UI_Scene_MainMenu _mainMenuRef = _mainMenu as UI_Scene_MainMenu;
            _mainMenuRef.ShowMainMenu(true);
            _mainMenuRef.SetMainMenuBackKeyEvent();
        }
    }

    /// <summary>
    /// The int argument is ignored. Like BackBtn_Clicked, this handler re-registers the
    /// main menu's back key.
    /// </summary>
    public void OneEbackBtn_Clicked(int trash)
    {
        if (playScenario)
            return;
        
        sfMgr.DestroyMovie(this);
        var _mainMenu = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_MAINMENU);
        if (_mainMenu != null)
        {
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
            UI_Scene_MainMenu _mainMenuRef = _mainMenu as UI_Scene_MainMenu;
            _mainMenuRef.ShowMainMenu(true);
            _mainMenuRef.SetMainMenuBackKeyEvent();
        }
    }

    /// <summary>
    /// Destroys this menu before loading the tower screen scene additively;
    /// EnemyInformation_Clicked below does the same for the enemy screen.
    /// </summary>
    public void TowerInformation_Clicked()
    {
        if (playScenario)
            return;
        
        sfMgr.DestroyMovie(this);
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        Application.LoadLevelAdditive("TowerInfo_SF");
    }

    public void EnemyInformation_Clicked()
    {
        if (playScenario)
            return;
        
        sfMgr.DestroyMovie(this);
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        Application.LoadLevelAdditive("EnemyInfo_SF");
    }

    public void Achivement_Clicked()
    {
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);

    }

    public void LeaderBoard_Clicked()
    {
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
    }

    /// <summary>
    /// Loads the opening scene additively without destroying this menu and forces the opening to be
    /// shown. Setting playScenario makes the other navigation handlers ignore input until
    /// VisibleInfoMenu(true) clears it.
    /// </summary>
    public void Scenario_Clicked()
    {
        if (playScenario)
            return;

        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        
        Application.LoadLevelAdditive("Opening_Scaleform");
        UI_Scene_Opening.forceView = true;
        playScenario = true;
    }
    
    public void Credit_Clicked()
    {
    }

    private void SetLocalString(ref Value infoValue)
    {
        var _localString = GameContext.GetInstance.localizedStringData;
        infoValue.GetMember("InformationMenu_text").SetText(_localString.GetString(2404));
        
        infoValue.GetMember("tower").GetMember("TOWERInformation_txt").SetText(_localString.GetString(2409));
        infoValue.GetMember("enemy").GetMember("ENEMYInformation_txt").SetText(_localString.GetString(2410));
        infoValue.GetMember("scene").GetMember("SCENARIO_txt").SetText(_localString.GetString(2413));
        infoValue.GetMember("credit").GetMember("CREDIT_txt").SetText(_localString.GetString(2414));
    }

    /// <summary>
    /// Hiding the menu sets playScenario and showing it clears it. The credit button is not touched
    /// here, so it stays hidden.
    /// </summary>
    public void VisibleInfoMenu(bool visible)
    {
        playScenario = !visible;

        infoMenu.GetMember("InformationMenu_text").visible = visible;
        infoMenu.GetMember("tower").visible = visible;
        infoMenu.GetMember("enemy").visible = visible;
        infoMenu.GetMember("scene").visible = visible;
        infoMenu.GetMember("BG").visible = visible;
        infoMenu.GetMember("BACK").GetMember("backIMG").visible = visible;
    }
}

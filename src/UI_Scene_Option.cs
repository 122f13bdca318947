/*
 * Runs the options screen: BGM and SE volume sliders, a vibration toggle, language selection and
 * cloud save/load through GalrarexWrapper. Flash registers the root clip through
 * OnRegisterOptionAllCallback, and most handlers do nothing until valueDictionary holds "Root".
 * Save and load share one popup whose buttons run whatever OnYesClick and OnNoClick currently
 * point to. Each step of a cloud check, save or load reassigns those delegates and the popup text.
 * While a cloud request is pending, hubProcessing and the loading circle block most input. Leaving
 * the screen saves the options and returns to the main menu or the pause menu.
 */
using UnityEngine;

using Scaleform;
using System.Collections.Generic;
using Scaleform.GFx;

public class UI_Scene_Option : Movie
{
    private int LanguageType;
    const   string          TITLE   = "TITLE";
    const   string          TERMS   = "TERMS";
    const   string          POPUP   = "POPUP";

    /// <summary>
    /// Language codes compared with localizedStringData.LocalizeState when marking the selected
    /// language button.
    /// </summary>
    const   int             KOREAN = 1, ENGLISH = 2, JAPANESE = 3, FRENCH = 4, CHINESE_GAN = 6, CHINESE_BUN = 7, GERMAN = 8;
    /// <summary>
    /// Frame numbers for the selected and unselected look of toggle clips. The vibration on/off
    /// buttons use them too.
    /// </summary>
    const   int             LANG_ACTIVE = 2, LANG_DEACTIVE = 1;

    /// <summary>
    /// String indices for the popup title in save and load flows.
    /// </summary>
    const   int       HUBSAVE_TITLE = 2517;
    const   int       HUBLOAD_TITLE = 2518;

    private GameContext     gc;
    private bool initEnd;
    /// <summary>
    /// True while a cloud request is pending. VisibleLoadingCircle sets it, and it blocks back,
    /// language, vibration, save and load.
    /// </summary>
    private bool hubProcessing = false;

    /// <summary>
    /// Records whether the pending check started from save or load, so the shared check callbacks
    /// choose the matching popup.
    /// </summary>
    private bool popupStateSave = false;
    delegate void Dele_PopupClick();
    Dele_PopupClick OnYesClick, OnNoClick;

    private bool showPopup;

    public UI_Scene_Option(SFManager sfmgr, SFMovieCreationParams cp) : base(sfmgr, cp)
    {
        bAdvanceWhenGamePaused = true;
        gc = GameContext.GetInstance;
        valueDictionary         = new Dictionary<string, Value>(4);
        // The device back key leaves the screen the same way as the back button.
        GameContext.GetInstance.inputHandler.SetDelegateToBackKey(OnBack_OptionClicked);
    }
	
    private bool HUBProcessing
    {
        get { return hubProcessing; }
        // Clearing the flag also hides the loading circle. Setting it true does not show the
        // circle.
        set 
        {
            hubProcessing = value;
            if (!hubProcessing)
                VisibleLoadingCircle(false);
        }
    }

    /// <summary>
    /// Variant for layouts with a title and side buttons. It stores their text fields, runs the
    /// common registration, and then hides the terms button.
    /// </summary>
    public void OnRegisterOptionAllCallback(Value flashValue, Value titleLayout, Value sideBtns)
    {
        valueDictionary.Add(TITLE, titleLayout.GetMember("title1").GetMember("text_option"));
        valueDictionary.Add(TERMS, sideBtns.GetMember("btnSU").GetMember("terms_text"));

        OnRegisterOptionAllCallback(flashValue);
        sideBtns.GetMember("btnSU").visible = false;
    }

    public void OnRegisterOptionAllCallback(Value flashValue)
    {
        // Runs first because the steps after it read valueDictionary["Root"].
        RegisterRootMovie(flashValue);
        valueDictionary.Add(POPUP, flashValue.GetMember("Save_PopUP"));
        Value val       = new Value();
        Value[] par     = new Value[0];
	    
        // Asks the Flash root to run removeLG or removeGalrarex, depending on the hub flag.
        if (ComponentSwitch.dratadexHub)
            flashValue.Invoke("removeLG", par, ref val);
        else
            flashValue.Invoke("removeGalrarex", par, ref val);

        InitOptionState();
        // Set only after InitOptionState, so showing the stored vibration state does not vibrate
        // the device.
        initEnd = true;

        if (ComponentSwitch.dratadexHub)
            SetLocalString();
    }

    public void OnBibOn()
    {
        OnBib(true);
    }

    public void OnBibOff()
    {
        OnBib(false);
    }

    void OnBib(bool enable)
    {
        // Ignores clicks that arrive before the root clip is registered.
        if (!valueDictionary.ContainsKey("Root"))
            return;
        gc._input.vibEnable = enable;
        ActiveVibration(gc._input.vibEnable);
    }

    public void OnRoot()
    {
        if (!valueDictionary.ContainsKey("Root"))
            return;

        // Toggles debug info and asks the spawn manager, if present, to update its navigation
        // lines.
        gc.ShowDebugInfo = !gc.ShowDebugInfo;

        if (GameAssetManagers.GetInstance.unitSpawnManager != null)
            GameAssetManagers.GetInstance.unitSpawnManager.ShowNaviLine();
    }

    public void OnBack_OptionClicked()
    {
        // Leaving is refused while a cloud request is pending, so its callbacks never touch a
        // destroyed movie.
        if (hubProcessing)
            return;

        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
        // Option values are written to save data and stored before the movie is destroyed.
        gc.gameData.SetOptionToSaveData();
        gc.gameData.SaveSystemData();

        sfMgr.DestroyMovie(this);
        // If no main menu movie exists, the screen was opened from the pause menu, which is shown
        // again.
        Movie movie = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_MAINMENU);
        if (movie != null)
        {
            UI_Scene_MainMenu mainMenu = movie as UI_Scene_MainMenu;
            mainMenu.ShowMainMenu(true);
            mainMenu.SetMainMenuBackKeyEvent();
            mainMenu.CheckGiftList(false);
        }
        else
        {
            movie = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_PAUSEMENU);
            movie.SetMovieVisible(true);
        }

        OnYesClick = null;
        OnNoClick  = null;
    }

#region Galrarex X Legacy Switch

  
    public void OnRegisterOnLnext_OnLprevCallback(Value flashValue)
    {
    }
    
#endregion


    public void OnMoveBGMSlidersCallback(double sliderValue)
    {
        if (!valueDictionary.ContainsKey("Root"))
            return;
        // The slider runs 0 to 10 and volume runs 0 to 1. A slider value of 5 gives a volume of
        // 0.5.
        gc.soundManager.BGMVolume = (float)sliderValue * 0.1f;
        gc.soundManager.ApplyVolume();
    }

    const int SLIDER_ACCURACY = 30;
    /// <summary>
    /// Starts above SLIDER_ACCURACY, so the first SE slider move plays a preview sound at once.
    /// </summary>
    int soundCheck_FrameCount = 50;

    public void OnMoveSESlidersCallback(double sliderValue)
    {
        if (!valueDictionary.ContainsKey("Root"))
            return;
        gc.soundManager.SEVolume = (float)sliderValue * 0.1f;
        gc.soundManager.ApplyVolume();

        // Throttles the preview sound: after each play the counter restarts at 0. Calls 1, 33, 65
        // and so on play, which is one sound per 32 slider callbacks.
        if (soundCheck_FrameCount > SLIDER_ACCURACY)
        {
            soundCheck_FrameCount = 0;
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
        }
        else
        {
            soundCheck_FrameCount++;
        }
    }

    void SetLanguage()
    {
        GameContext        gc       = GameContext.GetInstance;

        // LanguageType is offset by one to match LocalizeState, and strings reload only when it
        // differs.
        if (gc.localizedStringData.LocalizeState != LanguageType + 1)
        {
            gc.localizedStringData.LoadString(LanguageType + 1);
        }

        CStageBase stage = GameContext.GetInstance.stage;
        if( stage != null )
        {
        }
    }

    private void InitOptionState()
    {
        // Copies the current sound, vibration and language settings into the controls.
        SetBGM_Value(gc.soundManager.BGMVolume);
        SetSE_Value(gc.soundManager.SEVolume);
        ActiveVibration(gc._input.vibEnable);
        AvtiveLanguage(gc.localizedStringData.LocalizeState);
    }

    #region Option_Control

    public void SetBGM_Value(float value)
    {
        // Volume 0.5 shows frame 50 of the fill clip and puts the slider at 5.
        valueDictionary["Root"].GetMember("EFSolid_BGM").GotoAndStop((int)(value * 100));
        valueDictionary["Root"].GetMember("BGMSlider").SetMember("value", (double)(value * 10.0f));
    }

    public void SetSE_Value(float value)
    {
        valueDictionary["Root"].GetMember("EFSolid_SE").GotoAndStop((int)(value * 100));
        valueDictionary["Root"].GetMember("SESlider").SetMember("value", (double)(value * 10.0f));
    }

    public void ActiveVibration(bool active)
    {
        // While a cloud request is pending, the toggle is not redrawn.
        if (hubProcessing)
            return;

        if (active)
        {
            valueDictionary["Root"].GetMember("onBtn").GotoAndStop(LANG_ACTIVE);
            valueDictionary["Root"].GetMember("offBtn").GotoAndStop(LANG_DEACTIVE);
        }
        else
        {
            valueDictionary["Root"].GetMember("onBtn").GotoAndStop(LANG_DEACTIVE);
            valueDictionary["Root"].GetMember("offBtn").GotoAndStop(LANG_ACTIVE);
        }

        // Vibrates as feedback only when vibration is switched on after initialization.
        if(active && initEnd)
            Handheld.Vibrate();
    }

    private void AvtiveLanguage(int langType)
    {
        // The hub variant has seven language buttons and the other variant has two. Only the
        // button matching langType shows the selected frame.
        if (ComponentSwitch.dratadexHub)
        {
            Value langBox   = valueDictionary["Root"].GetMember("galrarex_language").GetMember("languageBox");
            if (langBox != null)
            {
                langBox.GetMember("kr").GotoAndStop (langType == KOREAN ? LANG_ACTIVE : LANG_DEACTIVE);
                langBox.GetMember("en").GotoAndStop (langType == ENGLISH? LANG_ACTIVE : LANG_DEACTIVE);
                langBox.GetMember("ch_simple").GotoAndStop(langType == CHINESE_GAN? LANG_ACTIVE : LANG_DEACTIVE);
                langBox.GetMember("ch_traditional").GotoAndStop(langType == CHINESE_BUN? LANG_ACTIVE : LANG_DEACTIVE);
                langBox.GetMember("fr").GotoAndStop(langType == FRENCH? LANG_ACTIVE : LANG_DEACTIVE);
                langBox.GetMember("de").GotoAndStop (langType == GERMAN? LANG_ACTIVE : LANG_DEACTIVE);
                langBox.GetMember("jp").GotoAndStop (langType == JAPANESE? LANG_ACTIVE : LANG_DEACTIVE);
            }
        }
        else
        {
            Value langBox = valueDictionary["Root"].GetMember("LG_language");
            if (langBox != null)
            {
                langBox.GetMember("kor").GotoAndStop(langType == KOREAN ? LANG_ACTIVE : LANG_DEACTIVE);
                langBox.GetMember("eng").GotoAndStop(langType == ENGLISH ? LANG_ACTIVE : LANG_DEACTIVE);
            }
        }
    }

    public void OnClickLanguage(int langType)
    {
        if (showPopup)
            return;

        if (hubProcessing)
            return;

        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
        GameContext        gc       = GameContext.GetInstance;

        // Nothing reloads when the chosen language is already active. Otherwise the open main
        // menu, pause menu and in-game UI refresh their text too.
        if (gc.localizedStringData.LocalizeState != langType)
        {
            gc.localizedStringData.LoadString(langType);
            gc.localizedStringData.LocalizeState = langType;
            if (ComponentSwitch.dratadexHub)
                SetLocalString();

            Movie mainMenuMovie = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_MAINMENU);
            if (mainMenuMovie != null)
            {
                UI_Scene_MainMenu mainMenu = mainMenuMovie as UI_Scene_MainMenu;
                mainMenu.ResetLocalString();
            }

            mainMenuMovie = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_PAUSEMENU);
            if (mainMenuMovie != null)
            {
                UI_Scene_PauseMenu pauseMenu = mainMenuMovie as UI_Scene_PauseMenu;
                pauseMenu.ResetLocalString();
                GameAssetManagers.GetInstance.ingameUI.ResetLocalString();
            }
        }
    }

    /// <summary>
    /// Called only for the hub variant, after registration and after a language change.
    /// </summary>
    private void SetLocalString()
    {
        LocalizedStringData    strData                 = GameContext.GetInstance.localizedStringData;
        valueDictionary["Root"].GetMember("textBG")     .GetMember("text_option")       .SetText(strData.GetString(2405));
        valueDictionary["Root"].GetMember("textBG")     .GetMember("text_languageSetting").SetText(strData.GetString(2408));
        valueDictionary["Root"].GetMember("onBtn")      .GetMember("on_text")           .SetText(strData.GetString(2520));
        valueDictionary["Root"].GetMember("offBtn")     .GetMember("off_text")          .SetText(strData.GetString(2521));
        valueDictionary["Root"].GetMember("Vib_text")   .SetText(strData.GetString(2514));
        valueDictionary["Root"].GetMember("SE_text")    .SetText(strData.GetString(2513));
        valueDictionary["Root"].GetMember("BGM_text")   .SetText(strData.GetString(2512));
    }

    #endregion

    #region TermsOfUseClicked

    public void TermsOfUseClicked()
    {
    }
    #endregion

    #region SAVE/LOAD

    private void SetPopupWindowStrings(int titleNum, int contentNum, bool isOneBtn)
    {
        // Language changes stay locked while the popup is open, until PopupClose unlocks them.
        LockLangChange(true);

        LocalizedStringData strData                     = GameContext.GetInstance.localizedStringData;
        Value               save_PopUpCase              = valueDictionary[POPUP];
        save_PopUpCase.GetMember("Savetit_TEXT").SetText(strData.GetString(titleNum));
        save_PopUpCase.GetMember("Save_TEXT").SetText(strData.GetString(contentNum));

        // A one-button popup reuses the yes button with the OK label and hides the no button.
        if (isOneBtn)
        {
            save_PopUpCase.GetMember("yes_02").GetMember("yes_TXT").SetText(strData.GetString(2608));
            save_PopUpCase.GetMember("no_02").visible = false;
        }
        else
        {
            save_PopUpCase.GetMember("yes_02").GetMember("yes_TXT").SetText(strData.GetString(2503));
            save_PopUpCase.GetMember("no_02").GetMember("no_TXT").SetText(strData.GetString(2504));
            save_PopUpCase.GetMember("no_02").visible = true;
        }
        save_PopUpCase.visible = true;
    }

    public void OnSAVE()
    {
        // Ignored while the popup is open or a request is pending. The click sound plays on every
        // path past these checks.
        if (valueDictionary[POPUP].visible)
            return;

        if (hubProcessing)
            return;

		if (GalrarexWrapper.IsLoggedIn)
        {
            popupStateSave = true;
            CheckHubData();
        }
        else
        {
            // When not logged in, the popup offers to open the login dashboard.
            SetPopupWindowStrings(HUBSAVE_TITLE, 2902, false);
            OnYesClick = CallHUBLoginWindow;
            OnNoClick  = PopupClose;
        }
        
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
    }

    public void OnLOAD()
    {
        if (valueDictionary[POPUP].visible)
            return;
	
		if (hubProcessing)
            return;

        if (GalrarexWrapper.IsLoggedIn)
        {
            popupStateSave = false;
            CheckHubData();
        }
        else
        {
            SetPopupWindowStrings(HUBLOAD_TITLE, 2902, false);
            OnYesClick = CallHUBLoginWindow;
            OnNoClick  = PopupClose;
        }

        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
    }

    public void OnYes_exitClicked()
    {
        // Runs whatever action the latest popup setup assigned. One-button popups leave OnNoClick
        // unchanged, but their no button is hidden.
        if (OnYesClick != null)
            OnYesClick();
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
    }

    public void OnNo_exitClicked()
    {
        if(OnNoClick != null)
            OnNoClick();
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL);
    }
    
    void CheckHubData()
    {
		// The check is asynchronous, and OnSuccessExistHubData or OnFailedExistHubData continues
		// the flow.
		VisibleLoadingCircle(true);
		GalrarexWrapper.CheckGameData(OnSuccessExistHubData, OnFailedExistHubData);
    }

    private void VisibleLoadingCircle(bool visible)
    {
        // Keeps the blocking flag and the Flash loading circle in step.
        hubProcessing = visible;
        valueDictionary["Root"].CallAS3("VisibleLoadingCircle", visible);
    }

    void OnSuccessExistHubData()
    {
        VisibleLoadingCircle(false);

        // Saved data exists, so the popup asks whether to go on with the save or load, using
        // separate text for each.
        if (popupStateSave)
        {
            SetPopupWindowStrings(HUBSAVE_TITLE, 2807, false);
            OnYesClick = StartHUBSave;
            OnNoClick  = PopupClose;
        }
        else
        {
            SetPopupWindowStrings(HUBLOAD_TITLE, 2806, false);
            OnYesClick = StartHUBLoad;
            OnNoClick  = PopupClose;
        }
    }

    void OnFailedExistHubData()
    {
        VisibleLoadingCircle(false);

        // On a failed check, save can still proceed (no closes the popup), while load
        // offers only a close button.
        if (popupStateSave)
        {
            SetPopupWindowStrings(HUBSAVE_TITLE, 2805, false);
            OnYesClick = StartHUBSave;
            OnNoClick  = PopupClose;
        }
        else
        {
            SetPopupWindowStrings(HUBLOAD_TITLE, 2808, true);
            OnYesClick = PopupClose;
        }
    }

    /// <summary>
    /// After a successful save, the local save data is also reset, and a single OK closes the
    /// popup.
    /// </summary>
    void OnSuccessSaveCloud()
    {
        VisibleLoadingCircle(false);
        SetPopupWindowStrings(HUBSAVE_TITLE, 2801, true);
		GameContext.GetInstance.gameData.ResetSaveData();
        OnYesClick = PopupClose;
    }

    void OnFailSaveCloud()
    {
        VisibleLoadingCircle(false);
        SetPopupWindowStrings(HUBSAVE_TITLE, 2802, true);
        OnYesClick = PopupClose;
    }

    void OnSuccessLoadCloud()
    {
        VisibleLoadingCircle(false);
        SetPopupWindowStrings(HUBLOAD_TITLE, 2803, true);
        OnYesClick = PopupClose;
    }

    void OnFailLoadCloud()
    {
        VisibleLoadingCircle(false);
        SetPopupWindowStrings(HUBLOAD_TITLE, 2804, true);
        OnYesClick = PopupClose;
    }

    void LockLangChange(bool islock)
    {
        // Sets a member on the Flash root that the language buttons are expected to honor.
        valueDictionary["Root"].SetMember("LockLangChange", islock);
    }
#endregion

    public override void Update()
    {
    }


	#region Galrarex_API_CALLBACK
    void CallHUBLoginWindow()
    {
        GalrarexWrapper.DashboardOpen();
        // The popup closes, so the player must press save or load again after logging in.
        PopupClose();
    }

    void StartHUBSave()
    {
        // The loading circle goes up before the request. The result callbacks hide it and reopen
        // the popup with the outcome.
        VisibleLoadingCircle(true);
		GameContext.GetInstance.gameData.SaveCloud(OnSuccessSaveCloud, OnFailSaveCloud);
        PopupClose();
    }

    void StartHUBLoad()
    {
        VisibleLoadingCircle(true);
        GameContext.GetInstance.gameData.LoadCloud(OnSuccessLoadCloud, OnFailLoadCloud);
        PopupClose();
    }

    void PopupClose()
    {
        // Does not clear OnYesClick or OnNoClick, and the next popup setup replaces them.
        LockLangChange(false);
        valueDictionary[POPUP].visible = false;
    }
#endregion
}

/*
 * Runs the Scaleform main menu: the constructor makes sure a check-button popup movie exists,
 * binds the back key, resets the time scale and starts optional services according to the
 * ComponentSwitch flags. Flash registers the main page and warning clips through the OnRegister
 * callbacks, which store them in menuClip, mainMenuClip and warningClip; the click handlers read
 * these fields, so registration must come first. The menu handlers return early while the warning
 * clip is showing or a gift popup is active. Starting a new game over an existing checkpoint goes
 * through the warning clip, whose Yes deletes the checkpoint and saves before moving to stage
 * select.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Galrarex.Anxi.iPhone;
using Scaleform;
using Scaleform.GFx;
using static GMSData;
using Apigee;

public class UI_Scene_MainMenu : Movie
{
    const string WELCOME_STR = "Welcome! ";
    /// <summary>
    /// Values index menuClip, whose length of 7 matches the seven members.
    /// </summary>
    enum MenuClipType
    {
        MAIN = 0,
        RESUME,
        BACK,
        ACHIEVEMENT,
        LEADERBOARD,
        WELCOME,
        VERSION,
    };

    Value[] menuClip = new Value[7];
    
    UI_Scene_CheckButton checkButton;
    CoroutineHandler handler;

    bool showPopup = false;

    /// <summary>
    /// Set when a gift popup is shown and cleared by OnDeactivePopup; while true, the menu buttons
    /// and the back key do nothing.
    /// </summary>
    bool activingPopup = false;

    public UI_Scene_MainMenu(SFManager sfmgr, SFMovieCreationParams cp) : base(sfmgr, cp)
    {
        base.SetFocus(true);

        gc = GameContext.GetInstance;

        // Reuses the check-button movie if it already exists, otherwise creates it; CheckGiftList
        // later shows gift popups through it.
        checkButton = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_CHECKBUTTON) as UI_Scene_CheckButton;
        if (checkButton == null)
        {
            checkButton = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON) as UI_Scene_CheckButton;
        }

        SetMainMenuBackKeyEvent();

        // Resets Unity's time scale to normal so time-scaled waits such as the one in
        // LoginStatusWatcher run at full speed in this menu.
        Time.timeScale = 1;

        if (ComponentSwitch.dratadexHub)
        {
            GalrarexWrapper.AutoLogin(null, null);
        }

        if (ComponentSwitch.dratadexNewsbanner2)
        {
            GalrarexWrapper.NewsBanner2Show();
        }

        if (ComponentSwitch.GMSEnabled)
            gc.gameData.GMS_SendAssetVarLog();
    }

    /// <summary>
    /// Polls once a second until login completes, then checks the gift list once and ends.
    /// </summary>
    IEnumerator LoginStatusWatcher()
    {
        while(true)
        {
            if (GalrarexWrapper.IsLoggedIn == true)
            {
                //Gift Crystal
                CheckGiftListForNotFirstPlay();
                break;
            }
            yield return new WaitForSeconds(1.0f);
        }

    }

    /// <summary>
    /// Stops the running handler if there is one and clears the field, so later calls do nothing;
    /// it runs before each exit from the menu.
    /// </summary>
    void StopCoroutine()
    {
        if (handler)
        {
            handler.Stop();
            handler = null;
        }
    }

    public void CheckGiftListForNotFirstPlay()
    {
        CheckGiftList(false);
    }

    /// <summary>
    /// With isFirst, a single local gift of InitCrystalPoint is built; otherwise the list comes
    /// from the server. A null or empty list shows nothing and leaves activingPopup unchanged.
    /// </summary>
    public void CheckGiftList(bool isFirst = false)
    {
        List<GiftItem> giftList;
        if (isFirst == true)
        {
            giftList = GiftCrystalFirstPlay(System.Convert.ToInt32(ComponentSwitch.InitCrystalPoint));
            //다이아 넣어주기
        }
        else
        {
            giftList = GameContext.GetInstance.gameData.GMS_GetGiftList();
        }

        if (giftList != null && giftList.Count > 0)
        {
            checkButton.SetPopupMsgFromGift(giftList);
            activingPopup = true;
            // The popup calls OnDeactivePopup when it closes, which unblocks the menu buttons.
            checkButton.OnDeactiveCallback = OnDeactivePopup;
        }
    }

    /// <summary>
    /// GiftItem is a struct, so declaring it without new compiles only because these three
    /// assignments cover all its fields before the Add.
    /// </summary>
    List<GiftItem> GiftCrystalFirstPlay(int amount)
    {
        List<GiftItem> giftList = new List<GiftItem>(1);

        GiftItem gift;
        gift.Index = -1;
        gift.comment = "First Play Gift";
        gift.count = amount;

        giftList.Add(gift);

        return giftList;
    }

    /// <summary>
    /// With a checkpoint present, the warning clip is shown instead of leaving; its Yes and No
    /// handlers decide the outcome.
    /// </summary>
    public void Main_StartGame_Clicked()
    {
        if (warningClip.visible == true)
            return;

        if (activingPopup == true)
            return;
        GalrarexWrapper.NewsBanner2Hide();

        if (gc.gameData.CheckpointAvailable() > 0)
        {
            // 이어하기를 선택하면 이어하기 정보 날아간다!!!  
            SWF_UI_Broker.GetInstance.SetMovieClipVisible(warningClip, true);
        }
        else
        {
            StopCoroutine();
            GotoStageSelect();

            checkButton = null;
            mainMenuClip = null;
            warningClip = null;
        }
    }

    /// <summary>
    /// The checkpoint is deleted and saved before the scene change, so the deletion persists.
    /// </summary>
    public void OnYes_warningClicked()
    {
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);

        gc.gameData.DeleteCheckpoint();
        gc.gameData.Save();
        StopCoroutine();
        GotoStageSelect();
    }

    public void OnNo_warningClicked()
    {
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL, true);
        SWF_UI_Broker.GetInstance.SetMovieClipVisible(warningClip, false);
    }

    Value mainMenuClip;

    //Main_Page clip
    public void OnRegisterMainMenuCallback(Value movClip)
    {
        // The loading UI is removed once the main page has registered.
        SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_LOADING);

#region Variables        
        Value[] menuValue = menuClip;
        mainMenuClip = movClip;
        Value resumeClip = mainMenuClip.GetMember("mainMenu").GetMember("all_resume");
        Value buttonLayout = movClip.GetMember("btnLayout");

        menuValue[(int)MenuClipType.MAIN] = mainMenuClip;
        menuValue[(int)MenuClipType.RESUME] = resumeClip;

        // With the hub switch on, the achievement button is shown only on iPhone, the leaderboard
        // button is shown, and the welcome text is set. With it off, a first launch without a save
        // file grants the initial crystals here.
        if (ComponentSwitch.dratadexHub)
        {
            menuValue[(int)MenuClipType.ACHIEVEMENT] = buttonLayout.GetMember("BL").GetMember("mc_Achiement");
            menuValue[(int)MenuClipType.LEADERBOARD] = buttonLayout.GetMember("BL").GetMember("mc_LeaderBoard");

            menuValue[(int)MenuClipType.WELCOME] = buttonLayout.GetMember("TR").GetMember("welcome");

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                SWF_UI_Broker.GetInstance.SetMovieClipVisible(menuValue[(int)MenuClipType.ACHIEVEMENT], true);
            }
            else
            {
                SWF_UI_Broker.GetInstance.SetMovieClipVisible(menuValue[(int)MenuClipType.ACHIEVEMENT], false);
            }

            SWF_UI_Broker.GetInstance.SetMovieClipVisible(menuValue[(int)MenuClipType.LEADERBOARD], true);

            SetLocalString(movClip);
            menuValue[(int)MenuClipType.WELCOME].SetText(WELCOME_STR + gc.gameData.UserName);
        }
        else
        {
            if (!GameContext.GetInstance.gameData.IsExistSaveFile())
            {
                GameContext.GetInstance.gameData.CrystalTransaction(TRANSACTION_TYPE.FIRST_PLAY_CRYSTAL_GIVE, System.Convert.ToInt32(ComponentSwitch.InitCrystalPoint));
            }
        }
#endregion
        // The resume button is shown only when a checkpoint exists; otherwise it is hidden and the
        // ActionScript side is asked to reposition the remaining buttons.
        if (gc.gameData.CheckpointAvailable() > 0)
        {
            SWF_UI_Broker.GetInstance.SetMovieClipVisible(resumeClip, true);
        }
        else
        {
            SWF_UI_Broker.GetInstance.SetMovieClipVisible(resumeClip, false);
            menuValue[(int)MenuClipType.MAIN].GetMember("mainMenu").CallAS3("Reposition_ResumeOff");
        }
    }

    /// <summary>
    /// The null check is needed because the WELCOME slot is filled only when the hub switch is on
    /// during registration.
    /// </summary>
    public void SetUserName(string name)
    {
        if (menuClip[(int)MenuClipType.WELCOME] != null)
            menuClip[(int)MenuClipType.WELCOME].SetText(WELCOME_STR + name);
    }

    //"Warning" clip
    Value warningClip;

    public void OnRegisterWarningCallback(Value movClip)
    {
        warningClip = movClip;
        LocalizedStringData a = GameContext.GetInstance.localizedStringData;
        movClip.GetMember("waring_title").SetText(":: Warning ::");
        movClip.GetMember("waring_text").SetText(a.GetString(1017));
        movClip.GetMember("yes").GetMember("yes_text").SetText(a.GetString(2503));
        movClip.GetMember("no").GetMember("no_text").SetText(a.GetString(2504));
    }

    public void On_GalrarexHub_Clicked()
    {
        if (warningClip.visible == true)
            return;

        if (activingPopup == true)
            return;
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);

        GalrarexWrapper.DashboardOpen();

    }
    /// <summary>
    /// The main menu movie is removed before the checkpoint loads, so it does not stay on screen
    /// during play.
    /// </summary>
    public void Main_ResumeGame_Clicked()
    {
        
        if (warningClip.visible == true)
            return;

        if (activingPopup == true)
            return;
        Debug.Log("Resum");
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        GalrarexWrapper.NewsBanner2Hide();
        StopCoroutine();
        // Clear the main menu screen. It shouldn't show up during gameplay.
        SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_MAINMENU);
        
        gc.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        GameContext.GetInstance.gameData.LoadCheckpoint();
    }

    /// <summary>
    /// Hides the menu clip and loads the upgrade scene additively, so this menu object stays alive
    /// underneath; the banner is hidden even when the popup check then returns.
    /// </summary>
    public void Main_Upgrade_Clicked()
    {
        if (warningClip.visible == true)
            return;
        GalrarexWrapper.NewsBanner2Hide();
        if (activingPopup == true)
            return;
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);

        SWF_UI_Broker.GetInstance.SetMovieClipVisible(mainMenuClip, false);
        Application.LoadLevelAdditive("SpecialUpgrade_Scaleform");
    }

    public void Main_Option_Clicked()
    {
        if (warningClip.visible == true)
            return;
        GalrarexWrapper.NewsBanner2Hide();
        if (activingPopup == true)
            return;
        
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);

        SWF_UI_Broker.GetInstance.SetMovieClipVisible(mainMenuClip, false);
        Application.LoadLevelAdditive("Option_SF");
    }

    public void Main_Information_Clicked()
    {
        if (warningClip.visible == true)
            return;
        GalrarexWrapper.NewsBanner2Hide();
        if (activingPopup == true)
            return;

        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);

        SWF_UI_Broker.GetInstance.SetMovieClipVisible(mainMenuClip, false);
        Application.LoadLevelAdditive("InfoMenu_SF");
    }    
    public void On_Achiement_Clicked()
    {
    }

    public void On_LeaderBoard_Clicked()
    {
    }

    
    public void On_NoticeBTN_Clicked()
    {
        if (activingPopup == true)
            return;

        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
    }

    /// <summary>
    /// Swaps the main menu movie for stage select through the scene mover.
    /// </summary>
    private void GotoStageSelect()
    {
        GalrarexWrapper.NewsBanner2Hide();
        GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        gc.sceneMover.ChangeEmptySWFScene(SWF_UI_Broker.SWF_MAINMENU, SWF_UI_Broker.SWF_STAGESELECT);
    }

    /// <summary>
    /// The banner and asset log are resent on every call when their switches are on, whether the
    /// clip is being shown or hidden.
    /// </summary>
    public void ShowMainMenu(bool visible)
    {
        SWF_UI_Broker.GetInstance.SetMovieClipVisible(mainMenuClip, visible);

        if (ComponentSwitch.dratadexNewsbanner2)
        {
            GalrarexWrapper.NewsBanner2Show();
        }

        if (ComponentSwitch.GMSEnabled)
            gc.gameData.GMS_SendAssetVarLog();
    }

	public void SetMainMenuBackKeyEvent()
	{
		gc.inputHandler.SetDelegateToBackKey(BackKeyEvent);
	}

	/// <summary>
	/// Ignored while a gift popup is active; otherwise shows a localized confirmation in the
	/// check-button movie, creating it if needed, and confirming quits the application.
	/// </summary>
	private void BackKeyEvent()
	{
        if (activingPopup == true)
            return;
		UI_Scene_CheckButton checkButton = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_CHECKBUTTON) as UI_Scene_CheckButton;
		if (checkButton == null)
		{
			checkButton = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON) as UI_Scene_CheckButton;
		}
		
		
        string msg = gc.localizedStringData.GetString(2505);
		checkButton.SetCheckMsg(msg, false, true);
		checkButton.OnConfirm = () => { Application.Quit(); };
	}

    private GameContext gc;
    private static UI_Scene_CheckButton.ModalDelegate fd;

    public void ResetLocalString()
    {
        SetLocalString(mainMenuClip);
    }

    /// <summary>
    /// Refreshes only the warning text, and only once the warning clip has registered.
    /// </summary>
    void SetLocalString(Value menuValue)
    {
        LocalizedStringData a = GameContext.GetInstance.localizedStringData; 
        if (warningClip != null)
        {
            warningClip.GetMember("waring_text").SetText(a.GetString(1017));
        }
    }

    public override void Update()
    {
    }

    /// <summary>
    /// Registered in CheckGiftList as the popup's deactivation callback; clearing the flag
    /// re-enables the menu buttons and back key.
    /// </summary>
    public void OnDeactivePopup()
    {
        activingPopup = false;
    }
}

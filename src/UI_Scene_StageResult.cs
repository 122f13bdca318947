/*
 * Stage result screen. SetResult records the outcome and, on success, grants the crystal reward
 * and stores the star grade; NotiClearMode may then mark a mode unlock. Flash then calls
 * OnRegisterMissionCallback with the success, fail and endless clips, and the code picks one by
 * btnState, fills it, disables in-game input and saves. Button handlers set next and call
 * EnterLastFrame, which runs the transition, saves, destroys the movie and re-enables input. An
 * open unlock popup blocks the buttons until OnClickPopupOK.
 */
using UnityEngine;
using Scaleform.GFx;
using System.Collections;

public class UI_Scene_StageResult : Movie
{
    public const int Success = 1;
    public const int Fail = 2;
    public const int EndlessOver = 3;

   private enum BTN_STATE
    {
        SUCCESS = 1,
        FAIL,
        ENDLESSOVER,
    }

    private enum UNLOCK_MODE
    {
        HELL = 1,
        ENDLESS,
        NONE,
    }

    /// <summary>
    /// Stays 0 until SetResult runs. In OnRegisterMissionCallback, 0 falls into the endless branch.
    /// </summary>
    private int btnState = 0;
    private int reward = 0;
    /// <summary>
    /// The balance before the stage reward; it is shown on the result screen.
    /// </summary>
    private int preCrystal = 0;
    /// <summary>
    /// Set by CalculateRewardCrystal from core HP (1 to 3). It is used as the frame of the star
    /// clip.
    /// </summary>
    private int starCnt = 0;
    private int stageClearedCount = 0;
    /// <summary>
    /// While true, the main menu, next, restart and special upgrade handlers return at once.
    /// </summary>
    private bool isShowPopup = false;
    private Value gameResult;

    private UNLOCK_MODE unlockMode = UNLOCK_MODE.NONE;

    private enum Next_Process 
    {
        RESTART,
        MAINMENU,
        STAGESELECT,
        ENDING,
        NONE
    }

    private Next_Process next = Next_Process.STAGESELECT;


    private bool showReviewPopup = false;   // 특성화된 동작을 위하여 별도의 flags 를 구성한다.
    private bool checkUserWillingToReview = true;           // 어떠한 경우라도, 권유 메시지는 하나만 나타나도록 하기 위해 추가했다.

    private UI_Scene_CheckButton reviewPopup = null;

    public UI_Scene_StageResult(Scaleform.SFManager sfmgr, Scaleform.SFMovieCreationParams cp) : base(sfmgr, cp)
	{
		// Closes the tower angle picker if it is still open when the result screen appears.
		Movie tempSWFMovie = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TOWERANGLE);
		if(null != tempSWFMovie)
		{
			sfmgr.DestroyMovie(tempSWFMovie);
			tempSWFMovie = null;
		}

    }

	//idx 1 : success
	//idx 2 : fail
	//idx 3 : 무한 성공
    public void SetResult(int frame)
    {
        btnState = frame;

        //preCrystal의 대입이 변경 전으로 갔다..
        preCrystal = GameContext.GetInstance.gameData.GetUserCrystal;

        if (frame == (int)BTN_STATE.SUCCESS)
        {
            int rewardGrade = 0;
            reward = CalculateRewardCrystal(out rewardGrade);

            GameContext context = GameContext.GetInstance;
            context.gameData.GMS_AddData(111, 20001, context.gameData.GetUserCrystal, reward);
            // Builds a log code from stage and grade: 80000 + stage×100 + (grade/3+1)×10 +
            // grade%3. For example, stage 5 with grade 2 gives 80512, and with grade 6 gives
            // 80530.
            context.gameData.GMS_AddData(111, 80000 + context.StageNum * 100 + ((rewardGrade / 3) +1) * 10 + (rewardGrade % 3), 0, 1);

            GameContext.GetInstance.gameData.CrystalTransaction(TRANSACTION_TYPE.STAGE_END, reward);
            FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_ATTAIN_CRYSTAL);

            // This stored grade is what CalculateRewardCrystal later reads as gotStar, so a replay
            // pays only the difference.
            GameContext.GetInstance.gameData.SetClearResultStarCnt(GameContext.GetInstance.StageNum, rewardGrade);
        }
		
    }

	public void NotiClearMode(int startMode, int clearMode)
	{
		// Equal modes mean nothing new was unlocked. Only a start of 0 and a clear of 4 sets HELL;
		// ENDLESS is never set here.
		if(startMode == clearMode)
			return;
		
		
		if(startMode == 0 && clearMode == 4)
            unlockMode = UNLOCK_MODE.HELL;
	}
    public void OnRegisterMissionCallback(Scaleform.GFx.Value flashValue1, Scaleform.GFx.Value flashValue2, Scaleform.GFx.Value flashValue3)
    {
        if (btnState == (int)BTN_STATE.SUCCESS)
        {
            // The play count is increased only on a successful clear.
            stageClearedCount = GameContext.GetInstance.gameData.AddPlayCount();
            // On stage 20 the main menu and restart buttons are hidden, leaving next.
            if (GameContext.GetInstance.StageNum == 20)
            {
                flashValue1.GetMember("Layout_complete").GetMember("btn_mainmenu").visible = false;
                flashValue1.GetMember("Layout_complete").GetMember("btn_restart").visible = false;

            }

            Value mainText = flashValue1.GetMember("title_TEXT");
            gameResult = flashValue1;
            SetResultTexts(flashValue1);

            SetResultData(flashValue1);


			// Shows the unlock popup and sets isShowPopup, which blocks navigation until
			// OnClickPopupOK.
			if(unlockMode != UNLOCK_MODE.NONE)
			{
				gameResult.SetMember("visiblePopUpWindow", true);
				SetUnlockPopupText(flashValue1);
				isShowPopup = true;
			}
        }
        else if (btnState == (int)BTN_STATE.FAIL)
        {
            gameResult = flashValue2;
            // The fail clip gets only an AS3 animation call; no texts or scores are filled.
            gameResult.GetMember("Layout_complete").GetMember("btnSU").CallAS3("MissionFailedSUAni");
        }
        else
        {
            gameResult = flashValue3;

            SetResultTexts(flashValue3);

            SetResultData(flashValue3);
        }

        // Input stays disabled until EnterLastFrame re-enables it.
        GameAssetManagers.GetInstance.ingameUI.enableInput = false;
        gameResult.visible = true;
        
        GameContext.GetInstance.gameData.Save();
    }
	
    public void EnterLastFrame()
    {
		GameContext context = GameContext.GetInstance;
		
		context.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
		
		// NONE matches no case, yet the data is still saved and the movie destroyed below.
		switch (next)
        {
			case Next_Process.STAGESELECT:
                Go_StageSelect();
                break;
            case Next_Process.RESTART:
                Go_Restart();
                break;
            case Next_Process.MAINMENU:
                Go_MainMenu();
                break;
            case Next_Process.ENDING:
                Go_Ending();
                break;
            default:
                break;
		}
		
		context.gameData.Save();
		
		sfMgr.DestroyMovie(this);
        
		if (GameAssetManagers.GetInstance.ingameUI != null)
        {
            GameAssetManagers.GetInstance.ingameUI.enableInput = true;
        }
    }

    public void SetRewardCrystal(int reward)
    {
        this.reward = reward;
    }

    private void SetResultData(Value resultValue)
    {
        // Endless runs show the wave count. Other modes compute the score first, then fill it in.
        if (GameContext.GetInstance.gameData.StageMode != STAGEMODE.ENDLESS)
        {
            GameScore gameScore = GameContext.GetInstance.gameData.gameScore;
            gameScore.CalculateScore();

            Value title_TEXT = resultValue.GetMember("title_TEXT");
            title_TEXT.GetMember("scoreState_tf").SetText(gameScore.TotalGameScore.ToString());
            title_TEXT.GetMember("resState_tf").SetText(gameScore.ResourceScore.ToString());
            title_TEXT.GetMember("reward").SetText(reward.ToString());
            title_TEXT.GetMember("coresState_tf").SetText(gameScore.CoreScore.ToString());

            Value resultStarCnt = null;
            string sumStr = string.Empty;
            int mag;
            // mag doubles every per-unit multiplier shown in hell mode. For example, a
            // resourceGain point of 5 is shown as " x 10".
            if (GameContext.GetInstance.gameData.StageMode == STAGEMODE.HELL)
            {
                mag = 2;
                resultValue.GetMember("stars_silver").visible = false;
                resultStarCnt = resultValue.GetMember("stars_gold");
            }
            else
            {
                mag = 1;
               resultValue.GetMember("stars_gold").visible = false;
                resultStarCnt = resultValue.GetMember("stars_silver");
               
            }

			//	- 반짝이는 star Animation Frame Moved to star graphic object -
			resultStarCnt.GotoAndStop(starCnt);
            
			title_TEXT = resultValue.GetMember("sub_TEXT");
			
			sumStr = " x " + (GameScore.ScorePoint.resourceGain * mag).ToString();
			title_TEXT.GetMember("resGainState_tf").SetText(gameScore.ResourceGain.ToString() + sumStr);
			
			sumStr = " x " + (GameScore.ScorePoint.resourceLeft * mag).ToString();
			title_TEXT.GetMember("resLeftState_tf").SetText(gameScore.ResourceLeft.ToString() + sumStr);
			
			sumStr = " x " + (GameScore.ScorePoint.resourceMaxpoint * mag).ToString();
			title_TEXT.GetMember("resRecState_tf").SetText(gameScore.ResourecRecord.ToString() + sumStr);
			
			sumStr = " x " + (GameScore.ScorePoint.coreMainRemainHP * mag).ToString();
			title_TEXT.GetMember("remainState_tf").SetText(gameScore.MainCoreRemainHP.ToString() + sumStr);

            title_TEXT = resultValue.GetMember("fix_TEXT");
            title_TEXT.GetMember("crystalState_tf").SetText(preCrystal.ToString());
        }
        else 
        {
            int endlessWaveCount = GameAssetManagers.GetInstance.waveControl.GetWaveCount();
            resultValue.GetMember("waveCount").GetMember("waveCount_text").SetText(endlessWaveCount.ToString());
            resultValue.GetMember("title_TEXT").GetMember("reward").SetText(reward.ToString());
            resultValue.GetMember("fix_TEXT").GetMember("crystalState_tf").SetText(preCrystal.ToString());
            
        }


    }

    public void OnMainmenuClicked()
    {
        if (isShowPopup)
            return;

        if (CheckReviewNeeds())
            return;

        GameContext context = GameContext.GetInstance;
        // On stage 20 outside endless mode this only sets next to ENDING and returns;
        // EnterLastFrame is not called here.
        if (context.StageNum == 20 && GameContext.GetInstance.gameData.StageMode != STAGEMODE.ENDLESS)
        {
            next = Next_Process.ENDING;
            return;
        }

        next = Next_Process.MAINMENU;
        EnterLastFrame();
    }
	
	// - this function is intentionally named "next" not "stageselect" when the mode is hell. caused by naming from the start
    public void OnNextClicked()
    {
        if (isShowPopup)
            return;

        if(CheckReviewNeeds())
            return;
		
		GameContext context = GameContext.GetInstance;
        if (context.StageNum == 20 && GameContext.GetInstance.gameData.StageMode != STAGEMODE.ENDLESS)
        {
            next = Next_Process.ENDING;
            return;
        }

        next = Next_Process.STAGESELECT;
        EnterLastFrame();
    }

    /// <summary>
    /// Always returns false, so the button handlers never stop at this check. It only clears
    /// checkUserWillingToReview.
    /// </summary>
    private bool CheckReviewNeeds()
    {
        checkUserWillingToReview = false;

        return false;
    }

    public void OnRestartClicked()
    {
        if (isShowPopup)
            return;

        if (CheckReviewNeeds())
            return;
		
        next = Next_Process.RESTART;
        EnterLastFrame();
    }

    public void OnClickPopupOK()
    { 
        isShowPopup = false;
		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
    }
	
	/// <summary>
	/// Hides the result clip and loads the upgrade scene additively on top, without destroying this
	/// movie.
	/// </summary>
	public void OnSpecialUpgrade()
	{
		if(isShowPopup)
			return;

		GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
		gameResult.visible = false;
		Application.LoadLevelAdditive("SpecialUpgrade_Scaleform");
	}
	
	
	public void ShowStageResult(bool visible)
	{
		if(gameResult != null)
			gameResult.visible = visible;
	}
	
    private void Go_StageSelect()
	{
		GameContext context = GameContext.GetInstance;

        context.sceneMover.GotoStageSelect();
    }
	
    private void Go_MainMenu()
	{

		GameContext context = GameContext.GetInstance;
        context.sceneMover.GotoMainMenu();
    }

    private void Go_Restart()
	{
        CStageBase stage = GameContext.GetInstance.stage;

        // The implicit bool check skips the restart when no stage is present.
        if (stage)
           stage.RestartStage();
    }

	private void Go_NextStage()
	{
		GameContext context = GameContext.GetInstance;

        // A successful clear of stage 20 outside endless mode goes to the ending; every other case
        // loads StageNum + 1.
        if (context.StageNum == 20 && btnState == (int)BTN_STATE.SUCCESS && GameContext.GetInstance.gameData.StageMode != STAGEMODE.ENDLESS)
        {
            context.sceneMover.GoToEnding();
            return;
        }

		context.sceneMover.GotoBattlefieldStage(context.StageNum + 1);
	}
	
    private void Go_Ending()
	{
		GameContext context = GameContext.GetInstance;
        context.sceneMover.GoToEnding();
    }

    public void ShowReview()
    {
        if (reviewPopup == null)
        {
            // The popup is created only once; the null check stops repeat calls, including the
            // per-frame calls from Update. Confirm and cancel both start the same delayed reset.
            reviewPopup = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON, true) as UI_Scene_CheckButton;
            reviewPopup.PreInitializeMsg(3015, false, true);

            reviewPopup.OnConfirm = () =>
            {
                CoroutineHandler.Start_Coroutine(TurnOffReviewPopup());
            };

            reviewPopup.OnCancel = () =>
            {
                CoroutineHandler.Start_Coroutine(TurnOffReviewPopup());
            };
        }
    }
    /// <summary>
    /// After one second, clears the popup reference and the flag, so ShowReview would build a new
    /// popup if asked again.
    /// </summary>
    IEnumerator TurnOffReviewPopup()
    {
        yield return new WaitForSeconds(1f);
        reviewPopup = null;
        showReviewPopup = false;
    }
	
    private void SetResultTexts(Value resultValue)
    {
        GameContext context = GameContext.GetInstance;
        LocalizedStringData lString = GameContext.GetInstance.localizedStringData;

        Value resultTitle = resultValue.GetMember("title_TEXT");

        resultTitle.GetMember("score_tf").SetText(lString.GetString(2653));  //_2013_pre_1_text_change_____5_total_score
        resultTitle.GetMember("res_tf").SetText(lString.GetString(2654));  //_2013_pre_1_text_change_____7_resource_point
        resultTitle.GetMember("cores_tf").SetText(lString.GetString(2658));  //_2013_pre_1_text_change_____6_core_point

        resultTitle.GetMember("sub_tf").SetText(lString.GetString(2491));  //_2013_pre_1_text_change_____19_result_point

        resultTitle = resultValue.GetMember("sub_TEXT");
        resultTitle.GetMember("resGain_tf").SetText(lString.GetString(2655));  //_2013_pre_1_text_change_____8_resource
        resultTitle.GetMember("resLeft_tf").SetText(lString.GetString(2656));  //_2013_pre_1_text_change_____9_remain
        resultTitle.GetMember("resRec_tf").SetText(lString.GetString(2657));  //_2013_pre_1_text_change_____10_record
        resultTitle.GetMember("remain_tf").SetText(lString.GetString(2659));  //_2013_pre_1_text_change_____11_hp

        int titleStringId = context.gameData.StageMode == STAGEMODE.ENDLESS ? 2651 : 2651;  //_2013_pre_1_text_change_____13_victoty_  //_2013_pre_1_text_change_____12_mission_complete
        int congStrinId = context.gameData.StageMode == STAGEMODE.ENDLESS ? 2652 : 2652;  //_2013_pre_1_text_change_____14_complete_    //_2013_pre_1_text_change_____22_com1_

        resultTitle = resultValue.GetMember("fix_TEXT");
        resultTitle.GetMember("title_tf").SetText(lString.GetString(titleStringId));
        resultTitle.GetMember("cong_tf").SetText(lString.GetString(congStrinId));

        if (context.gameData.StageMode == STAGEMODE.ENDLESS)
        {
            resultValue.GetMember("waveCount").GetMember("wave_text").SetText(lString.GetString(2496));  //_2013_pre_1_text_change_____23_wave

        }


        resultTitle = resultValue.GetMember("Layout_complete").GetMember("btn_restart");
        resultTitle.GetMember("restart_tf").SetText(lString.GetString(2499));  // _2013_pre_1_text_change_____26_retry

        // Localize states 1 and 4 call the AS3 layout function LanguageSettingKorean on the button
        // layout.
        int lang_state = context.localizedStringData.LocalizeState;
        if (lang_state == 1 || lang_state == 4)
            resultValue.GetMember("Layout_complete").CallAS3("LanguageSettingKorean");


        resultTitle = resultValue.GetMember("Layout_complete").GetMember("btn_mainmenu");
        resultTitle.GetMember("mainmenu_tf").SetText(lString.GetString(2501));  // _2013_pre_1_text_change_____28_main_menu_1

        resultTitle = resultValue.GetMember("Layout_complete").GetMember("btn_next");
        if (context.StageNum != 20 && GameContext.GetInstance.gameData.StageMode != STAGEMODE.ENDLESS)
                resultTitle.GetMember("next_tf").SetText(lString.GetString(2509));  // _2013_pre_1_text_change_____27_next_stage
        else 
                resultTitle.GetMember("next_tf").SetText(lString.GetString(2509));  
    }


	private void SetUnlockPopupText(Value resultValue)
	{
		LocalizedStringData lString = GameContext.GetInstance.localizedStringData;
		Value parent		=	resultValue.GetMember("result_popUp");
		Value title_tf		=	parent.GetMember("result_title");
		Value main_Tf		=	parent.GetMember("result_text");
		Value yes_Tf		=	parent.GetMember("confirm").GetMember("yes_text");

		// The title is the localized string, a space, then the stage number, such as "<text> 12".
		title_tf.SetText(lString.GetString(2490) + " " + GameContext.GetInstance.StageNum.ToString());



		// HELL selects image frame 2 and ENDLESS frame 3. NONE leaves the main text and image
		// unchanged.
		if(unlockMode == UNLOCK_MODE.HELL)
		{
			main_Tf.SetText(GetCompoundStr(2494, 2607));	//_2013_pre_text_change_____25_new_unlock?   //For Hell mode unlock
			parent.GetMember("ModeImg").GotoAndStop(2);
		}
		else if(unlockMode == UNLOCK_MODE.ENDLESS)
		{
			main_Tf.SetText(GetCompoundStr(2495, 2607));	//_2013_pre_text_change_____25_new_unlock? //For Endless mode unlock
			parent.GetMember("ModeImg").GotoAndStop(3);
		}
		
		yes_Tf.SetText(lString.GetString(2608));
	}

    /// <summary>
    /// Pays only the difference between the reward for this result and the reward already earned on
    /// the stage. Row (int)StageMode of expectReward is the target, and the stored grade selects
    /// the old reward: above 3 means row 1 with 3 subtracted. For example, a stored grade of 2 and
    /// full HP in row 0 gives 30 − 20 = 10. A stored grade of 5 and full HP in row 0 gives 30 − 50,
    /// which is clamped to 0.
    /// </summary>
    private int CalculateRewardCrystal(out int rewardGrade)
    {
        GameContext context = GameContext.GetInstance;
        CorePool corePool = CorePool.GetInstance;
        int gotStar = context.gameData.GetClearResultStarCnt(context.StageNum);

        float hpPercent = corePool.GetMainCoreListCurrentTotalHP() / corePool.MainCorestoalMaxHP;
        // The cast truncates, so 99.9% becomes 99 and earns two stars; only exactly 100 earns
        // three.
        int hp = (int)(hpPercent * 100.0f);

        int[,] expectReward = new int[2, 4] {
            {0, 10, 20, 30},
            {0, 40, 50, 60}
        };

        int rewardPrevIdx = gotStar > 3 ? 1 : 0;
        gotStar = gotStar > 3 ? gotStar - 3 : gotStar;

        int rewardCrystal = 0;

        // A hell clear is recorded whatever the HP. A perfect clear is recorded only at 100.
        if (context.gameData.StageMode == STAGEMODE.HELL)
            context.gameData.HellClear(context.StageNum);

        if (hp == 100)
        {
            starCnt = 3;
            if (context.gameData.StageMode == STAGEMODE.HELL)
                context.gameData.PrefectClear(context.StageNum);

            rewardCrystal = expectReward[(int)context.gameData.StageMode, 3] - expectReward[rewardPrevIdx, gotStar];
            rewardGrade = context.gameData.StageMode == STAGEMODE.HELL ? 6 : 3; //보상 등급(4스타(완벽클리어)는 6, 3스타(무료)는 3)
        }
        else if (50 <= hp && hp <= 99)
        {
            starCnt = 2;
            rewardCrystal = expectReward[(int)context.gameData.StageMode, 2] - expectReward[rewardPrevIdx, gotStar];
            rewardGrade = context.gameData.StageMode == STAGEMODE.HELL ? 5 : 2;
        }
        else
        {
            starCnt = 1;
            rewardCrystal = expectReward[(int)context.gameData.StageMode, 1] - expectReward[rewardPrevIdx, gotStar];
            rewardGrade = context.gameData.StageMode == STAGEMODE.HELL ? 4 : 1;
        }

        // Clamped so that a weaker replay never takes crystals away.
        if (rewardCrystal < 0)
            rewardCrystal = 0;

        return rewardCrystal;
    }

    /// <summary>
    /// Joins the localized strings with a space after each one, trailing space included. For
    /// example, ids A and B give "A B ".
    /// </summary>
    private string GetCompoundStr(params int[] arguments)
    {
        LocalizedStringData lString = GameContext.GetInstance.localizedStringData;
        string rString = string.Empty;

        for (int i = 0; i < arguments.Length; i++)
        {
            rString += lString.GetString(arguments[i]);
            rString += " ";
        }

        return rString;
    }

    /// <summary>
    /// While showReviewPopup is true this runs every frame, but ShowReview builds the popup only
    /// once.
    /// </summary>
    public override void Update()
    {
        if (showReviewPopup)
        {
            checkUserWillingToReview = false;
			ShowReview();
        }
    }
}

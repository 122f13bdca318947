/*
 * Drives the in-battle HUD Scaleform movie: Flash register callbacks hand in clip handles, and
 * button handlers spend the shared ether count in CorePool, toggle pause and game speed, and open
 * tutorial tips and purchase windows. The register callbacks must run before the handlers that use
 * their clips. OnRegisterTutorialGlowCallback sets clip_UiLayOut, and OnRegisterWave_TCallback
 * then relies on it because it calls VisibleBlackBG. The static isPausing flag, isCoreLaserReady
 * and targetPos are shared between the pause, ether and laser paths. The nested GlowController
 * queues the tutorial highlight glows that the HUD turns on so they can be turned off later.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Scaleform;
using Scaleform.GFx;

public class UI_Scene_BattleField : Movie
{
    /// <summary>
    /// Ether buttons act only when StageNum is at least this value or the game is in endless mode.
    /// </summary>
    const int core_EtherEnableStage = 1;
    const string ROOT = "root";

    /// <summary>
    /// Kept at 0 here; nothing in this class writes or reads it.
    /// </summary>
    public int coreHPRate = 0;

    public Clip_CoreHPState clipCoreHPState;

    public Clip_WaveInfo clipWaveInfo;

    /// <summary>
    /// Ether counter text fields, one per button; each stays null until a register callback assigns
    /// it, so SetCoreEtherCnt null-checks them all.
    /// </summary>
    private Value clip_coreRepairCnt;
    private Value clip_coreLaserCnt;
    private Value clip_coreTimeStopCnt;
    private Value clip_coreAtkSpdUpCnt;
    private Value clip_coreSubCoreCnt;

    private Value clip_coreLaserButton;
    private Value clip_UiLayOut;
    private Value clip_Wave;
    private Value clip_Eye;
    private Value clip_Tuto_Enemy;
    private Value clip_Tuto_Tower;

    /// <summary>
    /// True while the laser is armed. Arming already took one ether from the count, so disarming
    /// refunds it and the repair button reuses it.
    /// </summary>
    private bool isCoreLaserReady = false;
    /// <summary>
    /// Game speed saved at construction and again on each pause.
    /// </summary>
    private float preTimeScale = 0;
    /// <summary>
    /// Seconds accumulated since the last core HP resource refresh.
    /// </summary>
    private float rscUpdateCycle = 0;

    /// <summary>
    /// Non-null while a laser target marker exists; Eter_Attack_Clicked refuses to arm again until
    /// DeleteCoreAtkPos clears it.
    /// </summary>
    private EtherAtkTargetPos targetPos = null;
    public bool clickablePause = true;

    private GlowController glowController = new GlowController();

    public UI_Scene_BattleField(SFManager sfmgr, SFMovieCreationParams cp)
        : base(sfmgr, cp)
    {
        // Capacity 10 only presizes the map; the keys are added later by OnRegisterWave_TCallback
        // and OnRegisterTutorialGlowCallback.
        preTimeScale = GameContext.GetInstance.gameData.GameSpeed;

        valueDictionary = new Dictionary<string, Value>(10);
        // The back key starts out opening the pause menu; TogglePauseMenu rebinds it to the quit
        // prompt on resume, and SetBackKeyEvent restores this binding.
        GameContext.GetInstance.inputHandler.SetDelegateToBackKey(OptionCliked_InGame);

    }
    /// <summary>
    /// Static, so every HUD instance and ClipEye_GotoAndPlay see the same pause state.
    /// </summary>
    public static bool isPausing = false;

    /// <summary>
    /// Refreshes the core HP resources about once per second. For example, frames of 0.6 s give
    /// 0.6, then 1.2, which is over 1, so it refreshes and resets to 0. Any time past 1 second is
    /// dropped, not carried over.
    /// </summary>
    public override void Update()
    {
        rscUpdateCycle += Time.deltaTime;
        if (rscUpdateCycle > 1)
        {
            RenewalResource();
            rscUpdateCycle = 0.0f;
        }
    }

    public void TurnSilverEyeTutorialArrwoOn(bool on)
    {
        clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("arrow_silver").visible = on;
    }

    public void SetBackKeyEvent()
    {
        GameContext.GetInstance.inputHandler.SetDelegateToBackKey(OptionCliked_InGame);
    }

    /// <summary>
    /// Bound to the back key after the pause menu closes. It asks for confirmation with localized
    /// string 47 and quits the application on confirm.
    /// </summary>
    private void BackKeyEvent()
    {
        UI_Scene_CheckButton checkButton
        = (SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON, false) as UI_Scene_CheckButton);

        string msg = GameContext.GetInstance.localizedStringData.GetString(47);
        checkButton.SetCheckMsg(msg, false, true);
        checkButton.OnConfirm = delegate() { Application.Quit(); } ;
    }

    /// <summary>
    /// Looks up the HP clip among SF_Clip-tagged objects by name. If none exists, clipCoreHPState
    /// stays null, which RenewalResource tolerates but SetInputEnable does not.
    /// </summary>
    public void OnRegisterHPbarCallback(Value flashValue, Value hell2)
    {
        GameObject[] clipObjects = GameObject.FindGameObjectsWithTag("SF_Clip");
        GameObject hpObject = Array.Find(clipObjects, (GameObject obj) => { return obj.name == "Clip_CoreHPState"; });
        if (hpObject != null)
        {
            clipCoreHPState = hpObject.GetComponent<Clip_CoreHPState>();
            clipCoreHPState.Init(flashValue, hell2, true);
            clipCoreHPState.RenewalResource();
        }
    }

    public void OnRegisterWeatherCallback(Value flashValue)
    {
        GameObject[] clipObjects = GameObject.FindGameObjectsWithTag("SF_Clip");
        GameObject weatherObject = Array.Find(clipObjects, (GameObject obj) => { return obj.name == "Clip_WeatherInfo"; });
        if (weatherObject != null)
        {
            // Hands the Flash clip to the weather component, then resets the weather to none so
            // the clip starts in a known state.
            weatherObject.GetComponent<UIClip>().flashclip = flashValue;
            WeatherChange.GetInstance.ChangeWeather(CWeatherEffect.WEATHER_EFFECT.NONE);
        }
    }


    /// <summary>
    /// Besides the wave clip, this registers the root and both black backgrounds under ROOT, BACKBG
    /// and FRONTBG. Dictionary.Add throws on a duplicate key, so this may run only once per
    /// instance.
    /// </summary>
    public void OnRegisterWave_TCallback(Value flashValue, Value pointValue)
    {
        GameObject[] clipObjects = GameObject.FindGameObjectsWithTag("SF_Clip");
        GameObject waveObject = Array.Find(clipObjects, (GameObject obj) => { return obj.name == "Clip_WaveInfo"; });
        if (waveObject != null)
        {
            clipWaveInfo = waveObject.GetComponent<Clip_WaveInfo>();
            clipWaveInfo.SetValueClip(flashValue, true);
            clipWaveInfo.SetWavePointValue(pointValue.GetMember("wave_start"), pointValue.GetMember("wave_end"));
        }
        valueDictionary.Add(ROOT, flashValue.GetMember(ROOT));
        valueDictionary.Add("BACKBG", valueDictionary[ROOT].GetMember("Bsolid_Back"));
        valueDictionary.Add("FRONTBG", valueDictionary[ROOT].GetMember("Bsolid_Front"));

        // Both backgrounds start hidden. VisibleBlackBG also uses clip_UiLayOut, so
        // OnRegisterTutorialGlowCallback must already have run.
        VisibleBlackBG(true, false);
        VisibleBlackBG(false, false);

    }

    /// <summary>
    /// Binds all five ether counters and fills each with the same current count. The Attack clip is
    /// kept as the laser button for SetCoreLaserBtnSelect.
    /// </summary>
    public void OnRegisterEtherUICallback(Value flashValue)
    {
        string cnt = CorePool.GetInstance.CurrentEtherCount.ToString();
        clip_coreLaserButton = flashValue.GetMember("Attack");
        clip_coreLaserCnt = clip_coreLaserButton.GetMember("attackCount");
        clip_coreLaserCnt.SetText(cnt);

        Value tmp = flashValue.GetMember("Repair");
        clip_coreRepairCnt = tmp.GetMember("repairCount");
        clip_coreRepairCnt.SetText(cnt);

        tmp = flashValue.GetMember("TimeStop");
        clip_coreTimeStopCnt = tmp.GetMember("TimeCount");
        clip_coreTimeStopCnt.SetText(cnt);

        tmp = flashValue.GetMember("Cube");
        clip_coreAtkSpdUpCnt = tmp.GetMember("CudeCount");
        clip_coreAtkSpdUpCnt.SetText(cnt);

        tmp = flashValue.GetMember("subcorebuild");
        clip_coreSubCoreCnt = tmp.GetMember("CoresubCount");
        clip_coreSubCoreCnt.SetText(cnt);
    }

    /// <summary>
    /// Alternate layout: the passed clip itself is the laser button and only its counter is bound.
    /// </summary>
    public void OnRegisterRightDownUICallback(Value flashValue)
    {
        clip_coreLaserButton = flashValue;
        clip_coreLaserCnt = clip_coreLaserButton.GetMember("attackCount");
        clip_coreLaserCnt.SetText(CorePool.GetInstance.CurrentEtherCount.ToString());
    }

    public void OnRegisterLeftDownUICallback(Value flashValue)
    {
        Value leftDown = flashValue;
        // The broker shows the clip before its repair counter is bound and filled.
        SWF_UI_Broker.GetInstance.SetMovieClipVisible(leftDown, true);
        clip_coreRepairCnt = leftDown.GetMember("repairCount");
        clip_coreRepairCnt.SetText(CorePool.GetInstance.CurrentEtherCount.ToString());
    }

    public void OnRegisterTutorialGlowCallback(Value UI_LayOut)
    {
        OnRegisterTutorialGlowCallback(UI_LayOut, null);
    }

    /// <summary>
    /// The single-argument overload passes null for wave, which leaves clip_Wave null, and the
    /// GLOW_WAVE glow then has no clip. The Add calls throw if this runs twice.
    /// </summary>
    public void OnRegisterTutorialGlowCallback(Value UI_LayOut, Value wave)
    {
        clip_UiLayOut = UI_LayOut;
        clip_Wave = wave;
        Value LT = UI_LayOut.GetMember("LT").GetMember("LT_UI");


        valueDictionary.Add("HitEff", LT.GetMember("Hit_Effect"));
        valueDictionary.Add("Achive_MSG", LT.GetMember("Achievement_Msg"));

        clip_Eye = LT.GetMember("Eye");
        clip_Tuto_Enemy = LT.GetMember("NewEnemy");
        clip_Tuto_Tower = LT.GetMember("NewTower");

        // Eye state: hidden when the eye cannot be used, played from frame 3 when usable and not
        // yet used, and hidden once used.
        if (clip_Eye != null)
        {
            if (!TacticsAnalysis.IsEyeUsable())
            {
                clip_Eye.visible = false;
            }
            else if (!GameContext.GetInstance.gameData.IsSilverEyeUsed())
            {
                clip_Eye.GotoAndPlay(3);
            }
            else
            {
                clip_Eye.visible = false;
            }
        }
    }

    /// <summary>
    /// Needs OnRegisterTutorialGlowCallback to have run first. Without it the indexer throws
    /// because the key is absent, before the null check is reached.
    /// </summary>
    public void SetAchivementMsg(int msgNum)
    {
        if (valueDictionary["Achive_MSG"] != null)
        {
            valueDictionary["Achive_MSG"].GotoAndPlay((int)EffectState.ACTICE);

            LocalizedStringData stringData = GameContext.GetInstance.localizedStringData;
            valueDictionary["Achive_MSG"].GetMember("Achievement_text").SetText(stringData.GetString(msgNum));
        }
    }

    /// <summary>
    /// Ether buttons are locked while the current stage tutorial is unfinished or the tower build
    /// tutorial is running.
    /// </summary>
    bool IsTutorialUndergoing()
    {
        return (GameAssetManagers.GetInstance.EventTutorial.IsCurrentStageTutorialDone == false) ||
            GameAssetManagers.GetInstance.EventTutorial.IsTowerBuildTutorialOn;
    }

    /// <summary>
    /// Switches the main core to heal mode. Guards run in order: tutorial, open pause menu, open
    /// build menu, core already at full HP, and no ether with no armed laser. The last two play the
    /// error sound.
    /// </summary>
    public void Eter_Repair_Clicked()
    {
        if(IsTutorialUndergoing())
        {
            return;
        }

        Movie movie = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_PAUSEMENU);
        if (movie != null)
        {
            return;
        }

        UI_Scene_TowerBuild towerBuildUI = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TOWERBUILD_UI) as UI_Scene_TowerBuild;
        if (towerBuildUI.IsShowBuildMenu())
        {
            return;
        }

        // Compares the summed current HP of all main cores with the stored total max; equal means
        // nothing to repair.
        if (CorePool.GetInstance.GetMainCoreListCurrentTotalHP() == CorePool.GetInstance.MainCorestoalMaxHP)
        {
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.ERROR);
            return;
        }
        if (CorePool.GetInstance.CurrentEtherCount == 0 && !isCoreLaserReady)
        {
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.ERROR);
            return;
        }

        if (GameContext.GetInstance.StageNum >= core_EtherEnableStage || GameContext.GetInstance.isEndlessMode)
        {
            CoreBase[] cores = CorePool.GetInstance.GetMainCoreList().ToArray();
            // Only the first main core is checked and switched.
            CoreBase core = cores[0];

            if (core != null)
            {
                // Clicking repair while the core is already healing does nothing and spends
                // nothing.
                if (core.EtherMode != ETHER_TYPE.HEAL)
                {
                    clip_UiLayOut.GetMember("LD_UI").GetMember("eter_effect").GotoAndPlay((int)EtherEffectState.ON);
                    clip_UiLayOut.GetMember("LD_UI").GetMember("eterEF1").GotoAndPlay((int)EffectState.ACTICE);
                    core.EtherMode = ETHER_TYPE.HEAL;
                    FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_USE_ETHER);
                    core.effectSoundPlayer.EffectSoundPlay(EffectSoundPlayer.COMMON_SOUND.CORE_READY, false);

                    if (core.HeadRotation != null)
                    {
                        core.HeadRotation.RotSpeed = core.HeadRotHealingSpeed;
                    }

                    // An armed laser already took its ether, so repair reuses it instead of taking
                    // another. For example, count 3, arm the laser and it drops to 2; click repair
                    // and it stays 2 while the laser is disarmed.
                    if (isCoreLaserReady)
                    {
                        isCoreLaserReady = false;
                        GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.DEFAULT);
                        SetCoreLaserBtnSelect(false);
                    }
                    else
                    {
                        SetCoreEtherCnt(--CorePool.GetInstance.CurrentEtherCount);
                    }
                }
            }
        }

    }

    /// <summary>
    /// Toggles laser aiming. Arming spends one ether and switches input to CORE_LASER; a second
    /// click disarms and refunds it.
    /// </summary>
    public void Eter_Attack_Clicked()
    {
        if (IsTutorialUndergoing())
        {
            return;
        }

        Movie pauseUI = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_PAUSEMENU);
        if (pauseUI != null)
        {
            return;
        }

        // A laser target is still placed, so a new one cannot be armed yet.
        if(targetPos != null)
        {
            return;
        }

        UI_Scene_TowerBuild towerBuildUI = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TOWERBUILD_UI) as UI_Scene_TowerBuild;
        if (towerBuildUI.IsShowBuildMenu())
        {
            return;
        }

        GameContext context = GameContext.GetInstance;
        // The armed flag lets the toggle pass at zero ether, so it can always disarm. For example,
        // count 1 arms to 0, and the next click disarms back to 1.
        if (CorePool.GetInstance.CurrentEtherCount > 0 || isCoreLaserReady)
        {
            if (context.StageNum >= core_EtherEnableStage || context.isEndlessMode)
            {
                isCoreLaserReady = !isCoreLaserReady;

                if (isCoreLaserReady)
                {
                    GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.CORE_LASER);
                    SetCoreLaserBtnSelect(true);
                    SetCoreEtherCnt(--CorePool.GetInstance.CurrentEtherCount);
                }
                else
                {
                    GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.DEFAULT);
                    SetCoreLaserBtnSelect(false);
                    SetCoreEtherCnt(++CorePool.GetInstance.CurrentEtherCount);
                }
            }
        }
    }

    /// <summary>
    /// Always refunds one ether, so callers should use it only while the laser is armed. It does
    /// not change the input method.
    /// </summary>
    public void CancelCoreLaserMode()
    {
        Debug.Log("Cancel");
        SetCoreLaserBtnSelect(false);
        SetCoreEtherCnt(++CorePool.GetInstance.CurrentEtherCount);
        isCoreLaserReady = false;
    }

    /// <summary>
    /// Starts a timed time-stop ether and spends one. Unlike repair and attack, there is no pause,
    /// build menu or stage check here.
    /// </summary>
    public void Eter_TimeStop_Clicked()
    {
        if (IsTutorialUndergoing())
        {
            return;
        }
        if (CorePool.GetInstance.CurrentEtherCount == 0)
        {
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.ERROR);
            return;
        }
        CoreTimedEther.CreateTimedEther(ETHER_TYPE.TIME_STOP);
        CorePool.GetInstance.CurrentEtherCount--;
        SetCoreEtherCnt(CorePool.GetInstance.CurrentEtherCount);
    }

    /// <summary>
    /// Same flow as time stop, but starts the tower boost timed ether.
    /// </summary>
    public void Eter_AtkSpdUp_Clicked()
    {
        if (IsTutorialUndergoing())
        {
            return;
        }
        if (CorePool.GetInstance.CurrentEtherCount == 0)
        {
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.ERROR);
            return;
        }
        CoreTimedEther.CreateTimedEther(ETHER_TYPE.BOOST_TOWER);
        CorePool.GetInstance.CurrentEtherCount--;
        SetCoreEtherCnt(CorePool.GetInstance.CurrentEtherCount);
    }

    /// <summary>
    /// Only shows in-game text 1037 and switches input to sub-core placement. The ether count is
    /// not changed here.
    /// </summary>
    public void Eter_SubCoreBuild_Clicked()
    {
        if (IsTutorialUndergoing())
        {
            return;
        }
        if (CorePool.GetInstance.CurrentEtherCount == 0)
        {
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.ERROR);
            return;
        }
       
        GameAssetManagers.GetInstance.ingameUI.MessageTextUI.DisplayInGameText(1037);
        GameAssetManagers.GetInstance.ingameUI.ChangeInputMethod(IngameUI.eINPUTMETHOD.CONSTRUCT_SUBCORE);
    }

    /// <summary>
    /// Back key and option button entry point. Every guard returns silently: stage still loading,
    /// pause clicks disabled, a purchase in progress, stage tutorial unfinished, the two-button
    /// popup showing, stage result open, or already paused. Only when none applies does it reach
    /// TogglePauseMenu, so this path only ever opens the menu.
    /// </summary>
    public void OptionCliked_InGame()
    {
        if (!GameContext.GetInstance.stage.loadComplete)
        {
            return;
        }

        if (clickablePause == false)
        {
            return;
        }

        if (UI_PURCHASEWINDOW_STATUS.PURCHASETYPE != TRANSACTION_TYPE.NONE)
        {
            return;
        }

        if(GameAssetManagers.GetInstance.EventTutorial.IsCurrentStageTutorialDone == false)
        {
            return;
        }

        Movie checkButton = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_CHECKBUTTON);
        if (checkButton != null && checkButton.IsClipVisible("twoBtnPopup"))
        {
            return;
        }

        Movie stageResult = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_STAGERESULT);
        if (stageResult != null)
        {
            return;
        }

        if (isPausing)
        {
            return;
        }


        TogglePauseMenu();
    }

    /// <summary>
    /// Opens the silver eye purchase window if the eye is usable and unused. Input must be enabled
    /// and the game not paused.
    /// </summary>
    public void OnEyeClicked()
    {
        if (!GameContext.GetInstance.stage.loadComplete)
        {
            return;
        }

        if (isPausing || (!GameAssetManagers.GetInstance.ingameUI.enableInput))
        {
            return;
        }

        if (!GameContext.GetInstance.gameData.IsSilverEyeUsed() && TacticsAnalysis.IsEyeUsable())
        {
            // Frame 3 is played before the pause menu check, so the eye clip animates even when
            // the window is not opened.
            clip_Eye.GotoAndPlay(3);

            Movie menu = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_PAUSEMENU);
            if (menu != null)
            {
                return;
            }
            UI_Scene_TowerBuild towerBuildUI = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TOWERBUILD_UI) as UI_Scene_TowerBuild;
            if (towerBuildUI.IsShowBuildMenu())
            {
                towerBuildUI.TurnOff();
            }

            int stageNum = GameContext.GetInstance.StageNum;
            // Price is 0 on stages 2 and 3 and 20 from stage 4 on; for example, stage 5 gives
            // SetPurchasePrice(20, 20). On stage 1 no purchase type is set, but the window scene
            // still loads.
            if (stageNum > 1)
            {
                UI_PURCHASEWINDOW_STATUS.PURCHASETYPE = TRANSACTION_TYPE.SILVER_EYE;
                UI_PURCHASEWINDOW_STATUS.SetPurchasePrice((stageNum > 1 && stageNum < 4) ? 0 : 20, 20);
            }
            Application.LoadLevelAdditive("PurchaseWindow_SF");
        }
    }

    /// <summary>
    /// Pause-only path that stops time through Time.timeScale instead of PauseGameTime. With the
    /// isPausing guard, it always sets input off, isPausing true and timeScale 0.
    /// </summary>
    public void CallPauseMenu()
    {
        if (isPausing)
        {
            return;
        }

        clip_UiLayOut.GetMember("Option").GotoAndPlay((int)EffectState.ACTICE);

        // Set before the flip: false when pausing and true when resuming, so input is off exactly
        // while paused.
        GameAssetManagers.GetInstance.ingameUI.enableInput = isPausing;
        
        isPausing = !isPausing;

        Time.timeScale = isPausing ? 0 : preTimeScale;

        if (isPausing)
        {
            preTimeScale = GameContext.GetInstance.gameData.GameSpeed;
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
            Application.LoadLevelAdditive("PauseMenu_SF");
        }
        
    }
    /// <summary>
    /// Flips the pause state. Pausing stores the speed, frees memory, pauses game time, blocks HP
    /// clip input and loads the pause menu scene. Resuming removes the menu, binds the back key to
    /// the quit prompt and restores input.
    /// </summary>
    public void TogglePauseMenu()
    {
        clip_UiLayOut.GetMember("Option").GotoAndPlay((int)EffectState.ACTICE);

        GameAssetManagers.GetInstance.ingameUI.enableInput = isPausing;

        isPausing = !isPausing;
        
        if(isPausing)
        {
            preTimeScale = GameContext.GetInstance.gameData.GameSpeed;

            // Forces a collection and unloads unreferenced assets before the pause scene is loaded
            // additively.
            System.GC.Collect();
            Resources.UnloadUnusedAssets();

            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK);
            GameContext.GetInstance.gameData.PauseGameTime();
            SetInputEnable(false);
            
            Application.LoadLevelAdditive("PauseMenu_SF");
        }
        else
        {
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.CANCEL);
            SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_PAUSEMENU);
            GameContext.GetInstance.inputHandler.SetDelegateToBackKey(BackKeyEvent);
            // Game time stays paused on resume while the tower build tutorial runs.
            if (!GameAssetManagers.GetInstance.EventTutorial.IsTowerBuildTutorialOn)
            {
                GameContext.GetInstance.gameData.ResumeGameTime();
            }
            SetInputEnable(true);
        }
    }

    /// <summary>
    /// Raises GameSpeed by one and shows the x2 speed frame. It is refused while loading, after
    /// clear or game over, while paused, at timeScale 0 or while input is disabled.
    /// </summary>
    public void GameSpeed2()
    {
        GameContext context = GameContext.GetInstance;
        CStageBase stage = context.stage;
        if (!stage.loadComplete)
        {
            return;
        }

        if (stage.IsStageClear() || stage.IsStageOver() || stage.IsPause())
        {
            return;
        }

        if (Time.timeScale == 0)
        {
            return;
        }

        if (!GameAssetManagers.GetInstance.ingameUI.enableInput)
        {
            return;
        }

        context.gameData.GameSpeed++;
        clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("Play_speed").GotoAndPlay((int)PlaySpeedState.TIMES2);
    }

    /// <summary>
    /// Lowers GameSpeed by one and shows the x1 frame, with the same guards as GameSpeed2 except
    /// the load check.
    /// </summary>
    public void GameSpeed1()
    {
        GameContext context = GameContext.GetInstance;
        CStageBase stage = context.stage;

        if (stage.IsStageClear() || stage.IsStageOver() || stage.IsPause())
        {
            return;
        }

        if (Time.timeScale == 0)
        {
            return;
        }
        if (!GameAssetManagers.GetInstance.ingameUI.enableInput)
        {
            return;
        }
        context.gameData.GameSpeed--;
        clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("Play_speed").GotoAndPlay((int)PlaySpeedState.TIMES1);
    }

    /// <summary>
    /// Shows the tip for the next new tower ID taken from the front of the queue. A modal message
    /// blocks this before anything is dequeued.
    /// </summary>
    public void OnNewTowerClicked()
    {
        Queue<int> towerList = GameContext.GetInstance.gameData.GetNewTowerList();
        if (towerList.Count > 0)
        {
            if (GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage)
            {
                return;
            }

            TutorialEventControl tutorial_ctrl = GameAssetManagers.GetInstance.EventTutorial;
            int towerNum = towerList.Dequeue();
            tutorial_ctrl.Tutorial_TipTowerDisplay((ID_OBJ)towerNum);

            // Once the last queued tower is shown, the new-tower badge is hidden.
            if (towerList.Count == 0)
            {
                clip_Tuto_Tower.visible = false;
            }
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        }
    }

    /// <summary>
    /// Enemy counterpart of OnNewTowerClicked: it dequeues one unit ID, shows its tip and hides the
    /// badge when the queue empties.
    /// </summary>
    public void OnNewEnemyClicked()
    {
        Queue<int> eneyList = GameContext.GetInstance.gameData.GetNewUnitList();
        if (eneyList.Count > 0)
        {
            if (GameAssetManagers.GetInstance.ingameUI.IsActiveModalMessage)
            {
                return;
            }
            TutorialEventControl tutorial_ctrl = GameAssetManagers.GetInstance.EventTutorial;
            int enemyNum = eneyList.Dequeue();
            tutorial_ctrl.Tutorial_TipEnemyDisplay((ID_UNIT)enemyNum);

            if (eneyList.Count == 0)
            {
                clip_Tuto_Enemy.visible = false;
            }
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.OK, true);
        }
    }

    /// <summary>
    /// Shows the new-enemy badge and restarts its animation. Before the layout is registered the
    /// clip is null and nothing happens.
    /// </summary>
    public void OnVisibleTutoEnemy()
    {
        if (clip_Tuto_Enemy != null)
        {
            clip_Tuto_Enemy.visible = true;
            clip_Tuto_Enemy.GetMember("NewEnemyAni").GotoAndPlay((int)EffectState.ACTICE);
        }
    }

    public void OnVisibleTutoTower()
    {
        if (clip_Tuto_Tower != null)
        {
            clip_Tuto_Tower.visible = true;
            clip_Tuto_Tower.GetMember("NewTowerAni").GotoAndPlay((int)EffectState.ACTICE);
        }
    }

    public void TurnOffTowerToolTip()
    {
        if(clip_Tuto_Tower != null)
        {
            clip_Tuto_Tower.visible = false;
        }
    }

    /// <summary>
    /// The key check makes this safe to call before OnRegisterTutorialGlowCallback adds HitEff.
    /// </summary>
    public void RunHitEff_HPBar()
    {

        if (valueDictionary.ContainsKey("HitEff") && valueDictionary["HitEff"] != null)
        {
            valueDictionary["HitEff"].GotoAndPlay((int)EffectState.ACTICE);
        }
        
    }

    /// <summary>
    /// Visibility is done by scale: 1000 stretches the background over the screen and 0.1 shrinks
    /// it. Both flags are then passed to the ActionScript VisibleBG function of the LT_UI clip.
    /// </summary>
    public void VisibleBlackBG(bool frontBG, bool visible)
    {
        if (frontBG)
        {
            valueDictionary["FRONTBG"].scale = visible ? 1000 : 0.1f;
        }
        else
        {
            valueDictionary["BACKBG"].scale = visible ? 1000 : 0.1f;
        }

        clip_UiLayOut.GetMember("LT").GetMember("LT_UI").CallAS3("VisibleBG", new bool[]{frontBG, visible});
    }

    /// <summary>
    /// Writes the same count to every bound counter, because all ether buttons share one pool.
    /// </summary>
    public void SetCoreEtherCnt(int cnt)
    {
        if (clip_coreLaserCnt != null)
        {
            clip_coreLaserCnt.SetText(cnt.ToString());
        }
        if (clip_coreRepairCnt != null)
        {
            clip_coreRepairCnt.SetText(cnt.ToString());
        }
        if (clip_coreTimeStopCnt != null)
        {
            clip_coreTimeStopCnt.SetText(cnt.ToString());
        }
        if (clip_coreAtkSpdUpCnt != null)
        {
            clip_coreAtkSpdUpCnt.SetText(cnt.ToString());
        }
        if (clip_coreSubCoreCnt != null)
        {
            clip_coreSubCoreCnt.SetText(cnt.ToString());
        }
        
    }

    /// <summary>
    /// Holds the laser button effect on the active or inactive frame and shows or hides the ether
    /// help message to match.
    /// </summary>
    public void SetCoreLaserBtnSelect(bool select)
    {
        clip_coreLaserButton.GetMember("eterEF2").GotoAndStop(select ? (int)EffectState.ACTICE : (int)EffectState.DEACTIVE);
        GameAssetManagers.GetInstance.ingameUI.MessageTextUI.ActiveEtherHelpMsg(select);
    }

    /// <summary>
    /// Places a laser target marker from the EtherAtkTargetPos resource at pos. The armed flag
    /// clears without a refund, so the ether stays spent, and targetPos blocks re-arming until
    /// DeleteCoreAtkPos runs.
    /// </summary>
    public void CreateCoreAtkPos(Vector3 pos)
    {
        GameObject posObj = UnityEngine.Object.Instantiate(Resources.Load("EtherAtkTargetPos"), 
                                                new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        targetPos = posObj.GetComponent<EtherAtkTargetPos>();
        targetPos.Pos = pos;
        isCoreLaserReady = false;
        GameAssetManagers.GetInstance.ingameUI.MessageTextUI.ActiveEtherHelpMsg(false);
    }

    public void DeleteCoreAtkPos()
    {
        if (targetPos != null)
        {
            targetPos.DeleteTargetPos();
            targetPos = null;
        }
    }

    /// <summary>
    /// Static so other code can drive the eye clip through whatever HUD the broker holds. It does
    /// nothing if no HUD or eye clip is registered.
    /// </summary>
    public static void ClipEye_GotoAndPlay(int frame)
    {
        UI_Scene_BattleField ingameHud = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
        if (ingameHud != null && ingameHud.clip_Eye != null)
        {
            ingameHud.clip_Eye.GotoAndPlay(frame);
        }
    }

    /// <summary>
    /// Requires clipCoreHPState, which is set only when OnRegisterHPbarCallback finds the HP clip.
    /// </summary>
    public void SetInputEnable(bool enable)
    {
        clipCoreHPState.EnableInput(enable);
    }

    public void RenewalResource()
    {
        if (clipCoreHPState != null)
        {
            clipCoreHPState.RenewalResource();
        }
    }

    public void SetEyeVisible(bool value)
    {
        clip_Eye.visible = value;
    }

    /// <summary>
    /// Lights one HUD element, hides the front black background and shows the back one behind the
    /// glow.
    /// </summary>
    public void GlowControl(InGameHudGlow GlowNum)
    {
        glowController.ActivateGlow(GlowNum);
        VisibleBlackBG(true, false);
        VisibleBlackBG(false, true);
    }

    /// <summary>
    /// The coroutine turns off each queued glow, one per end of frame, while the back background is
    /// hidden at once.
    /// </summary>
    public void DisableGlow()
    {
        CoroutineHandler.Start_Coroutine(glowController.ClearCoroutine());
        VisibleBlackBG(false, false);
    }

    /// <summary>
    /// Turns off one glow directly but leaves it in the queue, so a later clear stops it again.
    /// </summary>
    public void DisableGlowOnUI(InGameHudGlow command)
    {
        if(glowController != null)
        { 
            glowController.DeactivateGlow(command); 
        }
    }

    /// <summary>
    /// Despite the name, this dequeues the glow at the front of the queue, which is the oldest
    /// still queued.
    /// </summary>
    public void DisableLatestGlowOnUI()
    {
        glowController.DeactivateLatestGlow();
    }

    public void VisiblePauseBtn(bool visible) {
        if (clip_UiLayOut != null)
        {
            Value btn = clip_UiLayOut.GetMember("Option");
            if (btn != null)
            {
                btn.visible = visible;
            }
        }
    }

    public enum InGameHudGlow
    {
        GLOW_COREHP,
        GLOW_PLAYSPEED,
        GLOW_RESOURCE,
        GLOW_WHEATHER,
        GLOW_ETHER_REPAIR,
        GLOW_OPTION,
        GLOW_WAVE,
        GLOW_ETHER_ATTACK,
        GLOW_EYE,
        GLOW_TUTORIAL_END,
    }

    /// <summary>
    /// FIFO record of activated glows. Both Activate and Deactivate find the HUD through the broker
    /// each call, so it must be registered as SWF_INGAMEHUD_UI.
    /// </summary>
    public class GlowController {

        private Queue<InGameHudGlow> activatedGlowQueue = new Queue<InGameHudGlow>();

        public GlowController() { }

        public void ActivateGlow(InGameHudGlow glowCommand)
        {
            UI_Scene_BattleField theHud = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;

            switch (glowCommand)
            {
                case InGameHudGlow.GLOW_COREHP:
                    theHud.clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("LO_coreHP").GotoAndPlay((int)EffectState.ACTICE);
                    break;
                case InGameHudGlow.GLOW_RESOURCE:
                    theHud.clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("LO_resource").GotoAndPlay((int)EffectState.ACTICE);
                    break;
                case InGameHudGlow.GLOW_WAVE:
                    theHud.clip_Wave.GetMember("LO_wave").GotoAndPlay((int)EffectState.ACTICE);
                    break;
                case InGameHudGlow.GLOW_WHEATHER:
                    theHud.clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("LO_weather").GotoAndPlay((int)EffectState.ACTICE);
                    break;
                case InGameHudGlow.GLOW_PLAYSPEED:
                    theHud.clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("LO_playSpeed").GotoAndPlay((int)EffectState.ACTICE);
                    break;
                case InGameHudGlow.GLOW_ETHER_ATTACK:
                    theHud.clip_UiLayOut.GetMember("RD_UI").GetMember("LO_eterA").GotoAndPlay((int)EffectState.ACTICE);
                    break;
                case InGameHudGlow.GLOW_ETHER_REPAIR:
                    theHud.clip_UiLayOut.GetMember("LD_UI").GetMember("LO_eterR").GotoAndPlay((int)EffectState.ACTICE);
                    break;
                case InGameHudGlow.GLOW_OPTION:
                    // Turning on the option glow also stops the ether repair glow.
                    theHud.clip_UiLayOut.GetMember("LD_UI").GetMember("LO_eterR").GotoAndStop((int)EffectState.DEACTIVE);
                    theHud.clip_UiLayOut.GetMember("Option").GetMember("LO_option").GotoAndPlay((int)EffectState.ACTICE);
                    break;
                case InGameHudGlow.GLOW_EYE:
                    theHud.clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("LO_eye").GotoAndPlay((int)EffectState.ACTICE);
                    break;
                case InGameHudGlow.GLOW_TUTORIAL_END:
                    // The tutorial end command only stops the option glow, yet it is still queued
                    // like the others.
                    theHud.clip_UiLayOut.GetMember("Option").GetMember("LO_option").GotoAndStop((int)EffectState.DEACTIVE);
                    break;
            }

            // Every command is queued, including unmatched ones, and ClearCoroutine and
            // DeactivateLatestGlow later consume the queue in order.
            activatedGlowQueue.Enqueue(glowCommand);
        }

        public IEnumerator ClearCoroutine()
        {
            while (activatedGlowQueue.Count > 0)
            {
                DeactivateGlow(activatedGlowQueue.Dequeue());
                // One glow is turned off per frame end until the queue is empty; glows queued
                // meanwhile are included.
                yield return new WaitForEndOfFrame();
            }
        }

        public void DeactivateGlow(InGameHudGlow glowCommand)
        {
            UI_Scene_BattleField theHud = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;

            switch (glowCommand)
            {
                case InGameHudGlow.GLOW_COREHP:
                    theHud.clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("LO_coreHP").GotoAndStop((int)EffectState.DEACTIVE);
                    break;
                case InGameHudGlow.GLOW_RESOURCE:
                    theHud.clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("LO_resource").GotoAndStop((int)EffectState.DEACTIVE);
                    break;
                case InGameHudGlow.GLOW_WAVE:
                    theHud.clip_Wave.GetMember("LO_wave").GotoAndStop((int)EffectState.DEACTIVE);
                    break;
                case InGameHudGlow.GLOW_WHEATHER:
                    theHud.clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("LO_weather").GotoAndStop((int)EffectState.DEACTIVE);
                    break;
                case InGameHudGlow.GLOW_PLAYSPEED:
                    theHud.clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("LO_playSpeed").GotoAndStop((int)EffectState.DEACTIVE);
                    break;
                case InGameHudGlow.GLOW_ETHER_ATTACK:
                    theHud.clip_UiLayOut.GetMember("RD_UI").GetMember("LO_eterA").GotoAndStop((int)EffectState.DEACTIVE);
                    break;
                case InGameHudGlow.GLOW_ETHER_REPAIR:
                    theHud.clip_UiLayOut.GetMember("LD_UI").GetMember("LO_eterR").GotoAndStop((int)EffectState.DEACTIVE);
                    break;
                case InGameHudGlow.GLOW_OPTION:
                    theHud.clip_UiLayOut.GetMember("Option").GetMember("LO_option").GotoAndStop((int)EffectState.DEACTIVE);
                    break;
                case InGameHudGlow.GLOW_EYE:
                    theHud.clip_UiLayOut.GetMember("LT").GetMember("LT_UI").GetMember("LO_eye").GotoAndStop((int)EffectState.DEACTIVE);
                    break;
                case InGameHudGlow.GLOW_TUTORIAL_END:
                    theHud.clip_UiLayOut.GetMember("Option").GetMember("LO_option").GotoAndStop((int)EffectState.DEACTIVE);
                    break;
            }
        }

        public void DeactivateLatestGlow()
        {
            if (activatedGlowQueue.Count > 0)
            {
                DeactivateGlow(activatedGlowQueue.Dequeue());
            }
        }
    }
}

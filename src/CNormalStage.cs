/*
 * Runs a normal or hell campaign stage. Init prepares the context, assets, core pool and tower
 * limits, and remembers the stage's clear mode. Update then sends each frame to the clear path,
 * the game-over path or the in-game loop. The loop drives the tutorial, core-HP warnings, input,
 * wave events, the unit queue, the map and sub-missions. Wave events can spawn units, change the
 * map or weather, bring in cruisers, add cores or save checkpoints. Each outcome saves progress
 * once and shows a result screen once.
 */
using UnityEngine;
using System;

public class CNormalStage : CStageBase
{
    /// <summary>
    /// Guards the one-time bookkeeping in UpdateStageClear and UpdateGameOver; whichever runs first
    /// sets it.
    /// </summary>
    bool resultCalled              = false;
	protected float PreStartTime = 0;
    /// <summary>
    /// Latched by IsStageClear and, like _isStageOver, never reset here, so the outcome holds for
    /// the rest of the stage.
    /// </summary>
    bool _isStageClear             = false;
    bool _isStageOver              = false;
    int  PreCurrentFactor          = 0;

    /// <summary>
    /// Captured in Init, before a clear can update it, so the result screen receives both the old
    /// and the new clear mode.
    /// </summary>
    int startPlayMode = 0;

    public int unitCountOfWave     = 0;

    
    


    /// <summary>
    /// Kept in the static UI_Scene_BattleField.isPausing rather than in this object. Without the
    /// HUD movie, it reads false and writes are dropped.
    /// </summary>
    public bool isPause 
    {
        get
        {
            Scaleform.GFx.Movie mvPause = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI);
            if (mvPause == null) 
                return false;
            return UI_Scene_BattleField.isPausing;
        }
        set
        {
            Scaleform.GFx.Movie mvPause = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI);
			if (mvPause == null) 
				return;
            UI_Scene_BattleField.isPausing = value;
        }
    }

    public CNormalStage() { }

    public CNormalStage(string stageName)
    {
    }

    public override void RestartStage()
    {
        GameContext context = GameContext.GetInstance;

        context.EndEvent("Restart Stage");  // 리스타트 로그 추가.
        context.inputHandler.ClearBackKeyEvent();
        SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_PAUSEMENU);
        context.sceneMover.GotoBattlefieldStage(context.StageNum);
    }

    /// <summary>
    /// After the cleanup, this clears the pause flag and restores Time.timeScale from the game
    /// speed setting.
    /// </summary>
    public override void Resume()
    {
        // 일시 중지 전에 다른 스테이지를 돌다 답귀한 경우 수치값이 비어있기 때문에 메모리 정리
        GC.Collect();
        Resources.UnloadUnusedAssets();

        isPause = false;

        GameContext gameContext = GameContext.GetInstance;
        Time.timeScale = gameContext.gameData.GameSpeed;
    }

	public override bool IsPause()
	{
		return isPause;
	}

	public override void CallPauseMenu()
	{
        if (!loadComplete || isPause || IsStageOver() || IsStageClear()) return;

        UI_Scene_BattleField bf = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
        bf.TogglePauseMenu();
	}

    /// <summary>
    /// Clear is tested first, and IsStageOver itself requires the stage not to be cleared, so a
    /// clear takes precedence over game over.
    /// </summary>
    public override void Update(float delta)
    {
        frameCount++;

        UnitPool.GetInstance.RefreshCongestedAttacker(30);
        if (IsStageClear())
        {           
            UpdateStageClear();
        }
		else if (IsStageOver())
        {
            UpdateGameOver();
        }
        else
        {
            UpdateIngame();
        }
    }
    
    /// <summary>
    /// The guarded block runs on the first clear frame only. After that, each frame waits until no
    /// in-game message is showing and storage is inactive, then opens the result screen unless one
    /// already exists.
    /// </summary>
    private void UpdateStageClear()
    {
        GameContext gameContext = GameContext.GetInstance;
        IngameUI ingameUI = GameAssetManagers.GetInstance.ingameUI;

        if (!resultCalled)
        {
            // 첫 클리어 판단은 여기가 최초
            resultCalled = true;
            // Read before SetClearMode below, so a clear mode of 0 here means this is the first
            // clear of the stage.
            if (gameContext.gameData.GetClearMode(gameContext.StageNum) == 0)
            {
                isFirstCleared = true;
            }

            // The progress changes are made before Save, so the save includes them. For example,
            // clearing stage 7 unlocks stage 8.
            gameContext.gameData.DeleteCheckpoint(); // 스테이지 클리어시 체크포인트 삭제
            gameContext.gameData.UnlockStage(gameContext.StageNum + 1); // 다음 스테이지 언락
            gameContext.gameData.SetClearMode(gameContext.StageNum);

			gameContext.gameData.SetTutorialStateNum();
			gameContext.gameData.GetNewTowerList().Clear();
			gameContext.gameData.GetNewUnitList().Clear();

            gameContext.gameData.Save(); 
            gameContext.gameData.SaveSystemData();
            gameContext.EndEvent("Mission Clear");  // 게임 결과 로그 추가.
            gameContext.bgmPlayer.Play(3010, false);

            GameAssetManagers.GetInstance.unitSpawnManager.ReleaseUnitSpawnManager();

            // A core HP percentage above 0.9999 unlocks achievement 18, and 0.05 or below unlocks
            // 33; a core at 0.5 gets neither.
            if (CorePool.GetInstance.GetMainCoreHPPercentage() > 0.9999f)
            {
                gameContext.gameData.UnlockAchievement(18);
            }
            else if (CorePool.GetInstance.GetMainCoreHPPercentage() <= 0.05f)
            {
                gameContext.gameData.UnlockAchievement(33);
            }

            // Achievement 30 is granted only when resourceUnder1000 is false at clear time.
            if (!gameContext.gameData.resourceUnder1000)
            {
                gameContext.gameData.UnlockAchievement(30);
            }

            FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_STAGE_CLEAR);
            FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_COUNT_TOWER);

            GameAssetManagers.GetInstance.subMissionEventCollector.Validate_Submissions();

            // Disables HUD input while the result screen is pending.
            UI_Scene_BattleField bf = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField; 
            bf.SetInputEnable(false);
        }

        if (!ingameUI.MessageTextUI.isIngameMsg && !gameContext.IsStorageActive)
        {
            var sr = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_STAGERESULT);
            if (sr != null) return;

            UI_Scene_StageResult result = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_STAGERESULT, false) as UI_Scene_StageResult;
            if (result != null)
            {
                // Passes the mode captured in Init together with the mode just set.
                result.NotiClearMode(startPlayMode, gameContext.gameData.GetClearMode(gameContext.StageNum));
                result.SetResult(1);
            }
        }
    }

    /// <summary>
    /// Follows the same pattern as the clear path. The guarded block deletes the checkpoint, clears
    /// the new tower and unit lists, logs, releases the spawner, saves, plays BGM 3020, disables
    /// input and logs analytics once. Result screen 2 waits for messages and storage to finish.
    /// </summary>
    void UpdateGameOver()
    {
        GameContext gameContext = GameContext.GetInstance;
        GameAssetManagers gam        = GameAssetManagers.GetInstance;
        IngameUI ingameUI            = gam.ingameUI;
        UnitSpawnManager unitSpawner = gam.unitSpawnManager;
        if (!resultCalled)
        {
			gameContext.gameData.DeleteCheckpoint();
			gameContext.gameData.GetNewTowerList().Clear();
			gameContext.gameData.GetNewUnitList().Clear();
            resultCalled = true;
            gameContext.EndEvent("Mission Failed");  // 게임 결과 로그 추가.
            unitSpawner.ReleaseUnitSpawnManager();

            gameContext.gameData.Save(); 
            gameContext.gameData.SaveSystemData();
            gameContext.bgmPlayer.Play(3020, false);

            UI_Scene_BattleField bf = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
            bf.SetInputEnable(false);

            FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_GAME_OVER);
            FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_COUNT_TOWER);
        }

        // The extra lookup keeps a second result movie from being created on later frames.
        if (!ingameUI.MessageTextUI.isIngameMsg && !gameContext.IsStorageActive &&
            SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_STAGERESULT) == null)
        {
            UI_Scene_StageResult result = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_STAGERESULT, false) as UI_Scene_StageResult;
            if (result != null)
            {
                result.SetResult(2);
            }
        }
        // Runs on every game-over frame, not only the first.
        UnitPool.GetInstance.NotifyGameOverAllUnits();
    }

    /// <summary>
    /// The tutorial updates every frame. Before the game starts, the waiting timer advances only
    /// once the tutorial is complete, showing text 469 every 100 seconds.
    /// </summary>
    void UpdateIngame()
    {
        GameContext gameContext     = GameContext.GetInstance;
        GameAssetManagers gam = GameAssetManagers.GetInstance;
        UnitSpawnManager unitSpawner = gam.unitSpawnManager;
        gam.EventTutorial.Update();

        if (!gameContext.gameData.isGameStart)
        {
            if (GameAssetManagers.GetInstance.EventTutorial.IsTutorialCompeted)
            {
                PreStartTime += Time.deltaTime;
            }

            if (PreStartTime >= 100)
            {
                gam.ingameUI.MessageTextUI.DisplayInGameText(469);
                PreStartTime = 0;
            }
        }
        else
        {
            // With a max core HP of 1000, HP 600 is below max and at least 500, giving state 405.
            // HP 250 is at most 250, giving 406, which overrides 405 because it is set later. HP
            // 1000 leaves the state unchanged.
            int prev_message_state = gam.ingameUI.IngameMessageState;
            if (CorePool.GetInstance.MainCorestoalMaxHP > CorePool.GetInstance.GetMainCoreListCurrentTotalHP() &&
                CorePool.GetInstance.GetMainCoreListCurrentTotalHP() >= (CorePool.GetInstance.MainCorestoalMaxHP / 2))
            {                
                gam.ingameUI.IngameMessageState = 405;
            }

            if (CorePool.GetInstance.GetMainCoreListCurrentTotalHP() <= (CorePool.GetInstance.MainCorestoalMaxHP / 4))
            {
                gam.ingameUI.IngameMessageState = 406;
            }

            // Reacts only on the frame the state changes. States above 400 are shown as text, and
            // 406 also plays the low-HP voice. Lower states are played directly as a core voice by
            // casting to SND_IN_CORE.
            if (prev_message_state != gam.ingameUI.IngameMessageState)
            {
                if (gam.ingameUI.IngameMessageState > 400)
                {
                    gam.ingameUI.MessageTextUI.DisplayInGameText(gam.ingameUI.IngameMessageState);

                    if (gam.ingameUI.IngameMessageState == 406)
                    {
                        GameContext.GetInstance.voicePlayer.Play(SND_IN_CORE.Com_SE_NC_CORE_HP_Low);
                    }

                }
                else
                {
                    GameContext.GetInstance.voicePlayer.Play((SND_IN_CORE)gam.ingameUI.IngameMessageState);
                }
            }
        }

        if (gameContext.ShowDebugInfo && PreCurrentFactor != gameContext.gameData.CurrentAStarFactor)
        {
            unitSpawner.ShowNaviLine();
            PreCurrentFactor = gameContext.gameData.CurrentAStarFactor;
        }

	

		if(unitSpawner != null)
			unitSpawner.SetArrowUI();

        gam.ingameUI.HandleInput();

        // 여기는 매 FixedUpdate 마다 호출 되고 있기 때문에 US 업데이트 코드가 여기에 들어가는 것은 좋지 않음
        UpdateWave();

        unitSpawner.UpdateUnitCreateQueue();
        gam.ingameMapManager.UpdateMap();
        gam.subMissionEventCollector.Update();
	}

    /// <summary>
    /// Wave events are processed only while the queue is incomplete, and completion is handled
    /// afterwards. Before the game starts, a CORE_ON property activates its core and is skipped.
    /// This does not happen if the end wave is loaded or the stage resumes from a checkpoint.
    /// </summary>
    protected virtual void UpdateWave()
    {
        GameContext gameContext = GameContext.GetInstance;
        UnitSpawnManager unitSpawner = GameAssetManagers.GetInstance.unitSpawnManager;
        IngameMapManager ingameMap = GameAssetManagers.GetInstance.ingameMapManager;
        WaveControlBase waveControl = GameAssetManagers.GetInstance.waveControl;

        if (!waveControl.IsWaveComplete())
        {
            if (!gameContext.gameData.isGameStart && !unitSpawner.isloadedEndWave &&
                waveControl.GetCurrentWaveProperty().m_Type == (int)EVENT_PRESET.CORE_ON && !gameContext.sceneMover.ResumeCheckpoint)
            {
                CorePool.GetInstance.ActivateCore(waveControl.GetCurrentWaveProperty().m_Location);
                waveControl.AddWaveCount();
            }

            // When Update returns true, the current property is dispatched by type, and unknown
            // types are written to ErrorMSG.
            if (waveControl.Update())
            {
                WaveProperty prop = waveControl.GetCurrentWaveProperty();

                switch (prop.m_Type)
                {
                    case (int)EVENT_PRESET.SPAWN_UNIT:
                        unitSpawner.SetUnitQueue(prop);
                        waveControl.m_currentEnemyWave++;
                        break;
                    case (int)EVENT_PRESET.CHANGE_MAP:
                        GameAssetManagers.GetInstance.EventTutorial.Tutorial_TipEvent(TuTorialEvent.TIP_MAP_CHANGE);
                        ingameMap.setMapChange();
                        break;
                    case (int)EVENT_PRESET.CRUISER_ON:
                        // Skipped when no cruiser control exists for this stage.
                        if (GameAssetManagers.GetInstance.cruiserControl != null)
			            {
				            GameAssetManagers.GetInstance.cruiserControl.SetCruiser(prop, waveControl.GetWaveCount(), ingameMap.GetCurrenteMapTemplate());
			            }
                        break;
                    case (int)EVENT_PRESET.WEATHER_RAINY:
                    case (int)EVENT_PRESET.WEATHER_SUNNY:
                    case (int)EVENT_PRESET.WEATHER_MAGNATIC:
                    case (int)EVENT_PRESET.WEATHER_CLOUDY:
                        WeatherChange.GetInstance.ChangeWeather(prop.m_Type);
                        break;
                    // A CORE_ON met during play only records its location in AddCoreNum.
                    case (int)EVENT_PRESET.CORE_ON:
                        CorePool.GetInstance.AddCoreNum = prop.m_Location;
                        break;
                    case (int)EVENT_PRESET.CHECK_POINT:
                        gameContext.gameData.SaveCheckpoint(); // 체크포인트에 해당하는 웨이브 진입시 저장.
                        break;
                    default:
                        gameContext.ErrorMSG = "Wave type set error: type" + prop.m_Type + "\n wave count" + waveControl.GetWaveCount();
                        break;
                }

                // Advancing first makes the check compare the next property with the one just
                // handled. A new index rests the BGM, while the same index or a finished queue
                // keeps it playing.
                waveControl.AddWaveCount();
                // 웨이브 큐의 모든 프로퍼티를 순회 했으면, 더 이상 BGM휴식을 할 필요가 없음.
                if ((!waveControl.IsWaveComplete() && waveControl.GetCurrentWaveProperty().m_Index != waveControl.GetPrevWaveProperty().m_Index))
                {
                    gameContext.bgmPlayer.isRest = true;
                }
                else if ((!waveControl.IsWaveComplete() && waveControl.GetCurrentWaveProperty().m_Index == waveControl.GetPrevWaveProperty().m_Index) || waveControl.IsWaveComplete())
                {
                    gameContext.bgmPlayer.isRest = false;
                }
            }

            //================================== Cheat Code : Speed Progress ==================================//
            if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.H) && !unitSpawner.isRemainQueueData)
            {
                GameContext.GetInstance.gameData.StageTime = waveControl.GetCurrentWaveProperty().m_Time;
            }
        }

        // Once the queue is complete, stages 5, 10, 14, 19 and 22 play BGM 2030. Setting
        // isloadedEndWave right after stops it from replaying and lets IsStageClear proceed.
        if (waveControl.IsWaveComplete())
        {
            if (!unitSpawner.isloadedEndWave)
            {
                switch (gameContext.StageNum)
                {
                    case 19:
                    case 22:
                    case 05:
                    case 14:
                    case 10:
                        {
                            gameContext.bgmPlayer.Play(2030, false);
                            break;
                        }
                    default:
                        break;
                }
            }
            unitSpawner.isloadedEndWave = true;
        }
    }

    /// <summary>
    /// Loads assets with the endless flag false, and captures the clear mode last for the result
    /// screen.
    /// </summary>
    public override void Init(string stageName)
    {
        GameContext gameContext = GameContext.GetInstance;
        gameContext.InitIngame();
        GameAssetManagers.GetInstance.Init(stageName, false);

        frameCount = 0;
        UnitwalkingMover.repathFrameCount = 0;
        m_StageName = stageName;
        // AStarFactor가 0일 경우 경로를 그려서 3280을 넘으면 뻗는다. 확실하진 않지만 현재 원인으로 짐작됨.
        PreCurrentFactor = GameContext.GetInstance.gameData.CurrentAStarFactor = 1;
        CorePool.GetInstance.InitStageStart(stageName);
		StageTowerLimit = GameContext.GetInstance.limitTowerTemplate.ConstructionOfTheTowerLimited();

        if (GameContext.GetInstance.gameData.IsSilverEyeUsed() && TacticsAnalysis.IsEyeUsable())  // 전략분석 아이템 사용 및 실버아이 사용중이면 실행
        {
            TacticsAnalysis.StartTacticsAnalysis(false);
        }        

        startPlayMode = gameContext.gameData.GetClearMode(gameContext.StageNum);
    }

    /// <summary>
    /// Returns false in design mode. The clear latches once the game has started, the end wave is
    /// loaded, no spawn data remains and the stage is not over. No in-game message may be showing
    /// and no units may remain. It then shows text 408, plays the protect voice, disables input and
    /// closes an open build menu.
    /// </summary>
    public override bool IsStageClear()
    {
        GameContext gameContext = GameContext.GetInstance;

        UnitSpawnManager unitSpawner = GameAssetManagers.GetInstance.unitSpawnManager;

        if (gameContext.battleFieldMain.designMode)
			return false;

        if (gameContext.gameData.isGameStart && unitSpawner.isloadedEndWave && !unitSpawner.isRemainQueueData && !_isStageOver)
        {
            UnitPool unitPool = UnitPool.GetInstance;
            IngameUI ingameUI = GameAssetManagers.GetInstance.ingameUI;
            if (!ingameUI.MessageTextUI.isIngameMsg && unitPool.GetUnitCount() == 0 && !_isStageClear)
            {
                ingameUI.MessageTextUI.DisplayInGameText(408);
                gameContext.voicePlayer.Play(SND_IN_CORE.Com_SE_NC_CORE_0_Protect);
                _isStageClear = true;
                GameAssetManagers.GetInstance.ingameUI.enableInput = false;

                var towerBuild = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TOWERBUILD_UI) as UI_Scene_TowerBuild;
                if (towerBuild.IsShowBuildMenu())
                {
                    towerBuild.RequestToggleTowerBuildMenu(-1, -1);
                }
            }
        }

        return _isStageClear;
    }

    /// <summary>
    /// Latches game over when the game has started, the stage is neither over nor cleared, and core
    /// HP rounds to zero or below (0.4 rounds to 0, 0.5 rounds to 1). It then shows text 409, plays
    /// the destroy voice, disables input and closes the build menu.
    /// </summary>
    public override bool IsStageOver()
    {
        GameContext gameContext = GameContext.GetInstance;

        if (gameContext.battleFieldMain.designMode)
			return false;

        if (gameContext.gameData.isGameStart && !_isStageOver && !IsStageClear() && (int)(CorePool.GetInstance.GetMainCoreListCurrentTotalHP() + 0.5f) <= 0)
        {
            GameAssetManagers.GetInstance.ingameUI.MessageTextUI.DisplayInGameText(409);
            gameContext.voicePlayer.Play(SND_IN_CORE.Com_SE_NC_CORE_0_Destroy);
            _isStageOver = true;
            GameAssetManagers.GetInstance.ingameUI.enableInput = false;

            var towerBuild = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TOWERBUILD_UI) as UI_Scene_TowerBuild;
            if (towerBuild.IsShowBuildMenu())
            {
                towerBuild.RequestToggleTowerBuildMenu(-1, -1);
            }
        }
        return _isStageOver;
    }

    public static implicit operator Boolean(CNormalStage s)
    {
        return !object.ReferenceEquals(s, null);
    }
}

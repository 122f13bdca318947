/*
 * Runs an endless-mode battle stage frame by frame. Init prepares the in-game context, assets,
 * core pool and tower limits. Update then sends each frame either to the in-game loop or, once the
 * rounded core HP reaches zero, to the stage-over handling. Waves come from a WaveRuntimeBuilder,
 * where spawn events queue units and raise an enemy-wave counter that drives achievements. The
 * stage never clears; when it ends, a crystal reward is derived from the wave count, recorded and
 * shown on the result screen.
 */
using UnityEngine;
using System;

public class CEndlessStage : CStageBase
{
    /// <summary>
    /// Set on the first stage-over frame, so the reward, logging and result screen in
    /// UpdateStageOver happen once.
    /// </summary>
    bool resultCalled = false;
    bool isPause = false;
    /// <summary>
    /// Latched by IsStageOver, so the destroy message and sound fire once and the stage stays over
    /// from then on.
    /// </summary>
    bool _isStageOver = false;

    /// <summary>
    /// The A* factor for which the debug nav line was last drawn; Init sets both to the same value,
    /// so no redraw happens until the factor changes.
    /// </summary>
    int PreCurrentFactor = 0;
    float PreStartTime = 0;
    SpawnNavi navi;

	/// <summary>
	/// Constructing this object switches the global stage mode to ENDLESS, so creating it is enough
	/// to put game data in endless mode.
	/// </summary>
	public CEndlessStage() {
		GameContext.GetInstance.gameData.StageMode = STAGEMODE.ENDLESS;
	}

    public override void Init(string stageName)
    {
        m_StageName = stageName;

        GameContext.GetInstance.InitIngame();
        GameAssetManagers.GetInstance.Init(m_StageName, true);

        frameCount = 0;
        UnitwalkingMover.repathFrameCount = 0;
        // AStarFactor가 0일 경우 경로를 그려서 3280을 넘으면 뻗는다. 확실하진 않지만 현재 원인으로 짐작됨.
        PreCurrentFactor = GameContext.GetInstance.gameData.CurrentAStarFactor = 1;
        CorePool.GetInstance.InitStageStart(m_StageName);
        StageTowerLimit = GameContext.GetInstance.limitTowerTemplate.ConstructionOfTheTowerLimited();

        navi = UnityEngine.Object.FindObjectOfType(typeof(SpawnNavi)) as SpawnNavi;
    }

    /// <summary>
    /// Endless mode has no win condition, so this always returns false and Update never takes a
    /// clear branch.
    /// </summary>
    public override bool IsStageClear()
    {
        return false;
    }

    /// <summary>
    /// Returns false in design mode. Otherwise it latches the over state the first time the game
    /// has started and the total main-core HP, rounded to the nearest integer, is zero or less: an
    /// HP of 0.4 gives (int)0.9 = 0 and ends the stage, while 0.5 gives 1 and does not.
    /// </summary>
    public override bool IsStageOver()
    {
        GameContext gameContext = GameContext.GetInstance;

        if (gameContext.battleFieldMain.designMode)
            return false;

        if (gameContext.gameData.isGameStart && !_isStageOver && !IsStageClear() && (int)(CorePool.GetInstance.GetMainCoreListCurrentTotalHP() +0.5f) <= 0 )
        {
            GameAssetManagers.GetInstance.ingameUI.MessageTextUI.DisplayInGameText(409);
            gameContext.voicePlayer.Play(SND_IN_CORE.Com_SE_NC_CORE_0_Destroy);
            _isStageOver = true;
        }

        return _isStageOver;
    }

    /// <summary>
    /// IsStageOver also latches the end state, so this single check each frame decides between the
    /// stage-over path and the in-game path.
    /// </summary>
    public override void Update(float delta)
    {
        frameCount++;
        UnitPool.GetInstance.RefreshCongestedAttacker(30);

		if (IsStageOver())
        {
            UpdateStageOver();
        }
        else
        {
            UpdateInGame();
        }
    }

    public override void CallPauseMenu()
    {
        if (!loadComplete || isPause || IsStageOver() || IsStageClear()) return;
        UI_Scene_BattleField bf = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
        bf.TogglePauseMenu();
    }

    public override bool IsPause()
    {
        return isPause;
    }

    public override void RestartStage()
    {
        GameContext gameContext = GameContext.GetInstance;

        gameContext.inputHandler.ClearBackKeyEvent();
        gameContext.EndEvent("Restart Stage");
        SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_PAUSEMENU);
        gameContext.sceneMover.GotoBattlefieldStage(gameContext.StageNum);
    }

    public override void Resume()
    {
        GC.Collect();
        Resources.UnloadUnusedAssets();

        isPause = false;
        
        GameContext gameContext = GameContext.GetInstance;
        Time.timeScale = gameContext.gameData.GameSpeed;
    }

    #region Private Function    
    /// <summary>
    /// The guarded block runs once. It grants and logs the crystal reward and the reached wave,
    /// records the endless wave count, releases the spawner, plays BGM 3020 and opens the result
    /// screen. The units are notified of game over on every stage-over frame.
    /// </summary>
    void UpdateStageOver()
    {
        GameContext gameContext = GameContext.GetInstance;
        GameAssetManagers gam        = GameAssetManagers.GetInstance;
        IngameUI ingameUI            = gam.ingameUI;
        UnitSpawnManager unitSpawner = gam.unitSpawnManager;

        if (!resultCalled)
        {
            resultCalled = true;

            Int32 finalSalvage = CalculateFinalCrystal();
            // GetUserCrystal is read here, before CrystalTransaction runs.
            gameContext.gameData.GMS_AddData(GMS_TRIGGER_TYPE.Stage_End_Salvage, (int)GMS_DATA_PARAM.Salvage, gameContext.gameData.GetUserCrystal, finalSalvage);
            gameContext.gameData.CrystalTransaction(TRANSACTION_TYPE.STAGE_END, finalSalvage);
            // The stage is folded into the key, so stage 3 gives GMS_DATA_PARAM.Wave + 300 + 30.
            gameContext.gameData.GMS_AddData(GMS_TRIGGER_TYPE.Stage_End_Salvage, (int)GMS_DATA_PARAM.Wave + GameContext.GetInstance.StageNum * 100 + 30, GameAssetManagers.GetInstance.waveControl.GetWaveCount(), GameAssetManagers.GetInstance.waveControl.GetWaveCount());
            gameContext.EndEvent("Mission Failed");

            // This stores GetWaveCount, while UpdateWave passes m_currentEnemyWave, which grows
            // only on spawn events, to MaxEndlessWaveCount.
            gameContext.gameData.SetEndlessOverWaveCount(gameContext.StageNum, GameAssetManagers.GetInstance.waveControl.GetWaveCount());

            unitSpawner.ReleaseUnitSpawnManager();

            gameContext.bgmPlayer.Play(3020, false);

            UI_Scene_StageResult result = SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_STAGERESULT, false) as UI_Scene_StageResult;
            if (result != null)
            {
                result.SetResult(3);
                result.SetRewardCrystal(finalSalvage);
            }
        }
        UnitPool.GetInstance.NotifyGameOverAllUnits();
    }

    /// <summary>
    /// The reward is the wave count capped at 130 and rounded down to a multiple of 10. For
    /// example, 57 waves give 57 - 7 = 50, and 137 waves cap to 130 and give 130. Without a wave
    /// control it returns 0.
    /// </summary>
    private Int32 CalculateFinalCrystal()
    {
        WaveControlBase waveControl = GameAssetManagers.GetInstance.waveControl;
        if (waveControl != null)
        {
            Int32 wave_count_finnal = waveControl.GetWaveCount();
            wave_count_finnal = wave_count_finnal > 130 ? 130 : wave_count_finnal;
            Int32 wave_count_decimal_place_trim = wave_count_finnal - wave_count_finnal % 10;
            wave_count_decimal_place_trim = (wave_count_decimal_place_trim / 10) * 10;
            return wave_count_decimal_place_trim;
        }
        else
            return 0;
    }

    /// <summary>
    /// Before the game starts, only the waiting timer runs, showing text 469 every 100 seconds.
    /// Once the game has started, state 406 overrides 405 because it is checked later. A changed
    /// state above 400 is shown once, and 406 also plays the low-HP voice.
    /// </summary>
    void UpdateInGame()
    {
        GameContext gameContext = GameContext.GetInstance;
        UnitSpawnManager unitSpawner = GameAssetManagers.GetInstance.unitSpawnManager;
        IngameUI ingameUI = GameAssetManagers.GetInstance.ingameUI;

        if (!gameContext.gameData.isGameStart)
        {
            PreStartTime += Time.deltaTime;
            if (PreStartTime >= 100)
            {
                ingameUI.MessageTextUI.DisplayInGameText(469);
                PreStartTime = 0;
            }
        }
        else
        {
            CorePool corePool = CorePool.GetInstance;
            int prev_message_state = GameAssetManagers.GetInstance.ingameUI.IngameMessageState;

            if (corePool.IsCoreDamagedAtFirst())
            {
                ingameUI.IngameMessageState = 405;
            }

            if (corePool.IsCoreHPLessThanQuater())
            {
                ingameUI.IngameMessageState = 406;
            }

            
             
            if ((prev_message_state != ingameUI.IngameMessageState) && 
                (ingameUI.IngameMessageState > 400))
            {
                ingameUI.MessageTextUI.DisplayInGameText(ingameUI.IngameMessageState);
                
                if (ingameUI.IngameMessageState == 406)
                {
                    GameContext.GetInstance.voicePlayer.Play(SND_IN_CORE.Com_SE_NC_CORE_HP_Low);                
                }
            }            
            
        }


        if (gameContext.ShowDebugInfo && PreCurrentFactor != gameContext.gameData.CurrentAStarFactor)
        {
            unitSpawner.ShowOnlyFirstNaviLine();
            PreCurrentFactor = gameContext.gameData.CurrentAStarFactor;
        }

		if(unitSpawner != null)
			unitSpawner.SetArrowUI();

        GameAssetManagers.GetInstance.ingameUI.HandleInput();
        UpdateWave();

        unitSpawner.UpdateUnitCreateQueue();
        GameAssetManagers.GetInstance.ingameMapManager.UpdateMap();
    }

    /// <summary>
    /// Before the game starts, a current CORE_ON property activates its core and is skipped. When
    /// the builder's Update returns true, the current property is handled. SPAWN_UNIT queues units
    /// and bumps the enemy-wave counter, CHANGE_MAP is ignored, and any other type is written to
    /// ErrorMSG.
    /// </summary>
    void UpdateWave()
    {
        GameContext gameContext = GameContext.GetInstance;
        UnitSpawnManager unitSpawner = GameAssetManagers.GetInstance.unitSpawnManager;
        WaveRuntimeBuilder waveControl = GameAssetManagers.GetInstance.waveControl as WaveRuntimeBuilder;

        if (waveControl.GetCurrentWaveProperty().m_Type == (int)EVENT_PRESET.CORE_ON && !gameContext.gameData.isGameStart)
        {
            CorePool.GetInstance.ActivateCore(waveControl.GetCurrentWaveProperty().m_Location);
            waveControl.AddWaveCount();
        }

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
                    break;
                default:
                    gameContext.ErrorMSG = "Wave type set error: type" + prop.m_Type + "\n wave count" + waveControl.GetWaveCount();
                    break;
            }

            // Advancing first makes the index check compare the next property with the one just
            // handled. A different index rests the BGM between waves, while the same index or a
            // finished queue keeps it playing.
            waveControl.AddWaveCount();

            if ((!waveControl.IsWaveComplete() && waveControl.GetCurrentWaveProperty().m_Index != waveControl.GetPrevWaveProperty().m_Index))
            {
                gameContext.bgmPlayer.isRest = true;
            }
            else if ((!waveControl.IsWaveComplete() && waveControl.GetCurrentWaveProperty().m_Index == waveControl.GetPrevWaveProperty().m_Index) || waveControl.IsWaveComplete())
            {
                gameContext.bgmPlayer.isRest = false;
            }           

            gameContext.gameData.MaxEndlessWaveCount(waveControl.m_currentEnemyWave); // result에 쓰이는 웨이브 카운트는 따로 관리
            

            // Above 50 enemy waves this unlocks achievement 17, and above 30 it unlocks 16;
            // because the counter rises by one at a time, 16 is reached first.
            if (waveControl.m_currentEnemyWave > 50)
            {
                gameContext.gameData.UnlockAchievement(17);
            }
            else if (waveControl.m_currentEnemyWave > 30)
            {
                gameContext.gameData.UnlockAchievement(16);
            }
        }
    }

    #endregion

    /// <summary>
    /// Lets a stage reference be tested as a bool for non-null; ReferenceEquals avoids any
    /// overloaded equality.
    /// </summary>
    public static implicit operator Boolean(CEndlessStage s)
    {
        return !object.ReferenceEquals(s, null);
    }
}

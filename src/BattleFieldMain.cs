/*
 * Sets up and runs one battle scene. Awake resets shared managers, picks a vsync setting by
 * platform, creates the stage for endless, normal or other mode, stores it on the shared game
 * context, and starts InitialLoad. InitialLoad waits for the factories, initialises the stage and
 * retries tower building every 0.2 seconds until it succeeds. It then creates the in-game UI
 * screens one per frame and raises OnLoadComplete, whose default handler enables the battle camera
 * and, when the genie flag is set, replays a recorded build and sell list. Each frame also feeds a
 * rolling FPS average into the debug text and handles debug keys.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// this is main game class. it manages game field(SW_STAGERESULT etc)
/// </summary>
public class BattleFieldMain : MonoBehaviour
{
	/// <summary>
	/// Scratch total, rebuilt from zero on every GetFrameRate call.
	/// </summary>
	private float _fpsSum;
	
	private bool isButtonPushed = false;

    public bool designMode = false;

    /// <summary>
    /// Time of the previous Update, used to turn the gap between frames into an FPS sample.
    /// </summary>
    private System.DateTime _lastUpdate = System.DateTime.Now;
    /// <summary>
    /// Holds at most the last 30 per-frame FPS samples, oldest first.
    /// </summary>
    private Queue<float> _fpsLog = new Queue<float>();
	
	public delegate void LoadCompleteDelegate();
	/// <summary>
	/// Raised at the end of LoadDefaultGameUI; InitialLoad subscribes DefaultLoadComplete before
	/// the UI starts loading, so that handler is in place when this fires.
	/// </summary>
	public event LoadCompleteDelegate OnLoadComplete;

    /// <summary>
    /// Ordered build and sell actions; DoGenieWorks always takes index 0 and removes it only once
    /// it succeeds.
    /// </summary>
    private List<TowerHistoryAction> towerHistory = new List<TowerHistoryAction>();

    private delegate bool BuildTowerFunction();
    /// <summary>
    /// Set in InitialLoad to either the default or the checkpoint builder; a false result means the
    /// towers could not be built yet and the call is retried.
    /// </summary>
    private BuildTowerFunction buildTowerFunction;

    /// <summary>
    /// One line of a build-order log, written by ToString as a letter, a four-digit tower code, a
    /// space, and the position in Vector3 text form, e.g. "B0012 (1.0, 0.0, 2.5)".
    /// </summary>
    private class TowerHistoryAction
    {
        public enum ACTION : int { BUILD = 0, SELL };
        public int towerCode;
        public Vector3 position;
        public ACTION action;

        public TowerHistoryAction(ACTION action, int towerCode, Vector3 position)
        {
            this.action = action;
            this.towerCode = towerCode;
            this.position = position;
        }

        /// <summary>
        /// Parses the ToString form. For "B0012 (1.0, 0.0, 2.5)", Substring(1, 4) gives "0012", so
        /// the code is 12. Substring(7, Length - 8) drops the first seven characters and the
        /// closing bracket, leaving "1.0, 0.0, 2.5", which splits on commas into the three
        /// coordinates. A first letter other than B or S leaves action at its default, BUILD.
        /// </summary>
        public TowerHistoryAction(string data)
        {
            if (data.StartsWith("B"))
            {
                action = ACTION.BUILD;
            }
            else if (data.StartsWith("S"))
            {
                action = ACTION.SELL;
            }

            towerCode = System.Convert.ToInt32(data.Substring(1, 4));
            data = data.Substring(7, data.Length - 8);
            char[] delimiters = {','};
            string[] coordinates = data.Split(delimiters);
            for (int i = 0; i < 3; i++)
            {
                position[i] = System.Convert.ToSingle(coordinates[i]);
            }
        }

        public override string ToString()
        {
            // The position uses Vector3's default text form, which may round, so a reloaded
            // position matches only to that precision.
            return ((action == ACTION.BUILD) ? "B" : "S") + towerCode.ToString("0000") + " " + position.ToString();
        }
    }

    /// <summary>
    /// Heap limit in megabytes that CheckMemoryUsage compares against.
    /// </summary>
    private static int __memoryTolerance = 200;

    /// <summary>
    /// Same stage object as GameContext.stage; TryBuildDefaultTowers treats the stage as not ready
    /// while this evaluates false.
    /// </summary>
    private CStageBase field;

    private void Awake()
    {
        // Clears shared singletons first, so back-key handlers and timed events from an earlier
        // scene do not carry over.
        OptimizationeManager.Instance.Init();

        GameContext.GetInstance.inputHandler.ClearBackKeyEvent();

        TimedEventHandler.GetInstance.ClearEvent();
		
		//setup tcp logger
        if (CFileManager.isTCP_logger_use)
        {
            GameObject TCPLoggerObj = new GameObject("TCP Logger");
            TCPLoggerObj.AddComponent<TCPLogger>();
        }

        // Desktop and editor sync every vertical blank; other platforms sync every second blank,
        // so a 60 Hz display caps at 30 FPS.
        switch (Application.platform)
        {
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
                QualitySettings.vSyncCount = 1;
                break;
            default:
                QualitySettings.vSyncCount = 2;
                break;
        }
		
		//setup
        Application.runInBackground = true;

		//create stage	
		GameContext gameContext = GameContext.GetInstance;
		
		// Falls back to map 21 when no map number was set.
		if (gameContext.StageMapNum <= 0)
		{
			gameContext.StageMapNum = 21;
		}
		
		// Registers this component so other code can reach it through the context.
		gameContext.battleFieldMain = this;
		
		// Asset managers are emptied before the new stage is created, so the stage starts without
		// assets from the previous scene.
		GameAssetManagers.GetInstance.UnLoad();	//reset all gameassetmanagers
		
		//create stage data
		if (gameContext.isEndlessMode)
		{
			gameContext.stage = field = CStageBase.CreateStage(STAGEMODE.ENDLESS);
		}
		else if (gameContext.gameData.StageMode == eStageMode.NORMAL)
		{
			gameContext.stage = field = CStageBase.CreateStage(STAGEMODE.NORMAL);
		}
		else
		{
			gameContext.stage = field = CStageBase.CreateStage(STAGEMODE.HELL);
		}

		//play main bgm
		gameContext.bgmPlayer.Play(gameContext.StageNum, true);

        // The rest of loading runs as coroutines across later frames, not inside Awake.
        StartCoroutine(InitialLoad());

        GameContext.GetInstance.isStageSelect = false;
    }

    /// <summary>
    /// Turns the wall-clock gap since the last call into frames per second: a 0.02-second gap gives
    /// 50. A zero gap gives infinity, which is replaced by 30.
    /// </summary>
    private void GatherFrameRateInfo(GameContext gc)
    {
        System.DateTime _now = System.DateTime.Now;
        float _fpsInfo = 0f;

        try
        {
            _fpsInfo = 1f / (float)(_now - _lastUpdate).TotalSeconds;
            if (float.IsInfinity(_fpsInfo) || float.IsNaN(_fpsInfo))
            {
                _fpsInfo = 30f;
            }
        }
        catch (System.Exception e)
        {
            _fpsInfo = 30f;
        }

        _lastUpdate = _now;

        _fpsLog.Enqueue(_fpsInfo);
        // Trimming to 30 samples makes the average cover only the most recent frames.
        while (_fpsLog.Count > 30)
        {
            _fpsLog.Dequeue();
        }

        // DebugText is drawn by OnGUI in debug builds.
        gc.DebugText =
            "U" + UnitPool.GetInstance.GetUnitCount() +
            " / T" + TowerPool.GetInstance.GetTowerCount() +
            " / FPS:" + GetFrameRate().ToString("000.0") +
            " / SE:" + EffectSoundPlayer.numOfSEPlayingLastFrame.ToString();
    }

    private void Update()
    {
        GameContext gc = GameContext.GetInstance;

        GatherFrameRateInfo(gc);

        if (Debug.isDebugBuild)
        {
            if (Input.GetKeyUp(KeyCode.F5))
            {
                // F5 in debug builds clears all units and waves.
                UnitPool.GetInstance.DestoryUnits(); 
                GameAssetManagers.GetInstance.waveControl.ClearAllWaves();
            }
        }

        // F7 saves and F8 loads a checkpoint in the editor or debug builds. Three or more touches
        // also save, and keep saving on every frame the touches stay down.
        if (Application.isEditor || Debug.isDebugBuild)
        {
            if (Input.GetKeyUp(KeyCode.F7))
            {
                gc.gameData.SaveCheckpoint();
            }

            if (Input.GetKeyUp(KeyCode.F8))
            {
                gc.gameData.LoadCheckpoint();
            }

            if (Input.touchCount > 2)
            {
                gc.gameData.SaveCheckpoint();
            }
        }

        // GetKeyDown fires once per press, so each L press adds exactly 1000 money.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.L))
        {
            GameContext.GetInstance.gameData.Money += 1000;
        }
    }

    /// <summary>
    /// Waits for the factories, which are polled every frame, and for async tower loading, polled
    /// once per second. It then starts periodic cleanup, initialises the stage and picks the tower
    /// builder. Finally it hands off to BuildDefaultTowers, which leads on to the UI and
    /// OnLoadComplete.
    /// </summary>
    private IEnumerator InitialLoad()
    {
        while (!FactoryLoader.IsLoadingDone())
        {
            yield return new WaitForEndOfFrame();
        }

        OnLoadComplete += DefaultLoadComplete;

        while (!CTowerFactoryAsync.IsLoadCompleted())
        {
            yield return new WaitForSeconds(1);
        }

        StartCoroutine(CleanUp());

        GameContext gameContext = GameContext.GetInstance;

        //create or update map data
        CStageBase currentStage = gameContext.stage;
        if (currentStage != null)
        {
            // Map number 7 gives the map name "Stage07".
            currentStage.Init("Stage" + GameContext.GetInstance.StageMapNum.ToString("00"));

            gameContext.StartEvent("Stage Start");

            FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_STAGE_START);
        }

        // A resumed checkpoint rebuilds the saved towers instead of the defaults.
        if (!gameContext.sceneMover.ResumeCheckpoint)
        {
            buildTowerFunction = new BuildTowerFunction
            (GameAssetManagers.GetInstance.towerConstructionManager.BuildDefaultTowers);
        }
        else
        {
            buildTowerFunction = new BuildTowerFunction
            (GameAssetManagers.GetInstance.towerConstructionManager.BuildCheckpointTowers);
        }

        StartCoroutine(BuildDefaultTowers());
    }

    /// <summary>
    /// Mean of the queued samples, e.g. 30 and 60 give 45. GatherFrameRateInfo enqueues before
    /// calling this, so there is at least one sample on that path.
    /// </summary>
    private float GetFrameRate()
    {
        _fpsSum = 0;

        foreach (float fps in _fpsLog)
        {
            _fpsSum += fps;
        }

        return _fpsSum / _fpsLog.Count;
    }

    /// <summary>
    /// Appends one line to FPS.log in the working directory, such as "00123 : U05 / T12 /
    /// FPS:059.8", then starts a fresh copy of itself one second later.
    /// </summary>
    private IEnumerator LogFrameRate()
    {
        GameContext gameContext = GameContext.GetInstance;

        using(var fs = File.Open("FPS.log", FileMode.Append, FileAccess.Write))
        {
            using (TextWriter tr = new StreamWriter(fs))
            {
                tr.WriteLine(
                    gameContext.gameData.StageTime.ToString("00000") +
                    " : U" + UnitPool.GetInstance.GetUnitCount().ToString("00") +
                    " / T" + TowerPool.GetInstance.GetTowerCount().ToString("00") +
                    " / FPS:" + GetFrameRate().ToString("000.0"));
            }
        }

        yield return new WaitForSeconds(1);
        StartCoroutine(LogFrameRate());
    }

    /// <summary>
    /// Creates each UI screen on its own frame, removes the loading screen, then raises
    /// OnLoadComplete.
    /// </summary>
    private IEnumerator LoadDefaultGameUI()
    {
        SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_INGAMEHUD_UI);
        yield return new WaitForEndOfFrame();

        SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_TOWERBUILD_UI);
        yield return new WaitForEndOfFrame();

        SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_CHECKBUTTON);
        yield return new WaitForEndOfFrame();

        SWF_UI_Broker.GetInstance.CreateSWF_UI(SWF_UI_Broker.SWF_TUTORIAL);
        yield return new WaitForEndOfFrame();

		//remove loading
		SWF_UI_Broker.GetInstance.RemoveSWF_UI(SWF_UI_Broker.SWF_LOADING);
        yield return new WaitForEndOfFrame();

		OnLoadComplete();
    }

    private bool TryBuildDefaultTowers()
    {
        if (!field) return false;
        return buildTowerFunction();
    }

    /// <summary>
    /// Each failed attempt starts a new coroutine 0.2 seconds later, so building is retried until
    /// it succeeds.
    /// </summary>
    private IEnumerator BuildDefaultTowers()
    {
        yield return new WaitForSeconds(0.2f);

        if (!TryBuildDefaultTowers())
        {
            StartCoroutine(BuildDefaultTowers());
        }
        else
        {
            StartCoroutine(LoadDefaultGameUI());
        }
    }

    /// <summary>
    /// Unloads unused assets now and then every 180 seconds for as long as this component runs
    /// coroutines.
    /// </summary>
    private IEnumerator CleanUp()
    {
        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(180);
        StartCoroutine(CleanUp());
    }

    /// <summary>
    /// Converts the used heap from bytes to megabytes. At 220 MB against the 200 MB limit it
    /// unloads assets and checks again after 30 seconds; below the limit it checks after 10
    /// seconds. When the profiler is unsupported the loop ends.
    /// </summary>
    private IEnumerator CheckMemoryUsage(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (Profiler.supported)
        {
            int mem = System.Convert.ToInt32(Profiler.usedHeapSize / 1048576.0f);

            if (mem >= __memoryTolerance)
            {
                Resources.UnloadUnusedAssets();
                StartCoroutine("CheckMemoryUsage", 30f);
            }
            else
            {
                StartCoroutine("CheckMemoryUsage", 10f);
            }
        }
    }

    /// <summary>
    /// Does nothing while the stage result screen exists. Otherwise it only opens the pause menu:
    /// the isPausing check stops it from toggling the menu closed.
    /// </summary>
    private void OnApplicationPause()
    {
        Scaleform.GFx.Movie movie = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_STAGERESULT);

        if(movie != null)
        {
            return;
        }

        if (GameContext.GetInstance.stage != null&&
            !UI_Scene_BattleField.isPausing)
        {
            UI_Scene_BattleField gameHUD = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;

            if (gameHUD != null)
            {
                gameHUD.TogglePauseMenu();
            }
        }
    }

    private void OnGUI()
    {
        if (Debug.isDebugBuild)
        {
            // The debug label shows the text built in GatherFrameRateInfo.
            GUI.Label(new Rect(10, 200, 200, 100), GameContext.GetInstance.DebugText);
        }

        GameContext gc = GameContext.GetInstance;

        // In design mode, a single button switches damage recording on or off.
        if (designMode)
        {
            if (gc.DamageLogMode)
            {
                if (GUI.Button(new Rect(10, Screen.height / 2 - 25, 200, 50), "Stop Damage Record"))
                {
                    gc.DamageLogMode = false;
                }
            }
            else
            {
                if (GUI.Button(new Rect(10, Screen.height / 2 - 25, 200, 50), "Start Damage Record"))
                {
                    gc.DamageLogMode = true;
                }
            }
        }
    }

    /// <summary>
    /// Draws GUI buttons, so it must run inside an OnGUI pass. Each pathfinding node gets a button
    /// at its screen position showing walkability and penalty, plus one button per connection
    /// showing its cost. Y is flipped because GUI coordinates start at the top while screen points
    /// start at the bottom.
    /// </summary>
    private void OpenNodeData()
    {
        if (AstarPath.active != null)
        {
            Pathfinding.NavGraph[] graphs = AstarPath.active.graphs;

            if(graphs != null)
            {
                foreach (Pathfinding.NavGraph graph in graphs)
                {
                    if(graph != null)
                    {
                        Pathfinding.Node[] nodes = graph.nodes;

                        if(nodes != null)
                        {
                            foreach (Pathfinding.Node node in nodes)
                            {
                                Vector3 worldPos = (Vector3)node.position;
                                Vector3 screenPos = Camera.mainCamera.WorldToScreenPoint(worldPos);
                                GUI.Button(new Rect(screenPos.x - 25, Screen.height - screenPos.y - 25, 50, 50), node.walkable + "\n" + node.penalty);

                                for (int i = 0; i < node.connections.Length; ++i)
                                {
                                    Vector3 worldPos2 = (Vector3)node.connections[i].position;
                                    Vector3 screenPos2 = Camera.mainCamera.WorldToScreenPoint(worldPos2);

                                    Vector3 line = worldPos2 + (screenPos2 - screenPos).normalized * 5;

                                    GUI.Button(new Rect(line.x, Screen.height - line.y, 50, 50), node.connectionCosts[i].ToString());
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Assumes a BattleFieldCamera exists in the scene. When the genie flag is set, it loads the
    /// recorded build order before starting the replay.
    /// </summary>
    private void DefaultLoadComplete()
    {
        //load camera
        BattleFieldCamera _camera = FindObjectOfType(typeof(BattleFieldCamera)) as BattleFieldCamera;
        _camera.camera.enabled = true;

        if (GameContext.GetInstance.stage != null)
        {
            GameContext.GetInstance.stage.loadComplete = true;
        }

        if (GameContext.GetInstance.GenieSummoned)
        {
            LoadTowerHistory();

            StartCoroutine(DoGenieWorks());
        }
    }

    /// <summary>
    /// Records the root position so the replay can raycast back to the same build slot.
    /// </summary>
    private void CollectTowerBuiltHistory(TowerBase tower)
    {
        towerHistory.Add(new TowerHistoryAction(TowerHistoryAction.ACTION.BUILD,
                                                tower.towerModelID,
                                                tower.transform.root.position));
    }

    private void CollectTowerSoldHistory(TowerBase tower)
    {
        towerHistory.Add(new TowerHistoryAction(TowerHistoryAction.ACTION.SELL,
                                                tower.towerModelID,
                                                tower.transform.root.position));
    }

    /// <summary>
    /// Writes the history to Data/BuildOrder/StageNN.log relative to the working directory. Any old
    /// file is deleted and the directory created first, then one ToString line is written per
    /// action.
    /// </summary>
    private void SaveTowerHistory()
    {
        GameContext gc = GameContext.GetInstance;

        string buildOrderData = "Data/BuildOrder/Stage" + gc.StageMapNum.ToString("00") + ".log";

        if (File.Exists(buildOrderData))
        {
            File.Delete(buildOrderData);
        }

        if (!Directory.Exists("Data/BuildOrder"))
        {
            Directory.CreateDirectory("Data/BuildOrder");
        }

        using (var fs = File.Open(buildOrderData, FileMode.Create, FileAccess.Write))
        {
            fs.SetLength(0);

            using (TextWriter bw = new StreamWriter(fs))
            {
                foreach (TowerHistoryAction action in towerHistory)
                {
                    bw.WriteLine(action.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Reads BuildOrder/StageNN.log through the file manager, replacing the current history.
    /// Reading stops at the end of the file or at the first empty line.
    /// </summary>
    private void LoadTowerHistory()
    {
        GameContext gc = GameContext.GetInstance;

        string buildOrderData = "BuildOrder/Stage" + gc.StageMapNum.ToString("00") + ".log";

        using (Stream fs = CFileManager.GetInstance.LoadFile(buildOrderData))
        {
            using (TextReader reader = new StreamReader(fs))
            {
                towerHistory.Clear();

                string readString = reader.ReadLine();

                while (readString != null && readString.Length > 0)
                {
                    towerHistory.Add(new TowerHistoryAction(readString));

                    readString = reader.ReadLine();
                }
            }
        }
    }

    /// <summary>
    /// Replays the first recorded action. A downward ray from 0.1 units above the recorded
    /// position, limited to 1 unit and the NaviMesh layer, finds the mesh triangle, which maps to a
    /// base tower slot. An exception counts as a failure and is retried after one second. The
    /// coroutine restarts itself while the genie flag stays set.
    /// </summary>
    private IEnumerator DoGenieWorks()
    {
        while(towerHistory.Count <= 0)
        {
            yield return new WaitForSeconds(1);
        }

        GameContext gc = GameContext.GetInstance;

        TowerHistoryAction action = towerHistory[0];

        CTowerTemplate towerTemplate = GameAssetManagers.GetInstance.towerConstructionManager.GetDefaultTowerInfoReference(action.towerCode);

        // Waits until the next tower in the build order is affordable, so actions replay strictly
        // in recorded order. A sale waits for nothing.
        while (action.action == TowerHistoryAction.ACTION.BUILD && gc.gameData.Money < towerTemplate.m_BuyValue)
        {
            yield return new WaitForSeconds(1);
        }

        RaycastHit info;
        Physics.Raycast(action.position + Vector3.up * 0.1f, -Vector3.up, out info, 1, (1 << LayerMask.NameToLayer("NaviMesh")));

        bool built = false;

        try
        {
            int baseIndex = GameAssetManagers.GetInstance.ingameMapManager.GetBaseTowerIndex(info.triangleIndex);
            if (action.action == TowerHistoryAction.ACTION.SELL)
                built = GameAssetManagers.GetInstance.towerConstructionManager.DestoryTower(baseIndex, true);
            else
                built = GameAssetManagers.GetInstance.towerConstructionManager.BuildTower(baseIndex, action.towerCode, new PayByResource());
        }
        catch (System.Exception e)
        {
            built = false;
        }

        if (built)
        {
            // Only a successful build or sale consumes the action, then waits 3 seconds before the next.
            towerHistory.RemoveAt(0);

            yield return new WaitForSeconds(3);
        }
        else
        {
            yield return new WaitForSeconds(1);
        }

        if (gc.GenieSummoned)
        {
            StartCoroutine(DoGenieWorks());
        }
    }

    /// <summary>
    /// Shows the navigation lines and waits a frame at a time until they report exportable. In each
    /// pass the flag holds only the result of the last line checked.
    /// </summary>
    private IEnumerator CollectTacticsAnalysisData(bool isMapChanged)
    {
        GameAssetManagers.GetInstance.unitSpawnManager.ShowNaviLine();

        DrawNaviLine[] lines = FindObjectsOfType(typeof(DrawNaviLine)) as DrawNaviLine[];
        bool exportable = false;

        while(!exportable)
        {
            foreach (DrawNaviLine line in lines)
            {
                exportable = line.IsExportable();    
            }

            yield return new WaitForEndOfFrame();
        }

        // Stage 3 gives Stage03_00.pdt, or Stage03_01.pdt when the map has changed.
        string fileName = FileConstants.TacticalAnalysisDirectory + "/Stage" + GameContext.GetInstance.StageMapNum.ToString("00") + (isMapChanged ? "_01" : "_00") + ".pdt";

        using (MemoryStream ms = new MemoryStream())
        { 
            using (BinaryWriter bw = new BinaryWriter(ms))
            {
                // The file starts with the line count, followed by each line's own exported data.
                bw.Write(lines.Length);

                foreach (DrawNaviLine line in lines)
                {
                    line.ExportNaviData(bw);
                }

                // Rewinds so SaveFile reads the stream from its start.
                ms.Seek(0, SeekOrigin.Begin);
                CFileManager.GetInstance.SaveFile(fileName, ms);

                ms.Close();
            }
        }
    }
}

/*
 * Keeps the stage's main or portal cores and its sub cores in one shared pool, reads their energy
 * and ether settings from a per-stage CSV, and spawns them either fresh or from a saved checkpoint
 * string. InitStageStart clears the previous cores, loads CoreProperties, and then builds the
 * cores; the build steps read CoreProperties[0] and [1], so loading must come first. A core id
 * carries its kind in the top byte and its map index in the low 24 bits, which ActivateCore and
 * HandleMainCoreDestroyed use to add or remove that core's cells in the map goal list. Ether is
 * spent by AddSubCore, refilled only in endless mode, and aimed through ActivateEther and
 * DeActivateEther on every main core.
 */
using UnityEngine;
using System.Collections.Generic;

public class CorePool
{
	/// <summary>
	/// Ether uses allowed for the stage; LoadCoreFromTextAsset overwrites it and DestroyCores sets
	/// it to 0.
	/// </summary>
	public int maxEtherCount	= 3;
	/// <summary>
	/// Ether uses left: set to the maximum on load, lowered by AddSubCore, and raised but capped by
	/// AddEtherCount.
	/// </summary>
	public int CurrentEtherCount= 3;

	/// <summary>
	/// Index handed to InitCore for the next sub core added at runtime; SetupSubCore starts it
	/// after the map's own sub cores.
	/// </summary>
	private int currentAddSubCore = 0;
	/// <summary>
	/// Holds main cores on normal stages and portal cores in endless mode; both kinds report to
	/// HandleMainCoreDestroyed and stay listed after death with hp 0.
	/// </summary>
	protected List<CoreBase> MainCore = new List<CoreBase>();
	protected List<CoreBase> SubCore = new List<CoreBase> ();
	/// <summary>
	/// Rows from the stage CSV: entry 0 configures main or portal cores, entry 1 configures the
	/// map's sub cores.
	/// </summary>
	protected List<CoreProperty> CoreProperties = new List<CoreProperty>();

    /// <summary>
    /// Sum of MaxHP over activated main cores, used as the baseline for the half and quarter HP
    /// checks; nothing subtracts from it when a core dies.
    /// </summary>
    protected int mainCoresTotalMaxHP = 0;
    /// <summary>
    /// Core number waiting for the parameterless ActivateCore; -1 means nothing is pending.
    /// </summary>
    private int addCoreNum = -1;
	
	private CorePool () {}
	/// <summary>
	/// Gives shared access to the one pool that Singleton&lt;CorePool&gt; holds.
	/// </summary>
	public static CorePool GetInstance {
		get {
			return Singleton<CorePool>.GetInstance;
		}
	}

	/// <summary>
	/// Old cores go first so the lists and HP total start empty; a resumed checkpoint rebuilds
	/// cores from saved HP, otherwise they are spawned fresh.
	/// </summary>
	public void InitStageStart(string stageName)
	{
        DestroyCores();
		LoadCoreFromTextAsset(stageName);
		
		if (GameContext.GetInstance.sceneMover.ResumeCheckpoint)
		{
			RestoreCoreModelFromCheckpointData();
		}
		else
		{
			InitCores();
		}
	}

    /// <summary>
    /// Destroys each core's whole root GameObject and empties both lists; the null checks skip
    /// cores Unity has already destroyed, which compare equal to null.
    /// </summary>
    public void DestroyCores()
    {
        foreach (CoreBase core in MainCore)
        {
            if (core != null)
            {
                Object.Destroy(core.transform.root.gameObject);
            }
        }
        MainCore.Clear();
        foreach (CoreBase core in SubCore)
        {
            if (core != null)
            {
                Object.Destroy(core.transform.root.gameObject);
            }
        }
        SubCore.Clear();
        mainCoresTotalMaxHP = 0;
        maxEtherCount = 0;
    }

    /// <summary>
    /// Returns the first core with this id whose hp is above 0, or null; dead main cores remain in
    /// MainCore with hp 0, so this filter hides them.
    /// </summary>
    public CoreBase FindCoreModel(int id)
    {
        // The top byte of an id marks the kind of core. For example, 0x01000005 >> 24 gives 1,
        // which is a main core, and 3 is a portal core. Every other value is looked up among the sub cores.
        int coreType = id >> 24;

        // Main or Portal Cores
        if (coreType == (int)CoreBase.CORETYPE.MAIN_CORE || coreType == (int)CoreBase.CORETYPE.PORTAL_CORE)
        {
            return FindCoreModelFromMainCores(id);
        }
        // Sub Cores
        else
        {
            return FindCoreModelFromSubCores(id);
        }
    }

    private CoreBase FindCoreModelFromMainCores(int id)
    {
        foreach (CoreBase mainCore in MainCore)
        {
            if (mainCore != null && mainCore.id == id && mainCore.hp > 0)
            {
                return mainCore;
            }
        }
        return null;
    }
    private CoreBase FindCoreModelFromSubCores(int id)
    {
        foreach (CoreBase subCore in SubCore)
        {
            if (subCore != null && subCore.id == id && subCore.hp > 0)
            {
                return subCore;
            }
        }
        return null;
    }

    /// <summary>
    /// Only active main cores count, so cores not yet activated add nothing.
    /// </summary>
    public float GetMainCoreListCurrentTotalHP()
    {
        float currentTotalHP = 0;
        foreach (CoreBase core in MainCore)
        {
            if (core != null && core.CoreActive)	// if active
            {
                currentTotalHP += core.hp;
            }
        }

        return currentTotalHP;
    }
    /// <summary>
    /// Ratio of hp to MaxHP over active main cores, e.g. two active cores at 500 and 1000 of 1000
    /// each give 1500 / 2000 = 0.75; with no active core both sums are 0 and the float division
    /// gives NaN.
    /// </summary>
    public float GetMainCoreHPPercentage()
    {
        float currentTotalHP = GetMainCoreListCurrentTotalHP();
        float totalMaxHP = 0;

        foreach (CoreBase core in MainCore)
        {
            if (core != null && core.CoreActive)
            {
                totalMaxHP += core.MaxHP;
            }
        }

        return currentTotalHP / totalMaxHP;
    }
    /// <summary>
    /// Counts every listed sub core; destroyed ones are already removed by HandleSubCoreDestroyed.
    /// </summary>
    public float GetSubCoreListCurrentTotalHP()
    {
        float currentTotalHP = 0;
        foreach (CoreBase core in SubCore)
        {
            if (core != null)
            {
                currentTotalHP += core.hp;
            }
        }

        return currentTotalHP;
    }

    /// <summary>
    /// Unlike the HP sums, the shield sums include main cores whether or not they are active.
    /// </summary>
    public float GetCoreMaxShield()
    {
        float totalMaxShield = 0f;
        foreach (CoreBase core in MainCore)
        {
            if (core != null)
            {
                totalMaxShield += core.MaxShield;
            }
        }

        return totalMaxShield;
    }

    public float GetCoreCurrentShield()
    {
        float totalShield = 0f;
        foreach (CoreBase core in MainCore)
        {
            if (core != null)
            {
                totalShield += core.Shield;
            }
        }

        return totalShield;
    }

    /// <summary>
    /// Write-only; the stored number is used by the next parameterless ActivateCore call.
    /// </summary>
    public int AddCoreNum
    {
        set { addCoreNum = value; }
    }
    /// <summary>
    /// Turns on every main or portal core whose low 24 bits match corenum, refills its HP, adds its
    /// MaxHP to the total and marks its map cells as goals.
    /// </summary>
    public void ActivateCore(int corenum)
    {
        // & binds tighter than |, so this keeps the low 24 bits and sets the kind byte: corenum 2
        // gives 0x01000002 for a main core and 0x03000002 for a portal core.
        int active_cornenum = 0x01000000 | 0x00ffffff & corenum;
        int active_portalcoreum = 0x03000000 | 0x00ffffff & corenum;

        foreach (CoreBase core in MainCore)
        {
            if (core.id == active_cornenum || core.id == active_portalcoreum)
            {
                core.GetComponent<CoreBase>().CoreActive = true;
                core.transform.GetComponent<BoxCollider>().enabled = true;
                mainCoresTotalMaxHP += (int)core.MaxHP;
                core.hp = core.MaxHP;

                // Add Core HP UI
                if (core.id == active_cornenum)
                {
                    core.AddHpCoreBar();

                }
            }
        }

        // Clearing bit 24 turns a main id or plain index into the MainCoreList index, e.g.
        // 0x01000002 becomes 2.
        AddGoalList(~0x01000000 & corenum);
    }
    /// <summary>
    /// Same as ActivateCore(int) but uses the pending addCoreNum and adds an HP bar to portal cores
    /// too; resetting to -1 makes a second call do nothing.
    /// </summary>
    public void ActivateCore()
    {
        if (addCoreNum != -1)
        {
			UnityEngine.Debug.Log("Activate Core : " + addCoreNum);
            int active_cornenum = 0x01000000 | 0x00ffffff & addCoreNum;
            int active_portalcoreum = 0x03000000 | 0x00ffffff & addCoreNum;

            foreach (CoreBase core in MainCore)
            {
                if (core.id == active_cornenum || core.id == active_portalcoreum)
                {
                    core.GetComponent<CoreBase>().CoreActive = true;
                    core.transform.GetComponent<BoxCollider>().enabled = true;
                    mainCoresTotalMaxHP += (int)core.MaxHP;
                    core.hp = core.MaxHP;

                    // Add Core HP UI
                    core.AddHpCoreBar();
                }
            }

            AddGoalList(~0x01000000 & addCoreNum);
            addCoreNum = -1;
        }
    }

    /// <summary>
    /// Called through OnCoreDestroyed; the entry is kept with hp 0 rather than removed, so
    /// FindCoreModel skips it while ExportToString still writes it, and its cells leave the goal
    /// list.
    /// </summary>
    public void HandleMainCoreDestroyed(int coreID)
    {
        for (int i = 0; i < MainCore.Count; i++)
        {
            if (MainCore[i].id == coreID)
            {
				MainCore[i].hp = 0;
            }
        }
        RemoveGoalList(~0x01000000 & coreID);
        GameContext.GetInstance.gameData.CurrentAStarFactor++;
    }

    /// <summary>
    /// Removes the destroyed sub core from SubCore, so it drops out of counts, HP sums and lookups.
    /// </summary>
    public void HandleSubCoreDestroyed(int coreID)
    {
        for (int i = 0; i < SubCore.Count; i++)
        {
            if (SubCore[i].id == coreID)
            {
                SubCore.RemoveAt(i);
            }
        }
    }

    #region Setup

    /// <summary>
    /// The CSV's first line holds starting money, the second holds max ether, and each following
    /// line becomes one CoreProperty; the first file found for the stage name is used.
    /// </summary>
    public void LoadCoreFromTextAsset(string stageName)
    {
		string[] files = CFileManager.GetFileListInDirectory(FileConstants.CoreDirectory, stageName, FileConstants.CSVfileExt);
		CoreProperties.Clear();
		
		string file = FileConstants.CoreDirectory + files[0] + FileConstants.CSVfileExt;
		CSVLoader dataLoader = new CSVLoader(file, null);

        CoreProperty core = null;
        List<CoreProperty> _CoreProperties = new List<CoreProperty>();
		
		GameContext ct = GameContext.GetInstance;
		
		int money = dataLoader.GetInt();
		// A resumed checkpoint keeps the player's saved money; before the first stage is cleared
		// in the tutorial, stage 2 starts with no money.
		if (!GameContext.GetInstance.sceneMover.ResumeCheckpoint)
		{
			if (ct.StageNum == 2 && ct.gameData.TutorialCurrentState < (int)TutorialRequestID.REQ_CLEAR_FIRST_STAGE)
			{
				ct.gameData.Money = 0;
			}
			else
			{
				ct.gameData.Money = money;
			}
		}
		
		dataLoader.NextLine();

        maxEtherCount = dataLoader.GetInt();
        dataLoader.NextLine();

        for (uint i = 0; i < dataLoader.LineMaxNum; ++i)
        {
            core = new CoreProperty(dataLoader);

            _CoreProperties.Add(core);
            dataLoader.NextLine();
        }
        
        // The list is replaced as a whole, so the earlier Clear only matters if the loading above
        // throws.
        CoreProperties = _CoreProperties;
		
		CoreDataModifier modifier = new CoreDataModifier(GameContext.GetInstance.gameData.UserCardSlot);
		
		// Card bonuses differ by mode: with a core card of level 3, endless main cores get 15 + 3
		// = 18 energy and one ether, while normal stages keep the CSV energy and get a 300 shield.
		if (ct.isEndlessMode)
		{
			CoreProperties[0].m_Enegy = 15 + modifier.energyToAdd;  // int -> float
			maxEtherCount = 1;
		}
		else
		{
			CoreProperties[0].m_Shield = 100.0f * modifier.energyToAdd;  // int -> float
		}
		
		// The ether card adds to the base, e.g. CSV max 3 with an ether card of level 2 gives 5,
		// and the current count starts full at 5.
		maxEtherCount += modifier.etherMaxCount;
		
		CurrentEtherCount = maxEtherCount;
    }

    /// <summary>
    /// Normal stages spawn main cores and endless mode spawns portal cores at the same map spots;
    /// sub cores come in both modes, which needs a second CoreProperties row.
    /// </summary>
    private void InitCores()
    {
        // This code is called when takin null data from node data.
        // If stage has no such raw data about cores, game will crash here.
		if (CoreProperties.Count == 0)
		{
			return;
		}

        CStageBase field = GameContext.GetInstance.stage;
        if (!GameContext.GetInstance.isEndlessMode)
        {
            SetUpMainCoreModel(field);
        }
        else
        {
            SetupPortalCoreModel(field);
        }

        SetupSubCore(field);
    }

    /// <summary>
    /// Spawns one main core per MainCoreList entry of the first navigation map, giving each its
    /// list position as index; ActivateCore is what later sets CoreActive and enables the collider.
    /// </summary>
    private void SetUpMainCoreModel(CStageBase field)
    {
        GameObject mainCore = null;
        int idx = 0;
        CoreProperty currentMainCore = CoreProperties[0];

        foreach (BaseInfo coreLocation in GameAssetManagers.GetInstance.ingameMapManager.m_NaviMapTemplate[0].MainCoreList)
        {
            mainCore = GameAssetManagers.GetInstance.propFactory.InstantiateCoreMain(field.m_StageName, coreLocation.CenterPos);

            // Exclude sub cores
            CoreBase core = mainCore.GetComponent<CoreBase>();
            core.InitCore(CoreBase.CORETYPE.MAIN_CORE, currentMainCore.m_Enegy, currentMainCore.m_Shield, idx++, false);
            core.OnCoreDestroyed += HandleMainCoreDestroyed;
            MainCore.Add(core);
        }
    }

    /// <summary>
    /// Same as SetUpMainCoreModel but with the portal prefab and PORTAL_CORE type, for endless
    /// mode.
    /// </summary>
    private void SetupPortalCoreModel(CStageBase field)
    {
        GameObject mainCore = null;
        int idx = 0;
        CoreProperty currentMainCore = CoreProperties[0];

        foreach (BaseInfo coreLocation in GameAssetManagers.GetInstance.ingameMapManager.m_NaviMapTemplate[0].MainCoreList)
        {
            mainCore = GameAssetManagers.GetInstance.propFactory.InstantiateCorePortal(coreLocation.CenterPos);

            // Only portal core
            CoreBase core = mainCore.GetComponent<CoreBase>();
            core.InitCore(CoreBase.CORETYPE.PORTAL_CORE, currentMainCore.m_Enegy, currentMainCore.m_Shield, idx++, false);
            core.OnCoreDestroyed += HandleMainCoreDestroyed;
            MainCore.Add(core);
        }
    }

    /// <summary>
    /// Spawns one sub core per SubCoreList entry with CoreProperties[1]; the final count becomes
    /// the next index for AddSubCore.
    /// </summary>
    private void SetupSubCore(CStageBase field)
    {
        GameObject subCoreObject = null;
        int idx = 0;
        CoreProperty currentSubCore = CoreProperties[1];
        foreach (BaseInfo coreLocation in GameAssetManagers.GetInstance.ingameMapManager.m_NaviMapTemplate[0].SubCoreList)
        {
            subCoreObject = (GameObject)Object.Instantiate(GameAssetManagers.GetInstance.propFactory.m_CoreSubModels);
            subCoreObject.transform.position = coreLocation.CenterPos;

            CoreBase core = subCoreObject.GetComponent<CoreBase>();
            core.InitCore(CoreBase.CORETYPE.SUB_CORE, currentSubCore.m_Enegy, currentSubCore.m_Shield, idx++, false);
            core.OnCoreDestroyed += HandleSubCoreDestroyed;
            SubCore.Add(core);
        }
        currentAddSubCore = idx;
    }

    /// <summary>
    /// Places a new sub core on a base tower and spends one ether; an out-of-range index returns
    /// false before anything is spawned or spent.
    /// </summary>
    public bool AddSubCore(int baseTowerIndex)
    {
        CMapTemplate currentMapTemplate = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate();
        if (baseTowerIndex < 0 || currentMapTemplate.BaseTower.Count <= baseTowerIndex)
        {
            return false;
        }

        GameObject subCoreObject = null;
        CoreProperty newSubCore = new CoreProperty();
        newSubCore.m_Index = baseTowerIndex;
        newSubCore.m_Shield = 0;
        // Runtime sub cores use a fixed energy of 200 and no shield rather than the CSV row.
        newSubCore.m_Enegy = 200;

        subCoreObject = (GameObject)Object.Instantiate(GameAssetManagers.GetInstance.propFactory.m_CoreSubModels);
        CBASE__ baseTower = currentMapTemplate.BaseTower[baseTowerIndex];
        subCoreObject.transform.position = baseTower._v3PositionCenter;

        CoreBase core = subCoreObject.GetComponent<CoreBase>();
        core.InitCore(CoreBase.CORETYPE.SUB_CORE, newSubCore.m_Enegy, newSubCore.m_Shield, currentAddSubCore++, true);
        core.OnCoreDestroyed += HandleSubCoreDestroyed;
        SubCore.Add(core);

        // Play openning plate animation
        PlateAnimation pa = PlateAnimation.PlayPlateAnimation(baseTowerIndex, "open");
        // The core starts at a tenth of its size and is passed to the opening plate animation.
        subCoreObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        pa.SetTargetCoreBase(core);

		// Disable base visual.
        GameAssetManagers.GetInstance.ingameMapManager.ToggleBase(baseTower._listIdxTris[0], false);
        // Store base id and id.
        GameAssetManagers.GetInstance.ingameMapManager.AddSubCoreTowerBaseIndex(core.id, baseTowerIndex);

        // The HUD is updated right away so it shows the reduced ether count.
        CurrentEtherCount--;
        UI_Scene_BattleField ui_scene_battlefield = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
        ui_scene_battlefield.SetCoreEtherCnt(GetInstance.CurrentEtherCount);

        return true;
    }

    /// <summary>
    /// Rebuilds cores from the saved string, where lines are split on | and fields on :, e.g.
    /// 1:0:980:1 is main core 0 with 980 HP, active. Only cores with saved hp above 0 are spawned;
    /// a repeated index makes Dictionary.Add throw.
    /// </summary>
    private void RestoreCoreModelFromCheckpointData()
    {
        if (CoreProperties.Count == 0)
        {
            return;
        }

        string coreData = GameContext.GetInstance.gameData.LoadStringData(UserData.DATATYPE.CHECKPOINTCORE);
        UnityEngine.Debug.Log("DATA : " + coreData);

        Dictionary<int, int> mainCoreHP = new Dictionary<int, int>();
        Dictionary<int, int> subCoreHP = new Dictionary<int, int>();
        Dictionary<int, bool> mainCoreActive = new Dictionary<int, bool>();
        string[] lineDelimiter = new string[] { "|" };
        string[] fieldDelimiter = new string[] { ":" };
        CSVLoader dataLoader = new CSVLoader(coreData, true, fieldDelimiter, lineDelimiter);

        for (uint i = 0; i < dataLoader.LineMaxNum; ++i)
        {
            CoreBase.CORETYPE coreType = (CoreBase.CORETYPE)dataLoader.GetInt();
            switch (coreType)
            {
                case CoreBase.CORETYPE.MAIN_CORE:
                    {
                        int coreIdx = dataLoader.GetInt();
                        int coreHP = dataLoader.GetInt();
                        mainCoreHP.Add(coreIdx, coreHP);
                        mainCoreActive.Add(coreIdx, dataLoader.GetInt() == 1);
                    }
                    break;

                case CoreBase.CORETYPE.SUB_CORE:
                    {
                        int coreIdx = dataLoader.GetInt();
                        int coreHP = dataLoader.GetInt();
                        subCoreHP.Add(coreIdx, coreHP);
                    }
                    break;

                // Other kinds, such as portal cores, are skipped and never restored.
                default:
                    break;
            }
            dataLoader.NextLine();
        }

        GameObject coreObject = null;
        int idx = 0;
        // The total is rebuilt here: ActivateCore adds MaxHP for each active core, and cores not
        // spawned add their CSV energy.
        mainCoresTotalMaxHP = 0;
        CoreProperty currentCore = CoreProperties[0];
        CStageBase field = GameContext.GetInstance.stage;

        foreach (BaseInfo coreLocation in GameAssetManagers.GetInstance.ingameMapManager.m_NaviMapTemplate[0].MainCoreList)
        {
            if (mainCoreHP.ContainsKey(idx) && mainCoreHP[idx] > 0)
            {
                coreObject = GameAssetManagers.GetInstance.propFactory.InstantiateCoreMain(field.m_StageName, coreLocation.CenterPos);

                CoreBase core = coreObject.GetComponent<CoreBase>();
                core.InitCore(CoreBase.CORETYPE.MAIN_CORE, currentCore.m_Enegy, currentCore.m_Shield, idx, false);
                core.OnCoreDestroyed += HandleMainCoreDestroyed;
                MainCore.Add(core);
                core.hp = mainCoreHP[idx];

                if (mainCoreActive[idx])
                {
                    ActivateCore(idx);
                    // ActivateCore refilled hp to MaxHP, so the saved value has to be set again.
                    core.hp = mainCoreHP[idx];
                }
                else
                {
                    // An inactive or lost core must not stay a goal, so its cells are removed from
                    // the goal list.
                    RemoveGoalList(~0x01000000 & idx);
                }
            }
            else
            {
                // A core lost before the checkpoint still adds its CSV energy, so the HP
                // thresholds keep the full stage total.
                mainCoresTotalMaxHP += (int)currentCore.m_Enegy;
                RemoveGoalList(~0x01000000 & idx);
            }
            idx++;
        }

        idx = 0;
        currentCore = CoreProperties[1];
        foreach (BaseInfo coreLocation in GameAssetManagers.GetInstance.ingameMapManager.m_NaviMapTemplate[0].SubCoreList)
        {
            if (subCoreHP.ContainsKey(idx) && subCoreHP[idx] > 0)
            {
                coreObject = (GameObject)Object.Instantiate(GameAssetManagers.GetInstance.propFactory.m_CoreSubModels);
                coreObject.transform.position = coreLocation.CenterPos;

                CoreBase core = coreObject.GetComponent<CoreBase>();
                core.InitCore(CoreBase.CORETYPE.SUB_CORE, currentCore.m_Enegy, currentCore.m_Shield, idx, false);
                core.hp = subCoreHP[idx];
                core.OnCoreDestroyed += HandleSubCoreDestroyed;
                SubCore.Add(core);
            }
            idx++;
        }

        GameContext ct = GameContext.GetInstance;
        ct.gameData.CurrentAStarFactor++;
    }
	
    #endregion

    #region Activate

    /// <summary>
    /// coreID is a MainCoreList index; its cells are added to the map's goal list, skipping ones
    /// already present, and nothing happens without a current map template.
    /// </summary>
    private void AddGoalList(int coreID)
    {
        CMapTemplate currentMapTemplate = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate();
        if (currentMapTemplate == null)
            return;
        var mapGoalList = currentMapTemplate.GoalPoint_List;
        var baseInfo = currentMapTemplate.MainCoreList[coreID];
        foreach (int goalIdx in baseInfo.CellIndex)
        {
            if (mapGoalList.Contains(goalIdx) == false)
                mapGoalList.Add(goalIdx);
        }
    }
    /// <summary>
    /// Removes one occurrence of each of the core's cells from the goal list; cells not present are
    /// ignored.
    /// </summary>
    private void RemoveGoalList(int coreID)
    {
        CMapTemplate currentMapTemplate = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate();
        if (currentMapTemplate == null)
            return;

        var mapGoalList = currentMapTemplate.GoalPoint_List;
        var baseInfo = currentMapTemplate.MainCoreList[coreID];
        foreach (int goalIdx in baseInfo.CellIndex)
        {
            mapGoalList.Remove(goalIdx);
        }
    }

    /// <summary>
    /// Returns the id of the active main core nearest the navmesh triangle under the cursor, or 0
    /// when there is no ether or no valid triangle is picked; the pick is repeated for each core.
    /// </summary>
    private int SortCoreEther()
    {
        int reqCoreID = 0;
        float colsestDistance = 10000000000;

        foreach (CoreBase mainCore in MainCore)
        {
            if (mainCore.CoreActive != false && CurrentEtherCount > 0)
            {
                int pickedNaviMeshTriIdx = GameAssetManagers.GetInstance.ingameMapManager.GetPickedTriangleOnNavimesh(ref GameAssetManagers.GetInstance.ingameUI.curosrPosition);
                if (pickedNaviMeshTriIdx >= 0 && GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().MapTriangle.Count > pickedNaviMeshTriIdx)
                {
                    Vector3 pickedNaviMeshCenter = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().MapTriangle[pickedNaviMeshTriIdx].GetCenterTri();
                    // The Vector3 arguments convert to Vector2, so only x and y count toward the
                    // distance.
                    float currentDistance = Vector2.Distance(mainCore.transform.position, pickedNaviMeshCenter);
                    if (currentDistance < colsestDistance)
                    {
                        reqCoreID = mainCore.id;
                        colsestDistance = currentDistance;
                    }
                }
            }
        }

        return reqCoreID;
    }

    /// <summary>
    /// Outside endless mode ether is never refilled.
    /// </summary>
    public void AddEtherCount()
    {
        GameContext ct = GameContext.GetInstance;
        // Only endless mode guarantees some amount of total ether.
        if (ct.isEndlessMode)
        {
            UI_Scene_BattleField ui_scene_battlefield = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;

            // Adds one and caps at the maximum, e.g. max 1 with current 1 becomes 2 and is cut
            // back to 1.
            CurrentEtherCount = ++CurrentEtherCount > MaxEtherCount ? MaxEtherCount : CurrentEtherCount;
            ui_scene_battlefield.SetCoreEtherCnt(GetInstance.CurrentEtherCount);
        }
    }
    public int MainCorestoalMaxHP
    {
        get { return mainCoresTotalMaxHP; }
    }
    public bool IsEtherMax()
    {
        return MaxEtherCount == CurrentEtherCount;
    }
    public bool IsEtherEmpty()
    {
        return CurrentEtherCount == 0;
    }

    /// <summary>
    /// True whenever the current count differs from the maximum, including when it is above it.
    /// </summary>
    public bool IsEtherUsedAtLeastOnce()
    {
        return (maxEtherCount == CurrentEtherCount) ? false : true;
    }
		
    /// <summary>
    /// Writes one |-terminated record per core, using the low 24 bits of its id as the index; main
    /// records also carry an active flag. Returns null when both lists are empty.
    /// </summary>
    public string ExportToString()
    {
        string coreData = null;
        string delimiter = ": ";
        int isActive = 0;
        foreach (CoreBase mainCore in MainCore)
        {
            if (mainCore.CoreActive == true)
            {
                isActive = 1;
            }
            else
            {
                isActive = 0;
            }
            //例　メインコア:0:980:1
            coreData += (int)mainCore.type + delimiter + (0x00ffffff & mainCore.id) +  delimiter + 
                mainCore.hp + delimiter + isActive + "|";
        }

        foreach (CoreBase subCore in SubCore)
        {
            //例　サブコア:1:980
            coreData += (int)subCore.type + delimiter + (0x00ffffff & subCore.id) + delimiter + subCore.hp + "|";
        }

        return coreData;
    }

    /// <summary>
    /// Uses integer halving of the total: with a total of 2000, hp 1500 gives true, while 900 or
    /// the full 2000 give false.
    /// </summary>
    public bool IsCoreDamagedAtFirst()
    {   // Core is damaged and has more than half health
        return mainCoresTotalMaxHP > GetMainCoreListCurrentTotalHP() && GetMainCoreListCurrentTotalHP() >= mainCoresTotalMaxHP / 2;
    }

    /// <summary>
    /// With a total of 2000 this is true at 500 HP or less; before any core is activated both sides
    /// are 0, so it is also true.
    /// </summary>
    public bool IsCoreHPLessThanQuater()
    {
        return GetMainCoreListCurrentTotalHP() <= mainCoresTotalMaxHP / 4;
    }

    /// <summary>
    /// Logs an ether-use event with no parameters, then sends the request to the handler for the
    /// current mode.
    /// </summary>
    public void ActivateEther(Vector3 hitpoint, ETHER_TYPE ethermode)
    {
        FlurryManager.GetInstance.LogEvent(FlurryManager.FLURRY_EVENT_TYPE.ON_USE_ETHER, new string[] { });

        // For normal stage, it has no differnce for ether.
        // Need another refactoring for several ether bullets except core beam.
        if (!GameContext.GetInstance.isEndlessMode)
        {
            ActivateCoreEtherOnNormalStage(hitpoint, ethermode);
        }
        else
        {
            ActivateCoreEtherOnEndless(hitpoint, ethermode);
        }
    }

    /// <summary>
    /// Only CORE_BEAM has an effect: each main core not already in an ether mode takes the beam
    /// mode, plays the ready sound and keeps the hit point as its target.
    /// </summary>
    private void ActivateCoreEtherOnNormalStage(Vector3 hitpoint, ETHER_TYPE ethermode)
    {
        foreach (CoreBase mainCore in GetInstance.MainCore)
        {
            if (mainCore != null && mainCore.EtherMode == ETHER_TYPE.NONE)
            {
                switch (ethermode)
                {
                    case ETHER_TYPE.CORE_BEAM:
                        mainCore.EtherMode = ethermode;
						mainCore.effectSoundPlayer.EffectSoundPlay(EffectSoundPlayer.COMMON_SOUND.CORE_READY, false);
                        mainCore.AttackHitPoint = hitpoint;
                        break;

                    default:
                        break;
                }
            }
        }
    }
	
	/// <summary>
	/// The first main core stands for all cores, so MainCore must not be empty; when it has no
	/// ether mode the timed ether's mode is returned.
	/// </summary>
	public ETHER_TYPE GetCurrentEtherMode()
	{
		if (MainCore [0].EtherMode != ETHER_TYPE.NONE)
		{
			return MainCore [0].EtherMode;
		}
		return CoreTimedEther.GetCurrentEtherMode ();
	}
	
    /// <summary>
    /// Like the normal-stage handler but without the ready sound; TIME_STOP is accepted and does
    /// nothing.
    /// </summary>
    private void ActivateCoreEtherOnEndless(Vector3 hitpoint, ETHER_TYPE ethermode)
    {
        foreach (CoreBase mainCore in GetInstance.MainCore)
        {
            if (mainCore != null && mainCore.EtherMode == ETHER_TYPE.NONE)
            {
                switch (ethermode)
                {
                    case ETHER_TYPE.CORE_BEAM:
                        mainCore.EtherMode = ethermode;
                        mainCore.AttackHitPoint = hitpoint;
                        break;
                        // Temporarily deactivate time stop ether.
                    case ETHER_TYPE.TIME_STOP:
                        break;

                    default:
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Resets every main core to NONE with zero elapsed time, which ActivateEther needs before it
    /// will set a new mode.
    /// </summary>
    public void DeActivateEther()
    {
        foreach (CoreBase mainCore in GetInstance.MainCore)
        {
            if (mainCore != null)
            {
                mainCore.EtherMode = ETHER_TYPE.NONE;
                mainCore.CoreEtherElapseTime = 0.0f;
            }
        }
    }
    #endregion

    #region Accessors
    public int MaxEtherCount
    {
        get { return maxEtherCount; }
    }
    /// <summary>
    /// Returns the pool's own list, so changes made by callers affect the pool.
    /// </summary>
    public List<CoreBase> GetMainCoreList()
    {
        return MainCore;
    }

    public int GetSubCoreCount
    {
        get 
        {
            return SubCore.Count;
        }
    }
    #endregion

	/// <summary>
	/// Lets callers write if (pool) as a null test; the inner comparison is by reference.
	/// </summary>
	public static implicit operator bool(CorePool o)
	{
		return (o != null);
	}
}

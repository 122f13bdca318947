/*
 * Builds, upgrades and destroys towers on a map's tower bases and keeps the tower stat templates
 * they use. A placement request resolves a base index. SetTowerBuild then either spawns a new
 * tower, marks its base and raises A* penalties on the base's triangles, or upgrades the tower
 * already standing there; finally it charges the payment and awards scores and achievements.
 * DestoryTower undoes the base marking and the penalties. Templates are parsed once from the tower
 * CSV and scaled by the player's slotted cards, while the raw loader reparses without cards, and
 * stage default and checkpoint towers go through the same BuildTower path with no payment.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerConstructionManager
{
    public enum TowerBuildType
    {
        BUILDTOWER,     // create tower at where the menu called
        UPGRADETOWER,  // change type the existing tower into other type tower
        BUILDUPGRADETOWER  // create tower at where the menu called and destroy previous type tower
    }

    private CTowerFactory _towerFactory = null;
    /// <summary>
    /// Found lazily by the TowerFactory tag; while no such object exists this stays null, and the
    /// search repeats on each access.
    /// </summary>
    protected CTowerFactory towerFactory
    {
        get
        {
            if (_towerFactory == null)
            {
                GameObject obj = GameObject.FindWithTag("TowerFactory");
                if (obj != null)
                    _towerFactory = obj.GetComponent<CTowerFactory>();
            }
            return _towerFactory;
        }
    }
    /// <summary>
    /// Base index picked by the last BuildTowerUpgrade call, -1 until then; SetTowerBuild also
    /// writes it for beam models.
    /// </summary>
    public int targetBuildTowerIndex = -1;
    public Vector3 ConstructPos = Vector3.zero;
    /// <summary>
    /// Tower IDs parsed from the factory's prefab names, in the factory's array order.
    /// </summary>
    protected int[] towerIDList;
    /// <summary>
    /// Tower templates by ID, loaded once by LoadTowerInfo and already scaled by card modifiers.
    /// </summary>
    protected Dictionary<int, CTowerTemplate> TowerTemplateList;
    /// <summary>
    /// Plate props keyed by a base's first triangle index, so each base gets at most one plate
    /// until DestroyTowerBase removes it.
    /// </summary>
    protected Dictionary<int, GameObject> _plate2ObjNaviMeshIndex = new Dictionary<int, GameObject>();
    /// <summary>
    /// Default towers for the current stage, filled by SetStageTower and emptied once
    /// BuildDefaultTowers has built them.
    /// </summary>
    protected List<StageTowerProperty> m_StageTower = new List<StageTowerProperty>();
    // 터렛 기본 노드 가중치
    public int towerNodeCost = 10000000;

    /// <summary>
    /// Bases whose tower was destroyed without being sold; BuildTowerUpgrade refuses to open the
    /// build menu for them.
    /// </summary>
    protected List<int> DestroyedTowerBaseIndexList = new List<int>();


    /// <summary>
    /// Set when a beam model is chosen for an existing tower, so BuildLaserBeamTower upgrades
    /// instead of only configuring the beam.
    /// </summary>
    protected bool isBeamUpgraded;

    /// <summary>
    /// Needs a tower factory in the scene, since the ID list is sized from its prefab array;
    /// CreateTowerConstructionManager also loads the templates.
    /// </summary>
    private TowerConstructionManager()
    {
        // Get initialized Tower ID List
        towerIDList = new int[towerFactory.Tower.Length];
        SetTowerIDList();
    }

    /// <summary>
    /// Builds with the build animation played.
    /// </summary>
    public bool BuildTower(int buildIndex, int towerModelID, PaymentMethod payment)
    {
        return BuildTower(buildIndex, towerModelID, payment, false);
    }

    virtual public bool BuildTower(int buildIndex, int towerModelID, PaymentMethod payment, bool skipBuildAnimation)
    {
        return SetTowerBuild(buildIndex, towerModelID, payment, skipBuildAnimation); ;
    }

    protected bool SetTowerBuild(int buildIndex, int towerModelID, PaymentMethod payment, bool skipBuildAnimation)
    {
        GameContext	context = GameContext.GetInstance;
        
        CMapTemplate TemplateMap = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate();

        bool isTower = false;
        // isTower selects the upgrade path when the map manager already lists the base's first
        // triangle, as AddBuildTowerList does for a built base. The buildIndex test comes first so
        // a negative index is never used for indexing.
        if(buildIndex >= 0 && GameAssetManagers.GetInstance.ingameMapManager.IsInBuildTowerNaviMesh(TemplateMap.BaseTower[buildIndex]._listIdxTris[0])) isTower = true; 
        
        if (buildIndex < 0 || towerModelID < 0)
            return false;
        
        if (towerFactory == null)
            return false;
        
        // Shared template rather than a copy; it supplies the price charged below.
        CTowerTemplate towerInformation = GetDefaultTowerInfoReference(towerModelID);
        // Third digit of the ID, for example "4" for 234; an ID with fewer than three digits
        // throws here.
        string towerLevel = towerModelID.ToString().Substring(2, 1);
        
        if (!skipBuildAnimation)
        {
            // Only for the first build of this model in the stage outside endless mode; skipped
            // for silent rebuilds.
            if (!context.gameData.IsTowerBuiltinStage(towerModelID) && !GameContext.GetInstance.isEndlessMode)
            {
                context.gameData.BuildTowerAtFirstTime(towerModelID);
                UI_Scene_BattleField battleFieldUI = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
                if (battleFieldUI != null)
                {
                    battleFieldUI.OnVisibleTutoTower();
                }
                
                // The built-tower message is shown unless the third digit is 2 or 4.
                if (towerLevel != "2" && towerLevel != "4")
                {
                    GameAssetManagers.GetInstance.ingameUI.MessageTextUI.DisplayTextTowerBuilt(towerModelID);
                }
            }
        }
        
        if (!isTower)
        {
            CMapTemplate currMapTemplate = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate();
            CBASE__ towerBase = currMapTemplate.BaseTower[buildIndex];

            GameObject newTowerBuild = towerFactory.NewTower(towerModelID, towerBase._v3PositionCenter);
            TowerBase buildTowerBase = newTowerBuild.GetComponentInChildren<TowerBase>();
            buildTowerBase.skipBuildAnimation = skipBuildAnimation;
            
            if(!_plate2ObjNaviMeshIndex.ContainsKey(towerBase._listIdxTris[0]))
            {
                var obj = UnityEngine.Object.Instantiate(GameAssetManagers.GetInstance.propFactory.m_PropModels[9],
                    towerBase._v3PositionCenter+new Vector3(0f,0.001f,0f), Quaternion.identity) as GameObject;
                _plate2ObjNaviMeshIndex.Add(towerBase._listIdxTris[0], obj);
            }

            // Marks the base as occupied; DestoryTower toggles it back.
            GameAssetManagers.GetInstance.ingameMapManager.ToggleBase(towerBase._listIdxTris[0], false);

            buildTowerBase.PlayBuildSound();

            
            if (!skipBuildAnimation)
            {
                PlateAnimation plate = PlateAnimation.PlayPlateAnimation(buildIndex, "open");
                plate.SetTargetTower(buildTowerBase);
                plate.SetTimeToExecuteFunc("open");
            }
            
            // Maps both base triangles to the new tower, which is what marks the base as built for
            // the isTower test.
            AddBuildTowerList(buildIndex, buildTowerBase);

            // Each three consecutive points form one triangle, and its centroid locates the A*
            // node under the tower.
            for (int i = 0, j = towerBase._listv3PntsSrc.Count; i < j; i += 3)
            {
                Vector3 towerTriNodePoint =
                    towerBase._listv3PntsSrc[i] +
                    towerBase._listv3PntsSrc[i + 1] +
                    towerBase._listv3PntsSrc[i + 2];
                towerTriNodePoint /= 3f;

                Pathfinding.Node nearestNode = (Pathfinding.Node)
                    AstarPath.active.GetNearest(towerTriNodePoint);
                // Min(cost, penalty + cost) leaves the node at exactly towerNodeCost: with the
                // default 10000000, a penalty of 0 and a penalty of 500 both become 10000000, so
                // rebuilding does not stack penalties.
                nearestNode.penalty = (uint)Mathf.Min(towerNodeCost, (int)nearestNode.penalty + towerNodeCost);

            }
            // Bumped after each new build here, and after each destroy in DestoryTower.
            context.gameData.CurrentAStarFactor++;
        }
        else
        {

            // Upgrade path: the tower already on the base changes model.
            TowerBase Temp_Tower = GameAssetManagers.GetInstance.ingameMapManager.GetBaseTowerbyIndex(buildIndex);
            
            // Beam models open an angle setter instead; the actual upgrade happens later in
            // BuildLaserBeamTower, which reads the flag and index set here.
            if( towerModelID == 623 || towerModelID == 624)
            {
                isBeamUpgraded = true;
                GameAssetManagers.GetInstance.towerConstructionManager.targetBuildTowerIndex = buildIndex;
                AngleSetter beam = AngleSetter.CreateAngleSetter();
                beam.SetAngleObject(Temp_Tower.transform, buildIndex, towerModelID);
            
            }
            else
            {
                // Any other model is swapped in place with the change animation; a failed swap
                // returns false before any payment.
                PlateAnimation plate = PlateAnimation.PlayPlateAnimation(buildIndex, "change");
                // 다른 비쥬얼 타워로 교체
                if (Temp_Tower.UpradeTower(buildIndex, towerModelID, plate) == false)
                    return false;
            }
           
            
        }

		// Free builds, with null payment as for default and checkpoint towers, skip charging,
		// scoring and achievements.
		if (payment != null)
		{
			// Money before the charge is recorded as MaxMoney.
			int Temp_BeforeUse = context.gameData.Money;
			// Charged after the tower is placed or upgraded; the price is the card-adjusted
			// m_BuyValue.
			if (!payment.Transaction(towerInformation.m_BuyValue))
				return false;
			
			context.gameData.gameScore.ScoreTowerBuildPoint();
			context.gameData.gameScore.MaxMoney = Temp_BeforeUse;
			
			context.gameData.BuildTower(towerModelID);
			context.gameData.SetSawTower(towerModelID, true);
            
		    // New builds add to the build count. Upgrades to models ending in 24 or 34 award an
		    // achievement chosen by the hundreds group.
		    if (!isTower)
		    {
		        context.gameData.AddBuildCount();

		        if (towerModelID == 811)
		        {
		            context.gameData.UnlockAchievement(28);
		        }
            }
            else
		    {
                //TowerBaseStep2 Upgrade Step3 Tower Achievement

                switch (towerModelID)
                {
                    case 124:
                    case 134:
                        context.gameData.UnlockAchievement(22);
                        break;

                    case 224:
                    case 234:
                        context.gameData.UnlockAchievement(21);
                        break;

                    case 324:
                    case 334:
                        context.gameData.UnlockAchievement(23);
                        break;

                    case 424:
                    case 434:
                        context.gameData.UnlockAchievement(26);
                        break;

                    case 524:
                    case 534:
                        context.gameData.UnlockAchievement(25);
                        break;

                    case 624:
                    case 634:
                        context.gameData.UnlockAchievement(24);
                        break;

                    case 724:
                    case 734:
                        context.gameData.UnlockAchievement(27);
                        break;
                }
            }

		    // All-bases achievement: the pool's tower count equals the map's number of tower
		    // bases.
		    int maxTowerslots = TemplateMap.BaseTower.Count;
		    if(TowerPool.GetInstance.GetTowerCount() == maxTowerslots)
		    {
		        context.gameData.UnlockAchievement(6);
		    }
		    
		}
        
        
        return true;
    }

    /// <summary>
    /// Replaces a base's tower with a new model instance and remaps both triangles to it. Unlike
    /// SetTowerBuild, it does not toggle the base, change A* penalties or charge anything.
    /// buildIndex must be a valid base index.
    /// </summary>
    public bool BuildUpgradeTower(int buildIndex, int towerModelID, PlateAnimation plate = null)
    {
        if (towerModelID < 0)
            return false;

        IngameMapManager mapManager = GameAssetManagers.GetInstance.ingameMapManager;
        
        CMapTemplate currMapTemplate = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate();
        CBASE__ towerBase = currMapTemplate.BaseTower[buildIndex];

        GameObject newTowerBuild = towerFactory.NewTower(towerModelID, towerBase._v3PositionCenter);
        if (newTowerBuild != null)
        {
            if (!_plate2ObjNaviMeshIndex.ContainsKey(towerBase._listIdxTris[0]))
            {
                var obj = UnityEngine.Object.Instantiate(GameAssetManagers.GetInstance.propFactory.m_PropModels[9],
                    towerBase._v3PositionCenter + new Vector3(0f, 0.001f, 0f), Quaternion.identity) as GameObject;
                _plate2ObjNaviMeshIndex.Add(towerBase._listIdxTris[0], obj);
            }

            
            TowerBase towerbase = newTowerBuild.GetComponentInChildren<TowerBase>();
            if( towerbase == null)
            {
                Debug.Log(towerModelID);
            }
            // Removing before adding replaces the old tower's triangle entries with the new one.
            mapManager.RemoveIndexFormBuildTowerNaviMesh(towerBase._listIdxTris[0]);
            mapManager.RemoveIndexFormBuildTowerNaviMesh(towerBase._listIdxTris[1]);
            mapManager.AddToBuildTowerNaviMesh(towerBase._listIdxTris[0], towerbase);
            mapManager.AddToBuildTowerNaviMesh(towerBase._listIdxTris[1], towerbase);
            GameContext.GetInstance.gameData.gameScore.ScoreTowerSellPoint();
            if( plate != null) plate.SetTargetTower(towerbase);
        }
        else
        {
            Debug.Log( "- Tris Error!!! - TowerModel ID:" + towerModelID.ToString());
            return false;
        }

        return true;
    }
    
    

	/// <summary>
	/// Non-sale destructions are recorded before the index check, which then blocks the build menu
	/// for that base; sales only raise the sell count.
	/// </summary>
	public bool DestoryTower(int destoryBaseTowerIndex, bool sellTower)
    {
		if (!sellTower)
        {
            DestroyedTowerBaseIndexList.Add(destoryBaseTowerIndex);
            
        }
        else
		{
           GameContext.GetInstance.gameData.AddSellCount();
        }
        
        GameContext context = GameContext.GetInstance;
        
        if(destoryBaseTowerIndex < 0)
            return false;
        
        // Destroying any tower counts as the game having started.
        if(!context.gameData.isGameStart)
            context.gameData.isGameStart = true;

        CMapTemplate currMapTemplate = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate();

        TowerBase towerBase = GameAssetManagers.GetInstance.ingameMapManager.GetBaseTowerbyIndex(destoryBaseTowerIndex);
        towerBase.DestroyTower(destoryBaseTowerIndex, sellTower);

        // Frees the base again, reversing the ToggleBase(false) done when building.
        GameAssetManagers.GetInstance.ingameMapManager.ToggleBase(currMapTemplate.BaseTower[destoryBaseTowerIndex]._listIdxTris[0], true);
        context.gameData.CurrentAStarFactor++;

        // Read after DestroyTower, so the beam angle setter is closed when a beam model is
        // removed.
        if(towerBase.towerModelID == 623 ||  towerBase.towerModelID == 624)
        {
            AngleSetter beam = AngleSetter.CreateAngleSetter();
            beam.DeActivateAngleObject();
        }

        // Uses the same centroids as SetTowerBuild. Each node's penalty drops by towerNodeCost
        // with a floor of 0: 10000000 goes to 0, and 300 also ends at 0.
        for(int i = 0, j = currMapTemplate.BaseTower[destoryBaseTowerIndex]._listv3PntsSrc.Count; i < j; i+=3)
        {
            Vector3 towerTriNodePoints =
                        currMapTemplate.BaseTower[destoryBaseTowerIndex]._listv3PntsSrc[i]   +
                        currMapTemplate.BaseTower[destoryBaseTowerIndex]._listv3PntsSrc[i+1] +
                        currMapTemplate.BaseTower[destoryBaseTowerIndex]._listv3PntsSrc[i+2];
            towerTriNodePoints /= 3;
            
            Pathfinding.Node nearestNode = (Pathfinding.Node) AstarPath.active.GetNearest(towerTriNodePoints);
            nearestNode.penalty = (uint)Mathf.Max(0, (int)nearestNode.penalty - towerNodeCost);
        }

        return true;
    }

    /// <summary>
    /// Handles a tap at a world position. It resolves the base index, hides the tower info, and
    /// toggles the build menu for that base, returning the menu's answer.
    /// </summary>
    virtual public bool BuildTowerUpgrade( Vector3 _ConstructPos)
    {
        ConstructPos = _ConstructPos;
        this.targetBuildTowerIndex = GameAssetManagers.GetInstance.ingameMapManager.GetBaseTowerIndex(this.ConstructPos);

        GameAssetManagers.GetInstance.ingameUI.TowerRangeViewOff();
        GameAssetManagers.GetInstance.ingameUI.DisableTowerInfoObj();
        
        // 타워의 빌드 순서 정리.빌드가 끝난 베이스 인덱스를 등록해 이를 판단. 
        DestroyedTowerBaseIndexList.Sort();
        // BinarySearch needs the list sorted, which is why it is sorted first; a hit means the
        // base's tower was destroyed without a sale.
        if (DestroyedTowerBaseIndexList.BinarySearch(targetBuildTowerIndex) >= 0)    
            return false;
        
        // Bases used by a sub core cannot take a tower.
        if (GameAssetManagers.GetInstance.ingameMapManager.IsSubCoreUsingtheBaseIndex(targetBuildTowerIndex))
            return false;
        
        // Reads Input.touches[0] next, so at least one active touch is required here.
        if(targetBuildTowerIndex >= 0)
        {
            
            // to get the clickposition and move to the touch position
            BattleFieldCamera.clickPosition = Input.touches[0].position;
            int towerModelId = GameAssetManagers.GetInstance.ingameMapManager.GetNaviMapOnTowerModelID(targetBuildTowerIndex);
            GameContext.GetInstance.uiSoundPlayer.EffectSoundPlay(EffectSoundPlayer.UI_SOUND.ON, true);
            UI_Scene_TowerBuild towerBuildMenu = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TOWERBUILD_UI) as UI_Scene_TowerBuild;

            if (towerBuildMenu != null)
            {
                // -1 means the base is empty; otherwise the existing model is remembered as the
                // one to sell.
                if (towerModelId != -1)
                {
                    GameContext.GetInstance.uiController.SellTowerId = towerModelId;

                }

                return towerBuildMenu.RequestToggleTowerBuildMenu(targetBuildTowerIndex, towerModelId);
            }
        }
        
        return false;
    }

    /// <summary>
    /// Checks that every default tower is buildable before building any, so a single unbuildable ID
    /// builds none and returns false.
    /// </summary>
    public bool BuildDefaultTowers()
    {
        if (towerFactory == null)
            return false;

        foreach (StageTowerProperty defaultTower in m_StageTower)
        {
            // Uses the field directly, already loaded by the property check above.
            if (!_towerFactory.checkBuildable(defaultTower.m_TowerID))
            {
                return false;
            }
        }

        int towerIndex;

        foreach (StageTowerProperty defaultTower in m_StageTower)
        {
            // 타워 인덱스 구하기
            towerIndex = GameAssetManagers.GetInstance.ingameMapManager.GetBaseTowerIndex(defaultTower.m_TargetCell);
            // Cells with no base are skipped; the rest are built free and without animation.
            if (towerIndex >= 0)
            {
                // 완전 처음 게임 시작이므로 그냥 타워를 짓는다.
                BuildTower(towerIndex, defaultTower.m_TowerID, null, true);
            }
        }

        // Emptied so that a later call builds nothing and returns true.
        m_StageTower.Clear();

        return true;
    }

    /// <summary>
    /// Rebuilds towers saved at a checkpoint, then loads the rest of the checkpoint data even when
    /// no tower data exists.
    /// </summary>
    public bool BuildCheckpointTowers()
    {
        if (towerFactory == null)
            return false;
        
        GameContext context = GameContext.GetInstance;

        string towerData = context.gameData.LoadStringData(UserData.DATATYPE.CHECKPOINTTOWER);
        if (towerData != null)
        {
            int towerID = 0;
            Vector3 currPos = new Vector3(0f, 0f, 0f);
            string[] splitTower = { "|" };
            string[] splitTowerData = { ":" };
            // CSVLoader is given ":" and "|" as separators, matching the "id: x: y: z| " records
            // of TowerPool.ExportToString, so each record yields an ID and three coordinates.
            CSVLoader towerInfo = new CSVLoader(towerData, true, splitTowerData, splitTower);

            if (towerInfo == null)
                return true;
            
            for (int i = 0; i < towerInfo.LineMaxNum; i++)
            {
                towerID = towerInfo.GetInt();
                currPos.x = towerInfo.GetFloat();
                currPos.y = towerInfo.GetFloat();
                currPos.z = towerInfo.GetFloat();
                
                RaycastHit hit;
                // Casts 1 unit straight down from 0.1 above the saved position onto the NaviMesh
                // layer; the hit triangle identifies the base to rebuild on.
                Physics.Raycast(currPos + Vector3.up*0.1f, -Vector3.up, out hit,1f, (1<<LayerMask.NameToLayer("NaviMesh")));

                BuildTower(GameAssetManagers.GetInstance.ingameMapManager.GetBaseTowerIndex(hit.triangleIndex),
                    towerID, null, true);
                towerInfo.NextLine();
            }
        }
        else
        {
            Debug.Log("Tower resume data is null");
        }

        context.gameData.LoadCheckpointData();

        return true;
    }

    public void SetStageTower(string stageName)    // 해당 맵에 짓는 Tower를 설정한다.
    {
        string[] defaultTowerList
            = CFileManager.GetFileListInDirectory(
            FileConstants.StageTowerDirectory, stageName, FileConstants.CSVfileExt);
        
        // Only the first matching file is used; with none, the stage has no default towers,
        // because the list was cleared first.
        m_StageTower.Clear();

        if (defaultTowerList != null && defaultTowerList.Length > 0)
        {
            m_StageTower = SetStageTowerList(defaultTowerList[0]);
        }
    }

    /// <summary>
    /// Each CSV line becomes one StageTowerProperty, which reads the cell and then the tower ID.
    /// </summary>
    public List<StageTowerProperty> SetStageTowerList(string fileName)
    {
        string fileAddress = FileConstants.StageTowerDirectory + fileName + FileConstants.CSVfileExt;

        CSVLoader fileLoader = new CSVLoader(fileAddress);
        StageTowerProperty data = null;
        List<StageTowerProperty> stageTowerList = new List<StageTowerProperty>();

        for (int i = 0; i < fileLoader.LineMaxNum; i++)
        {
            data = new StageTowerProperty(fileLoader);
            stageTowerList.Add(data);
            fileLoader.NextLine();
        }
        return stageTowerList;
    }

    /// <summary>
    /// Second step of a beam build started in SetTowerBuild. It closes the angle setter, then
    /// either upgrades the tower to the setter's LaserTowerBuildID or sets up the beam on the
    /// existing tower.
    /// </summary>
    public void BuildLaserBeamTower(int towerIndex)
    {
        // Checks the index on the manager held by GameAssetManagers, the same one SetTowerBuild
        // writes for beams.
        if ( GameAssetManagers.GetInstance.towerConstructionManager.targetBuildTowerIndex != -1 )
        {
            AngleSetter beam = AngleSetter.CreateAngleSetter();
            beam.DeActivateAngleObject();
            
            TowerBase targetTower = GameAssetManagers.GetInstance.ingameMapManager.GetBaseTowerbyIndex(towerIndex);
            if (isBeamUpgraded)
            {
                PlateAnimation plate = PlateAnimation.PlayPlateAnimation(towerIndex, "change");
                targetTower.UpradeTower(towerIndex, beam.LaserTowerBuildID, plate);
                // Cleared so that the next beam request only configures the beam.
                isBeamUpgraded = false; 
            }
            else
            {
                beam.SetupNewBeamTowerData(targetTower.gameObject);
            }
            
        }
    }

    /// <summary>
    /// Prefab names are parsed as tower IDs; a name that is not an integer stores 0.
    /// </summary>
    void SetTowerIDList()
    {
        int idx = 0;
        foreach (GameObject tower in towerFactory.Tower)
        {
            int t_toweridlist; int.TryParse(tower.name, out t_toweridlist);
            towerIDList[idx] = t_toweridlist;

            idx++;
        }
    }

    /// <summary>
    /// Assumes each base has at least two triangles; a null tower registers nothing.
    /// </summary>
    void AddBuildTowerList(int baseTowerIndex, TowerBase buildTower)
    {
        if (buildTower == null)
            return;

        CMapTemplate currMapTemplate = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate();
        CBASE__ towerBase = currMapTemplate.BaseTower[baseTowerIndex];

        GameAssetManagers.GetInstance.ingameMapManager.AddToBuildTowerNaviMesh(towerBase._listIdxTris[0], buildTower);
        GameAssetManagers.GetInstance.ingameMapManager.AddToBuildTowerNaviMesh(towerBase._listIdxTris[1], buildTower);
    }

    // 타워 리스트 로드
    public bool LoadTowerInfo()
    {
        // Parses only once. It returns true after loading and false when templates were already
        // loaded, so false does not by itself signal a failure.
        if (TowerTemplateList == null)
        {
            TowerTemplateList = new Dictionary<int, CTowerTemplate>();

            // 타워 정보 파일 파싱
            string Txt_file = FileConstants.TowerDirectory + '/' + "tower" + FileConstants.TowerExt;

            CSVLoader TOWER_INFORMATION = new CSVLoader(Txt_file);
            if (TOWER_INFORMATION == null)
                return false;

            // 타워 정보 파싱하며 타워 정보 템플릿에 데이터 추가
            for (int j = 0; j < TOWER_INFORMATION.LineMaxNum; j++)
            {
                // The ID is read as the line's first value, then ValueIndex is reset so
                // CTowerTemplate reads the line from its start.
                int ID = TOWER_INFORMATION.GetInt();
                TOWER_INFORMATION.ValueIndex = 0;

                CTowerTemplate TowerTemplate = new CTowerTemplate(TOWER_INFORMATION);

                TOWER_INFORMATION.SetLine(0);

                // For duplicate IDs, the first line wins.
                if (!TowerTemplateList.ContainsKey(ID))
                    TowerTemplateList.Add(ID, TowerTemplate);

                TOWER_INFORMATION.NextLine();
            }

            // Card modifiers are applied once, in place, to the cached templates, so the shared
            // references handed out later already include them.
            TowerAttributeModifier towerModifier =
                new TowerAttributeModifier(GameContext.GetInstance.gameData.UserCardSlot, this);
            foreach (int towerID in TowerTemplateList.Keys)
            {
                TowerAttributeModifier.ModifyingData data = towerModifier.GetTowerModifyingData(towerID);
                if (data)
                {
                    TowerTemplateList[towerID].m_AttackSpeed *= data.attackSpeedModifyingValue;
                    TowerTemplateList[towerID].m_AttackPower *= data.attackPowerModifyValue;
                    // The price is scaled and rounded: 100 with a level-3 cost card gives 100 ×
                    // 0.892857 ≈ 89.29, rounded to 89.
                    TowerTemplateList[towerID].m_BuyValue
                        = Mathf.RoundToInt(TowerTemplateList[towerID].m_BuyValue*data.buildCostModifyValue);
                }
            }

            // The modifier is only needed while loading.
            towerModifier.UnLoad();

			return true;
        }
		
		return false;
    }

    /// <summary>
    /// Removes the base's plate so that the next build creates a fresh one.
    /// </summary>
    public void DestroyTowerBase(int baseindex)
    {
        CMapTemplate currMapTemplate = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate();

        if (_plate2ObjNaviMeshIndex.ContainsKey(currMapTemplate.BaseTower[baseindex]._listIdxTris[0]))
        {
            UnityEngine.Object.Destroy(_plate2ObjNaviMeshIndex[currMapTemplate.BaseTower[baseindex]._listIdxTris[0]]);
            _plate2ObjNaviMeshIndex.Remove(currMapTemplate.BaseTower[baseindex]._listIdxTris[0]);
        }
    }

    public int[] GetToweridList()
    {
        return towerIDList;
    }

    /// <summary>
    /// Returns a new CTowerTemplate built from the cached one rather than the cached object;
    /// returns null for unknown IDs.
    /// </summary>
    public CTowerTemplate GetDefaultTowerInfoInstance(int towerID)
    {
        if (TowerTemplateList == null)
            LoadTowerInfo();

        if (TowerTemplateList.ContainsKey(towerID))
            return new CTowerTemplate(TowerTemplateList[towerID]);

        return null;
    }

    // 주의! 데이터에 걸리는 타워 정보에는 절대로 데이터 수정이 일어나서는 안된다.
    public CTowerTemplate GetDefaultTowerInfoReference(int towerID)
    {
        // Loads templates on first use; an unknown ID gives null.
        if (TowerTemplateList == null)
            LoadTowerInfo();

        if (TowerTemplateList.ContainsKey(towerID))
            return TowerTemplateList[towerID];

        return null;
    }

    /// <summary>
    /// Don't use to create singleton!
	/// To use in case of test component.  Or use to demo
    /// </summary>
    public static TowerConstructionManager CreateTowerConstructionManager()
    {
        TowerConstructionManager manager = new TowerConstructionManager();
        manager.LoadTowerInfo();
        return  manager;
    }

    /// <summary>
    ///  Get Raw data for citizen display. 
    /// </summary>
    public static CTowerTemplate GetTowerInformation(int towerID)
    {
        // Reparses the tower file on every call, without card modifiers and without caching.
        Dictionary<int, CTowerTemplate> template = LoadRawTowerInfoWithoutModifier();
        if (template != null)
        {
            if (template.ContainsKey(towerID))
                return template[towerID];
        }
        return null;
    }
    /// <summary>
    /// Unlike LoadTowerInfo, a duplicate ID makes Dictionary.Add throw instead of keeping the first
    /// line.
    /// </summary>
    public static Dictionary<int, CTowerTemplate> LoadRawTowerInfoWithoutModifier()
    {
         var TOWER_INFORMATION = new CSVLoader(FileConstants.TowerDirectory + '/' + "tower" + FileConstants.TowerExt);
            if (TOWER_INFORMATION == null)
                return null;

            Dictionary<int, CTowerTemplate> towerTemplateList = new Dictionary<int, CTowerTemplate>();
            for (int j = 0; j < TOWER_INFORMATION.LineMaxNum; j++)
            {
                int ID = TOWER_INFORMATION.GetInt();
                TOWER_INFORMATION.ValueIndex = 0;

                CTowerTemplate TowerTemplate = new CTowerTemplate(TOWER_INFORMATION);

                TOWER_INFORMATION.SetLine(0);

                towerTemplateList.Add(ID, TowerTemplate);

                TOWER_INFORMATION.NextLine();
            }
            return towerTemplateList;
    }
}

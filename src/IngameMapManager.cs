/*
 * Manages the in-game map layouts. It loads one CMapTemplate per map file for a stage, keeps the
 * navigation-mesh object for the current layout, and moves to the next layout once the art model's
 * transform animation has stopped. Built towers and tower-base particles are keyed by
 * navigation-mesh triangle index. On each layout switch those keys are remapped through a MeshDiff
 * between consecutive meshes, and Init queues those diffs in order. Init must run first: it loads
 * the templates, builds the diff queue, creates the first navi mesh, then sets up the camera, the
 * endless-mode advance and the base particles.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class IngameMapManager
{
	/// <summary>
	/// Maps a sub-core id to the tower base index it occupies; AddSubCoreTowerBaseIndex ignores an
	/// id that is already present, so the first assignment stays.
	/// </summary>
	private Dictionary<int, int> addedSubcoreBaseIndexList = new Dictionary<int, int>();
	/// <summary>
	/// Maps a base's first triangle index to the particle index returned by baseEmitter; the keys
	/// are remapped on each layout switch.
	/// </summary>
	protected Dictionary<int, int> _plateObjNaviMeshIndex = new Dictionary<int, int>();
	/// <summary>
	/// Obstacle props spawned from the current template's BlockBaseList; SetNaviMapModel destroys
	/// and rebuilds them.
	/// </summary>
	protected List<GameObject> _obstruct = new List<GameObject>();
	/// <summary>
	/// Built towers keyed by navi-mesh triangle index; most lookups use a base's first triangle,
	/// and RemoveBuildTowerList removes both of its triangles.
	/// </summary>
	protected Dictionary<int, TowerBase> _buildTowerNaviMeshIndex = new Dictionary<int, TowerBase>();
	protected CTowerbaseEmitter baseEmitter;
	/// <summary>
	/// Multiplier used to average three triangle vertices into a centroid.
	/// </summary>
	private const float onebyThree = 1.0f / 3.0f;
	/// <summary>
	/// Filled lazily by the mapFactory property.
	/// </summary>
	private CMapFactory _mapFactory;
	
	// towerbasemap.WZD 에서 읽어올 타워 베이스 기준점의 좌표 정보 리스트
	public List<CMapTemplate> m_NaviMapTemplate = new List<CMapTemplate>();

	private GameObject m_ArtMapModel;
	// 전장 시뮬레이션 네비매쉬 오브젝트
	public GameObject m_NaviMapModel;
	// 현재 맵 템플릿 인덱스
	public int m_MapIndex;
	// m_NaviMapTemplate의 각 템플릿간 차이를 컨버팅하는 큐
	public Queue m_NaviMeshIndexConrvertTableQueue = new Queue();
	
	/// <summary>
	/// Set by setMapChange when the art clip starts; UpdateMap polls it and clears it after
	/// advancing.
	/// </summary>
	private bool mapTransforming;
	
	/// <summary>
	/// Looks up the component on every access, so m_NaviMapModel must already exist.
	/// </summary>
	public CNaviMesh navimeshCurrent
	{
		get
		{
			return m_NaviMapModel.GetComponent<CNaviMesh>();
		}
	}
	
	public void Init(string stageName)
	{
		// 현재 스테이지의 맵 템플릿 셋팅
		SetMapTemplate(stageName);	
		// make next map table
		m_ArtMapModel = GameObject.FindWithTag("BGArtAsset");
		// Each later switch made with oldIndex < 0 dequeues one diff, so the queue order must
		// match the order in which layouts are visited.
		SetNextNaviMapIndexTable();

		// m_MapIndex is 0 on a first load, so ChangeBuiltTowerNaviMeshIndex does nothing and no
		// diff is consumed.
		SetNaviMapModel(m_MapIndex);	
		
		CMapTemplate currentTemplate = GetCurrenteMapTemplate();
		// 맵 초기화 될때 마다 인게임 util 인덱스 재정비
		int startbaseindex = 0;
		// Numbers start bases 0, 1, 2 and so on in list order.
		foreach (BaseInfo info in currentTemplate.StartbaseList)
		{
			info.StartBaseIndex = startbaseindex++;
		}
		
		BattleFieldCamera.SetupInitialCameraPosition(currentTemplate);
		
		MapChangeForEndless();
		SetTowerbaseParticles();		

		// Clears the list on the template captured at the top of Init, even if MapChangeForEndless
		// has since advanced m_MapIndex.
		currentTemplate.GoalPoint_List.Clear();
	}
	
    /// <summary>
    /// While a transform is pending, this raises the input vibration flag on each call and advances
    /// exactly one layout once the art animation is no longer playing.
    /// </summary>
    public void UpdateMap()
    {
        if (mapTransforming)
        {
            GameContext.GetInstance._input.vibMapChange = true;
                        
            if (m_ArtMapModel.animation.isPlaying == false)
            {
                NextMap();
                mapTransforming = false;
            }
        }
    }
	
	/// <summary>
	/// Returns null when no templates are loaded or when m_MapIndex has advanced past the last
	/// template.
	/// </summary>
	public CMapTemplate GetCurrenteMapTemplate()
	{
		if (m_NaviMapTemplate.Count == 0 || m_MapIndex >= m_NaviMapTemplate.Count)
		{
			return null;
		}		
		return m_NaviMapTemplate[m_MapIndex];
	}
	
	/// <summary>
	/// The order returned by the file list defines the layout index: file i becomes template i.
	/// </summary>
	public void SetMapTemplate(string stageName)
	{
        string[] fileList = CFileManager.GetFileListInDirectory(FileConstants.MapDirectory, stageName, FileConstants.MapExt);
		
		CMapTemplate mapTemplate = null;
		m_NaviMapTemplate.Clear();		
		for (int i = 0; i < fileList.Length; ++i)
		{
			mapTemplate = new CMapTemplate();
			mapTemplate.m_Filename = fileList[i];
			
			mapTemplate.LoadStage();
			m_NaviMapTemplate.Add(mapTemplate);
		}
	}
	
	// 	메시들의 차이를 저장하는 테이블 작성
	public void SetNextNaviMapIndexTable()
	{
		if (m_NaviMapTemplate == null)
		{
			return;
		}
		int count = 0;
		foreach(CMapTemplate o in m_NaviMapTemplate)
		{
			if (o != null)
			{
				count++;
			}
		}
		// With zero or one loaded template no diff is needed, and the queue stays empty.
		if (count <= 1)
		{
			return;
		}
		List<Mesh> meshList = new List<Mesh>();
	    List<GameObject> gameObjList = new List<GameObject>();	
	    // Map Template 개수만큼 NaviMap 프리팹 로드
	    foreach(CMapTemplate o in m_NaviMapTemplate)
		{
			if (o != null)
			{
	        	// 네비매쉬 오브젝트 생성	        
				GameObject templateObj = mapFactory.NewNaviMapInstantiate(o.m_Filename);
	       	 	gameObjList.Add(templateObj);
				// 메시 취득
				meshList.Add(templateObj.GetComponent<MeshFilter>().mesh);
			}
		}
		
		// 맵 템플리트간 차이를 순차적으로 큐에 저장
		for (int i = 1; i < meshList.Count; i++)
		{
			
			// Each diff maps triangle indices of layout i-1 onto layout i; for example, three
			// templates queue two diffs, 0→1 and then 1→2.
			MeshDiff meshdiff = new MeshDiff(meshList[i-1], meshList[i]);
			m_NaviMeshIndexConrvertTableQueue.Enqueue(meshdiff);
		}
		// 네비 메시 오브젝트 제거
		foreach(GameObject o in gameObjList)
		{
			// These instances exist only to read the meshes and are removed here.
			GameObject.Destroy(o);
		}
		gameObjList.Clear();
	    meshList.Clear();
	}	
	
	/// <summary>
	/// Builds the navi object for GetCurrenteMapTemplate, which follows m_MapIndex; the index and
	/// oldIndex arguments only steer the key remapping.
	/// </summary>
	public void SetNaviMapModel(int index, int oldIndex = -1)
	{
		CMapTemplate currentMapTemplate = GetCurrenteMapTemplate();
		if (currentMapTemplate == null)
		{
			return;
		}
		
		// 생성된 Map Instance가 있다면 파괴
		GameObject oldObj = m_NaviMapModel;
		// 네비매쉬 오브젝트 생성		
		m_NaviMapModel = mapFactory.NewNaviMapInstantiate(currentMapTemplate.m_Filename);
		m_NaviMapModel.AddComponent<CNaviMesh>();
		
        // Must come after the new object exists, because the oldIndex branch reads its mesh, and
        // before the old object is destroyed.
        ChangeBuiltTowerNaviMeshIndex(index, oldIndex);
		GameObject.Destroy(oldObj);
		// 빌드된 타워의 네비매쉬 프리팹을 MapTemplate GroundBlockRoadPoint_List에 추가
		foreach (KeyValuePair<int, TowerBase> pair in _buildTowerNaviMeshIndex)
		{			
			// Uses the keys after remapping, so they refer to the new mesh's triangles; they are
			// appended to whatever the list already holds.
			currentMapTemplate.GroundBlockRoadPoint_List.Add(pair.Key);
		}

		CNaviMesh newNavimesh = m_NaviMapModel.GetComponent<CNaviMesh>();
		newNavimesh.InitializeNaviMesh();

        CSplineManufacturer splineManfac = newNavimesh.splinecurve;
		// 비행유닛의 길을 읽어오기
		splineManfac.LoadCurvePath_CMapTemplate(currentMapTemplate.FlyUnitPath_List);
        UnitFlying._MovementUnitFlying = true;

		// 맵 시각화 장애물 벡터 리셋
		foreach(GameObject obj in _obstruct)
		{
			// 장애물을 파괴하기 전에 장애물에 설정된 이펙트 파괴하기
			if (GameAssetManagers.GetInstance.effectFactory != null)
			{
				// Searches from the obstacle's root so that an effect placed anywhere under it is
				// found.
				IntervalPlayFX ifx = obj.transform.root.GetComponentInChildren<IntervalPlayFX>();
				if (ifx != null)
				{
					ifx.DestroyEffect();
				}
			}					
			GameObject.Destroy(obj);	
		}
		_obstruct.Clear();
		
        // 맵 시각화 장애물 생성
        foreach (BaseInfo binfo in this.GetCurrenteMapTemplate().BlockBaseList)
        {
            // The prop is chosen by offsetting the type by one; for example, Type 0 picks
            // m_PropModels[1].
            GameObject obj = GameObject.Instantiate(GameAssetManagers.GetInstance.propFactory.m_PropModels[1 + binfo.Type], binfo.CenterPos, Quaternion.identity) as GameObject;
			
			Renderer[] listRenderer = obj.GetComponentsInChildren<Renderer>();
			foreach (Renderer rendererObj in listRenderer)
				rendererObj.useLightProbes = ComponentSwitch.turnLightProbeOnForLG;
			
			// Parenting ties each obstacle to the navi object being shown.
			obj.transform.parent = this.m_NaviMapModel.transform;
			if (GameAssetManagers.GetInstance.effectFactory != null)
			{
				IntervalPlayFX ifx = obj.transform.GetComponentInChildren<IntervalPlayFX>();
				if (ifx != null)
				{
					ifx.SetEffect();
					ifx.PlayEffect();
				}
			}
			_obstruct.Add(obj);
        }
    }
	
	public bool IsMapChanged
	{
		get
		{
			return m_MapIndex > 0;
		}
	}
	
	/// <summary>
	/// Rewrites triangle keys from the previous mesh to the current one; with index 0 or less
	/// nothing changes.
	/// </summary>
	public void ChangeBuiltTowerNaviMeshIndex(int index, int oldIndex = -1)
	{
		if (index > 0)
		{
			MeshDiff meshDiff = null;
			GameObject gameObj = null;
			
			if (oldIndex < 0)
            {
                meshDiff = m_NaviMeshIndexConrvertTableQueue.Dequeue() as MeshDiff;
			}
			else // 직접 지정된 네비매쉬를 기준으로 생성시
            {				
                // Rebuilds a diff from a navi map named by the loaded level and a two-digit old
                // index; for example, level 3 with oldIndex 1 gives "/3_01".
                gameObj = mapFactory.NewNaviMapInstantiate("/" + Application.loadedLevel + "_" + oldIndex.ToString("00"));
				Mesh oldMesh = gameObj.GetComponent<MeshFilter>().mesh;
                Mesh newMesh = m_NaviMapModel.GetComponent<MeshFilter>().mesh;
                meshDiff = new MeshDiff(oldMesh, newMesh);
			}
           
			if (meshDiff != null)
			{
				// Keys are gathered first because a dictionary cannot be changed while it is being
				// enumerated. Add throws if two old keys map to the same new key.
				List<int> keyList = new List<int>();
				List<TowerBase> valueList = new List<TowerBase>();
				
				foreach (KeyValuePair<int, TowerBase> pair in _buildTowerNaviMeshIndex)
				{
					keyList.Add(meshDiff.Src2Dst(pair.Key));
					valueList.Add(pair.Value);
				}
				_buildTowerNaviMeshIndex.Clear();
				for (int i = 0; i < keyList.Count; ++i)
				{
					_buildTowerNaviMeshIndex.Add(keyList[i], valueList[i]);
				}
				// keyList is emptied so it can be reused for the particle dictionary.
				keyList.Clear();

				List<int> valueList2 = new List<int>();
				foreach (KeyValuePair<int, int> pair in _plateObjNaviMeshIndex)
				{
					keyList.Add(meshDiff.Src2Dst(pair.Key));
					valueList2.Add(pair.Value);
				}
				_plateObjNaviMeshIndex.Clear();
				for (int i = 0; i < keyList.Count; ++i)
				{
					_plateObjNaviMeshIndex.Add(keyList[i], valueList2[i]);
				}
				
				// A base whose first triangle has no particle entry after remapping gets a new
				// emitter particle, lifted slightly above the base centre.
				List<CBASE__> baseTowerList = GetCurrenteMapTemplate().BaseTower;
				foreach (CBASE__ info in baseTowerList)
				{
					if (!_plateObjNaviMeshIndex.ContainsKey(info._listIdxTris[0]))
					{
						if (baseEmitter != null)
						{	
							//빠진 타워베이스 추가
							int index2 = baseEmitter.AddTowerbase(info._v3PositionCenter + new Vector3(0, 0.001f, 0));	
							_plateObjNaviMeshIndex.Add(info._listIdxTris[0], index2);
						}
					}
				}
			}

			if (gameObj != null)
			{
				GameObject.Destroy(gameObj);
			}
		}
	}

    /// <summary>
    /// Without a CTowerbaseEmitter in the scene, no particles are added and _plateObjNaviMeshIndex
    /// stays as it was.
    /// </summary>
    public void SetTowerbaseParticles()
    {
		// 화면연출용 이펙트(타워베이스)..
		baseEmitter = GameObject.FindObjectOfType(typeof(CTowerbaseEmitter)) as CTowerbaseEmitter;
		if (baseEmitter)
		{
			// 타워 베이스파티클-.
			// NavigationMesh의 삼각인덱스로 저장. (test)
			List<CBASE__> baseTowerList = GetCurrenteMapTemplate().BaseTower;
			foreach (CBASE__ info in baseTowerList)
			{
				// 1. 타워베이스파티클추가
				int index = baseEmitter.AddTowerbase(info._v3PositionCenter + new Vector3(0,0.001f,0));				
				// 2. 이펙트루프용 인덱스값 때려박기. 	
				_plateObjNaviMeshIndex.Add(info._listIdxTris[0], index);
			}
		}
    }
    /// <summary>
    /// towerIndex must be a triangle key present in _plateObjNaviMeshIndex, because the indexer
    /// throws on a missing key.
    /// </summary>
    public void ToggleBase(int towerIndex, bool toggle)
    {
		baseEmitter.ToggleBase(_plateObjNaviMeshIndex[towerIndex], toggle);
    }

    /// <summary>
    /// CoreTriPntSrc holds three points per triangle. The A* node nearest to each triangle's
    /// centroid is marked unwalkable.
    /// </summary>
    public void RefreshObstaclesInfo()
    {
        foreach (BaseInfo binfo in this.GetCurrenteMapTemplate().BlockBaseList)
        {
            for (int i = 0; i < binfo.CoreTriPntSrc.Count; i += 3)
            {
                Vector3 pos = binfo.CoreTriPntSrc[i] + binfo.CoreTriPntSrc[i + 1] + binfo.CoreTriPntSrc[i + 2];
                pos /= 3;

                Pathfinding.Node node = (Pathfinding.Node)AstarPath.active.GetNearest(pos);
                node.walkable = false;
            }
        }
    }

    /// <summary>
    /// Uses the current mesh's triangle array (key*3 to key*3+2) to find each built tower's
    /// triangle centroid. The nearest node's penalty is raised and capped at towerNodeCost; with a
    /// cost of 10, a penalty of 0 becomes 10, and a penalty of 4 gives min(10, 14) = 10.
    /// </summary>
    public void RefreshTowerPositionInfo()
    {
        Mesh mesh = m_NaviMapModel.GetComponent<MeshFilter>().mesh;
        TowerConstructionManager towerConstructionManager = GameAssetManagers.GetInstance.towerConstructionManager;
                
        foreach(int key in _buildTowerNaviMeshIndex.Keys)
        {
            Vector3 pos = mesh.vertices[mesh.triangles[key * 3]] + mesh.vertices[mesh.triangles[key * 3 + 1]] + mesh.vertices[mesh.triangles[key * 3 + 2]];
            pos *= onebyThree;

            Pathfinding.Node node = (Pathfinding.Node)AstarPath.active.GetNearest(pos);
            node.penalty = (uint)Mathf.Min(towerConstructionManager.towerNodeCost, (int)node.penalty + towerConstructionManager.towerNodeCost);
        }
    }

    /// <summary>
    /// baseTowerIndex indexes the current template's BaseTower list; both of that base's triangle
    /// keys are dropped.
    /// </summary>
    public void RemoveBuildTowerList(int baseTowerIndex)
    {
        CMapTemplate mapTemplate = GetCurrenteMapTemplate();
        CBASE__ cValue = mapTemplate.BaseTower[baseTowerIndex];

        _buildTowerNaviMeshIndex.Remove(cValue._listIdxTris[0]);
        _buildTowerNaviMeshIndex.Remove(cValue._listIdxTris[1]);
    }
	
	/// <summary>
	/// Jumps straight to layout index without the transition. The clip "Take0" + (index-1) is
	/// sampled at its last frame; for example, index 2 samples "Take01".
	/// </summary>
	public void setMapToIndex(int index)
    {
        if (null != m_ArtMapModel && index > 0)
        {
			string Str = "Take0" + (index-1).ToString();
	        if (m_ArtMapModel.animation[Str] != null)
	      	{
				m_ArtMapModel.animation.Play(Str);
				m_ArtMapModel.animation[Str].time = m_ArtMapModel.animation[Str].length;
				
                m_ArtMapModel.animation.Sample();
				// One layout at a time, so each switch takes its own queued diff.
				while (m_MapIndex < index)
	       			SetNaviMapModel(++m_MapIndex);
			}
		}	
	}
	
	
	/// <summary>
	/// Starts a transition using the clip for the current index; for example, m_MapIndex 0 plays
	/// "Take00" and UpdateMap finishes the switch. With no art model or no such clip, the layout
	/// switches at once.
	/// </summary>
	public void setMapChange()
	{
        if (null != m_ArtMapModel)
        {
            GameAssetManagers.GetInstance.ingameUI.MessageTextUI.DisplayInGameText(403);

            GameContext.GetInstance.voicePlayer.Play(4u);

			string Str = "Take0" + m_MapIndex.ToString();
	        if (m_ArtMapModel.animation[Str] != null)
	        {
                m_ArtMapModel.animation.Rewind(Str);
				m_ArtMapModel.animation.CrossFade(Str);
				mapTransforming = true;
			}
			else // 타이밍이 안 맞았을 경우
			{
				NextMap();	
			}
		}		
		else // 타이밍이 안 맞았을 경우
		{
			NextMap();		
		}
    }
	
	/// <summary>
	/// Passes no oldIndex, so the switch consumes the next queued diff.
	/// </summary>
	private void NextMap()
	{
		m_MapIndex++;
		// The index is read through the GameAssetManagers instance's manager rather than through
		// this object.
		SetNaviMapModel(GameAssetManagers.GetInstance.ingameMapManager.m_MapIndex);
		
		CorePool.GetInstance.ActivateCore();		
		// The build target is re-picked at ConstructPos because triangle indices change with the
		// mesh.
		GameAssetManagers.GetInstance.towerConstructionManager.targetBuildTowerIndex = GetBaseTowerIndex(GameAssetManagers.GetInstance.towerConstructionManager.ConstructPos);
		
		if (GameContext.GetInstance.gameData.IsSilverEyeUsed())
		{
			TacticsAnalysis.StartTacticsAnalysis(true);
		}
	}

    /// <summary>
    /// Returns -2 for a unit hit when the navi mesh is missed, and -1 for a triangle that belongs
    /// to no base or to a base whose tower is already built. Otherwise it returns the base index.
    /// </summary>
    public int GetBaseTowerIndex(Vector3 mousePosition)
    {
        int result = 0;
        int tempBaseTowerIndex = 0;

        result = GetPickedTriangleOnNavimesh(ref mousePosition);
		
		if (result == -2) // 유닛을 찍었다. -2
		{
			return -2;
		}

        // Indexes m_NaviMapTemplate directly, so an out-of-range m_MapIndex throws here instead of
        // yielding null.
        if (!m_NaviMapTemplate[m_MapIndex].BaseTowerMeshIndex.TryGetValue(result, out tempBaseTowerIndex))
        {
			// 결과 없다.
            return -1;
        }
		
		// 베이스 타워가 빌드되있는지 여부
		TowerBase towerBase = null;
	       _buildTowerNaviMeshIndex.TryGetValue(GetCurrenteMapTemplate().BaseTower[tempBaseTowerIndex]._listIdxTris[0], out towerBase);
		if (towerBase != null) // null -> build site; not null --> build completed
		{
			if (towerBase.IsBuild()) // build check
			{
				return -1;
			}
		}
		
        return tempBaseTowerIndex;
    }

    /// <summary>
    /// Unlike the screen-position overload, this one does not check whether the base's tower is
    /// built.
    /// </summary>
    public int GetBaseTowerIndex(int triIndex)
    {
        int tempBaseTowerIndex = 0;

        if (!GetCurrenteMapTemplate().BaseTowerMeshIndex.TryGetValue(triIndex, out tempBaseTowerIndex))
        {
            return -1;
        }

        return tempBaseTowerIndex;
    }

	/// <summary>
	/// The argument is used as an index into BaseTower. Returns -2 when it is out of range, -1 when
	/// neither of the base's triangles holds a tower, and otherwise the tower's model id.
	/// </summary>
	public int GetNaviMapOnTowerModelID(int triIndex)
    {
        var currentTemplate = GetCurrenteMapTemplate();
        if ((triIndex >= currentTemplate.BaseTower.Count) || (triIndex < 0))
        {
            return -2;
        }

        TowerBase towerBase;
        if (!_buildTowerNaviMeshIndex.TryGetValue(currentTemplate.BaseTower[triIndex]._listIdxTris[0], out towerBase) &&
			!_buildTowerNaviMeshIndex.TryGetValue(currentTemplate.BaseTower[triIndex]._listIdxTris[1], out towerBase) )
        {
            return -1;
        }
        // An entry stored with a null TowerBase falls through to set ErrorMSG and returns -1.
        if (towerBase!=null)
        {
            return towerBase.towerModelID;
        }
        GameContext.GetInstance.ErrorMSG = "TowreBase Index : " + triIndex;
        return -1;
    }
	
    /// <summary>
    /// Same picking as the private overload, with the hit details discarded.
    /// </summary>
    public int GetPickedTriangleOnNavimesh(ref Vector3 mousePosition)
    {
		RaycastHit hit = new RaycastHit();		
		return GetPickedTriangleOnNavimesh(ref mousePosition, ref hit);
    }
	
	/// <summary>
	/// Starts at -1 and becomes -2 on a hit on the UnitNavi layer. A hit on the navi mesh collider
	/// then overrides that with the triangle index, so terrain picking takes precedence.
	/// </summary>
	private int GetPickedTriangleOnNavimesh(ref Vector3 mousePosition, ref RaycastHit _hit)
    {
        int result = -1;

        if (GameAssetManagers.GetInstance.ingameUI.mainCameraObject == null || !GameAssetManagers.GetInstance.ingameUI.mainCameraObject.enabled)
        {
            return result;
        }

        var ray = Camera.main.ScreenPointToRay(mousePosition);

        RaycastHit hit;
        int layerMask = 1 << LayerMask.NameToLayer("UnitNavi");
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
        {
            result = -2;
        }

        GameObject naviObj = m_NaviMapModel;
        if (naviObj != null)
        {
            MeshCollider meshCollider = naviObj.transform.GetComponent<Collider>() as MeshCollider;
            if (meshCollider != null && meshCollider.Raycast(ray, out hit, Mathf.Infinity))
            {
                result = hit.triangleIndex;
                _hit = hit;
            }
        }

        return result;
    }

    /// <summary>
    /// In endless mode, sets the current clip to its end and advances one layout during Init.
    /// </summary>
    private void MapChangeForEndless()
    {
        if (GameContext.GetInstance.isEndlessMode && m_ArtMapModel != null)
        {
            string StrSrc = "Take0" + m_MapIndex.ToString();
            if (m_ArtMapModel.animation[StrSrc] != null)
            {
                m_ArtMapModel.animation.Play(StrSrc);
                m_ArtMapModel.animation[StrSrc].time = m_ArtMapModel.animation[StrSrc].length;
                NextMap();
            }
        }
    }

    public void AddSubCoreTowerBaseIndex(int subCoreId, int baseIndex)
    {
        if (!addedSubcoreBaseIndexList.ContainsKey(subCoreId))
            addedSubcoreBaseIndexList.Add(subCoreId, baseIndex);
    }

    public void RemoveSubCoreTowerBaseIndex(int subCoreID)
    {
        if (addedSubcoreBaseIndexList.ContainsKey(subCoreID))
            addedSubcoreBaseIndexList.Remove(subCoreID);
    }

    /**
     * SubCore가 사용하는 TowerBase가 현재 사용중인지 아닌지 체크해주는 함수, subcore에서 필요함
     */
    public bool IsSubCoreUsingtheBaseIndex(int baseIndex)
    {
        // ContainsValue scans every entry.
        return addedSubcoreBaseIndexList.ContainsValue(baseIndex);
    }

    /**
     * SubCore에서 사용하는 타워베이스가 실제로 어느 Index를 쓰는지 체크해주는 함수.
     */
    public int GetSubcoreBaseIndex(int subcoreID)
    {
        if (addedSubcoreBaseIndexList.ContainsKey(subcoreID))
        {
            return addedSubcoreBaseIndexList[subcoreID];
        }

        return -1;
    }

    public TowerBase GetBaseTowerbyIndex(int towerIndex)
    {
        TowerBase targetTower = null;
        // Looks up only the base's first triangle and returns null when no tower is stored.
        _buildTowerNaviMeshIndex.TryGetValue(GetCurrenteMapTemplate().BaseTower[towerIndex]._listIdxTris[0], out targetTower);

        return targetTower;
    }

    public void RemoveIndexFormBuildTowerNaviMesh(int index)
    {
        _buildTowerNaviMeshIndex.Remove(index);
    }

    public void AddToBuildTowerNaviMesh(int index, TowerBase newTower)
    {
        _buildTowerNaviMeshIndex.Add(index, newTower);
    }

    public bool IsInBuildTowerNaviMesh(int index)
    {
        return _buildTowerNaviMeshIndex.ContainsKey(index);
    }

    /// <summary>
    /// Finds the factory by tag on first use; if no holder exists, the property returns null and
    /// tries again on the next access.
    /// </summary>
    public CMapFactory mapFactory
    {
        get
        {
            if (_mapFactory == null)
            {
                GameObject mapFactoryHolder = GameObject.FindWithTag("MapFactory");
                if (mapFactoryHolder != null)
                {
                    _mapFactory = mapFactoryHolder.GetComponent<CMapFactory>();
                }
            }
            return _mapFactory;
        }
    }
}

/*
 * Turns wave descriptions into per-location spawn queues and drains them over time, creating units
 * through the scene's unit factory. NewUnitQueue must run first. It sizes one queue and one timer
 * per walker start point and per flying path, using the largest counts across all map templates,
 * with walker queues first. SetUnitQueue fills a queue with one unit per entry.
 * UpdateUnitCreateQueue, called each frame, releases at most one entry per non-empty queue every
 * half second and raises new-unit and wave events. The same factory also serves debug helpers that
 * show start bases and flying-path arrows.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;
using Solaris.SEARCH;
using Debugs;

public class UnitSpawnManager
{
	// spawn modules ============================
	protected CUnitFactory _unitFactory;
	/// <summary>
	/// One queue per spawn location: indices below walkUnitSpawnAreaNumber are walker start points
	/// and the rest are flying paths. Null until NewUnitQueue runs and again after
	/// ReleaseUnitSpawnManager.
	/// </summary>
	public Queue<UnitSpawnInfo>[] unitCreateQueue;
	/// <summary>
	/// Seconds accumulated per queue, parallel to unitCreateQueue.
	/// </summary>
	public float[] unitSpawnTime;
	protected int walkUnitSpawnAreaNumber;
	protected int flyUnitSpawnAreaNumber;
	
	/// <summary>
	/// Units of the current wave not yet queued; SetUnitQueue counts it down to zero.
	/// </summary>
	protected int remainCount;
	
	public List<float> destroyTime = new List<float>();
	
	/// <summary>
	/// Arrow debug state: seconds since the last arrow, arrows made at the current flying start
	/// point (three per point), and that point's index.
	/// </summary>
	protected float ArrowCalcTime;
	protected int ArrowindexCount;

	protected int StartBaseIndex;
	
	protected Queue<GameObject> _ArrowObjectList = new Queue<GameObject>();
	protected Queue<GameObject> _LineRenderObjectList = new Queue<GameObject>();
	public List<VectorLine> VectorLineObjects = new List<VectorLine>();
	public List<int> FlystartPointList = new List<int>();
	/// <summary>
	/// Starts at 20, so the first debug cycle begins at once; after each full cycle it is reset to
	/// 0 and must climb back to 20.
	/// </summary>
	protected float ArrowElapseTime = 20.0f;
	
	public bool isloadedEndWave;
	
	/// <summary>
	/// Set at the end of each UpdateUnitCreateQueue; true while any queue still holds entries.
	/// </summary>
	public bool isRemainQueueData;
	
	//------------------------------------------
	// 유닛 모델 생성
	// 유닛 뿐만 아니라 타워 생성 때에도 이걸 사용하고 있다 --;
	//------------------------------------------
	public virtual UnitBase SpawnUnitModel(Vector3 pos, UnitSpawnInfo setUnit)
	{
		GameObject unitObject = unitFactory.NewUnitInstantiate(setUnit.unitID, pos, Quaternion.identity);
		UnitBase unitComponent = unitObject.transform.root.GetComponentInChildren<UnitBase>();
		
		unitComponent.InitUnitProperty(setUnit.unitID, setUnit.addShild, setUnit.addEnergy, setUnit.addAward, setUnit.startIndex);
		
		return unitComponent;
	}
	
	public virtual UnitBase RestoreUnitModel(Vector3 pos, UnitSpawnInfo setUnit, float hp, float shield)
	{
		// 스폰 따로
		GameObject unitObject = unitFactory.NewUnitInstantiate(setUnit.unitID, pos, Quaternion.identity);
		UnitBase unitComponent = unitObject.transform.root.GetComponentInChildren<UnitBase>();
		
		// 프로퍼티 따로
		unitComponent.RestoreUnitProperty(setUnit.unitID, setUnit.addShild, setUnit.addEnergy, shield, hp, setUnit.addAward, setUnit.startIndex);
		// BirthDay is copied after RestoreUnitProperty, so the saved wave index is kept.
		unitComponent.BirthDay = setUnit.BirthDay;
		
		// 위치 잡기
		if(setUnit.unitID > 1000) {
			unitComponent.positionUnit = pos;
		}
		
		return unitComponent;
	}
	
	//지형별 유닛 생성 위치를 초기화 한다
	public virtual void NewUnitQueue()
	{
		// Built only once; later calls keep the existing queues and timers and only clear
		// destroyTime.
		if(unitCreateQueue == null) {
			foreach(CMapTemplate m in GameAssetManagers.GetInstance.ingameMapManager.m_NaviMapTemplate) {
				// Takes the largest count across all map templates, so start indices from any map
				// fit the array.
				if(walkUnitSpawnAreaNumber < m.GroundStartPoint_List.Count) {
					walkUnitSpawnAreaNumber = m.GroundStartPoint_List.Count;
				}
				
				if(flyUnitSpawnAreaNumber < m.FlyUnitPath_List.Count) {
					flyUnitSpawnAreaNumber = m.FlyUnitPath_List.Count;
				}
			}
			
			int totalCount = walkUnitSpawnAreaNumber + flyUnitSpawnAreaNumber;
			if(totalCount > 0) {
				unitCreateQueue = new Queue<UnitSpawnInfo>[totalCount];
				unitSpawnTime = new float[totalCount];
				
				// walk + fly
				for(int i = 0; i < totalCount; ++i) {
					unitCreateQueue[i] = new Queue<UnitSpawnInfo>();
					// Starts just under 0.75, so the 0.5 threshold in UpdateUnitCreateQueue is
					// passed on the first update that adds deltaTime.
					unitSpawnTime[i] = 0.75f - Time.deltaTime;
				}
			}
		}
		
		destroyTime.Clear();
	}
	
	public virtual void SetUnitQueue(WaveProperty wp)
	{
		UnitSpawnInfo info;
		GameContext kGContext = GameContext.GetInstance;
		
		remainCount = wp.m_EnemyMaxCount;
		
		// Ids below 1000 map to walker queues and 1000 to 1999 to flying ones; higher ids are
		// reported and clamped to 1.
		int category = wp.m_EnemyID / 1000;
		if(category > 1) {
			GameContext.GetInstance.ErrorMSG = "Wave data error: " + wp.m_EnemyID.ToString();
			category = 1;
		}
		
		// 텔레포트 위치 고정이므로, 스폰 시작 위치는 고정값이나 마찬가지다.
		Vector3 TilemaxPos = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().GetStartTriagleCenterPosition(wp.m_Location);
		
		// 동력기와 관련이 없는 아바타 유닛의 경우 포탈을 열어놨다가 바로 출동한다
		if(wp.m_EnemyID < 1000) {
			GameObject warpProduct = UnityEngine.Resources.Load("EnviFX/fx_TelePort") as GameObject;
			AudioSource warpSound = warpProduct.GetComponent<AudioSource>();
			// The teleport prefab's sound plays on spawn only when the sound-effect volume is
			// non-zero.
			warpSound.playOnAwake = kGContext.soundManager.SEVolume == 0.0f ? false : true;
			
			GameObject.Instantiate(warpProduct, TilemaxPos, Quaternion.identity);
		}
		
		while(remainCount > 0) {
			info = new UnitSpawnInfo();
			info.startIndex = wp.m_Location;
			info.unitID = wp.m_EnemyID;
			info.addShild = wp.m_EnmeyAddShild;
			info.addEnergy = wp.m_EnemyAddEnergy;
			info.addAward = wp.m_EnemyAddMoney;
			info.BirthDay = wp.m_Index;
			info.maxUnitCount = wp.m_EnemyMaxCount;
			
			// Each entry holds one unit, so a wave of N enemies becomes N entries released half a
			// second apart.
			int unitSpawnCount = 1;

			if(remainCount >= unitSpawnCount) {
				info.maxCount = unitSpawnCount;
				remainCount -= unitSpawnCount;
			}
			else {
				info.maxCount = remainCount;
				remainCount = 0;
			}
			
			// Index is walker queue count times category plus start location, so flying queues
			// follow all walker queues.
			unitCreateQueue[ ((walkUnitSpawnAreaNumber * category) + info.startIndex) ].Enqueue(info);
		}
		
		// first wave alert
		if(wp.m_Index == 1) {
			GameAssetManagers.GetInstance.ingameUI.MessageTextUI.DisplayInGameText(400);
			kGContext.voicePlayer.Play(1);
		}
		
		// new unit alert
		// first arrival of directly 'Fly-class' & 'Anit-air class' unit.
		string getEnemyID = wp.m_EnemyID.ToString();
		int cutID;
		
		if(getEnemyID.Length > 1) {
			// Uses the id's last two digits, e.g. 1015 gives 15; a one-digit id uses that digit.
			int.TryParse(getEnemyID.Substring(getEnemyID.Length-2, 2), out cutID);
		}
		else {
			int.TryParse(getEnemyID.Substring(getEnemyID.Length-1, 1), out cutID);
		}

		// Ids whose last digits exceed 14 trigger the new-unit message and voice line.
		if(cutID > 14) {
			GameAssetManagers.GetInstance.ingameUI.MessageTextUI.DisplayInGameText(407);
			kGContext.voicePlayer.Play(8);
		}
	}
	
	public void ReleaseUnitSpawnManager()
	{
		if(unitCreateQueue != null) {
			// Empties every queue and drops the array, so the next NewUnitQueue call rebuilds it.
			List<Queue<UnitSpawnInfo>> unit = new List<Queue<UnitSpawnInfo>>(unitCreateQueue);
			foreach(Queue<UnitSpawnInfo> _u in unit) {
				_u.Clear();
			}
			
			unitCreateQueue = null;
		}
	}
	
	// 유닛 스폰 큐를 초기화 한다 ( 보통은 유닛의 출동을 멈출때 사용함 )
	public void ClearUnitSpawnQueue()
	{
		// Needs NewUnitQueue to have run. Unlike ReleaseUnitSpawnManager, it keeps the array and
		// timers.
		foreach(Queue<UnitSpawnInfo> _spawn in unitCreateQueue) {
			_spawn.Clear();
		}
	}
	
    #region - unit spawn module -

	public virtual void UpdateUnitCreateQueue()
	{
		if(unitCreateQueue == null) {
			return;
		}
		
		// spawner
		UnitSpawnInfo setUnit = null;
		
		{
			Vector3 randWalkPos;
			
			for(int i = 0; i < unitCreateQueue.Length; ++i)
			{
				Queue<UnitSpawnInfo> qUnit = unitCreateQueue[i];
				if(qUnit.Count > 0) {
					// The timer advances only while its queue has entries.
					unitSpawnTime[i] += Time.deltaTime;
					
					// 유닛 스폰
					// ----------------------------------------------------
					// 포탈 1 : spawn
					if(unitSpawnTime[i] > 0.5f) {
						// Once past 0.5 seconds, one entry is taken from this queue.
						setUnit = qUnit.Dequeue();
						
						for(int perWaveCount = 0; perWaveCount < setUnit.maxCount; ++perWaveCount) {
							// Walkers get a random point in their start triangle; flying units are
							// created at the origin.
							if(setUnit.unitID < 1000) {
								randWalkPos = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().GetStartTriangleRandomPosition(setUnit.startIndex);
							}
							else {
								randWalkPos = Vector3.zero;
							}
							
							GameContext kGContext = GameContext.GetInstance;
							
							/* 스폰 관련 [ ************************** */
							UnitBase spawnUnit = SpawnUnitModel(randWalkPos, setUnit);
							
							if(spawnUnit) {
								spawnUnit.BirthDay = setUnit.BirthDay;
								// Only the last unit of the entry that empties this queue carries
								// the wave's total unit count.
								if(qUnit.Count == 0 && perWaveCount == setUnit.maxCount-1) {
									spawnUnit.unitCountOfWave = setUnit.maxUnitCount;
								}
							}
							
							/* *************************************] */
							
							// event를 관리
							if(kGContext.gameData.IsSawUnit(setUnit.unitID) == false && kGContext.isEndlessMode == false) {
								// AWARD
								GameContext.GetInstance.gameData.SetSawUnit(setUnit.unitID, true);
								// Outside endless mode, the first sighting of a unit id marks it
								// seen, adds it to the new-unit list and opens the enemy tutorial
								// on the battle HUD.
								GameContext.GetInstance.gameData.GetNewUnitList().Enqueue(setUnit.unitID);
								
								UI_Scene_BattleField hud = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAMEHUD_UI) as UI_Scene_BattleField;
								hud.OnVisibleTutoEnemy();
							}
							
							// Fired once per spawned unit with the wave index, the main cores'
							// total HP and the pool's current unit count.
							kGContext.NewWaveEvent(setUnit.BirthDay, (int)CorePool.GetInstance.GetMainCoreListCurrentTotalHP(), UnitPool.GetInstance.GetUnitCount());
						}
						
						// Subtracting rather than zeroing keeps the leftover time: 0.62 leaves
						// 0.12 toward the next entry.
						unitSpawnTime[i] -= 0.5f;
					}
				}
				else {
					// 타이머를 초기화
					unitSpawnTime[i] = 0.5f - Time.deltaTime;
				}
			}
		}
		
		// Runs after the spawn pass, so the flag reflects what is left this frame.
		foreach(Queue<UnitSpawnInfo> qUnit in unitCreateQueue) {
			if(qUnit.Count > 0) {
				isRemainQueueData = true;
				return;
			}
		}
		isRemainQueueData = false;
	}
	
	public void SetArrowUI()
	{
		GameContext kCon = GameContext.GetInstance;
		
		ArrowElapseTime += Time.deltaTime;
		
		// Turning debug info off destroys every arrow and resets the cycle, so it starts at once
		// when debug info is turned on again.
		if( _ArrowObjectList.Count > 0 && kCon.ShowDebugInfo == false ) {
			ArrowindexCount = 0;
			StartBaseIndex = 0;
			ArrowElapseTime = 20.0f;
			ArrowCalcTime = 0;
			
			foreach(GameObject _obj in _ArrowObjectList) {
				GameObject.Destroy(_obj);
			}
			
			_ArrowObjectList.Clear();
		}
		
		if(kCon.ShowDebugInfo == true && ArrowElapseTime >= 20) {
			ArrowCalcTime += Time.deltaTime;
			
			// Every 0.3 seconds one arrow unit (model 1100) is made at the current flying start
			// point. After three arrows, the next point is used.
			if(ArrowCalcTime >= 0.3f) {
				if(StartBaseIndex < FlystartPointList.Count && FlystartPointList.Count > 0) {
					GameObject unitObject = unitFactory.NewUnitInstantiate(1100, Vector3.zero, Quaternion.identity);
					UnitBase unitComponent = unitObject.transform.root.GetComponentInChildren<UnitBase>();
					
					unitComponent.InitUnitProperty(1100, 0, 0, 0, FlystartPointList[StartBaseIndex]);
					
					_ArrowObjectList.Enqueue(unitObject);
				}
				
				ArrowindexCount++;
				ArrowCalcTime = 0;
				
				if(ArrowindexCount >= 3) {
					ArrowindexCount = 0;
					StartBaseIndex++;
				}
				
				CMapTemplate map = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate();
				// The cycle spans the larger of the start base count and the flying start count.
				// Once it is passed, ArrowElapseTime drops to 0, so the next cycle waits 20
				// seconds.
				int LoopCount = map.StartbaseList.Count > FlystartPointList.Count ? map.StartbaseList.Count : FlystartPointList.Count;
				
				if(StartBaseIndex >= LoopCount) {
					ArrowindexCount = 0;
					StartBaseIndex = 0;
					ArrowElapseTime = 0;
					ArrowCalcTime = 0;
				}
			}
		}
	}
	
	public void UnloadNaviLine()
	{
		// Destroys line objects and vector lines but leaves both lists filled.
		foreach(GameObject obj in _LineRenderObjectList) {
			GameObject.Destroy(obj);
		}
		
		for(int i = 0; i < VectorLineObjects.Count; ++i) {
			VectorLine mVectorLine = VectorLineObjects[i];
			Vector.DestroyLine(ref mVectorLine);
		}
	}
	
	public void ShowNaviLine()
	{
		GameContext kCon = GameContext.GetInstance;
		
		foreach(GameObject obj in _LineRenderObjectList) {
			GameObject.Destroy(obj);
		}
		
		_LineRenderObjectList.Clear();
		
		for(int i = 0; i < VectorLineObjects.Count; ++i) {
			VectorLine mVectorLine = VectorLineObjects[i];
			Vector.DestroyLine(ref mVectorLine);
		}
		
		VectorLineObjects.Clear();
		
		// With debug info on, one model-100 unit is placed at the center of each start base.
		if(kCon.ShowDebugInfo == true) {
			CMapTemplate map = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate();
			
			for(int i = 0; i < map.StartbaseList.Count; ++i) {
				Vector3 centerPos = map.StartbaseList[i].CenterPos;
				GameObject unitObject = unitFactory.NewUnitInstantiate(100, centerPos, Quaternion.identity);
				UnitBase unitComponent = unitObject.transform.root.GetComponentInChildren<UnitBase>();
				
				unitComponent.InitUnitProperty(100, 0, 0, 0);
				
				_LineRenderObjectList.Enqueue(unitObject);
			}
		}
	}
	
	public void ShowOnlyFirstNaviLine()
	{
		GameContext kCon = GameContext.GetInstance;
		
		foreach(GameObject obj in _LineRenderObjectList) {
			GameObject.Destroy(obj);
		}
		
		_LineRenderObjectList.Clear();
		
		for(int i = 0; i < VectorLineObjects.Count; ++i) {
			VectorLine mVectorLine = VectorLineObjects[i];
			
			if(mVectorLine != null) {
				Vector.DestroyLine(ref mVectorLine);
			}
		}
		
		VectorLineObjects.Clear();
		
		if(kCon.ShowDebugInfo == true) {
			CMapTemplate map = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate();
			
			// Uses only the first start base, so the map needs at least one.
			Vector3 centerPos = map.StartbaseList[0].CenterPos;
			GameObject unitObject = unitFactory.NewUnitInstantiate(100, centerPos, Quaternion.identity);
			UnitBase unitComponent = unitObject.transform.root.GetComponentInChildren<UnitBase>();
				
			unitComponent.InitUnitProperty(100, 0, 0, 0);
				
			_LineRenderObjectList.Enqueue(unitObject);
		}
	}
	
	#endregion
	
	protected CUnitFactory unitFactory {
		get {
			// Looks the factory up by tag on first use and caches it. If the tag is missing it
			// stays null and is searched for again on the next access.
			if(_unitFactory == null) {
				GameObject kFactoryObject = GameObject.FindWithTag("UnitFactory");
				if(kFactoryObject != null) {
					_unitFactory = kFactoryObject.GetComponent<CUnitFactory>();
				}
			}
			return _unitFactory;
		}
	}

	public void unitDestroyed()
	{
		// Records the stage time of each destruction; NewUnitQueue clears the list.
		destroyTime.Add(GameContext.GetInstance.gameData.StageTime);
	}
	
	/// <summary>
	/// Endless mode gets the subclass, which queues speed modifiers and builds units with the
	/// endless initialiser.
	/// </summary>
	public static UnitSpawnManager CreateUnitSpawnManager(bool isEndless)
	{
		if(isEndless) {
			return new UnitSpawnForEndless();
		}
		
		return new UnitSpawnManager();
	}
}

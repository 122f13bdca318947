/*
 * Keeps the registry of live units keyed by integer ids from a shared counter, and passes
 * game-wide commands to every registered unit: effect updates, game over, movement switching and
 * destruction. Units enter through Register and are looked up through the locked indexer. A
 * separate id queue holds congested attackers, which RefreshCongestedAttacker processes a bounded
 * number at a time. ExportToString and RestoreFromString turn the pool into one text row per unit
 * and back; restoring first destroys every current unit and resets the id counter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnitPool
{
	/// <summary>
	/// Last id handed out. Register increments it before use, so the first id after construction or
	/// after DestoryUnits is 1 and id 0 is never issued.
	/// </summary>
	public int next_id;
	/// <summary>
	/// Last value passed to NotifyMoveCommandToAllUnits; starts true.
	/// </summary>
	public bool isWalkable = true;
	/// <summary>
	/// Ids waiting for AdjustCongestedAttacker, in arrival order and without duplicates;
	/// RefreshCongestedAttacker drains them from the front.
	/// </summary>
	List<int> PendingAttacker = new List<int>();
	/// <summary>
	/// Guards _pool in Register and in the indexer.
	/// </summary>
	object lockThis = new object();
	
	Dictionary<int, UnitBase> _pool = new Dictionary<int, UnitBase>();
	
	/// <summary>
	/// Get the UnitPool instance.
	/// </summary>
	public static UnitPool GetInstance {
		get {
			return Singleton<UnitPool>.GetInstance;
		}
	}
	
	/// <summary>
	/// Private, so outside code cannot create a second pool with new.
	/// </summary>
	private UnitPool()
	{
	}
	
	public int Register(UnitBase newUnit)
	{
		// Interlocked increment gives each caller a distinct id even when registrations race, so
		// the locked write below never replaces another unit's entry.
		int id = System.Threading.Interlocked.Increment(ref next_id);
		
		lock(lockThis) {
			_pool[id] = newUnit;
		}
		
		return id;
	}
	
	public void Unregister(int _id)
	{
		_pool.Remove(_id);
	}
	
	/// <summary>
	/// Returns null instead of throwing for an unknown id, such as one already unregistered.
	/// RefreshCongestedAttacker relies on this to skip stale ids.
	/// </summary>
	public UnitBase this[int _id] {
		get {
			UnitBase _u = null;
			lock(lockThis) {
				_pool.TryGetValue(_id, out _u);
			}
			return _u;
		}
	}
	
	public IEnumerator<UnitBase> GetUnitEnumerator()
	{
		// Enumerates the live dictionary values, so registering or unregistering while a caller
		// still iterates makes the enumerator throw on its next step.
		return _pool.Values.GetEnumerator();
	}
	
	public UnitBase GetLastUnit()
	{
		// A unit is returned only when exactly one remains; with zero units or with two or more
		// the result is null.
		if(_pool.Count == 1) {
			foreach(KeyValuePair<int, UnitBase> _u in _pool) {
				return _u.Value;
			}
		}
		
		return null;
	}
	
	public int GetUnitCount()
	{
		return _pool.Count;
	}
	
	public void SetUnitEffect()
	{
		foreach(KeyValuePair<int, UnitBase> _u in _pool) {
			if(_u.Value != null) {
				_u.Value.SetUnitEffect();
			}
		}
	}
	
	public void DestoryUnits()
	{
		foreach(KeyValuePair<int, UnitBase> _u in _pool) {
			if(_u.Value != null) {
				UnitBase destoryUnit = _u.Value;
				// Destroys the unit's root object, so every child part goes with it.
				GameObject.Destroy(destoryUnit.transform.root.gameObject);
			}
		}
		
		_pool.Clear();
		// Ids restart at 1 after this, so an id held from before the call may later name a
		// different unit.
		next_id = 0;
	}
	
	 public virtual void NotifyGameOverAllUnits()
	{
		foreach(KeyValuePair<int, UnitBase> _u in _pool) {
			if(_u.Value != null) {
				_u.Value.NotifyGameOver();
			}
		}
	}
	
	// 현재 활동 중인 유닛들의 이동 처리를 스위칭 한다
	public virtual void NotifyMoveCommandToAllUnits(bool on)
	{
		// Stored before the loop, so the flag holds the requested state even when the pool is
		// empty.
		isWalkable = on;
		
		foreach(UnitBase _u in _pool.Values) {
			// Model ids below 1000 are walkers driven by UnitwalkingMover on the root. Ids of 1000
			// and up are looked up as UnitFlying children, which may be absent, hence the check.
			if(_u.getModelID() < 1000) {
				UnitwalkingMover kUnitWalk = _u.transform.root.GetComponent<UnitwalkingMover>();
				kUnitWalk.SwitchWalking(on);
				
				// UI 갱신 추가
				_u.SwitchMoving(on);
			}
			else {
				UnitFlying kUnitFlying = _u.transform.root.GetComponentInChildren<UnitFlying>();
				if(kUnitFlying) {
					kUnitFlying.SwitchMoving(on);
				}
			}
		}
	}
	
	public void RegisterCongestedAttackerQueue(int id)
	{
		// The IndexOf check keeps the queue free of duplicates, so a unit is adjusted at most once
		// per pass however often it registers.
		if(PendingAttacker.IndexOf(id) < 0) {
			PendingAttacker.Add(id);
		}
	}
	
	public void RefreshCongestedAttacker(int max)
	{
		// Handles at most max entries per call. For example, with five pending ids and max 2, the
		// first two are adjusted and removed and three wait for later calls; a max of zero or less
		// does nothing.
		while(max > 0) {
			if(PendingAttacker.Count <= 0) {
				break;
			}
			
			int id = PendingAttacker[0];
			UnitBase _u = this[id];
			if(_u) {
				_u.AdjustCongestedAttacker();
			}
			
			// The id is dropped whether or not its unit still exists.
			PendingAttacker.RemoveAt(0);
			
			--max;
		}
	}
	
	public void RestoreFromString()
	{
		GameContext kGContext = GameContext.GetInstance;
		UnitSpawnManager unitMgr = GameAssetManagers.GetInstance.unitSpawnManager;
		
		// The pool is emptied and the counter reset before loading, so restored units get fresh
		// ids starting at 1.
		DestoryUnits();
		
		string getStr = kGContext.gameData.LoadStringData(UserData.DATATYPE.CHECKPOINTENEMY);
		if(getStr != null) {
			// Rows are split on | and fields on :, the separators ExportToString writes.
			string[] rowSplit = { "|" };
			string[] charSplit = { ":" };
		
			CSVLoader csv = new CSVLoader(getStr, true, charSplit, rowSplit);
			
			// CSV 기본 문법 검사
			if(csv == null) {
				return;
			}
			
			// 유닛 스폰 정보(유닛 헤더)
			UnitSpawnInfo setUnit = new UnitSpawnInfo();
			
			// ( 유닛 1개 당 생성되는 갯수는 항상 1개이다 )
			// 유닛 정보( 유닛 바디 )
			Vector3 spawnPos;
			float HP;
			float Shield;
			UnitBase unit;
			
			int splineIndex = 0;
			
			// Fields are read in a fixed order: model id, x, y, z, two values stored as addEnergy
			// and addShild, current HP and shield, BirthDay, award and startIndex.
			for(int i = 0; i < csv.LineMaxNum; ++i) {
				// 정보 파싱
				setUnit.unitID = csv.GetInt();
				spawnPos.x = csv.GetFloat();
				spawnPos.y = csv.GetFloat();
				spawnPos.z = csv.GetFloat();
				setUnit.addEnergy = csv.GetFloat();
				setUnit.addShild = csv.GetFloat();
				HP = csv.GetFloat();
				Shield = csv.GetFloat();
				setUnit.BirthDay = csv.GetInt();
				setUnit.addAward = csv.GetInt();
				setUnit.startIndex = csv.GetInt();
				
				unit = unitMgr.RestoreUnitModel(spawnPos, setUnit, HP, Shield);
				// Ids above 1000 carry one extra field, the spline section, which is read only
				// here and stored by casting the unit to UnitFlying.
				if(setUnit.unitID > 1000) {
					unit.positionUnit = spawnPos;
					splineIndex = csv.GetInt();
					((UnitFlying)unit).sectionSP = splineIndex;
				}
				
				csv.NextLine();
			}
		}
	}
	
	/// <summary>
	/// Creates one unit through the factory found by the UnitFactory tag and initialises it with
	/// zero bonuses. It then overwrites max and current HP and shield with the arguments; if no
	/// object has that tag, nothing happens.
	/// </summary>
	public void Spawn(Vector3 targetPos, int unitType, float MaxHP, float MaxShield, float HP, float Shield, int birthDay)
	{
		GameObject kFactoryObject = GameObject.FindWithTag("UnitFactory");
		CUnitFactory kFatory = null;
		
		if(kFactoryObject != null) {
			kFatory = kFactoryObject.GetComponent<CUnitFactory>();
			
			GameObject unitObject = kFatory.NewUnitInstantiate(unitType, targetPos, Quaternion.identity);
			UnitBase unitComponent = unitObject.transform.root.GetComponentInChildren<UnitBase>();
			
			// 유닛 위치값 갱신
			unitComponent.transform.root.position = targetPos;
			
			// 유닛 스텟값 갱신
			unitComponent.InitUnitProperty(unitType, 0, 0, 0);
			unitComponent.BirthDay = birthDay;
			unitComponent.m_MaxUnitEnegy = MaxHP;
	    	unitComponent.m_MaxUnitShield = MaxShield;
	    	unitComponent.m_UnitEnegy = HP;
	    	unitComponent.m_UnitShield = Shield;
		}
	}
	
	public string ExportToString()
	{
		string newStr = null;
		
		// An empty pool gives null rather than an empty string.
		if(_pool.Count > 0) {
			newStr = string.Empty;
			
			Vector3 pos;
			const string SPLIT = ": ";
			foreach(KeyValuePair<int, UnitBase> _u in _pool) {
				if(_u.Value != null) {
					pos = _u.Value.transform.root.position;
					
					newStr += _u.Value.m_UnitTemplate.m_ModelCode + SPLIT;	// 유닛 종류
					newStr += pos.x + SPLIT;								// 유닛 X축 위치
					newStr += pos.y + SPLIT;								// 유닛 Y축 위치
					newStr += pos.z + SPLIT;								// 유닛 Z축 위치
					newStr += _u.Value.m_MaxUnitEnegy + SPLIT;              // 유닛 최고 HP
					newStr += _u.Value.m_MaxUnitShield + SPLIT;             // 유닛 최고 Shield
					newStr += _u.Value.m_UnitEnegy + SPLIT;					// 유닛 HP
					newStr += _u.Value.m_UnitShield + SPLIT;				// 유닛 Shield
					// 텀과 코스트. 현재 스폰 로직에 없는 정보라서 쓰지 않는다.
					newStr += _u.Value.BirthDay + SPLIT;					// 유닛 났던 날짜
					newStr += _u.Value.m_AddUnitAward + SPLIT;				// 유닛 스페셜 보수
					newStr += _u.Value.seqSplineGuide + SPLIT;				// 아바타는 지금 요번째 가이드를 보고 이동중인지
					
					// 플라잉 유닛
					if(_u.Value.m_UnitTemplate.m_ModelCode > 1000) {
						// Flying units append their spline section with no separator after it, and
						// the | below then closes the row.
						newStr += ((UnitFlying)_u.Value).sectionSP;			// 현재 스플라인 색션이 몇번째인지
					}
					
					// 개별 유닛 정보 종료
					newStr += "|";
				}
			}
		}
		
		return newStr;
	}
	
	/// <summary>
	/// Lets callers test a pool reference with if(pool); true for any non-null instance.
	/// </summary>
	public static implicit operator bool(UnitPool _u)
	{
		return !(_u == null);
	}
}

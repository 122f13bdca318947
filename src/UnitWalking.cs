/*
 * Drives a ground unit that walks a pathfinding route, picks towers or cores to attack, takes
 * shielded damage and, on death, dissolves, spawns child units and scatters rewards.
 * SetUnitStateAndTarget, DoAction and SetUnitAnimation each branch on m_UnitState, so the SPAWN,
 * MOVE, ATTACK and DIE state links targeting, movement, attacks and animation. Tower candidates
 * flow from inRangeTowerList into attackTowerList, which is filtered against the mover's
 * targetTowerIDList. From that list the first visible tower becomes m_TargetTowerID, and cores are
 * picked only when the list is empty. Target and state changes are mostly wrapped in lock(_lock).
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Pathfinding;

public class UnitWalking : UnitBase, IDamageReceiver {
	/// <summary>
	/// Shared by every walking unit; the first Start that finds it null fetches it from
	/// GameAssetManagers, then each unit registers itself with it.
	/// </summary>
	private static CUnitShieldEmitter shieldEmitter = null;
	
	/// <summary>
	/// Start replaces this with a per-unit copy, so SetFloat during the death dissolve does not
	/// change the shared asset; OnDestroy destroys the copy.
	/// </summary>
	public Material secondmaterial;
	
	/// <summary>
	/// Looped move clip; DoAction rescales its speed so that one cycle matches m_MoveDistance of
	/// travel.
	/// </summary>
	private AnimationState ani_move;
	protected List<UnitBullet> BulletList = new List<UnitBullet>();
	
	/// <summary>
	/// Towers that are both in range and on the mover's current route; SetAttackTowerList rebuilds
	/// it and UpdateObserveTriIndexList filters it.
	/// </summary>
	protected List<int> attackTowerList = new List<int>();
	/// <summary>
	/// Towers reported in range through AddObserveTowerID and RemoveObserveTowerID, whether or not
	/// they are on the route.
	/// </summary>
	protected List<int> inRangeTowerList = new List<int>();
	
	/// <summary>
	/// 0 means no tower, for both the target id and the observe id.
	/// </summary>
	protected int m_TargetTowerID = 0;
	protected int m_ObserveTowerID = 0;
	
	public float shieldSize = 1.0f;
	public float shadowSize = 1.0f;
	
	/// <summary>
	/// The first Die call sets this, so child units spawn once even though Die runs every DIE
	/// frame.
	/// </summary>
	private bool isSpawnTransportUnit = false;
	private float downSpeedWeight;				//	둔화 비율 체크

	private UnitAttackFX fxTr;

	protected UnitwalkingMover mover;

	protected ATTACK_TARGET m_AttackTarget = ATTACK_TARGET.CORE;
	protected UnitDamageShield damageshield;
	
	protected override void Awake() {
		base.Awake();
		
		mover = transform.root.GetComponent<UnitwalkingMover>();
		// The mover calls SetAttackTowerList after each repath, so a route change rebuilds
		// attackTowerList.
		mover.AssignedWorkAfterRepath = SetAttackTowerList;
		
		Unitransform = base.transform;
	}

	protected override void Start() {
		CStageBase stage = GameContext.GetInstance.stage;
		
		// Without a stage nothing is set up: no base.Start, shields, shadows, material copy or
		// move clip.
		if(stage) {
			base.Start();
			
			damageshield = new UnitDamageShield();
			damageshield.shieldSize = shieldSize;
			
			if(shieldEmitter == null) {
				shieldEmitter = GameAssetManagers.GetInstance.unitShieldEmitter;
			}
			
			if(shieldEmitter) {
				shieldEmitter.AddUnitShield(this);
			}
			
			if(shadowEmitter == null) {
				shadowEmitter = GameAssetManagers.GetInstance.unitShadowEmitter;
			}
			
			if(shadowEmitter) {
				shadowEmitter.AddUnitShadow(this);
			}
			
			if(secondmaterial != null) {
				secondmaterial = Instantiate(secondmaterial) as Material;
			}
			
			fxTr = transform.root.GetComponentInChildren<UnitAttackFX>();
			
			// Looped so walking continues until another clip is played.
			ani_move = ani["move"];
			ani_move.wrapMode = WrapMode.Loop;
		}
	}
	
	protected override void Update() {
		base.Update();
		
		// ApplyDamage sets damageshield to null once the shield breaks, which stops these updates.
		if(damageshield != null) {
			if(OptimizationeManager.Instance.Usable) {
				damageshield.Update();
			}
		}
	}

	protected override void OnDestroy() {
		base.OnDestroy();
		
		if(secondmaterial) {
			Destroy(secondmaterial);
		}
	}
	
	/// <summary>
	/// Only attacking units are nudged; the unit is re-registered in the congested-attacker queue
	/// before any move.
	/// </summary>
	public override void AdjustCongestedAttacker() {
		if(m_UnitState != UNIT_STATE.ATTACK) {
			return;
		}
		
		// 대기열 재 배치
		UnitPool.GetInstance.RegisterCongestedAttackerQueue(id);
		
		if(AstarPath.active == null) {
			return;
		}
		
		// 주위에 유닛이 있을 경우 밀어내기
		Vector3 repulsion = Vector3.zero;
		// Sums the offsets from UnitNavi colliders within 0.1 of the root, giving a push away from
		// the overlapping units.
		Collider[] neighbours = Physics.OverlapSphere(Unitransform.root.position, 0.1f, 
			1 << LayerMask.NameToLayer("UnitNavi"));
		foreach(Collider neighbour in neighbours) {
			repulsion += Unitransform.root.position - neighbour.transform.root.position;
		}
		
		// Falls back to the unit's own position, which makes forward zero, when the target core or
		// tower is missing.
		Vector3 target = Unitransform.root.position;
		if(m_AttackTarget == ATTACK_TARGET.CORE) {
			CoreBase targetCore = GetCore(m_TargetCoreID);
			if(targetCore != null) {
				target = targetCore.transform.position;
			}
		} else if(m_AttackTarget == ATTACK_TARGET.TOWER) {
			TowerBase targetTower = TowerPool.GetInstance[m_TargetTowerID];
			if(targetTower) {
				target = targetTower.transform.root.position;
			}
		}
		
		Vector3 forward = target - Unitransform.root.position;
		// The repulsion is split into a part along the line to the target and a sideways part, and
		// the forward part is weighted 0.3, so units mostly slide sideways. Step length is 0.5 ×
		// deltaTime clamped to 1: at 0.02 s per frame the unit moves 0.01.
		forward = Vector3.Project(repulsion, forward);
		Vector3 side = Vector3.Cross(forward, Vector3.up);
		side = Vector3.Project(repulsion, side);
		
		Vector3 nextPosition = Unitransform.root.position + 
			(side + forward * 0.3f).normalized * 0.5f * Mathf.Clamp01(Time.deltaTime);
		
		// The move is kept only if the nearest navmesh node is walkable, has no penalty, and its
		// triangle in graph 0 contains the new point.
		MeshNode node = AstarPath.active.GetNearest(nextPosition).node as MeshNode;
		if(node != null && node.walkable && node.penalty <= 0) {
			NavMeshGraph meshGraph = AstarPath.active.graphs[0] as NavMeshGraph;
			if(Polygon.ContainsPoint(
				(Vector3)meshGraph.vertices[node.v1], 
				(Vector3)meshGraph.vertices[node.v2], 
				(Vector3)meshGraph.vertices[node.v3], 
				nextPosition)) {
				
				Unitransform.root.position = nextPosition;
			}
		}
	} // end adjust
	
	public override void InitUnitMovement() {
		base.InitUnitMovement();

		mover.speed = speedmove;
	}
		
	protected override void SetUnitStateAndTarget() {
		switch(m_UnitState) {
		case UNIT_STATE.SPAWN:
			{
				// Leaves SPAWN once the spawn clip has finished.
				if(IsAnimationEnded(ani.GetClip(UNITBASE_CONSTANTS.ANI_CLIP_SPAWN))) {		
					lock(_lock) {
						m_UnitState = UNIT_STATE.MOVE;
					}
				}
			}
			break;
		
		case UNIT_STATE.DIE:
			{
				if(secondmaterial != null) {
					// When IsTowerCorrect accepts the killer id for either range, the swapped
					// material fades by raising the illum property at SecondMaterialCutOffSpeed
					// per second. At 1 the whole unit object is destroyed; other deaths skip this
					// fade.
					if(IsTowerCorrect(attackTowerId, 300, 400) || IsTowerCorrect(attackTowerId, 600, 700)) {
						illum += Time.deltaTime* SecondMaterialCutOffSpeed;
						illum = Mathf.Clamp(illum, 0f, 1f);
						secondmaterial.SetFloat(UNITBASE_CONSTANTS.PROPERTY_IllumOff, illum);
						
						if(illum >= 1.0f) {
							Destroy(Unitransform.root.gameObject);
						}
					}
				}
			}
			break;
		
		case UNIT_STATE.MOVE:
		case UNIT_STATE.ATTACK:
			{
				AttackPreUpdate();
			}
			break;
		}
	}
	
	/// <summary>
	/// Order matters: destroyed towers are dropped first, then the list is cut to towers still on
	/// the route, so selection below sees only live towers on the route. A tower or core target
	/// that is still valid is kept rather than re-chosen.
	/// </summary>
	protected override void AttackPreUpdate() {
		// 옵저브 리스트 정리
		RemoveDestroedTarget();
		
		// Observe Polygon Index List
		UpdateObserveTriIndexList();
		
		// 타워 우선적으로 공격
		if(m_TargetTowerID != 0 && IsValidTargetTower(m_TargetTowerID)) {
			// 이미 타겟이 있음.
		} else {
			// 새로운 타겟 얻음.
			m_TargetTowerID = SetTargetTower();
			
			// The observed tower follows a newly chosen target.
			if(m_TargetTowerID != 0) {
				m_ObserveTowerID = m_TargetTowerID;
			}
		}
		
		if(m_TargetCoreID != 0 && IsValidTarget(m_TargetCoreID)) {
			// 계속 공격 이상 없음.
		} else {
			// SetTargetCore returns 0 whenever attackTowerList is non-empty, so towers on the
			// route take priority over cores.
			m_TargetCoreID = SetTargetCore();
		}
	}
	
	/// <summary>
	/// A missing or destroyed tower is removed from attackTowerList. A tower hidden behind art-map
	/// geometry is rejected but stays listed for later frames.
	/// </summary>
	protected virtual bool IsValidTargetTower(int towerID) {
		TowerBase tower;
		TowerPool towerPool = TowerPool.GetInstance;
		tower = towerPool[towerID];
		
		if(tower == null || tower.IsTowerDestroy()) {
			// 옵저브 리스트 정리
			lock(_lock) {
				attackTowerList.Remove(towerID);
			}
			return false;
		}
		
		// 지형이나 다른 유닛에게 가려 있으면
		// 건너 뛴다
		int optionalLayer = 1 << LayerMask.NameToLayer(UNITBASE_CONSTANTS.LAYER_ARTMAPMODEL);
		Vector3 unitPosition = Unitransform.position;
		Vector3 towerPosition = tower.transform.position;
		
		unitPosition.y += 0.5f;	// for better check
		
		// The line starts 0.5 above the unit, so ground at its feet does not block the check.
		if(Physics.Linecast(unitPosition, towerPosition, optionalLayer)) {
			return false;
		}
		
		return true;
	} // end IsValidTargetTower
	
	/// <summary>
	/// The first tower in attackTowerList that passes IsValidTargetTower wins and switches the unit
	/// to ATTACK on a tower. An empty list with an invalid core gives MOVE and 0. An empty list
	/// with a valid core returns 0 and leaves the state alone. A list whose towers are all hidden
	/// gives MOVE and 0.
	/// </summary>
	protected int SetTargetTower() { 
		if(attackTowerList.Count == 0 && !IsValidTarget(m_TargetCoreID)) {
			lock(_lock) {
				m_UnitState = UNIT_STATE.MOVE;
			}
			return 0;
		}
		
		foreach(int towerID in attackTowerList) {
			if(IsValidTargetTower(towerID)) {
				lock(_lock) {
					m_AttackTarget = ATTACK_TARGET.TOWER;
					m_UnitState = UNIT_STATE.ATTACK;
					UnitPool.GetInstance.RegisterCongestedAttackerQueue(id);
				}
				
				return towerID;
			}
		}
		
		
		if(attackTowerList.Count > 0) {
			lock(_lock) {
				m_UnitState = UNIT_STATE.MOVE;
			}
		}
		
		return 0;
	} // end SetTargetTower
	
	protected override int SetTargetCore() {
		// Cores are considered only when no tower is on the route, and the core list is copied to
		// an array before iterating. With no valid core the unit goes back to MOVE.
		if(attackTowerList.Count == 0) {
			if(m_TargeCoretList.Count > 0) {
				int[] coreIDs = m_TargeCoretList.ToArray();
				
				foreach(int coreID in coreIDs) {
					if(IsValidTarget(coreID)) {
						lock(_lock) {						
							m_AttackTarget = ATTACK_TARGET.CORE;
							m_UnitState = UNIT_STATE.ATTACK;
							UnitPool.GetInstance.RegisterCongestedAttackerQueue(id);
						}						
						return coreID;
					}
				}
				
				lock(_lock) {
					m_UnitState = UNIT_STATE.MOVE;
				}
			} else {
				lock(_lock) {
					m_UnitState = UNIT_STATE.MOVE;
				}
			}
		}
		
		return 0;
	} // end SetTargetCore
		
	protected override void DoAction(float deltaTime) {
		switch(m_UnitState) {
		case UNIT_STATE.SPAWN:
			break;
			
		// downSpeedWeight is the slow factor; below 1 it scales the animation speed, frame time
		// and mover speed alike.
		case UNIT_STATE.MOVE:
			downSpeedWeight = m_SecondState[UNITBASE_CONSTANTS.SECOND_STATUS_DOWNSPEED].StateValue;
			if(downSpeedWeight < 1) {
				// Playback speed makes one loop cover m_MoveDistance of travel. With speedmove 2,
				// m_MoveDistance 4 and a 1 s clip, the speed is 0.5: a 2 s loop over which the
				// unit walks 4. A zero distance falls back to the plain weight or 1.
				if(m_UnitTemplate.m_MoveDistance != 0)
					ani_move.speed = downSpeedWeight * speedmove / m_UnitTemplate.m_MoveDistance * ani_move.length;
				else
					ani_move.speed = downSpeedWeight;
			}
			else {
				if(m_UnitTemplate.m_MoveDistance != 0)
					ani_move.speed = speedmove / m_UnitTemplate.m_MoveDistance * ani_move.length;
				else
					ani_move.speed = 1;
			}
			
			deltaTime *= downSpeedWeight;
			
			if(mover != null) {
				// Mover speed is reapplied every frame, so slows take effect and wear off at once.
				mover.speed = speedmove * downSpeedWeight;
				mover.Walk();
			}
			
			if(m_UnitIntervalEffect != null) {
				foreach(IntervalPlayFX fx in m_UnitIntervalEffect) {
					if(fx.effectState && (fx.effectStyle == E_FXSTYLE.MOVE_STATE)) {
						fx.PlayEffect();
					}
				}
			}
			break;
			
		case UNIT_STATE.ATTACK:
			// For a core, the facing direction is recomputed every frame before turning; the tower
			// branch does not set it here. The current path is reset on each attack frame.
			if(m_AttackTarget == ATTACK_TARGET.CORE) {
				forwardforAngleTarget = (GetCore(m_TargetCoreID).transform.position - Unitransform.root.position).normalized;
				Update_angle_unitDyn(deltaTime);
				Attack(deltaTime);
				
				if(mover != null) {
					mover.ResetCurrentPath();
				}
			}
			
			if(m_AttackTarget == ATTACK_TARGET.TOWER) {
				Update_angle_unitDyn(deltaTime);
				Attack(deltaTime);
				
				if(mover != null) {
					mover.ResetCurrentPath();
				}
			}
			break;
			
		case UNIT_STATE.DIE:
			Die();
			break;
		}
		
		// When not attacking, effects with a negative lifeTime are put out; the effect sound stops
		// only outside DIE and MOVE.
		if(m_UnitState != UNIT_STATE.ATTACK) {
			if(m_UnitAttackEffect != null) {
				if(m_UnitAttackEffect.EffectTable != null) {
					if(m_UnitAttackEffect.EffectTable.lifeTime < 0) {
						m_UnitAttackEffect.PutOutEffect();
						
						if((m_EffectSoundPlayer != null) && (m_UnitState != UNIT_STATE.DIE) && (m_UnitState != UNIT_STATE.MOVE)) {
							m_EffectSoundPlayer.Stop();
						}
					}
				}
			}
			
			if(m_UnitTrailEffect != null) {
				foreach(TowerTrailFX fx in m_UnitTrailEffect) {
					if(!fx.effectState) {
						fx.DestroyEffect();
					}
				}
			}
		}
		
		// Move-state interval effects whose effectState is off are put out in every state except
		// MOVE.
		if((m_UnitIntervalEffect != null) && (m_UnitState != UNIT_STATE.MOVE)) {
			foreach(IntervalPlayFX fx in m_UnitIntervalEffect) {
				if(!fx.effectState && (fx.effectStyle == E_FXSTYLE.MOVE_STATE)) {
					fx.PutOutEffect();	
				}
			}
		}
	}
	
	/// <summary>
	/// m_AttackTime accumulates frame time, and one attack fires when it reaches m_AttackSpeed.
	/// Subtracting the period keeps the remainder: with period 1.0 and 0.6 s frames, hits land at
	/// 1.2 and 2.4, leaving 0.2 and then 0.4. At most one attack fires per call.
	/// </summary>
	protected virtual void Attack(float deltaTime) {
		m_AttackTime += deltaTime;
		
		if(m_UnitTemplate.m_AttackSpeed <= m_AttackTime) {
			if(m_AttackTarget == ATTACK_TARGET.TOWER) {
				TowerBase towerBase = TowerPool.GetInstance[m_TargetTowerID];
				// If the tower died between frames, it is dropped and observation moves to the
				// next listed tower. A replacement is then hit at once without effects; the period
				// is used up either way.
				if(towerBase == null || towerBase.IsTowerDestroy()) {
					lock(_lock) {
						attackTowerList.Remove(m_TargetTowerID);
						m_TargetTowerID = 0;
						if(attackTowerList.Count > 0) {
							m_ObserveTowerID = attackTowerList[0];
						}
						else {
							m_ObserveTowerID = 0;
						}
					}
					m_TargetTowerID = SetTargetTower();
					
					if(m_TargetTowerID != 0) {
						m_ObserveTowerID = m_TargetTowerID;
						AttackTarget();
						m_AttackTime = m_AttackTime - m_UnitTemplate.m_AttackSpeed;
					}
					else {
						m_AttackTime = m_AttackTime - m_UnitTemplate.m_AttackSpeed;
					}
				}
				else {
					AttackTarget();
					
					if(null != m_UnitAttackEffect) {
						m_UnitAttackEffect.PlayEffect();
					}
					
					if(m_UnitTrailEffect != null) {
						foreach(TowerTrailFX fx in m_UnitTrailEffect) {
							fx.PlayEffect(E_TARGETTYPE.TOWER, m_TargetTowerID);
						}
					}
					
					m_AttackTime = m_AttackTime - m_UnitTemplate.m_AttackSpeed;
				}
			}
			else if(m_AttackTarget == ATTACK_TARGET.CORE) {
				AttackTarget();
				
				if(null != m_UnitAttackEffect) {
					m_UnitAttackEffect.PlayEffect();
				}
				
				if(m_UnitTrailEffect != null) {
					foreach(TowerTrailFX fx in m_UnitTrailEffect) {
						fx.PlayEffect(E_TARGETTYPE.CORE, m_TargetCoreID);
					}
				}
				
				m_AttackTime = m_AttackTime - m_UnitTemplate.m_AttackSpeed;
			}
		}
	} // end Attack() 
	
	/// <summary>
	/// Drops missing or destroyed towers and clears any target or observe id that points at them.
	/// If no tower is then observed, the first remaining one is.
	/// </summary>
	protected void RemoveDestroedTarget() {
		// 옵저브 리스트 정리
		TowerBase towerBase = null;
		lock(_lock) {
			for(int i = 0; i < attackTowerList.Count; i++) {
				int towerID = attackTowerList[i];
				
				towerBase = TowerPool.GetInstance[towerID];
				
				if(towerBase == null || towerBase.IsTowerDestroy()) {
					attackTowerList.Remove(towerID);
					if(towerID == m_ObserveTowerID) {
						m_ObserveTowerID = 0;
					}
					if(towerID == m_TargetTowerID) {
						m_TargetTowerID = 0;
					}
				}
			}
			
			if(m_ObserveTowerID == 0) {
				if(attackTowerList.Count > 0) {
					m_ObserveTowerID = attackTowerList[0];
				}
			}
		}
	} // end RemoveDestroedTarget
	
	/// <summary>
	/// When m_SpawnSkill is 1, a downward ray onto the navimesh finds the triangle under the unit.
	/// m_SpawnNumber units of m_SpawnUnit are then created at one random point in that triangle,
	/// and each inherits this unit's BirthDay.
	/// </summary>
	protected void Die() {
		if(!isSpawnTransportUnit) {
			if(m_UnitTemplate.m_SpawnSkill == 1) {
				CStageBase stage = GameContext.GetInstance.stage;
				if(stage) {
                    GameObject factory = GameObject.FindWithTag(UNITBASE_CONSTANTS.UNIT_FACTORY);
					CUnitFactory unitFactory = null;
					if(factory != null) {
						unitFactory = factory.GetComponent<CUnitFactory>();
						
						RaycastHit hit; 
						Physics.Raycast(Unitransform.position + Vector3.up,
							Vector3.up * -1, out hit, Mathf.Infinity, 
							1 << LayerMask.NameToLayer(UNITBASE_CONSTANTS.LAYER_NAVIMESH));
						
						Vector3 position = GameAssetManagers.GetInstance.ingameMapManager.GetCurrenteMapTemplate().
							GetTriangleRandomPosition(hit.triangleIndex);
						
						for(int i = 0; i < m_UnitTemplate.m_SpawnNumber; i++) {
						   	GameObject unit = unitFactory.NewUnitInstantiate(m_UnitTemplate.m_SpawnUnit,
						   		position,
						   		Quaternion.identity);
						   		
						  	UnitBase unitBase = unit.transform.root.GetComponentInChildren<UnitBase>();
						   	unitBase.InitUnitProperty(m_UnitTemplate.m_SpawnUnit);
						   	unitBase.BirthDay = BirthDay;
						}
					}
				}
			}
			isSpawnTransportUnit = true;
		}
	} // end Die
	
	/// <summary>
	/// Applies one hit to the current core or tower. Core hits carry the attacker's BirthDay, HP,
	/// shield and id; tower hits carry only the damage. Hit FX play at the UnitAttackFX child if
	/// there is one, else at the unit, unless a bullet exists.
	/// </summary>
	protected virtual void AttackTarget() {
		if(!isMoving) {	// 이동중엔 공격 안한다.
			return;
		}
		
		GameContext gameContext = GameContext.GetInstance;
		CStageBase stage = gameContext.stage;
		
		if(stage != null) {
			if(m_AttackTarget == ATTACK_TARGET.CORE) {
				IDamageReceiver coreModel = CorePool.GetInstance.FindCoreModel(m_TargetCoreID);
				if(coreModel != null) {
					if(!isBulletExist) {	// Bullet 미사일인 경우 BulletClass에서 FX
						if(fxTr) {
							BuildingDamageFXControl.GetInstance.PlayEffect(fxTr.transform, m_UnitTemplate);
						}else {
							BuildingDamageFXControl.GetInstance.PlayEffect(Unitransform, m_UnitTemplate);
						}
					}
					
					DamageProperty dp = new DamageProperty();
					dp.Damage = m_UnitTemplate.m_AttackDamage;
					dp.BirthDay = BirthDay;
					dp.AttackerHP = m_UnitEnegy;
					dp.AttackerShield = m_UnitShield;
					dp.AttackerID = id;
					
					coreModel.ApplyDamage(dp);
				}
			} 
			else if(m_AttackTarget == ATTACK_TARGET.TOWER) {
				IDamageReceiver towerModel = TowerPool.GetInstance[m_TargetTowerID];
				if(towerModel != null) {
					if(!isBulletExist) {	// Bullet 미사일인 경우 BulletClass에서 FX
						if(fxTr) {
							BuildingDamageFXControl.GetInstance.PlayEffect(fxTr.transform, m_UnitTemplate);
						}else {
							BuildingDamageFXControl.GetInstance.PlayEffect(Unitransform, m_UnitTemplate);
						}
					}
					
					DamageProperty dp = new DamageProperty();
					dp.Damage = m_UnitTemplate.m_AttackDamage;
					
					towerModel.ApplyDamage(dp);
				}
			}
		}
	} // end AttackTarget
	
	
	protected override void SetUnitAnimation() {
		switch(m_UnitState) {
		case UNIT_STATE.SPAWN:
			break;
		case UNIT_STATE.MOVE:
			// Clips are played only when the state's clip is not already current, so a running
			// clip is not restarted every frame.
			if(!ani.clip.name.Equals(UNITBASE_CONSTANTS.ANI_CLIP_MOVE)) {
				PlayAnimation(UnitAniState.move);
			}
			
			if(IsAnimationStarted(ani_move.clip) && m_EffectSoundPlayer != null) {
				m_EffectSoundPlayer.EffectSoundPlay(m_UnitTemplate, EffectSoundPlayer.UNIT_STATE.MOVE);
			}
			break;
		case UNIT_STATE.ATTACK:
			if(!ani.clip.name.Equals(UNITBASE_CONSTANTS.ANI_CLIP_ATTACK)) {
				PlayAnimation(UnitAniState.attack);
				
				if(m_EffectSoundPlayer != null) {
					m_EffectSoundPlayer.EffectSoundPlay(m_UnitTemplate, EffectSoundPlayer.UNIT_STATE.ATTACK);
				}
			}
			break;
		case UNIT_STATE.DIE:
			break;
		}
	} // end SetUnitAnimation
	
	/// <summary>
	/// The shield absorbs damage first, then what remains hits HP with type and size multipliers
	/// and a minimum of 1. With shield 10, damage 15 and RelData.Shield 2, the shield takes 30 and
	/// ends at -20; 20 / 2 = 10 carries over to HP. If the shield survives, HP is untouched. The
	/// return value is the incoming dp.Damage.
	/// </summary>
	public float ApplyDamage(DamageProperty dp) {
        lock(_lock) {
        	if(m_UnitState != UNIT_STATE.DIE) {
        		float shield = 0.0f;
        		if(m_SecondState != null) {
        			if(m_SecondState[UNITBASE_CONSTANTS.SECOND_STATUS_INVALITYSHILD] != null) {
        				// The effective shield is the stored shield scaled by the invalidity
        				// state's value; a value of 0 sends the whole hit to HP.
        				shield = m_UnitShield * m_SecondState[UNITBASE_CONSTANTS.SECOND_STATUS_INVALITYSHILD].StateValue;
        			} else {
        				Debug.Log("error sceondstate " + SECOND_STATE.INVALITYSHILD + " null");
        			}
        		} else {
        			Debug.Log("error secondstate null");
        		}
				
				GameContext gameContext = GameContext.GetInstance;
				
				float damage = dp.Damage;
				
				if(shield > 0) {
					if(OptimizationeManager.Instance.Usable) {
						damageshield.SetTowerAlphaSpeed(dp.AttackTowerID);
						damageshield.ShieldAttack(2.0f);
					}
					
					if(dp.RelData.Shield > 0) {
						damage = damage * dp.RelData.Shield;
					}
					
					m_UnitShield = m_UnitShield - damage;
					gameContext.gameData.gameScore.ScoreTowerDamagePoint(damage);
					
					if(m_UnitShield < 0) {
						if(dp.RelData.Shield > 0) {
							damage = -m_UnitShield / dp.RelData.Shield; // 실드 감소
						} else {
							damage = -m_UnitShield;
						}
						m_UnitShield = 0;
						// Dropping damageshield ends the shield visuals, and GetDamageShield
						// returns null from then on.
						damageshield = null;
					}
					else {
						damage = 0.0f;
					}
				}
				
				if(damage > 0) {
					if(dp.RelData.NoShild > 0) {
						damage *= dp.RelData.NoShild;
					}
					
					if(dp.Shell == 0 && dp.RelData.Bionic > 0) {
						damage *= dp.RelData.Bionic;
					} else if(dp.Shell == 1 && dp.RelData.Mechanic > 0) {
						damage *= dp.RelData.Mechanic;
					}
					
					if(dp.UnitSize == 1 && dp.RelData.SizeSmall > 0) {
						damage *= dp.RelData.SizeSmall;
					} else if(dp.UnitSize == 2 && dp.RelData.SizeBig > 0) {
						damage *= dp.RelData.SizeBig;
					}
						
					if(damage <= 0.0f) damage = 1.0f;	// 최소 데미지
					
	        		m_UnitEnegy -= damage;
					gameContext.gameData.gameScore.ScoreTowerDamagePoint(damage);
				}
				
	        	// Stores the killing tower's id, which the dissolve check and the death effect
	        	// use.
	        	if(m_UnitEnegy <= 0) {
	        		attackTowerId = dp.AttackTowerID;
	        		
	        		DestroyUnit();
	        	}
        	}
        }
       
        return dp.Damage;
    } // end ApplyDamage
    
    /// <summary>
    /// Keeps only towers found both in the mover's targetTowerIDList and in attackTowerList.
    /// Duplicates are skipped by sorting the new list and binary-searching it before each add. The
    /// new list object replaces the old one.
    /// </summary>
    protected virtual void UpdateObserveTriIndexList() {
    	List<int> towerIDs = new List<int>();
    	
    	foreach(int id in mover.targetTowerIDList) {
    		foreach(int towerID in attackTowerList) {
    			if(id == towerID) {
    				towerIDs.Sort();
					if(towerIDs.BinarySearch(towerID) < 0) {
						towerIDs.Add(towerID);
						
						if(m_ObserveTowerID == 0) {
							m_ObserveTowerID = towerID;
						}
					}
    			}
    		}
		}
		
		attackTowerList = towerIDs;
    } // end UpdateObserveTriIndexList
    
    /// <summary>
    /// Ignores null or destroyed towers. Otherwise it records the tower as in range and rebuilds
    /// attackTowerList, which clears the current target and observe ids.
    /// </summary>
    public bool AddObserveTowerID(TowerBase tower) {
    	if(tower == null) {
    		return false;
    	}
    	
    	if(tower.IsTowerDestroy()) {
		   	return false;
    	}
		
		inRangeTowerList.Add(tower.id);
		
		SetAttackTowerList();
		
		return true;
    } // end AddObserveTowerID
    
    public void RemoveObserveTowerID(TowerBase tower) {
    	inRangeTowerList.Remove(tower.id);
		
		SetAttackTowerList();
    } // end RemoveObserveTowerID
    
    /// <summary>
    /// BinarySearch requires mover.targetTowerIDList to be sorted ascending. Any current target is
    /// dropped, so the next AttackPreUpdate chooses again.
    /// </summary>
    public void SetAttackTowerList() {
    	m_TargetTowerID = m_ObserveTowerID = 0;
    	
    	attackTowerList.Clear();
    	
    	foreach(int id in inRangeTowerList) {
    		if(mover.targetTowerIDList.BinarySearch(id) >= 0) {
    			attackTowerList.Add(id);
    		}
    	}
    }
    
    /// <summary>
    /// Runs the die sound, then the dissolve material swap for matching killer ranges, then DIE
    /// with the collider removed. The death animation, death effect and kill money follow. The
    /// extra scattered reward applies only when unitCountOfWave is non-zero.
    /// </summary>
    public override void DestroyUnit() {
    	base.DestroyUnit();
    	
    	if(m_EffectSoundPlayer != null) {
			m_EffectSoundPlayer.EffectSoundPlay(m_UnitTemplate, EffectSoundPlayer.UNIT_STATE.DIE);
			m_EffectSoundPlayer.waitDestroy();
		}
    	
    	if(secondmaterial != null) {
			if(IsTowerCorrect(attackTowerId, 300, 400) || IsTowerCorrect(attackTowerId, 600, 700)) {
				SkinnedMeshRenderer renderer = transform.parent.GetComponentInChildren<SkinnedMeshRenderer>();
				renderer.material = secondmaterial;
			}
		}
		
		m_TargeCoretList.Clear();
    	m_UnitState = UNIT_STATE.DIE;
		Destroy(collider);
		
		PlayAnimation(UnitAniState.die);
		
		UnitDeathEffectControl.GetInstance.PlayEffect(Unitransform, m_UnitTemplate, attackTowerId, id);
		
		GameContext gameContext = GameContext.GetInstance;
		
		int unitKillReward = GetReward();
		gameContext.gameData.Money += unitKillReward;
		
		// 추가 리워드 스캐터 시스템
		if(unitCountOfWave == 0) {
			return;
		}
		int reward = GetReward();
		// The bonus is 5% of the reward, at least 1 (reward 10 gives 1, reward 100 gives 5), and 0
		// in design mode.
		int additionalReward = (int)Mathf.Max(1, reward * 0.05f);
		if(gameContext.battleFieldMain.designMode) {
            additionalReward = 0;
        }
		
		// Integer Random.Range excludes the maximum, so this is 2. Each split takes a random share
		// from 1 to remaining−1, and the rest is scattered last: 5 may split into 3 and then 1,
		// leaving 1.
		int divisionCount = UnityEngine.Random.Range(2, 3);
		for(int i = 0; i < divisionCount; i++) {
			if(additionalReward < 1) {
				break;
			}
			
			int copper = UnityEngine.Random.Range(1, additionalReward);
			additionalReward -= copper;
			
			ScatterAdditionalReward(copper);
		}
		
		if(additionalReward > 0) {
			ScatterAdditionalReward(additionalReward);
		}
    } // end DestroyUnit
	
	private void ScatterAdditionalReward(int reward) {
		if(reward <= 0) {
			return;
		}
		
		GameObject obj;
		// Each coin drops 0.3 above the unit at a random x and z offset of up to 0.3.
		Vector3 rewardPos = Unitransform.root.position + Vector3.up * 0.3f;
		rewardPos.x += UnityEngine.Random.Range(-0.3f, 0.3f);
		rewardPos.z += UnityEngine.Random.Range(-0.3f, 0.3f);
			
		Ray r = new Ray(rewardPos, Vector3.up);
		RaycastHit rewardHit;
		if(Physics.Raycast(r, out rewardHit, Mathf.Infinity, 
			1 << LayerMask.NameToLayer(UNITBASE_CONSTANTS.LAYER_NAVIMESH))) {
			
			// On a navimesh hit above, the height becomes 0.3 over the hit object's transform.
			rewardPos.y = rewardHit.transform.position.y + 
				Vector3.up.y * 0.3f;
		}
		
		 // gold
		if(reward < 5) {
			// Prefab by amount: below 5 uses rewardObject1, 5 to 9 uses rewardObject2, and 10 or
			// more uses rewardObject3.
			obj = Instantiate(rewardObject1, rewardPos, Quaternion.identity) as GameObject;
		} else if(reward < 10) {
			obj = Instantiate(rewardObject2, rewardPos, Quaternion.identity) as GameObject;
		} else {
			obj = Instantiate(rewardObject3, rewardPos, Quaternion.identity) as GameObject;
		}
		
		RewardObject ro = obj.AddComponent<RewardObject>();
		// The pickup value is multiplied by unitCountOfWave, so 3 copper with a count of 4 gives
		// 12.
		ro.resource = reward * unitCountOfWave;
	}
    
    [SerializeField]
	protected GameObject rewardObject1;
	
	[SerializeField]
	protected GameObject rewardObject2;
	
	[SerializeField]
	protected GameObject rewardObject3;

	private Transform Unitransform;
	
	public float shadowPositionZ = 0.0f;
	
	private float illum = 0.0f;
	
	private static CUnitShadowEmitter shadowEmitter;
		
	public override int getRemainingDistance() {
		return mover.getRemainingDistance();
	}
	
	public override UnitDamageShield GetDamageShield() {
		return damageshield;
	}
						
	/// <summary>
	/// One scheduled shot: the projectile object, its EventTime and the LeftShot side flag;
	/// subclasses fill BulletList in SetNodeName.
	/// </summary>
	public class UnitBullet {
		public GameObject cannonBall;
		public float EventTime;
		public bool LeftShot = true;
		
		public UnitBullet(GameObject bulletObject, float time, bool shotpos) {
			cannonBall = bulletObject;
			EventTime = time;
			LeftShot = shotpos;
		}
	}
}

using UnityEngine;

/// <summary>
/// Flying enemy: flies the sections of its route (CSplineManufacturer.getLineGuide of its spawn
/// point) one after the other towards the cores, and attacks the first core within reach. At the
/// route's end it takes the nearest main core. Damage works as on walking units: shield first,
/// then the attacker's trait multipliers.
/// </summary>
public class UnitFlying : UnitBase, IDamageReceiver
{
	/// <summary>
	/// Set once the map's flying routes are loaded; until then no flying unit moves.
	/// </summary>
	public static bool _MovementUnitFlying = false;
	
	public bool reachTheDestination = false;
	
	protected CSplineManufacturer.curvesection[] lineGuide;
	
	/// <summary>
	/// The section being flown.
	/// </summary>
	public int sectionSP { get; set; }
	
	/// <summary>
	/// Starts the route over: the unit is put at the start of its first section.
	/// </summary>
	public override void InitUnitMovement()
	{
		base.InitUnitMovement();
		
		lineGuide = null;
		sectionSP = 0;
		reachTheDestination = false;
		
		LoadLineGuide();
		if(lineGuide != null && lineGuide.Length > 0) {
			positionUnit = lineGuide[0]._posSectionStart;
		}
	}
	
	private void LoadLineGuide()
	{
		CNaviMesh navimesh = processCycle.GetInstance.m_meshNavigation_global;
		if(_MovementUnitFlying && navimesh != null) {
			lineGuide = navimesh.splinecurve.getLineGuide(seqSplineGuide);
		}
	}
	
	/// <summary>
	/// Flies deltaTime's worth of the route, section by section.
	/// </summary>
	public void UpdateAllFlyObj_Movements(float deltaTime)
	{
		if(lineGuide == null) {
			LoadLineGuide();
		}
		
		if(lineGuide == null || reachTheDestination || !isMoving) {
			return;
		}
		
		Transform root = transform.root;
		float move = speedmove * deltaTime;
		
		while(move > 0 && sectionSP < lineGuide.Length) {
			Vector3 toEnd = lineGuide[sectionSP]._posSectionEnd - root.position;
			float distance = toEnd.magnitude;
			
			if(distance > move) {
				root.position += toEnd * (move / distance);
				forwardforAngleTarget = toEnd;
				move = 0;
			} else {
				root.position = lineGuide[sectionSP]._posSectionEnd;
				move -= distance;
				sectionSP++;
			}
		}
		
		Update_angle_unitDyn(deltaTime);
		
		if(sectionSP >= lineGuide.Length) {
			reachTheDestination = true;
			
			if(m_TargeCoretList.Count == 0) {
				CoreBase core = FindNearestMainCore();
				if(core != null) {
					AddTargetCore(core.id);
				}
			}
		}
	}
	
	private CoreBase FindNearestMainCore()
	{
		CoreBase nearest = null;
		float nearestDistance = float.MaxValue;
		
		foreach(CoreBase core in CorePool.GetInstance.GetMainCoreList()) {
			if(core != null && IsValidTarget(core.id)) {
				float distance = (core.transform.position - transform.root.position).sqrMagnitude;
				if(distance < nearestDistance) {
					nearestDistance = distance;
					nearest = core;
				}
			}
		}
		
		return nearest;
	}
	
	protected override void DoAction(float deltaTime)
	{
		switch(m_UnitState) {
		case UNIT_STATE.MOVE:
			if(_MovementUnitFlying) {
				UpdateAllFlyObj_Movements(deltaTime * GetDownSpeedWeight());
			}
			break;
			
		case UNIT_STATE.ATTACK:
			CoreBase core = GetCore(m_TargetCoreID);
			if(core != null) {
				forwardforAngleTarget = core.transform.position - transform.root.position;
				Update_angle_unitDyn(deltaTime);
			}
			
			Attack(deltaTime);
			break;
		}
	}
	
	/// <summary>
	/// One hit every m_AttackSpeed seconds; the time left over carries into the next one.
	/// </summary>
	protected virtual void Attack(float deltaTime)
	{
		m_AttackTime += deltaTime;
		
		if(m_UnitTemplate.m_AttackSpeed <= m_AttackTime) {
			AttackTarget();
			
			if(m_UnitAttackEffect != null) {
				m_UnitAttackEffect.PlayEffect();
			}
			
			m_AttackTime -= m_UnitTemplate.m_AttackSpeed;
		}
	}
	
	/// <summary>
	/// Hits the target core directly, telling it the attacker's wave, HP and shield.
	/// </summary>
	protected virtual void AttackTarget()
	{
		if(!isMoving) {
			return;
		}
		
		CoreBase core = GetCore(m_TargetCoreID);
		if(core == null) {
			return;
		}
		
		if(!isBulletExist && BuildingDamageFXControl.GetInstance != null) {
			BuildingDamageFXControl.GetInstance.PlayEffect(transform, m_UnitTemplate);
		}
		
		DamageProperty dp = new DamageProperty();
		dp.Damage = m_UnitTemplate.m_AttackDamage;
		dp.BirthDay = BirthDay;
		dp.AttackerHP = m_UnitEnegy;
		dp.AttackerShield = m_UnitShield;
		dp.AttackerID = id;
		
		core.ApplyDamage(dp);
	}
	
	protected override void SetUnitAnimation()
	{
		switch(m_UnitState) {
		case UNIT_STATE.MOVE:
			PlayAnimation(UnitAniState.move);
			
			if(ani != null && IsAnimationStarted(ani.GetClip(UNITBASE_CONSTANTS.ANI_CLIP_MOVE)) && m_EffectSoundPlayer != null) {
				m_EffectSoundPlayer.EffectSoundPlay(m_UnitTemplate, EffectSoundPlayer.UNIT_STATE.MOVE);
			}
			break;
		case UNIT_STATE.ATTACK:
			AnimationClip attack = ani != null ? ani.GetClip(UNITBASE_CONSTANTS.ANI_CLIP_ATTACK) : null;
			if(attack != null && ani.clip != attack) {
				PlayAnimation(UnitAniState.attack);
				
				if(m_EffectSoundPlayer != null) {
					m_EffectSoundPlayer.EffectSoundPlay(m_UnitTemplate, EffectSoundPlayer.UNIT_STATE.ATTACK);
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Shield takes the hit first (scaled by the tower's shield ratio; none while the shield is
	/// switched off), what breaks through goes to HP scaled by the no-shield, shell and size ratios,
	/// at least 1. Returns the damage as sent.
	/// </summary>
	public float ApplyDamage(DamageProperty dp)
	{
		lock(_lock) {
			if(m_UnitState != UNIT_STATE.DIE) {
				GameScore score = GameContext.GetInstance.gameData.gameScore;
				
				float shieldFactor = m_SecondState != null && m_SecondState[UNITBASE_CONSTANTS.SECOND_STATUS_INVALITYSHILD] != null ? 
					m_SecondState[UNITBASE_CONSTANTS.SECOND_STATUS_INVALITYSHILD].StateValue : 1.0f;
				float damage = dp.Damage;
				
				if(m_UnitShield * shieldFactor > 0) {
					if(dp.RelData.Shield > 0) {
						damage = damage * dp.RelData.Shield;
					}
					
					m_UnitShield -= damage;
					score.ScoreTowerDamagePoint(damage);
					
					if(m_UnitShield < 0) {
						damage = dp.RelData.Shield > 0 ? -m_UnitShield / dp.RelData.Shield : -m_UnitShield;
						m_UnitShield = 0;
					} else {
						damage = 0;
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
					
					if(damage <= 0) damage = 1.0f;
					
					m_UnitEnegy -= damage;
					score.ScoreTowerDamagePoint(damage);
				}
				
				if(m_UnitEnegy <= 0) {
					attackTowerId = dp.AttackTowerID;
					DestroyUnit();
				}
			}
		}
		
		return dp.Damage;
	}
	
	/// <summary>
	/// Death: the die clip, sound and effect, and the reward.
	/// </summary>
	public override void DestroyUnit()
	{
		if(IsUnitDie()) {
			return;
		}
		
		base.DestroyUnit();
		
		m_TargeCoretList.Clear();
		if(collider != null) {
			Destroy(collider);
		}
		
		PlayAnimation(UnitAniState.die);
		
		if(m_EffectSoundPlayer != null) {
			m_EffectSoundPlayer.EffectSoundPlay(m_UnitTemplate, EffectSoundPlayer.UNIT_STATE.DIE);
			m_EffectSoundPlayer.waitDestroy();
		}
		
		if(UnitDeathEffectControl.GetInstance != null) {
			UnitDeathEffectControl.GetInstance.PlayEffect(transform, m_UnitTemplate, attackTowerId, id);
		}
		
		PayReward();
	}
	
	/// <summary>
	/// Sections still to fly.
	/// </summary>
	public override int getRemainingDistance()
	{
		return lineGuide != null ? lineGuide.Length - sectionSP : 0;
	}
}

/*
 * Fires a straight-line shot from its spawn point at a core or a tower and applies damage once the
 * shot has flown past the aim point. SetProperty sets the target IDs, damage and range, and the
 * five-argument form also sets the target kind. LogAttackerInfo records attacker data. Start reads
 * these values to capture the start position and direction, or destroys the shot if the target no
 * longer exists. Update moves the shot each frame until it leaves its range, then calls
 * AttackTarget and destroys it.
 */
using UnityEngine;

public class BulletUnitGun : MonoBehaviour
{
	Vector3 startPos = new Vector3(); 
	Vector3 railDireciton = new Vector3();
	Vector3 targetPos = new Vector3();
	
	float m_AttackDamage;
	
	int m_TargetCoreID;	//타겟 코어의 아이디를 저장 
	int m_TargetTowerID;

	/// <summary>
	/// SetProperty sets this to radius * 1.1; Update lets the shot travel up to m_Range * √2 from
	/// startPos.
	/// </summary>
	float m_Range;
	
	protected ATTACK_TARGET m_AttackTarget;
	public int BirthDay;
	public float AttackerHP;
	public float AttackerShield;
	public int AttackerID;
	public UnitBase Caller;
	
	Transform unitgunTransform;

	void Start()//처음에 세팅해준 대로 움직이자 이제.
	{	
		unitgunTransform = transform;

		GameContext gameContext = GameContext.GetInstance;
		CStageBase stage = gameContext.stage;
		if (stage != null)
		{
			//레일 레이져 날아가는 방향 정하기
			if(m_AttackTarget == ATTACK_TARGET.CORE)
			{
				startPos = unitgunTransform.position;

				if (CorePool.GetInstance.FindCoreModel(m_TargetCoreID) != null)
				{
					targetPos = CorePool.GetInstance.FindCoreModel(m_TargetCoreID).transform.position;
					railDireciton = targetPos - startPos;	//목표방향잡기
					railDireciton.Normalize();
				}
				else
				{
					// The target is gone, so the shot is removed before it moves.
					Destroy(gameObject);
				}
			}
			else if(m_AttackTarget == ATTACK_TARGET.TOWER)
			{
				startPos = transform.position;
				
				if (TowerPool.GetInstance[m_TargetTowerID] != null)
				{
					targetPos = TowerPool.GetInstance[m_TargetTowerID].transform.position;
					railDireciton = targetPos - startPos;	//목표방향잡기
					railDireciton.Normalize();
				}
				else
				{
					Destroy(gameObject);
				}
			}

		}	

	}
	
	void Update()
	{
		//너무 오버 되면 제자리에서 없어진다.
		if(Vector3.SqrMagnitude(startPos - unitgunTransform.position) <= m_Range * m_Range * 2.0f)
		{
			// The step is per frame, 0.04 units times GameSpeed, and is not scaled by frame time.
			unitgunTransform.position += railDireciton * 0.04f * GameContext.GetInstance.gameData.GameSpeed;
		}
		else
		{
			//목표지점을 지났을때에만 피해를 준다
			AttackTarget();
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Looks the target up again because it may have been destroyed in flight. If it is gone, no
	/// damage is dealt and Update still destroys the shot.
	/// </summary>
	void AttackTarget()
	{
		GameContext gameContext = GameContext.GetInstance;
		CStageBase stage = gameContext.stage;
		if (stage != null)
		{
			if(m_AttackTarget == ATTACK_TARGET.CORE)
			{
				CoreBase core = CorePool.GetInstance.FindCoreModel (m_TargetCoreID);
				if( core != null)
				{
					IDamageReceiver coreModel = CorePool.GetInstance.FindCoreModel( m_TargetCoreID );
					if (null != coreModel)
					{
						DamageProperty damageProperty = new DamageProperty();
						// Core hits carry the attacker ID, birth day, HP and shield recorded by
						// LogAttackerInfo; tower hits below carry damage only.
						damageProperty.Damage = m_AttackDamage;
						damageProperty.BirthDay = BirthDay;
						damageProperty.AttackerHP = AttackerHP;
						damageProperty.AttackerShield = AttackerShield;
						damageProperty.AttackerID = AttackerID;
						coreModel.ApplyDamage( damageProperty );
						// Stepping back one unit along the flight path places the hit effect
						// before the impact point. The effect comes from Caller's unit template,
						// so Caller has to be assigned.
						unitgunTransform.position -= railDireciton;
						BuildingDamageFXControl.GetInstance.PlayEffect (unitgunTransform, Caller.m_UnitTemplate);
						Destroy(gameObject);
					}
				}
			}
			else if(m_AttackTarget == ATTACK_TARGET.TOWER)
			{
				TowerBase tower = TowerPool.GetInstance[m_TargetTowerID];
				if( tower != null)
				{
					IDamageReceiver towerModel = TowerPool.GetInstance[m_TargetTowerID];
					if (null != towerModel)
					{   //타워를 때린다 
						DamageProperty damageProperty = new DamageProperty();
						damageProperty.Damage = m_AttackDamage;
						towerModel.ApplyDamage( damageProperty );
						// For towers the shot steps back half a unit instead.
						unitgunTransform.position -= railDireciton * 0.5f;
						BuildingDamageFXControl.GetInstance.PlayEffect (unitgunTransform, Caller.m_UnitTemplate);
						Destroy(gameObject);
					}
				}
			}
		
		}
	}

	public void Move()
	{
	}
	//코어를 공격하는 총알 
	public void SetProperty(int coreID, float damage, float radius)
	{
		// This form leaves m_AttackTarget and m_TargetTowerID as they were.
		m_TargetCoreID = coreID;
		m_AttackDamage = damage;
		m_Range = radius * 1.1f;
	}
	
	//파괴 가능한 건물을 공격하는 총알
	public void SetProperty(int coreID, int towerID, float damage, float radius, ATTACK_TARGET attackTarget)
	{
		m_TargetCoreID = coreID;
		m_TargetTowerID = towerID;
		m_AttackDamage = damage;
		m_Range = radius * 1.1f;
		m_AttackTarget = attackTarget;
	}
	
	//밖에 있는 함수 호출 한번으로 끝내기 위한 어댑터 패턴 비슷한 것 
	public void LogAttackerInfo(int attackerID, int birthDay, float attackerHP, float attackerShield)
	{
		AttackerID = attackerID;
		BirthDay = birthDay;
		AttackerHP = attackerHP;
		AttackerShield = attackerShield;
	}

}

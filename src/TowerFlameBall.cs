/*
 * Damages every unit in the target list at a fixed interval while the tower is in ATTACK. The
 * trigger callbacks keep a separate observed list under _lock. AddTargetUnit and RemoveTargetUnit,
 * called from elsewhere, fill the list that drives both state changes and damage. Each frame,
 * SetTowerStateAndTarget moves IDLE or OBSERVE to ATTACK when targets exist and returns to IDLE
 * when none remain; DoAction then either attacks or puts the effect out.
 */
using UnityEngine;
using System;

public class TowerFlameBall : TowerBase
{
	protected TurretRotation _turretAxisY;
	protected FrameEnergy _FrameEnergy;
	private float m_DamageTime;
	private DamageProperty _laserDamage = new DamageProperty();

    public virtual void AddTargetUnit(int unitID)
    {
        m_TargetUnitList.Add(unitID);
    }

    /// <summary>
    /// The unit's damage effects are put out before its ID leaves the list.
    /// </summary>
    public virtual void RemoveTargetUnit(int unitID)
    {
        if (null != UnitDamageEffect)
        {
            UnitDamageEffect.PutOutEffects(unitID);
        }

        m_TargetUnitList.Remove(unitID);
    }

    protected override void Start()
    {
        base.Start();

        //이펙트의 공격사거리를 설정.
        SetLaserEnergy();
		
		_turretAxisY = transform.root.GetComponentInChildren<TurretRotation>();
		_laserDamage.Damage = m_TowerTemplate.m_AttackPower * attackPowerWeight;
        // m_DamageTime starts at m_Extension2 rather than zero, so if that value is at least
        // m_AttackSpeed, the first Attack call fires at once.
        m_DamageTime = m_TowerTemplate.m_Extension2;
        m_AttackTime = 0f;
    }

    protected override void OnTriggerEnter(Collider other)
    {
        UnitBase unit = other.gameObject.GetComponent<UnitBase>();

        if (null != unit && unit.IsUnitDie() == false)
        {
            lock(_lock)
            {
                m_OberveUnitList.Add(unit.id);
            }
        }
    }

    protected override void OnTriggerExit(Collider other)
    {
        UnitBase unit = other.gameObject.GetComponent<UnitBase>();

        if (null != unit)
        {
            lock (_lock)
            {
                m_OberveUnitList.Remove(unit.id);
            }
        }

    }

    protected override void SetTowerStateAndTarget()
    {
        switch (m_TowerState)
        {
            case TOWER_STATE.BUILD: break;
            case TOWER_STATE.DESTORY: break;
            case TOWER_STATE.IDLE:
            case TOWER_STATE.OBSERVE:
                if (0 < m_TargetUnitList.Count)
                {
                    lock (_lock)
                    {
                        m_TowerState = TOWER_STATE.ATTACK;
                    }
                    isFire = true;
                }
                break;

            case TOWER_STATE.ATTACK:
                if (0 == m_TargetUnitList.Count)
                {
                    lock (_lock)
                    {
                        m_TowerState = TOWER_STATE.IDLE;
                    }
                    isFire = false;
                }
                break;
        }
    }

    protected override void DoAction()
    {
        switch (m_TowerState)
        {
            case TOWER_STATE.BUILD: break;
            case TOWER_STATE.IDLE:
            case TOWER_STATE.OBSERVE: break;
            case TOWER_STATE.ATTACK: Attack(Time.deltaTime); break;
            case TOWER_STATE.DESTORY:
                if (false == IsDestroyTower)
                {
                    DestroyTower();
                }

                break;
        }
        // Every state other than ATTACK, including BUILD and DESTORY, puts the effect out on each
        // call.
        if (m_TowerState != TOWER_STATE.ATTACK)
		{
			PutOutEffect();
		}
    }

    /// <summary>
    /// Leftover time is discarded on each hit. With m_AttackSpeed 0.5 and 0.2 s frames, the timer
    /// reads 0.2, 0.4, then 0.6, fires, and restarts at 0, so hits land every 0.6 s.
    /// </summary>
    protected override void Attack(float deltaTime)
    {
        m_DamageTime += deltaTime;
        if (m_TowerTemplate.m_AttackSpeed <= m_DamageTime)
        {
            AttackTarget();
            AttackEffects();

            m_DamageTime = 0f;
        }
    }

    protected override void AttackTarget()
    {
        UnitBase tUnit = null;
        UnitPool pool = UnitPool.GetInstance;
        IDamageReceiver DamageReceiver = null;
        System.Collections.Generic.List<int> delList = new System.Collections.Generic.List<int>();

        foreach (int ID in m_TargetUnitList)
        {
            tUnit = pool[ID];
            if (null != tUnit && false == tUnit.IsUnitDie())
            {
                DamageReceiver = tUnit as IDamageReceiver;
                if (null != DamageReceiver)
                {
					// The one shared DamageProperty is refilled for each target with that unit's
					// size, shield and shell values before it is applied.
					_laserDamage.SetDamageProperty(m_TowerTemplate.m_AttackPower * attackPowerWeight, m_TowerTemplate.m_ModelID, tUnit.m_UnitTemplate.m_SizeType, tUnit.m_UnitTemplate.m_Shild, tUnit.m_UnitTemplate.m_ShellType);
                    DamageReceiver.ApplyDamage(_laserDamage);
                }
            }
            else
            {
                // Missing or dead units are only collected here, because removing them inside the
                // foreach would invalidate the enumerator and throw.
                delList.Add(ID);
            }
        }

        foreach(int ID in delList)
        {
            m_TargetUnitList.Remove(ID);
        }
    }

    protected virtual void SetLaserEnergy()
    {
        _turretAxisY = transform.root.GetComponentInChildren<TurretRotation>();
        _FrameEnergy = transform.root.GetComponentInChildren<FrameEnergy>();
        Vector3 originalScale = _FrameEnergy.transform.parent.localScale;
        // Stretches the effect's parent along local z to the weighted range and keeps x and y. For
        // example, range 5 with weight 1.2 gives a z scale of 6.
        _FrameEnergy.transform.parent.localScale = new Vector3(originalScale.x, originalScale.y, m_TowerTemplate.m_AttackMaxRange * attackRangeWeight);
    }
}

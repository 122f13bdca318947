/*
 * Fires timed laser bursts at the target list. In IDLE or OBSERVE a charge timer runs; once it
 * reaches m_AttackSpeed and a unit is observed, the tower enters ATTACK unless the SWF_TOWERANGLE
 * movie exists. Attack then runs a burst lasting m_Extension1 seconds that damages every target
 * every m_Extension2 seconds, after which it returns the tower to OBSERVE. SetTowerStateAndTarget
 * leaves ATTACK alone, and outside ATTACK DoAction puts the effect out on each call.
 */
using UnityEngine;
using System;

public class TowerLaserEnergy : TowerBase
{
	protected TurretRotation _turretAxisY;
	protected LaserEnergy _laserEnergy;
	
	bool _IsAngleRotate;

    public bool AngleRotate
    {
        get { return _IsAngleRotate; }
        set { _IsAngleRotate = value; }
    }

    private float m_DamageTime;
    private float chargeTime;

	private UnitBase Targetunit;
	private IDamageReceiver dr;
	private DamageProperty _laserDamage = new DamageProperty();
	
    public virtual void AddTargetUnit(int unitID)
    {
        m_TargetUnitList.Add(unitID);
    }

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
        SetTowerEffectSpeed(2);
        //이펙트의 공격사거리를 설정.
        SetLaserEnergy();

        _turretAxisY = transform.root.GetComponentInChildren<TurretRotation>();
        _laserDamage.Damage = m_TowerTemplate.m_AttackPower * attackPowerWeight;
        // Starting m_DamageTime at m_Extension2 makes the first burst tick on its first frame.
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
                {
                    // chargeTime keeps growing while nothing is observed, so a charged tower
                    // attacks on the first frame a unit appears.
                    chargeTime += Time.deltaTime; //임시로 공격속도만큼 타겟이 있으면 바로 공격

                    if (m_TowerTemplate.m_AttackSpeed <= chargeTime    && 0 < m_OberveUnitList.Count)
                    {
                        // ANGLE 화면이 멈추고 상점 페이지로 넘어갔을 때 레이저 타워가 공격하면.. 오류나는 것을 방지
                        Scaleform.GFx.Movie movie = SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TOWERANGLE);
                        // While the movie returned for SWF_TOWERANGLE exists, the tower stays
                        // charged but does not attack.
                        if (null == movie)
                        {
                            lock (_lock)
                            {
                                m_TowerState = TOWER_STATE.ATTACK;
                            }
                            chargeTime = 0f;
                            isFire = true;
                        }
                    }

                    break;
                }

            case TOWER_STATE.ATTACK:
                break;
       }
    }

    protected override void DoAction()
    {
        switch (m_TowerState)
        {
            case TOWER_STATE.BUILD:
                // Creates an AngleSetter and hands it this tower's game object on every call made
                // while the tower is in BUILD.
                AngleSetter angleSetter = AngleSetter.CreateAngleSetter();
                angleSetter.SetupNewBeamTowerData(this.gameObject);
                break;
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
          
        if (m_TowerState != TOWER_STATE.ATTACK)
		{
			PutOutEffect();
        }
    }

    /// <summary>
    /// m_AttackTime measures the burst and m_DamageTime measures the tick. Subtracting m_Extension2
    /// keeps the remainder, so ticks do not drift: with m_Extension2 0.25 and 0.1 s frames, the
    /// first tick fires at 0.35 and leaves 0.10, and the next fires at 0.30 and leaves 0.05.
    /// </summary>
    protected override void Attack(float deltaTime)
    {
        m_AttackTime += deltaTime;
        if (m_AttackTime <= m_TowerTemplate.m_Extension1)
        {
            m_DamageTime += deltaTime;
            if (m_TowerTemplate.m_Extension2 <= m_DamageTime)
            {
                AttackTarget();
                AttackEffects();

                m_DamageTime -= m_TowerTemplate.m_Extension2;
            }
        }
        else
        {
            // Once the burst passes m_Extension1, the tower goes back to OBSERVE, and m_DamageTime
            // is preloaded to m_Extension2 so the next burst ticks on its first frame.
            lock(_lock)
            {
                m_TowerState = TOWER_STATE.OBSERVE;
            }
            m_AttackTime = 0f;
            m_DamageTime = m_TowerTemplate.m_Extension2;
        }
    }

	private void SetTowerEffectSpeed( float time )
	{
		m_TowerEffect.SetAnimationSpeed = time;
	}
	
    //레이저 타워는 타워 어택범위가 2개의 원(레이저 공격, 범위 공격)으로 이루어져 있음. 
    protected override void AttackTarget()
    {
        // Each living target gets a damage effect and the shared DamageProperty refilled with its
        // own values. Dead or missing IDs are removed after the loop so the foreach enumerator
        // stays valid.
        UnitPool pool = UnitPool.GetInstance;
        System.Collections.Generic.List<int> delList = new System.Collections.Generic.List<int>();

        foreach (int ID in m_TargetUnitList)
        {
            Targetunit = pool[ID];
            if (null != Targetunit && false == Targetunit.IsUnitDie())
            {
                dr = Targetunit as IDamageReceiver;
                if (null != dr )
                {
                    if (null != UnitDamageEffect)
                    {
                        UnitDamageEffect.PlayEffects(Targetunit.transform, ID, "0");
                    }

					_laserDamage.SetDamageProperty(m_TowerTemplate.m_AttackPower * attackPowerWeight, m_TowerTemplate.m_ModelID, Targetunit.m_UnitTemplate.m_SizeType, Targetunit.m_UnitTemplate.m_Shild, Targetunit.m_UnitTemplate.m_ShellType);
                    dr.ApplyDamage(_laserDamage);
                }
            }
            else
            {
                delList.Add(ID);
            }
        }

        foreach (int ID in delList)
        {
            m_TargetUnitList.Remove(ID);
        }
    }

    protected virtual void SetLaserEnergy()
    {
        _turretAxisY = transform.root.GetComponentInChildren<TurretRotation>();
		_laserEnergy = transform.root.GetComponentInChildren<LaserEnergy>();
		Vector3 originalScale = _laserEnergy.transform.parent.localScale;
		// Only the z scale of the beam's parent is set, to m_AttackMaxRange times
		// attackRangeWeight; x and y are kept.
		_laserEnergy.transform.parent.localScale = new Vector3(originalScale.x, originalScale.y, m_TowerTemplate.m_AttackMaxRange * attackRangeWeight);
    }
}

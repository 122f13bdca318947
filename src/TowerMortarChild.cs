/*
 * A mortar tower that creates a fresh projectile for every shot at the turret's position and
 * rotation, with no pooling. Targets must be alive and inside the min/weighted-max range ring,
 * compared with squared distances.
 */
using UnityEngine;

public class TowerMortarChild : TowerBase 
{
	public GameObject bulletObject;

	TurretRotation _turretAxisY;
	
	protected override void Start()
	{
		base.Start();

		// AttackTarget spawns at this turret, so a TurretRotation must exist under the root.
		_turretAxisY = transform.root.GetComponentInChildren<TurretRotation>();
	}
	
	protected override bool IsValidTarget(int unitID) 
	{
		UnitPool unitPool = UnitPool.GetInstance;
		UnitBase targetUnit = unitPool[unitID];

		// valid target check.
		if (null == targetUnit || targetUnit.IsUnitDie())
		{	
			return false;
		}

		// out of range check.
		float distanceSquare = Vector3.SqrMagnitude(transform.position - targetUnit.transform.position);
		float minRange = m_TowerTemplate.m_AttackMinRange;
		float maxRange = m_TowerTemplate.m_AttackMaxRange * attackRangeWeight;

		// Rejects units closer than the minimum range or farther than the weighted maximum.
		if (minRange*minRange > distanceSquare || distanceSquare > maxRange*maxRange)
		{			
			return false;
		}

		return true;
	}

	protected override void AttackTarget()
	{
		if (null != bulletObject)
		{
			// Each shot creates a new instance that this class neither tracks nor destroys.
			GameObject bullet = Instantiate(bulletObject, _turretAxisY.transform.position, _turretAxisY.transform.rotation) as GameObject;
			
		    // The target setup and the effect both run only when the spawned prefab has
		    // BulletMortarChild.
		    if (null != bullet.GetComponent<BulletMortarChild>())
		    {
                UnitPool unitPool = UnitPool.GetInstance;
                UnitBase targetUnit = unitPool[m_TargetUnitID];

                if (null != targetUnit)
                {
                    Vector3 targetPos = UnitPool.GetInstance[m_TargetUnitID].transform.position;
                    bullet.GetComponent<BulletMortarChild>().SetProperty(targetPos, m_TowerTemplate.m_AttackPower * attackPowerWeight, m_TowerTemplate.m_Extension1, ref m_UnitDamageEffect, m_TowerTemplate);
                }                
                else
                {
                    // The target unit is gone: the spawned shell gets no destination, and the
                    // timer is set to one full attack interval.
                    m_AttackTime = m_TowerTemplate.m_AttackSpeed * attackSpeedWeight;
                }

                // RELATE TO EFFECTS
                if (null != m_TowerEffect)
                {
                    m_TowerEffect.PlayEffect(bullet.transform);
                }                          
		    }
		}
	}
}

/*
 * A mortar tower with a fixed pool of six shells, made inactive at the barrel in Start.
 * IsValidTarget accepts only a live unit inside a ring between the template's minimum range and
 * its weighted maximum range. AttackTarget reactivates the first idle shell at the barrel and aims
 * it at the target's current position. If all six shells are in flight, no shell fires, but the
 * barrel effect still plays. OnDestroy destroys the pool.
 */
using UnityEngine;

public class TowerMortarCannon : TowerBase
{
    public GameObject bulletObject;

    /// <summary>
    /// The size 6 is repeated in the Start loop, so both must change together.
    /// </summary>
    GameObject[] bulletPool = new GameObject[6] ;

    GameObject barrel;
    Transform MortarCannonTransform;
    float distanceSquare;
    float minRange;
    float maxRange;


    #region base implementation

    protected override void Start()
    {
        // Assigned before base.Start, so it is already set for anything base.Start triggers.
        MortarCannonTransform = this.transform;
        base.Start();

        // The object of the first TowerAttackFX under the root serves as the muzzle for both
        // spawning and effects.
        barrel = this.transform.root.GetComponentInChildren<TowerAttackFX>().gameObject;

        for (int ii = 0; ii < 6; ++ii)
        {
            bulletPool[ii] = Instantiate(bulletObject, barrel.transform.position, barrel.transform.rotation) as GameObject;
            bulletPool[ii].SetActiveRecursively(false);
        }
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
        distanceSquare = Vector3.SqrMagnitude(MortarCannonTransform.position - targetUnit.transform.position);
        minRange = m_TowerTemplate.m_AttackMinRange;
        maxRange = m_TowerTemplate.m_AttackMaxRange * attackRangeWeight;

        // Squared distances are compared, which avoids a square root. Example: min 3 and max 10 ×
        // 1.5 = 15 accept squared distances from 9 to 225; a unit 2 away (4) is too close.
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
            BulletMortarCannon bulletMortarCannon = null;
            // Only an inactive object carrying BulletMortarCannon is used, and the loop stops at
            // the first one.
            foreach (GameObject temp in bulletPool)
            {
                if (false == temp.active)
                {
                    bulletMortarCannon = temp.GetComponent<BulletMortarCannon>();
                    if(bulletMortarCannon)
                    {
                        bulletMortarCannon.transform.position = barrel.transform.position;
                        bulletMortarCannon.transform.rotation = barrel.transform.rotation;

                        temp.SetActiveRecursively(true);
                        break;
                    }
                }
            }

            // Still null when every pooled shell is active, so this shot fires nothing.
            if (bulletMortarCannon)
            {
                UnitPool unitPool = UnitPool.GetInstance;
                UnitBase targetUnit = unitPool[m_TargetUnitID];
                if (null != targetUnit)
                {
                    Vector3 targetPos = UnitPool.GetInstance[m_TargetUnitID].transform.position;
                    bulletMortarCannon.SetProperty(targetPos, m_TowerTemplate.m_AttackPower * attackPowerWeight, m_TowerTemplate.m_Extension1, ref m_UnitDamageEffect, m_TowerTemplate);
                }                
                else
                {
                    // With no target unit, the shell is not given a destination, and the timer is
                    // set to one full attack interval (speed × weight).
                    m_AttackTime = m_TowerTemplate.m_AttackSpeed * attackSpeedWeight;
                }

            }

            // RELATE TO EFFECTS
            if (null != m_TowerEffect)
            {
                m_TowerEffect.PlayEffect(barrel.transform);
            }                          
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        foreach (GameObject temp in bulletPool)
        {
            Destroy(temp);
        }

        // Cleared after destroying so the emptied pool is not reused.
        bulletPool = null;
    }

    #endregion base implementation
}

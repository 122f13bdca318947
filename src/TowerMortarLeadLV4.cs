/*
 * A four-cannon version of the lead mortar. Each volley fires both right cannons, with effects and
 * an attack sound. Once the accumulated time reaches secondFireTime in the same cycle, both left
 * cannons fire together with a sound. Target loss is handled as in the two-cannon tower: the
 * observe list is pruned under _lock and SetTargetUnit picks the next target. Shells come from a
 * list that grows on demand, so a steady cycle keeps up to four in use, and OnDestroy destroys the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
public class TowerMortarLeadLV4 : TowerBase
{
    public GameObject bulletObject;
    /// <summary>
    /// The four cannons are found by name in Start; "_effect" and "_effect2" children map to the
    /// first and second of each side.
    /// </summary>
    Transform cannonLeft1;
    Transform cannonLeft2;

    Transform cannonRight1;
    Transform cannonRight2;

    List<GameObject> missilebullet = new List<GameObject>();
    /// <summary>
    /// Rearmed after each right volley and cleared after the left volley, so the left pair fires
    /// once per cycle. It starts true, so the left pair may fire before the first right volley.
    /// </summary>
    bool isSecondFire = true;
    /// <summary>
    /// Seconds into the cycle, measured on the time left after subtracting the interval. The left
    /// pair fires only when the interval is longer than this; with an interval of 1 s or less, the
    /// right branch always takes the frame.
    /// </summary>
    float secondFireTime = 1f;


    #region base implementation

    protected override void Start()
    {
        base.Start();
        // Exact-name matches only. A duplicate name under the root overwrites the earlier match.
        Transform[] Transforms = transform.root.GetComponentsInChildren<Transform>();
        foreach (Transform temp in Transforms)
        {
            if (temp.name.Equals("R_gun_effect"))
            {
                cannonRight1 = temp;
            }
            else if (temp.name.Equals("R_gun_effect2"))
            {
                cannonRight2 = temp;
            }
            else if (temp.name.Equals("L_gun_effect"))
            {
                cannonLeft1 = temp;
            }
            else if (temp.name.Equals("L_gun_effect2"))
            {
                cannonLeft2 = temp;
            }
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
        float distanceSquare = Vector3.SqrMagnitude(transform.position - targetUnit.transform.position);
        float minRange = m_TowerTemplate.m_AttackMinRange;
        float maxRange = m_TowerTemplate.m_AttackMaxRange * attackRangeWeight;

        // Squared-distance ring: min² ≤ d² ≤ (max × weight)². For example, min 2 and max 8 accept
        // d² from 4 to 64.
        if (minRange * minRange > distanceSquare || distanceSquare > maxRange * maxRange)
        {
            return false;
        }

        return true;
    }



    protected override void Attack(float deltaTime)
    {
        m_AttackTime += deltaTime;                              // increase delta time.

        float attackSpeed = m_TowerTemplate.m_AttackSpeed * attackSpeedWeight;

        // Once per interval; surplus time carries over, so the next volley keeps the same rhythm.
        if (attackSpeed <= m_AttackTime)                        // if time interval allows attack.
        {
            UnitBase targetUnit = UnitPool.GetInstance[m_TargetUnitID];
            if (null != targetUnit && !targetUnit.IsUnitDie())      // if target still alive,
            {
                AttackTargetRight();                                // attakc on target.
                
                
                isFire = true;
                isSecondFire = true;
                m_AttackTime -= attackSpeed;                        // decrease delta time by attack speed.
            }
            else
            {
                // Guards the shared observe list and ids, the lock TowerOctopus.DeleteTower also
                // takes.
                lock (_lock)
                {
                    m_OberveUnitList.Remove(m_TargetUnitID);    // dead unit, remove from observe list.
                    m_TargetUnitID = 0;                         // reset target.

                    if (m_OberveUnitList.Count > 0)
                    {
                        m_ObserveUnitID = m_OberveUnitList[0];
                    }
                    else
                    {
                        m_ObserveUnitID = 0;
                    }
                }

                // Picks a new target after the old one was dropped; 0 means none is left.
                m_TargetUnitID = SetTargetUnit();                   // update target.
                if (0 != m_TargetUnitID)
                {
                    m_ObserveUnitID = m_TargetUnitID;
                    AttackTargetRight();                            // attack on new target.

                    
                    isFire = true;
                    isSecondFire = true;
                    m_AttackTime -= attackSpeed;                    // decrease delta time by attack speed.
                }
                else
                {
                    // Gives back this frame's delta, so the timer stays just below the interval
                    // and fires as soon as a target appears.
                    m_AttackTime -= deltaTime;                      // no more target, return back time.
                }
            }

        }
        else if (isSecondFire && secondFireTime <= m_AttackTime)   // attack for cannon on the left hand side
        {
            // Fires from the current m_TargetUnitID; if it is 0 or unknown, LaunchMissile launches
            // nothing.
            AttackTargetLeft();

            isSecondFire = false;
        }
    }

    protected void AttackTargetRight()
    {
        if (null != bulletObject)
        {
            // The first of two launches on this side. Each call takes its own idle shell or
            // creates one.
            LaunchMissile(m_TargetUnitID, cannonRight1);
            

            // RELATE TO EFFECTS
            if (null != m_TowerEffect)
            {
                m_TowerEffect.PlayEffect(cannonRight1);
            }
            // The shell reused above is already active, so this call picks a different idle shell
            // or grows the pool.
            LaunchMissile(m_TargetUnitID, cannonRight2);

            if (null != m_TowerEffect)
            {
                m_TowerEffect.PlayEffect(cannonRight2);
            }
            // One attack sound per volley, after both launches.
            if (null != m_TowerEffectSoundPlayer)
            {
                m_TowerEffectSoundPlayer.EffectSoundPlay(m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.ATTACK, true);
            }
        }
    }

    protected void AttackTargetLeft()
    {
        if (null != bulletObject)
        {
            LaunchMissile(m_TargetUnitID, cannonLeft1);

            // RELATE TO EFFECTS
            if (null != m_TowerEffect)
            {
                m_TowerEffect.PlayEffect(cannonLeft1);
            }
            LaunchMissile(m_TargetUnitID, cannonLeft2);

            if (null != m_TowerEffect)
            {
                m_TowerEffect.PlayEffect(cannonLeft2);
            }
            if (null != m_TowerEffectSoundPlayer)
            {
                m_TowerEffectSoundPlayer.EffectSoundPlay(m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.ATTACK, true);
            }
        }
    }

    void LaunchMissile(int targetUnitID, Transform launchTransfrom)
    {
        // An unknown target id launches nothing on this cannon.
        if (null != UnitPool.GetInstance[targetUnitID])
        {
            if (missilebullet.Count < 1)
            {
                CreateMissile(launchTransfrom, targetUnitID);
            }
            else
            {
                int num = 0;
                // Only the first idle shell is reused; it is moved to the cannon's pose before
                // activation.
                foreach (GameObject temp in missilebullet)
                {
                    if (temp.active == false)
                    {

                        temp.transform.position = launchTransfrom.position;
                        temp.transform.rotation = launchTransfrom.rotation;

                        temp.SetActiveRecursively(true);
                        // The attack power is scaled by attackPowerWeight, as in the other towers.
                        temp.GetComponent<BulletMortarLead>().SetProperty(m_TowerTemplate.m_ModelID, m_TargetUnitID, m_TowerTemplate.m_AttackPower * attackPowerWeight, ref m_UnitDamageEffect, launchTransfrom.transform.position);
                        num += 1;
                        return;
                    }
                }

                // Every pooled shell is in flight, so the pool grows by one.
                if (num == 0)
                {
                    CreateMissile(launchTransfrom, targetUnitID);
                    return;
                }
            }
        }
    }

    void CreateMissile(Transform launchTrasnform, int targetUnitID)
    {
        // New shells start at the cannon's position and rotation and join the list for reuse.
        GameObject bullet = Instantiate(bulletObject, launchTrasnform.transform.position, launchTrasnform.rotation) as GameObject;
        bullet.SetActiveRecursively(true);
        bullet.GetComponent<BulletMortarLead>().SetProperty(m_TowerTemplate.m_ModelID, m_TargetUnitID, m_TowerTemplate.m_AttackPower * attackPowerWeight, ref m_UnitDamageEffect, launchTrasnform.transform.position);

        missilebullet.Add(bullet);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Shells are independent scene objects and are destroyed along with the tower.
        foreach (GameObject temp in missilebullet)
        {
            GameObject.Destroy(temp);
        }

        missilebullet.Clear();
    }

    #endregion base implementation
}

/*
 * A two-cannon mortar that replaces the base attack timing. When the accumulated time reaches the
 * attack interval, the right cannon fires. Later in the same cycle, once the time reaches
 * secondFireTime, the left cannon fires once. If the target has died, it is dropped from the
 * observe list under _lock and a new one is picked through SetTargetUnit. Shells are pooled in a
 * list that grows whenever none are idle, and OnDestroy destroys them all.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
public class TowerMortarLead : TowerBase
{
    public GameObject bulletObject;
    /// <summary>
    /// Both cannons are found by name in Start; a missing name leaves the field null.
    /// </summary>
    Transform cannonLeft;
    Transform cannonRight;
    List<GameObject> missilebullet = new List<GameObject>();

    



    #region base implementation

    protected override void Start()
    {
        base.Start();
        // If several children share a name, the last match wins.
        Transform[] Transforms = transform.root.GetComponentsInChildren<Transform>();
        foreach (Transform temp in Transforms)
        {
            if (temp.name.Equals("R_gun_effect"))
            {
                cannonRight = temp;
            }
            else if (temp.name.Equals("L_gun_effect"))
            {
                cannonLeft = temp;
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

        // Squared-distance ring test: the target must be at least the minimum range and at most
        // the weighted maximum range away.
        if (minRange * minRange > distanceSquare || distanceSquare > maxRange * maxRange)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Rearmed after every right shot and cleared after the left shot, so the left cannon fires at
    /// most once per cycle. It starts true, so the left cannon can fire before the first right
    /// shot.
    /// </summary>
    bool isSecondFire = true;
    /// <summary>
    /// Compared with the time left after the interval is subtracted. Example: interval 2.5 s; right
    /// fires at 2.5, time falls to about 0, left fires at 1.0, right again at 2.5. With an interval
    /// of 1 s or less, the first branch always wins and the left cannon never fires.
    /// </summary>
    float secondFireTime = 1f;
    protected override void Attack(float deltaTime)
    {
        m_AttackTime += deltaTime;                              // increase delta time.

        float attackSpeed = m_TowerTemplate.m_AttackSpeed * attackSpeedWeight;

        // Because of the else-if, the left shot can only happen on frames where the right one
        // doesn't.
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
                // The observe list and the ids are changed under _lock, the same lock
                // TowerOctopus.DeleteTower takes when clearing the list.
                lock (_lock)
                {
                    m_OberveUnitList.Remove(m_TargetUnitID);    // dead unit, remove from observe list.
                    m_TargetUnitID = 0;                         // reset target.

                    if (m_OberveUnitList.Count > 0)
                    {
                        // Falls back to watching the first remaining observed unit.
                        m_ObserveUnitID = m_OberveUnitList[0];
                    }
                    else
                    {
                        m_ObserveUnitID = 0;
                    }
                }

                // A result of 0 is treated as no target.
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
                    // Undoes this frame's delta. Example: interval 2, time 1.98 + 0.03 = 2.01, no
                    // target, so it goes back to 1.98 and the check can pass on the next frame
                    // that has a target.
                    m_AttackTime -= deltaTime;                      // no more target, return back time.
                }
            }
        }
        else if (isSecondFire && secondFireTime <= m_AttackTime)   // attack for cannon on the left hand side
        {
            AttackTargetLeft();

            isSecondFire = false;
        }
    }

    protected void AttackTargetRight()
    {
        if (null != bulletObject)
        {
            // The left cannon is fired separately by AttackTargetLeft, from Attack.
            LaunchMissile(m_TargetUnitID, cannonRight);

            

            // RELATE TO EFFECTS
            if (null != m_TowerEffect)
            {
                m_TowerEffect.PlayEffect(cannonRight);
            }
        }
    }

    protected void AttackTargetLeft()
    {
        if (null != bulletObject)
        {
            LaunchMissile(m_TargetUnitID, cannonLeft);

            // RELATE TO EFFECTS
            if (null != m_TowerEffect)
            {
                m_TowerEffect.PlayEffect(cannonLeft);
            }
        }
    }

    void LaunchMissile(int targetUnitID, Transform launchTransfrom)
    {
        // An unknown target id launches nothing.
        if (null != UnitPool.GetInstance[targetUnitID])
        {
            if (missilebullet.Count < 1)
            {
                CreateMissile(launchTransfrom, targetUnitID);               
            }
            else
            {
                int num = 0;
                // Reuses the first inactive shell and moves it to the cannon's pose before it is
                // shown.
                foreach (GameObject temp in missilebullet)
                {
                    if (temp.active == false)
                    {

                        temp.transform.position = launchTransfrom.position;
                        temp.transform.rotation = launchTransfrom.rotation;

                        temp.SetActiveRecursively(true);
                        // This scales the attack power by attackPowerWeight, and uses the
                        // m_TargetUnitID field rather than the parameter.
                        temp.GetComponent<BulletMortarLead>().SetProperty(m_TowerTemplate.m_ModelID, m_TargetUnitID, m_TowerTemplate.m_AttackPower * attackPowerWeight, ref m_UnitDamageEffect, launchTransfrom.transform.position);
                        num += 1;
                        return;
                    }

                   
                }
                // Reaching here means every pooled shell is active, so the pool grows by one.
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
        // New shells start at the cannon's pose and are tracked for reuse.
        GameObject bullet = Instantiate(bulletObject, launchTrasnform.transform.position, launchTrasnform.rotation) as GameObject;
        bullet.SetActiveRecursively(true);
        bullet.GetComponent<BulletMortarLead>().SetProperty(m_TowerTemplate.m_ModelID, m_TargetUnitID, m_TowerTemplate.m_AttackPower * attackPowerWeight, ref m_UnitDamageEffect, launchTrasnform.transform.position);

        missilebullet.Add(bullet);
    }

    protected override void OnDestroy()
    {
     
        base.OnDestroy();

        // Shells are separate scene objects, so the tower destroys them explicitly.
        foreach (GameObject temp in missilebullet)
        {
            GameObject.Destroy(temp);
        }

        missilebullet.Clear();
    }
    #endregion base implementation
}

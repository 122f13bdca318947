/*
 * Fires six homing missiles per volley from six launch points, spreading them over up to six valid
 * targets. SetTowerStateAndTarget moves the tower between idle, observe and attack, and rebuilds
 * _targetList through SetTargetUnitList when the list is empty or holds an invalid target. Each
 * AttackTarget call queues six target IDs in AttackUnitList. Update then launches one of them
 * every 0.1 seconds, missile i leaving launch point i, before clearing the queue. Missile objects
 * are pooled in missilebullet: inactive ones are reused before new ones are created, and all are
 * destroyed with the tower.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerMissileMultyLv3 : TowerBase
{
    public GameObject bulletObject;

    /// <summary>
    /// Position in the current volley, 0 to 6. It indexes both AttackUnitList and LaunchTransform,
    /// and reaching six ends the volley.
    /// </summary>
    int MissileCount;
    /// <summary>
    /// Time since the last launch in the volley, reset to 0 after each launch.
    /// </summary>
    float CurrnetTime;

    /// <summary>
    /// Up to _missilleMaxCount valid targets, in the order they appear in m_OberveUnitList.
    /// </summary>
    List<int> _targetList = new List<int>();
    /// <summary>
    /// Target ID per missile in the pending volley; only its first six entries are launched.
    /// </summary>
    List<int> AttackUnitList = new List<int>();
    Transform[] LaunchTransform = new Transform[6];
    /// <summary>
    /// Every missile object this tower has created. Entries are reused rather than removed until
    /// OnDestroy.
    /// </summary>
    List<GameObject> missilebullet = new List<GameObject>();
    readonly int _missilleMaxCount = 6;

    protected override void Start()
    {
        base.Start();

        Transform[] tran = transform.root.GetComponentsInChildren<Transform>();
        // Entries 0 to 2 are the left launch points and 3 to 5 the right. An unmatched child name
        // leaves its entry null.
        foreach (Transform t in tran)
        {
            if (t.name.Equals("L_gun_effect1"))
                LaunchTransform[0] = t;

            if (t.name.Equals("L_gun_effect2"))
                LaunchTransform[1] = t;

            if (t.name.Equals("L_gun_effect3"))
                LaunchTransform[2] = t;

            if (t.name.Equals("R_gun_effect1"))
                LaunchTransform[3] = t;

            if (t.name.Equals("R_gun_effect2"))
                LaunchTransform[4] = t;

            if (t.name.Equals("R_gun_effect3"))
                LaunchTransform[5] = t;
        }
    }

    /// <summary>
    /// Returns true when any stored target is no longer valid, which triggers a retarget.
    /// </summary>
    protected bool HasInvalidTarget()
    {
        foreach (int item in _targetList)
        {
            if (!IsValidTarget(item))
                return true;
        }

        return false;
    }

    protected bool IsTargetAngle(int targetid)
    {
        // The angle runs between the first launch point's forward direction and the direction from
        // the tower to the target's center. Only targets within 50 degrees of that heading pass.
        float a = Vector3.Angle(LaunchTransform[0].forward, (UnitPool.GetInstance[targetid].getCenterWeight() - transform.position).normalized);

        if (a <= 50)
            return true;

        return false;
    }

    protected int SetTargetUnitList()
    {
        // With nothing observed, the tower drops to idle and reports no target as 0.
        if (m_OberveUnitList.Count == 0)
        {
            // Every write to m_TowerState in this class is made under _lock.
            lock (_lock)
            {
                m_TowerState = TOWER_STATE.IDLE;
            }
            return 0;
        }

        _targetList.Clear();

        // Both branches collect valid targets in observation order. The loop stops at six, so
        // later units are not checked.
        if (m_OberveUnitList.Count == 1)
        {
            if (IsValidTarget(m_OberveUnitList[0]))
                _targetList.Add(m_OberveUnitList[0]);
        }
        else
        {
            foreach (int item in m_OberveUnitList)
            {
                if (IsValidTarget(item))
                    _targetList.Add(item);

                if (_targetList.Count == _missilleMaxCount)
                    break;
            }
        }

        if (_targetList.Count > 0)
        {
            lock (_lock)
            {
                m_TowerState = TOWER_STATE.ATTACK;
            }
            // The returned primary target is the middle entry: (Count - 1) / 2 picks index 0 for
            // one or two targets, 1 for three or four, and 2 for five or six.
            return _targetList[(_targetList.Count - 1) / 2];
        }
        else
        {
            // Units are observed but none is valid, so the tower stays in observe with an empty
            // target list and returns 0.
            if (m_OberveUnitList.Count > 0)
                lock (_lock)
                {
                    m_TowerState = TOWER_STATE.OBSERVE;
                }
        }

        return 0;
    }

    protected override void SetTowerStateAndTarget()
    {
        switch (m_TowerState)
        {
            case TOWER_STATE.BUILD:
                TowerBuildingProcess();
                break;
            case TOWER_STATE.DESTORY:
                break;

            case TOWER_STATE.IDLE:
                if (m_OberveUnitList.Count > 0)
                    lock (_lock)
                    {
                        m_TowerState = TOWER_STATE.OBSERVE;
                    }
                break;

            case TOWER_STATE.OBSERVE:
            case TOWER_STATE.ATTACK:

                RemoveDestroedTarget();

                // Targets are kept until one becomes invalid or none remain. A newly observed unit
                // does not displace current targets while they are all still valid.
                if (_targetList.Count == 0 || HasInvalidTarget())
                {
                    m_TargetUnitID = SetTargetUnitList();
                    // 0 means no target, in which case m_ObserveUnitID keeps its previous value.
                    if (m_TargetUnitID != 0)
                        m_ObserveUnitID = m_TargetUnitID;
                }
                break;
        }
    }

    protected override void AttackTarget()
    {
        // Targets are dealt round-robin into six missiles: one target gets all six, and four
        // targets give 0,1,2,3,0,1. An empty list adds nothing. Each call appends, so a call made
        // while a volley is pending grows the list, and entries past the sixth are dropped when
        // Update clears it.
        switch (_targetList.Count)
        {
            case 1:
AttackUnitList.Add(_targetList[0]);
AttackUnitList.Add(_targetList[0]);
AttackUnitList.Add(_targetList[0]);
AttackUnitList.Add(_targetList[0]);
AttackUnitList.Add(_targetList[0]);
AttackUnitList.Add(_targetList[0]);
                break;

            case 2:
AttackUnitList.Add(_targetList[0]);
AttackUnitList.Add(_targetList[1]);
AttackUnitList.Add(_targetList[0]);
AttackUnitList.Add(_targetList[1]);
AttackUnitList.Add(_targetList[0]);
AttackUnitList.Add(_targetList[1]);
                break;

            case 3:
AttackUnitList.Add(_targetList[0]);
AttackUnitList.Add(_targetList[1]);
AttackUnitList.Add(_targetList[2]);
AttackUnitList.Add(_targetList[0]);
AttackUnitList.Add(_targetList[1]);
AttackUnitList.Add(_targetList[2]);
                break;

            case 4:
AttackUnitList.Add(_targetList[0]);
AttackUnitList.Add(_targetList[1]);
AttackUnitList.Add(_targetList[2]);
AttackUnitList.Add(_targetList[3]);
AttackUnitList.Add(_targetList[0]);
AttackUnitList.Add(_targetList[1]);
                break;

            case 5:
AttackUnitList.Add(_targetList[0]);
AttackUnitList.Add(_targetList[1]);
AttackUnitList.Add(_targetList[2]);
AttackUnitList.Add(_targetList[3]);
AttackUnitList.Add(_targetList[4]);
AttackUnitList.Add(_targetList[0]);
                break;

            case 6:
AttackUnitList.Add(_targetList[0]);
AttackUnitList.Add(_targetList[1]);
AttackUnitList.Add(_targetList[2]);
AttackUnitList.Add(_targetList[3]);
AttackUnitList.Add(_targetList[4]);
AttackUnitList.Add(_targetList[5]);
                break;
        }
    }

    void LaunchMissile(int targetUnitID, Transform launchTransfrom)
    {
        // A missing target skips this missile, but Update still advances MissileCount, so the
        // remaining missiles keep their timing and launch points.
        if (UnitPool.GetInstance[targetUnitID] != null)
        {
            if(missilebullet.Count < 1)
            {
                CreateMissile(launchTransfrom, targetUnitID);
            }
            else
            {
                // Acts as a found flag. It becomes 1 when an inactive pooled missile is reused,
                // and stays 0 to fall back to creating a new one.
                int index = 0;

                for (int i = 0; i < missilebullet.Count; i++)
                {
                    // Only the first inactive missile found is reused for each launch.
                    if (!missilebullet[i].active)
                    {
                        missilebullet[i].SetActiveRecursively(true);
                        missilebullet[i].GetComponent<BulletMissile>().SetProperty(
                                                                            targetUnitID,
                                                                            m_TowerTemplate.m_AttackPower * attackPowerWeight,
                                                                            ref m_UnitDamageEffect, launchTransfrom.transform.position);
                                                                            index++;
                                                                            break;
                    }                                                      
                }

                if (index == 0)
                    CreateMissile(launchTransfrom, targetUnitID);
            }
        }
    }

    protected override void Update()
    {
        base.Update();

        // Checked at the start of the frame after the sixth launch. It clears the queue and
        // readies MissileCount for the next AttackTarget call.
        if (MissileCount == _missilleMaxCount)
        {
            AttackUnitList.Clear();

            MissileCount = 0;
        }

        if (AttackUnitList.Count > 0)
        {
            CurrnetTime += Time.deltaTime;

            // Resetting to 0 drops any overshoot, so launches are at least 0.1 seconds apart and a
            // six-missile volley takes at least 0.6 seconds.
            if (CurrnetTime >= 0.1f)
            {
                // Missile i of the volley goes to AttackUnitList[i] from LaunchTransform[i], so
                // the three left launch points fire before the right ones.
                LaunchMissile(AttackUnitList[MissileCount], LaunchTransform[MissileCount]);

                CurrnetTime = 0;

                MissileCount++;
            }
        }
    }

    void CreateMissile(Transform launchTrasnform, int targetUnitID)
    {
        // New missiles take the launch point's rotation as well as its position, and join the pool
        // for later reuse.
        GameObject tempObj = Instantiate(bulletObject, launchTrasnform.transform.position, launchTrasnform.rotation) as GameObject;
        tempObj.SetActiveRecursively(true);
        
        tempObj.GetComponent<BulletMissile>().SetProperty(targetUnitID,
                m_TowerTemplate.m_AttackPower * attackPowerWeight, ref m_UnitDamageEffect, launchTrasnform.transform.position);
        missilebullet.Add(tempObj);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Pooled missiles are instantiated without a parent, so they are destroyed here explicitly
        // along with the tower.
        foreach (GameObject item in missilebullet)
        {
            Destroy(item);
        }

        missilebullet.Clear();
    }
}

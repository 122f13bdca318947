/*
 * Launches volleys of six homing missiles, one every 0.1 seconds from six launch points, over up
 * to six valid targets. SetTowerStateAndTarget handles the idle, observe and attack states. It
 * rebuilds _targetList through SetTargetUnitList whenever no volley is queued or a stored target
 * turns invalid. AttackTarget deals the current targets into six entries of AttackUnitList, and
 * Update consumes them one by one, pairing entry i with launch point i. Missile objects live in
 * the missilebullet pool, are reactivated when inactive, and are destroyed together with the
 * tower.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerMissileMultyLv4 : TowerBase
{
    public GameObject bulletObject;

    /// <summary>
    /// Next missile of the volley, indexing AttackUnitList and LaunchTransform together; six means
    /// the volley is done.
    /// </summary>
    int MissileCount;
    /// <summary>
    /// Seconds since the last launch, set to 0 after every launch.
    /// </summary>
    float CurrnetTime;

    List<int> _targetList = new List<int>();
    /// <summary>
    /// Pending target ID per missile. It is empty between volleys, which is what lets
    /// SetTowerStateAndTarget retarget.
    /// </summary>
    List<int> AttackUnitList = new List<int>();
    Transform[] LaunchTransform = new Transform[6];
    /// <summary>
    /// Every missile this tower has created, active or not. Entries are reused, not removed, until
    /// OnDestroy.
    /// </summary>
    List<GameObject> missilebullet = new List<GameObject>();
    readonly int _missilleMaxCount = 6;

    protected override void Start()
    {
        base.Start();

        Transform[] tran = transform.root.GetComponentsInChildren<Transform>();
        // Launch points are matched by exact child name under the root: 0 to 2 left, 3 to 5 right.
        // A name with no match leaves null, which fails once Update launches from that index.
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
    /// Returns true as soon as one stored target fails IsValidTarget, which triggers a rebuild of
    /// the whole list.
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
        // Measures the angle from the first launch point's forward axis to the tower-to-target
        // direction; 50 degrees or less counts as inside the firing arc.
        float a = Vector3.Angle(LaunchTransform[0].forward, (UnitPool.GetInstance[targetid].getCenterWeight() - transform.position).normalized);

        if (a <= 50)
            return true;

        return false;
    }

    protected int SetTargetUnitList()
    {
        // No observed units: the tower goes idle and returns 0, the value callers read as no
        // target.
        if (m_OberveUnitList.Count == 0)
        {
            lock (_lock)
            {
                m_TowerState = TOWER_STATE.IDLE;
            }
            return 0;
        }

        // The list is rebuilt from scratch each time, so previous targets survive only if they are
        // still observed and valid.
        _targetList.Clear();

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

                // Stops once six valid targets are found, one per missile; further observed units
                // are not examined.
                if (_targetList.Count == _missilleMaxCount)
                    break;
            }
        }

        if (_targetList.Count > 0)
        {
            // Every write to m_TowerState in this class takes _lock.
            lock(_lock)
            {
             m_TowerState = TOWER_STATE.ATTACK;
            }
            // Returns the middle of the list as the primary target: with five targets, (5 - 1) / 2
            // = 2 picks the third.
            return _targetList[(_targetList.Count - 1) / 2];
        }
        else
        {
            // Reached when units are observed but none passes IsValidTarget; _targetList stays
            // empty.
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
                    lock(_lock)
                    {
                     m_TowerState = TOWER_STATE.OBSERVE;
                    }
                break;

            case TOWER_STATE.OBSERVE:
            case TOWER_STATE.ATTACK:

                RemoveDestroedTarget();

                // Because AttackUnitList is empty between volleys, targets are re-picked before
                // every volley. During a volley, only an invalid target forces a rebuild, and that
                // rebuild does not change the IDs already queued.
                if (AttackUnitList.Count == 0 || HasInvalidTarget())
                {
                    m_TargetUnitID = SetTargetUnitList();
					
                    // A zero result leaves m_ObserveUnitID unchanged.
                    if (m_TargetUnitID != 0)
                        m_ObserveUnitID = m_TargetUnitID;
                }
                break;
        }

    }

    protected override void AttackTarget()
    {
        // Fills six entries by cycling through the targets: three targets give 0,1,2,0,1,2 and
        // five give 0,1,2,3,4,0. With no targets nothing is added, so Update has nothing to
        // launch.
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
        // An ID with no unit in the pool is skipped without firing, yet Update still counts it as
        // one of the six.
        if (UnitPool.GetInstance[targetUnitID] != null)
        {
            if (missilebullet.Count < 1)
            {
                CreateMissile(launchTransfrom, targetUnitID);
            }
            else
            {
                // Set to 1 when an inactive pooled missile is reused. Staying 0 means every pooled
                // missile is active, so a new one is created.
                int index = 0;

                for (int i = 0; i < missilebullet.Count; i++)
                {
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

        // Checked before launching, so the frame of the sixth launch finishes first; the next
        // frame clears the queue and resets the count.
        if (MissileCount == _missilleMaxCount)
        {
            AttackUnitList.Clear();
            MissileCount = 0;
        }

        if(AttackUnitList.Count > 0)
        {
            CurrnetTime += Time.deltaTime;

            // Overshoot is discarded when the timer resets, so consecutive launches are at least
            // 0.1 seconds apart.
            if (CurrnetTime >= 0.1f)
            {
                // AttackTarget adds entries six at a time and MissileCount resets at six, so the
                // index here stays between 0 and 5.
                LaunchMissile(AttackUnitList[MissileCount], LaunchTransform[MissileCount]);

                CurrnetTime = 0;

                MissileCount++;
            }
        }
    }

    void CreateMissile(Transform launchTrasnform, int targetUnitID)
    {
        // The new missile starts at the launch point's position and rotation, and is added to the
        // pool so later launches can reuse it.
        GameObject tempObj = Instantiate(bulletObject, launchTrasnform.transform.position, launchTrasnform.rotation) as GameObject;
        tempObj.SetActiveRecursively(true);
        
        tempObj.GetComponent<BulletMissile>().SetProperty(targetUnitID,
                m_TowerTemplate.m_AttackPower * attackPowerWeight, ref m_UnitDamageEffect, launchTrasnform.transform.position);
        missilebullet.Add(tempObj);
    }


    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Pooled missiles are instantiated without a parent, so each one is destroyed explicitly.
        foreach (GameObject item in missilebullet)
        {
            Destroy(item);
        }

        missilebullet.Clear();
    }
}

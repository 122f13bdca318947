/*
 * A missile tower that fires in short two-shot bursts. AttackTarget only arms the burst and starts
 * the attack sound. Update then launches one missile every 0.1 s, first from the left launch point
 * and then from the right, and disarms once both have fired. Missiles live in a list that grows on
 * demand: an inactive one is reactivated for the new target, and a new instance is created only
 * when all are busy. OnDestroy destroys every missile in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class TowerMissileSmallLV2 : TowerBase
{
    public GameObject bulletObject;
    List<GameObject> missilebullet = new List<GameObject>();
    /// <summary>
    /// Index 0 holds the left launch point and index 1 the right, both set in Start. MissileCount
    /// indexes this array, so a burst always fires left first and then right.
    /// </summary>
    Transform[] LaunchTransform = new Transform[2];
    bool isTowerAttack = false;
    /// <summary>
    /// Must not exceed the length of LaunchTransform, because MissileCount indexes that array
    /// before it is reset.
    /// </summary>
    int _missilleMaxCount = 2;
    int MissileCount = 0;

    float CurrnetTime = 0;

    #region base implementation

    protected override void Start()
    {
        base.Start();
        // Searches the whole hierarchy under the root. If two children share a launch-point name,
        // the last one found wins.
        Transform[] Transforms = transform.root.GetComponentsInChildren<Transform>();
        foreach(Transform temp in Transforms)
        {
            if(temp.name.Equals("L_gun_effect"))
            {               
                LaunchTransform[0] = temp;
            }
            else if(temp.name.Equals("R_gun_effect"))
            {                
                LaunchTransform[1] = temp;
            }
        }
    }

    protected override void AttackTarget()
    {
        isTowerAttack = true;
        //if tower fires missile, combat sound on
        if (null != m_TowerEffectSoundPlayer)
        {
            m_TowerEffectSoundPlayer.EffectSoundPlay(m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.ATTACK, true);
        }
    }

    void LaunchMissile(int targetUnitID, Transform launchTransfrom)
    {
        // An unknown target id launches nothing, but Update still counts the shot toward the
        // burst.
        if (null != UnitPool.GetInstance[targetUnitID])
        {
            if (missilebullet.Count < 1)
            {
                CreateMissile(launchTransfrom, targetUnitID);
                return;
            }

            int num = 0;
            // Only the first inactive missile is reused. SetProperty gets the launch position, but
            // this branch does not move the object's transform.
            foreach (GameObject temp in missilebullet)
            {
                if (temp.active == false)
                {
                    temp.SetActiveRecursively(true);
                    temp.GetComponent<BulletMissile>().SetProperty(targetUnitID, m_TowerTemplate.m_AttackPower * attackPowerWeight, ref m_UnitDamageEffect, launchTransfrom.transform.position);
                    num += 1;
                    return;
                }


            }
            // Reached only when the loop found no inactive missile, so every missile is in flight
            // and the list grows by one.
            if (num == 0)
            {
                CreateMissile(launchTransfrom, targetUnitID);
                return;
            }

        }
    }

    protected override void Update()
    {
        base.Update();
        // Runs before the firing check, so MissileCount is back to 0 before it can index past the
        // two launch points. Trace: armed at t=0, left fires at about 0.1 s (count 1), right at
        // about 0.2 s (count 2), and the next frame disarms.
        if (MissileCount == _missilleMaxCount)
        {
            isTowerAttack = false;
            MissileCount = 0;
        }

        if (isTowerAttack)
        {
            CurrnetTime += Time.deltaTime;
            if (CurrnetTime >= (0.1f))
            {
                LaunchMissile(m_TargetUnitID, LaunchTransform[MissileCount]);
                
                // Zeroed on every shot, so each gap and the start of the next burst are timed from
                // zero.
                CurrnetTime = 0;
                MissileCount += 1;
            } 
            
        }
    }

    void CreateMissile(Transform launchTrasnform, int targetUnitID)
    {
        // A new missile starts at the launch point's position and rotation and is tracked in the
        // list for reuse.
        GameObject bullet = Instantiate(bulletObject, launchTrasnform.transform.position, launchTrasnform.rotation) as GameObject;
        bullet.SetActiveRecursively(true);
        bullet.GetComponent<BulletMissile>().SetProperty(targetUnitID, m_TowerTemplate.m_AttackPower * attackPowerWeight, ref m_UnitDamageEffect, launchTrasnform.transform.position);

        missilebullet.Add(bullet);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Missiles are separate scene objects, not children of the tower, so they must be
        // destroyed explicitly.
        foreach (GameObject temp in missilebullet)
        {
            GameObject.Destroy(temp);
        }

        missilebullet.Clear();
    }
    #endregion base implementation
}

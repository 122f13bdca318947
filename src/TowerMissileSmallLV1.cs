/*
 * Fires single homing missiles from one launch point at the tower's current target, reusing
 * inactive missile objects from a pool before creating new ones. IsValidTarget limits targets to
 * living units within the weighted attack range. AttackTarget sends a missile to m_TargetUnitID,
 * then plays the launch effect and attack sound. Every pooled missile is destroyed along with the
 * tower.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerMissileSmallLV1 : TowerBase
{
    public GameObject bulletObject;

    Transform _launchTrasnform1;
    List<GameObject> missilebullet = new List<GameObject>();

    protected override void Start()
    {
        base.Start();

        // The launch point is the child named exactly R_gun_effect under the root; without it,
        // _launchTrasnform1 stays null.
        Transform[] tran = transform.root.GetComponentsInChildren<Transform>();
        foreach (Transform t in tran)
        {
            if (t.name.Equals("R_gun_effect"))
                _launchTrasnform1 = t;
        }
    }

    protected override bool IsValidTarget(int unitID)
    {
        UnitPool unitPool = UnitPool.GetInstance;
        UnitBase unit = unitPool[unitID];

        // An ID with no unit in the pool and a dead unit are both rejected before the range test.
        if (unit == null || unit.IsUnitDie())
            return false;

        // The distance is compared squared to avoid a square root: with range 10 the limit is 100,
        // so a unit offset by (6, 0, 9) gives 117 and is out of range.
        float dis = m_TowerTemplate.m_AttackMaxRange * attackRangeWeight;
        if ((transform.position - unit.transform.position).sqrMagnitude > dis * dis) //sqr
            return false;

        return true;
    }

    protected override void AttackTarget()
    {
		
        if (missilebullet.Count < 1)
        {
            CreateMissile();
        }
        else
        {

            // Found flag: 1 after reusing the first inactive missile, otherwise 0 so that a new
            // missile is made.
            int index = 0;

            for (int i = 0; i < missilebullet.Count; i++)
            {
                if (!missilebullet[i].active)
                {
                    missilebullet[i].SetActiveRecursively(true);
                    missilebullet[i].GetComponent<BulletMissile>().SetProperty(
                                                                        m_TargetUnitID,
                                                                        m_TowerTemplate.m_AttackPower * attackPowerWeight,
                                                                        ref m_UnitDamageEffect, _launchTrasnform1.transform.position);
                    index++;
                    break;
                }
            }

            if (index == 0)
                CreateMissile();         
        }

        // Effect and sound are played on every call, whether the missile was reused or newly
        // created.
        if (null != m_TowerEffect)
            m_TowerEffect.PlayEffect(_launchTrasnform1.transform);

        if (m_TowerEffectSoundPlayer != null)
            m_TowerEffectSoundPlayer.EffectSoundPlay(m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.ATTACK, true);
    }

    void CreateMissile()
    {
        GameObject tempObj = Instantiate(bulletObject, _launchTrasnform1.transform.position, _launchTrasnform1.rotation) as GameObject;
        tempObj.SetActiveRecursively(true);

        // The missile takes the current m_TargetUnitID when created; reused missiles are re-aimed
        // through the same SetProperty call.
        tempObj.GetComponent<BulletMissile>().SetProperty(m_TargetUnitID,
                m_TowerTemplate.m_AttackPower * attackPowerWeight, ref m_UnitDamageEffect, _launchTrasnform1.transform.position);
        missilebullet.Add(tempObj);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Pooled missiles were instantiated without a parent, so they are destroyed here
        // explicitly.
        foreach (GameObject item in missilebullet)
        {
            Destroy(item);
        }

        missilebullet.Clear();
    }
}

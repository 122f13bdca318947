/*
 * Fires a flying unit's mortar shots at a target core, timed against its attack animation. Attack
 * runs in the attack state and walks BulletList, an ordered schedule of shots, using the shared
 * BulletArrayIndex. AttackCore spawns the shot for the current entry from the left or right cannon
 * and hands it the target, damage and range. AniCycle gates the schedule so that each entry fires
 * once per play of the attack clip.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DataTable;

public class UnitFlyingMortor : UnitFlying
{
    /// <summary>
    /// One scheduled shot: the animation time at which it fires, which cannon it leaves from, and
    /// the object last spawned for it.
    /// </summary>
    public class UnitBullet
    {
        public GameObject cannonBall;
        public float EventTime;
        public bool LeftShot = true;
        public UnitBullet(GameObject bulletObject, float time, bool shotpos)
        {
            cannonBall = bulletObject;
            EventTime = time;
            LeftShot = shotpos;
        }
    }

    public GameObject bulletObject;
    protected List<UnitBullet> BulletList = new List<UnitBullet>();
    protected Transform cannonLeft;
    protected Transform cannonRight;

    private bool AniCycle = true;

    protected override void Start()
    {
        base.Start();

        SetNodeName(m_UnitTemplate.m_ModelCode);
    }

    /// <summary>
    /// Empty hook, run once after base Start with the template's model code; derived classes may
    /// override it.
    /// </summary>
    protected virtual void SetNodeName(int ModelCode) { }

    protected override void Attack(float deltaTime)
    {
        // The clip has ended, so the schedule is rearmed for the next play.
        if (IsAnimationEnded(ani.GetClip("attack")))
        {
            AniCycle = true;
        }
        else
        {
            // At most one shot fires per call, and BulletList needs at least one entry. With
            // entries at 0.3 and 0.6 s, the first fires on the first call at or after 0.3 and
            // moves the index to 1. The second fires at 0.6, the index reaches Count and wraps to
            // 0, and AniCycle stays false until the clip ends.
            if (BulletList[BulletArrayIndex].EventTime <= m_CurrentAniTime && AniCycle)
            {
                GameContext ctx = GameContext.GetInstance;
                CStageBase stage = ctx.stage;

                if (stage != null)
                {
                    CoreModel cModel = CorePool.GetInstance.FindCoreModel(m_TargetCoreID);

                    if (cModel != null)
                    {
                        AttackCore();
                        BulletArrayIndex++;
                        if (BulletArrayIndex == BulletList.Count)
                        {
                            BulletArrayIndex = 0;
                            AniCycle = false;
                        }
                    }
                }
            }
        }
    }

    virtual protected void AttackCore()
    {
        if (BulletList[BulletArrayIndex].LeftShot)
        {
            if (cannonLeft)
            {
                BulletList[BulletArrayIndex].cannonBall = (GameObject)Instantiate(bulletObject, cannonLeft.position, cannonLeft.rotation);
            }
            if (m_UnitAttackEffect != null)
            {
                m_UnitAttackEffect.PlayEffect(cannonLeft);
            }
        }
        else
        {
            if (cannonRight)
            {
                BulletList[BulletArrayIndex].cannonBall = (GameObject)Instantiate(bulletObject, cannonRight.position, cannonRight.rotation);
            }
            if (m_UnitAttackEffect != null)
            {
                m_UnitAttackEffect.PlayEffect(cannonRight);
            }
        }

        if (m_EffectSoundPlayer != null)
        {
            m_EffectSoundPlayer.EffectSoundPlay(m_UnitTemplate, EffectSoundPlayer.UNIT_STATE.ATTACK, 0, false);
        }

        BulletUnitGun bullet = BulletList[BulletArrayIndex].cannonBall.GetComponent<BulletUnitGun>();
        if (bullet != null)
        {
            bullet.Caller = this;
            // The spawned shot is moved from the cannon to the unit's own position before it is
            // configured.
            bullet.transform.position = this.transform.position;
            bullet.SetProperty(m_TargetCoreID, m_UnitTemplate.m_AttackDamage, m_UnitTemplate.m_Range);
            //점령중일때는 출생일, id, 에너지 치수를 넣어서 보낸다. (g_numUnitkilling 로그 전송)
            bullet.LogAttackerInfo(id, BirthDay, m_UnitEnegy, m_UnitShield);
        }
    }
}

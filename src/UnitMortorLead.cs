/*
 * Ground unit counterpart to the flying mortar that can shell either a core or a tower. Attack
 * follows the same animation-timed shot schedule through the inherited BulletList and
 * BulletArrayIndex, and it checks that the chosen target still exists before calling AttackTarget.
 * AttackTarget spawns the shot from the scheduled cannon and configures it for the kind of target.
 * SetUnitAnimation keeps the move or attack clip playing to match the unit's state.
 */
using UnityEngine;
using System;
using DataTable;

public class UnitMortorLead : UnitWalking
{
    public GameObject bulletObject;
    protected Transform cannonLeft;
    protected Transform cannonRight;

    private bool AniCycle = true;

    protected override void Start()
    {
        base.Start();

        SetNodeName();
    }

    /// <summary>
    /// Empty hook run once after base Start; derived classes may override it.
    /// </summary>
    protected virtual void SetNodeName() { }

    protected override void Attack(float deltaTime)
    {
        // The clip has ended, so the schedule is rearmed for its next play.
        if (IsAnimationEnded(ani.GetClip("attack")))
        {
            AniCycle = true;
        }
        else
        {
            if (!IsAnimationEnded(ani.GetClip("attack")))
            {
                if (BulletList[BulletArrayIndex].EventTime <= m_CurrentAniTime && AniCycle)
                {
                    GameContext ctx = GameContext.GetInstance;
                    CStageBase stage = ctx.stage;

                    if (stage != null)
                    {
                        // Only the model for the current target kind is looked up. Either branch
                        // advances the index the same way: after the last entry it wraps to 0 and
                        // stops further shots until the clip ends.
                        if (m_AttackTarget == ATTACK_TARGET.CORE)
                        {
                            CoreModel cModel = CorePool.GetInstance.FindCoreModel(m_TargetCoreID);

                            if (cModel != null)
                            {
                                AttackTarget();
                                BulletArrayIndex++;
                                if (BulletArrayIndex == BulletList.Count)
                                {
                                    BulletArrayIndex = 0;
                                    AniCycle = false;
                                }
                            }
                        }
                        else if (m_AttackTarget == ATTACK_TARGET.TOWER)
                        {
                            TowerModel tModel = TowerPool.GetInstance[m_TargetTowerID];
                            if (tModel != null)
                            {
                                AttackTarget();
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
        }
    }

    protected override void AttackTarget()
    {
        // No shot is spawned while isMoving is false, yet Attack still advances the index, so that
        // schedule entry is used up without a bullet.
        if (!isMoving)
            return;

        // The bullet stays at the position of the cannon that spawned it.
        if (BulletList[BulletArrayIndex].LeftShot)
        {
            BulletList[BulletArrayIndex].cannonBall = (GameObject)Instantiate(bulletObject, cannonLeft.position, cannonLeft.rotation);
            
            if (m_UnitAttackEffect != null)
            {
                m_UnitAttackEffect.PlayEffect(cannonLeft);
            }
        }
        else
        {
            BulletList[BulletArrayIndex].cannonBall = (GameObject)Instantiate(bulletObject, cannonRight.position, cannonRight.rotation);
            
            if (m_UnitAttackEffect != null)
            {
                m_UnitAttackEffect.PlayEffect(cannonRight);
            }
        }

        BulletUnitGun bullet = BulletList[BulletArrayIndex].cannonBall.GetComponent<BulletUnitGun>();
        if (bullet != null)
        {
            // Both target IDs are passed, and the last argument says which one the bullet aims at.
            // Only core attacks send the attacker's log info.
            if(m_AttackTarget == ATTACK_TARGET.TOWER)
            {
                bullet.SetProperty(m_TargetCoreID, m_TargetTowerID, m_UnitTemplate.m_AttackDamage, m_UnitTemplate.m_Range, ATTACK_TARGET.TOWER);
                bullet.Caller = this;
            }
            else if(m_AttackTarget == ATTACK_TARGET.CORE)
            {
                bullet.SetProperty(m_TargetCoreID, m_TargetTowerID, m_UnitTemplate.m_AttackDamage, m_UnitTemplate.m_Range, ATTACK_TARGET.CORE);
                bullet.Caller = this;
                bullet.LogAttackerInfo(id, BirthDay, m_UnitEnegy, m_UnitShield);
            }
        }

        if (m_EffectSoundPlayer != null)
        {
            m_EffectSoundPlayer.EffectSoundPlay(m_UnitTemplate, EffectSoundPlayer.UNIT_STATE.ATTACK, 0, false);
        }
    }

    override protected void SetUnitAnimation()
    {
        switch (m_UnitState)
        {
            case UNIT_STATE.SPAWN: break;
            case UNIT_STATE.MOVE:
                // Checking the clip name first keeps the move clip from restarting on every frame.
                if (!ani.clip.name.Equals("move"))
                {    
                    PlayAnimation(UnitAniState.move);
                }

                // The move sound is tied to the start of the move clip, not played on every frame.
                if (IsAnimationStarted(ani.GetClip("move")))
                {
                    if (m_EffectSoundPlayer != null)
                    {
                        m_EffectSoundPlayer.EffectSoundPlay(m_UnitTemplate, EffectSoundPlayer.UNIT_STATE.MOVE, 0, false);
                    }
                }
                break;
            case UNIT_STATE.ATTACK:

                // Same guard as for move. No sound is played here because AttackTarget plays one
                // with each shot.
                if (!ani.clip.name.Equals("attack"))
                {
                    PlayAnimation(UnitAniState.attack);
                }
                break;
            case UNIT_STATE.DIE: break;
            default: break;
        }
    }

}

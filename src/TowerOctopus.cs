/*
 * A tower that damages its target directly, with no projectile, and drives its own animations. In
 * the ATTACK state, each pending fire flag plays the next attack clip in rotation plus an attack
 * sound. In IDLE or OBSERVE, it switches away from an attack clip only after that clip ends. BUILD
 * and DESTORY hand off to the base build and destroy processes. DeleteTower switches to the
 * destroy state under the lock and plays the plate's "close" animation. The animation manager is
 * created in Start from the root object.
 */
using System;
using System.Linq;

using UnityEngine;

public class TowerOctopus : TowerBase
{
    /// <summary>
    /// Starts at Attack3 so the first increment wraps to Attack0. Clips then play in enum order
    /// from Attack0 through Attack3 and repeat.
    /// </summary>
    TowerBase.TowerAniState previousAniState = TowerAniState.Attack3;

    AniManager aniManager;

    #region base implementation
    protected override void SetTowerAnimation()
    {
        switch(m_TowerState)
        {
            case TOWER_STATE.BUILD:
                {
                    TowerBuildingProcess();
                }
                break;
            case TOWER_STATE.ATTACK:
                {
                    // isFire is raised by the attack code when a shot lands. It is consumed here,
                    // so each shot plays one clip.
                    if (isFire)         // if animation not played yet.
                    {
                        SequenceAttackAniPlay();        // sequnece ani.

                        isFire = false;
                        //TowerAttack sound
                        if (null != m_TowerEffectSoundPlayer)
                        {
                            // True only for model ids 613 to 699: for example, 615 passes true as
                            // the third argument, while 605 or 713 pass false.
                            if (m_TowerTemplate.m_ModelID > 612 && m_TowerTemplate.m_ModelID / 100 == 6)
                            {
                                m_TowerEffectSoundPlayer.EffectSoundPlay(m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.ATTACK, true);
                            }
                            else
                            {
                                m_TowerEffectSoundPlayer.EffectSoundPlay(m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.ATTACK, false);
                            }
                        }
                    }
                }
                break;
            case TOWER_STATE.IDLE:
            case TOWER_STATE.OBSERVE:
                {
                    if (aniManager.IsUsable())
                    {
                        // Acts only when the current clip's mapped state differs from the tower's
                        // state.
                        if (m_TowerState != GetTowerStateToAnimation(aniManager.GetCurrentClipName()))
                        {
                            // An attack clip is allowed to finish first; the return leaves
                            // SetTowerAnimation without switching.
                            if (aniManager.GetCurrentClipName().Contains("Attack"))
                            {
                                if (aniManager.IsAnimationEnded(aniManager.GetCurrentClip()))
                                {
                                    DifferentStateAnimation();
                                }
                                return;
                            }
                            DifferentStateAnimation();              // different anim.
                        }
                        else
                        {
                            // The state already matches the clip, so the manager only handles the
                            // clip's end.
                            aniManager.SameStateAnimation();        // check end of animation.
                        }
                    }
                }
                break;
            case TOWER_STATE.DESTORY:
                {
                    if (IsDestroyTower)
                    {
                        // Once the destroy process reports completion, the flag is cleared so it
                        // does not run again.
                        if (TowerDestroyProcess() == true)
                        {
                            IsDestroyTower = false;
                        }
                    }
                }
                break;
        }
    }

    protected override void DeleteTower(int basetowerindex) 
	{ 
        lock (_lock)
        {
            m_TowerState = TOWER_STATE.DESTORY;         // 상태 변경   
            // Clearing the observe list stops any further targeting while the tower is being
            // removed.
            m_OberveUnitList.Clear();
            m_BaseTowerIndex = basetowerindex;
        }

        // Called outside the lock, after the index it uses has been stored.
        PlateAnimation.PlayPlateAnimation(m_BaseTowerIndex, "close");
    }

    protected override void AttackTarget()
    {
        UnitBase targetUnit = UnitPool.GetInstance[m_TargetUnitID];
        if (null != targetUnit)
        {
            IDamageReceiver damageReceiver = targetUnit as IDamageReceiver;

            if (null != damageReceiver)
            {
                //Attack sound
                if (null != m_TowerEffectSoundPlayer)
                {
                    // Plays in addition to the sound started from SetTowerAnimation.
                    m_TowerEffectSoundPlayer.EffectSoundPlay(m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.ATTACK, true);
                }
                DamageProperty dmg = new DamageProperty();
                // Passes the weighted power (for example 40 × 1.5 = 60), the tower model id, and
                // the target's size, shield and shell values.
                dmg.SetDamageProperty(m_TowerTemplate.m_AttackPower * attackPowerWeight, m_TowerTemplate.m_ModelID, targetUnit.m_UnitTemplate.m_SizeType, targetUnit.m_UnitTemplate.m_Shild, targetUnit.m_UnitTemplate.m_ShellType);
                damageReceiver.ApplyDamage(dmg);
                
            }
        }
    }

    void SequenceAttackAniPlay()
    {
        // The prefix increment changes previousAniState itself. Only the overflow past Attack3
        // needs correcting.
        TowerAniState nextState = ++previousAniState;
        if ((int)nextState > (int)TowerAniState.Attack3)
        {
            previousAniState = TowerAniState.Attack0;
        }
        aniManager.PlayAnimation(previousAniState, true);
    }

    protected override void Start()
    {
        base.Start();

        // Built from the root object, so every animation under the tower's hierarchy is reachable
        // through it.
        aniManager = AniManager.CreateAniManager(transform.root.gameObject);
    }

    #endregion base implementation
}

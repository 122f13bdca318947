/*
 * Drives a tower's animation and sound from its state and deals single-target damage. In ATTACK,
 * each shot flagged by isFire plays the next of four attack clips in turn along with one sound. In
 * IDLE or OBSERVE, the animation manager is moved to the clip matching the state, and a running
 * attack clip is allowed to finish first. DeleteTower switches to DESTORY and starts the plate
 * closing animation, and the destroy process then runs until it reports completion.
 */
using UnityEngine;

public class TowerMele : TowerBase
{
    private AniManager aniManager;
    /// <summary>
    /// Starts at Attack3 so the first increment wraps around and the first shot plays Attack0.
    /// </summary>
    private TowerAniState previousAniState = TowerAniState.Attack3;

    protected override void SetTowerAnimation()
    {
        switch (m_TowerState)
        {
			case TOWER_STATE.BUILD: TowerBuildingProcess(); break;
			case TOWER_STATE.ATTACK:
                if (isFire)
                {
                    SequenceAttackAniPlay();

                    // Clearing isFire makes each shot play one clip and one sound.
                    isFire = false;

                    if(null != m_TowerEffectSoundPlayer)
                    {
                        // Integer division maps 600 to 699 to 6, so the true flag is passed for
                        // model IDs 613 through 699: 650 passes, while 612 and 700 do not.
                        if(m_TowerTemplate.m_ModelID > 612 &&  0 == (m_TowerTemplate.m_ModelID / 100 - 6)) 
                        {
                            m_TowerEffectSoundPlayer.EffectSoundPlay(m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.ATTACK, true);//newTower , ADC Sound
                        }
                        else
                        {
                            m_TowerEffectSoundPlayer.EffectSoundPlay(m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.ATTACK, false);//Old Tower
                        }
                    }
                }
				break;
			case TOWER_STATE.IDLE:
			case TOWER_STATE.OBSERVE:
                    // aniManager is created in Start and dereferenced here without a null check.
                    if (aniManager.IsUsable())
                    {
                        if(m_TowerState != GetTowerStateToAnimation(aniManager.GetCurrentClipName()))
                        {
                            // A running attack clip is allowed to end before the switch to the
                            // state's clip; any other clip is switched at once.
                            if (aniManager.GetCurrentClipName().Contains("Attack"))
                            {
                                if (aniManager.IsAnimationEnded(aniManager.GetCurrentClip()))
                                {
                                    DifferentStateAnimation();
                                }
                            }
                            else
                            {
                                DifferentStateAnimation();
                            }
                        }
                        else
                        {
                            aniManager.SameStateAnimation();
                        }
                    }
				break;
			case TOWER_STATE.DESTORY: 
				// The flag is cleared only when TowerDestroyProcess returns true, so the process
				// is called on each pass until it reports done.
				if ((IsDestroyTower == true) && (TowerDestroyProcess() == true))
				{
					IsDestroyTower = false;
				}
				break;
        }
    }

    protected override void Start()
    {
        base.Start();
        aniManager = AniManager.CreateAniManager(transform.root.gameObject);
    }
	
	// virtual functions
	protected override void AttackTarget()
	{
		UnitBase targetUnit = UnitPool.GetInstance[m_TargetUnitID];
		
		if (null != targetUnit)
		{
			IDamageReceiver damageReceiver = targetUnit as IDamageReceiver;
            if (null != damageReceiver)
            {
                if( null != m_TowerEffectSoundPlayer )
                {
                    m_TowerEffectSoundPlayer.EffectSoundPlay(m_TowerTemplate, EffectSoundPlayer.TOWER_STATE.ATTACK, true);//newTower , ADC Sound
                }

                DamageProperty damageProperty = new DamageProperty();
				damageProperty.SetDamageProperty(m_TowerTemplate.m_AttackPower * attackPowerWeight, m_TowerTemplate.m_ModelID, targetUnit.m_UnitTemplate.m_SizeType, targetUnit.m_UnitTemplate.m_Shild, targetUnit.m_UnitTemplate.m_ShellType);
				damageReceiver.ApplyDamage(damageProperty);
			}
		}
	}

    protected override void DeleteTower(int basetowerindex)
    {
        // The state, the observed list and the base index change together under _lock, and the
        // plate animation starts after the lock is released.
        lock(_lock)
        {
            m_TowerState = TOWER_STATE.DESTORY;
            m_OberveUnitList.Clear();

            m_BaseTowerIndex = basetowerindex;
        }
        PlateAnimation.PlayPlateAnimation(m_BaseTowerIndex, "close");
    }

    private void SequenceAttackAniPlay()
    {
        // The prefix increment changes the field itself, and past Attack3 it resets to Attack0.
        // This gives the cycle Attack0 to Attack3 when those enum members have consecutive values.
        TowerAniState nextAniState = ++previousAniState;
        if ((int)nextAniState > (int)TowerAniState.Attack3)
        {
            previousAniState = TowerAniState.Attack0;
        }
        aniManager.PlayAnimation(previousAniState, true); //Attack0,1,2,3
    }
}

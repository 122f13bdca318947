using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// Instant-hit tower: damage is applied directly when the turret faces the target, with no
/// projectile.
/// </summary>
public class TowerNormal : TowerBase
{
    float attackTerm;

    #region base implementation
    protected override void  Update()
    {
        // Recomputed every frame so changes to the speed weight apply at once.
        attackTerm = m_TowerTemplate.m_AttackSpeed * attackSpeedWeight;

        CStageBase stage = GameContext.GetInstance.stage;  
        // After the stage ends the tower is forced idle and its sound stopped;
        // m_TowerEffectSoundPlayer is used here without a null check.
        if (null != stage && false == stage.IsStageOver())  // stagy is over, do not change tower state.
        {
            // if attack state and attackTerm > AttackTime
            if (TOWER_STATE.ATTACK != m_TowerState || ((attackTerm > m_AttackTime + Time.deltaTime) == false))
            {
                // set state to attack based on tow
                SetTowerStateAndTarget();
            }

            // do action based state.
            DoAction();

            // set animation based on state.
            SetTowerAnimation();
        }
        else
        {
            m_TowerState = TOWER_STATE.IDLE;
            m_TowerEffectSoundPlayer.Stop();
        }
    }

    protected override void Attack(float deltaTime)
    {
        m_AttackTime += deltaTime;  // increase delta time.

        //공격속도 6배
        attackTerm = m_TowerTemplate.m_AttackSpeed * attackSpeedWeight;

        // Model IDs above 600 put out their effect while the turret is not aimed.
        if (towerModelID > 600 && rotationAxis.IsAttackAngle() == false)
        {
             PutOutEffect();
        }

        // These four models hit the target's shield six times per attack interval. For example,
        // with an interval of 3 s, this runs whenever the timer is at least 0.5 s.
        if(towerModelID == 211 || towerModelID == 212 ||towerModelID == 223 || towerModelID == 224)
        {
            if (attackTerm / 6.0f <= m_AttackTime)
            {
                UnitBase targetUnit = UnitPool.GetInstance[m_TargetUnitID];
                if (null != targetUnit)
                {
                    UnitDamageShield unitdamageshield = targetUnit.GetDamageShield();
                    if (null != unitdamageshield)
                    {
                        unitdamageshield.SetTowerAlphaSpeed(towerModelID);
                        unitdamageshield.ShieldAttack(1.0f);
                    }
                }
            }
        }

        // The timer keeps its remainder after a shot; when the turret is not aimed it is clamped
        // to one interval so the shot fires on the first aimed frame.
        if (attackTerm <= m_AttackTime) // if time interval allows attack.
        { 
            if (null != m_IntervalPlayEffect)
            {
                foreach (IntervalPlayFX temp in m_IntervalPlayEffect)
                {
                    // Pre-attack effects that are not playing are put out before the shot
                    // resolves.
                    if (false == temp.effectState && temp.effectStyle == E_FXSTYLE.PREATTACK_STATE)
                    {
                        temp.PutOutEffect();
                    }
                }
            }
            UnitBase targetUnit = UnitPool.GetInstance[m_TargetUnitID];
            if (null != targetUnit && false == targetUnit.IsUnitDie()) // if target still alive.
            {
                if (rotationAxis.IsAttackAngle())    //check the tower is droning to target enemy      
                {
                    AttackTarget();     // attack target.                    
                    AttackEffects();    // when attack, play effects.

                    isFire = true;
                    m_AttackTime -= attackTerm; // decrease delta time by attack speed.
                }
                else
                {
                    //if can't attack target, tower combat sound stop
                    if (null != m_TowerEffectSoundPlayer)
                    {
                        m_TowerEffectSoundPlayer.Stop();
                    }

                    // Clamping rather than adding keeps the timer from building up while the
                    // turret turns.
                    m_AttackTime = attackTerm;
                }

            }
            else
            {   
                // Unlike the lead mortars, this path does not take _lock.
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

                m_TargetUnitID = SetTargetUnit();   // update target.

                // The new target must already be within the attack angle; otherwise the shot waits
                // for a later frame.
                if (0 != m_TargetUnitID && rotationAxis.IsAttackAngle(m_TargetUnitID))
                {
                    m_ObserveUnitID = m_TargetUnitID;
                    AttackTarget(); // attack on new target.
                    AttackEffects();

                    isFire = true;
                    m_AttackTime -= attackTerm; // decrease delta time by attack speed.
                }
                else
                {
                    //if can't attack target, tower combat sound stop
                    if (null != m_TowerEffectSoundPlayer)
                    {
                        m_TowerEffectSoundPlayer.Stop();
                    }

                    m_AttackTime = attackTerm;  // no more target, return back time.
                }
            }
        }
    }

    protected override void AttackTarget()
    {
        UnitBase targetUnit = UnitPool.GetInstance[m_TargetUnitID];
        if (null != targetUnit)
        {
            //UnitDamageEffect Play
            if (null != m_UnitDamageEffect)
            {
                m_UnitDamageEffect.PlayEffect(m_TargetUnitID);
            }

            IDamageReceiver damageReceiver = targetUnit as IDamageReceiver;
            if (null != damageReceiver)
            {
                DamageProperty Damage = new DamageProperty();
                // Damage depends on attack power, tower model, and the target's size, shield and
                // shell type.
                Damage.SetDamageProperty(m_TowerTemplate.m_AttackPower * attackPowerWeight, m_TowerTemplate.m_ModelID, targetUnit.m_UnitTemplate.m_SizeType,targetUnit.m_UnitTemplate.m_Shild,targetUnit.m_UnitTemplate.m_ShellType);
                damageReceiver.ApplyDamage(Damage);
            }
        }
    }
    #endregion base implementation
}

/*
 * A spear unit variant that alternates two attack clips. After each finished attack it plays
 * attack2 until the counter passes 2, then plays one attack and resets the counter. Moving
 * restarts the move clip when needed and plays move sound 0 when IsAnimationStarted reports the
 * clip at 0.05.
 */
using UnityEngine;

public class UnitWalkingAttack0019 : UnitWalking
{
    private int spearAttackCount = 0;
    #region Override Methods
    protected override void SetUnitAnimation()
    {

        switch (this.m_UnitState)
        {
            case UNIT_STATE.SPAWN:
                break;
            case UNIT_STATE.MOVE:
                if (!ani.clip.name.Equals("move"))
                {
                    PlayAnimation(UnitAniState.move, true);
                }
				if(IsAnimationStarted(ani.GetClip("move"), 0.05f))
				{
					if(m_EffectSoundPlayer != null)
					{
						m_EffectSoundPlayer.EffectSoundPlay(m_UnitTemplate, EffectSoundPlayer.UNIT_STATE.MOVE, 0, false);
					}
				}	
                break;
            case UNIT_STATE.ATTACK:
                if (IsAnimationEnded(ani.GetClip("attack")) ||
                    IsAnimationEnded(ani.GetClip("attack2")) ||
                    (!ani.clip.name.Equals("attack") && !ani.clip.name.Equals("attack2")))
                {
                    // Counter trace from 0: three attack2 plays raise it to 3, then the next
                    // choice plays attack and sets it back to 0. The cycle is attack2, attack2,
                    // attack2, attack, with sound 1 for attack2 and sound 2 for attack.
                    if (spearAttackCount > 2)
                    {
                        PlayAnimation(UnitAniState.attack, true);
                        spearAttackCount = 0; 
						m_EffectSoundPlayer.EffectSoundPlay(m_UnitTemplate, EffectSoundPlayer.UNIT_STATE.ATTACK, 2, false);
                    }
                    else
                    {
                        PlayAnimation(UnitAniState.attack2, true);
                        ++spearAttackCount;
						m_EffectSoundPlayer.EffectSoundPlay(m_UnitTemplate, EffectSoundPlayer.UNIT_STATE.ATTACK, 1, true);
                    }
                }
                break;
        }

    }
    #endregion
}

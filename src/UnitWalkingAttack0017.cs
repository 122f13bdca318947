/*
 * A unit variant with its own animation handling and bullet list. While moving, it restarts the
 * move clip if another clip is current and plays attack sound 0 in two windows of the move cycle.
 * When attacking, it switches to the attack clip, or restarts it once it stops playing.
 * SetNodeName finds the two gun-effect transforms and registers four bullets.
 */
using UnityEngine;

public class UnitWalkingAttack0017 : UnitMortorLead
{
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
				// The sound fires only while normalizedTime is inside narrow windows (0.02–0.03
				// and 0.27–0.28), so a frame that steps over a window plays no sound for it.
				if (ani["move"].normalizedTime > 0.02f && ani["move"].normalizedTime < 0.03f)
				{
					if(m_EffectSoundPlayer != null)
					{
						m_EffectSoundPlayer.EffectSoundPlay(m_UnitTemplate, EffectSoundPlayer.UNIT_STATE.ATTACK, 0, false);
					}
				}
				else if (ani["move"].normalizedTime > 0.27f && ani["move"].normalizedTime < 0.28f)
				{
					if(m_EffectSoundPlayer != null)
					{
						m_EffectSoundPlayer.EffectSoundPlay(m_UnitTemplate, EffectSoundPlayer.UNIT_STATE.ATTACK, 0, false);
					}
				}
                break;
            case UNIT_STATE.ATTACK:
                // While move is still the current clip, attack starts only when IsAnimationEnded
                // reports move as not ended. Otherwise nothing changes this frame.
                if (ani.clip.name.Equals("move"))
                {
                    if (!IsAnimationEnded(ani.GetClip("move")))
                    {
                        PlayAnimation(UnitAniState.attack, true);
                    }
                }
                else
                {
                    if (!ani.IsPlaying("attack"))
                    {
                        PlayAnimation(UnitAniState.attack, true);
                    }
                }
                break;
            case UNIT_STATE.DIE:
                break;
        }
    }

    protected override void SetNodeName()
    {
        Transform[] componentList = transform.root.GetComponentsInChildren<Transform>();
        foreach (Transform component in componentList)
        {
            if (component.name.Equals("R_gun_effect"))
            {
                cannonRight = component; 
            }
            else if (component.name.Equals("L_gun_effect"))
			{
				cannonLeft = component;
			}
        }
		
		BulletList.Add(new UnitBullet(bulletObject, 0.12f, true));
		BulletList.Add(new UnitBullet(bulletObject, 0.35f, false));
		BulletList.Add(new UnitBullet(bulletObject, 0.8f, false));
		// Two bullets share the value 0.8, one with each flag.
		BulletList.Add(new UnitBullet(bulletObject, 0.8f, true));
    }
    #endregion
}

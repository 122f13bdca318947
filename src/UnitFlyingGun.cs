/*
 * Fires by spawning bulletHighangle at this unit's position and rotation, then giving its
 * BulletUnitGun the target, damage, range and the attacker's birth time, energy, shield and id.
 */
using UnityEngine;

public class UnitFlyingGun : UnitFlying 
{
	public GameObject bulletHighangle;
	protected override void AttackTarget()
	{
		GameObject bullet = Instantiate(bulletHighangle, transform.position, transform.rotation)  as GameObject;
		BulletUnitGun bulletgun = bullet.GetComponent<BulletUnitGun>();
		bulletgun.Caller = this;
		bulletgun.SetProperty(m_TargetCoreID, m_UnitTemplate.m_AttackDamage,m_UnitTemplate.m_Range);
		bulletgun.BirthDay = BirthDay;
		bulletgun.AttackerHP = m_UnitEnegy;
		bulletgun.AttackerShield = m_UnitShield;
		bulletgun.AttackerID = id;
	}

}

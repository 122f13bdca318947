/*
 * A gun unit whose attack spawns the high-angle bullet prefab at the unit. It hands the bullet the
 * target, damage and range, then logs id, BirthDay, energy and shield. It fires only while
 * isMoving is true.
 */
using UnityEngine;

public class UnitWalkingGun : UnitWalking {

	public GameObject bulletHighangle;
	#region Override Methods
	protected override void AttackTarget()
	{
		if(isMoving == false) return;
		
		GameObject bulletObject = (GameObject) Instantiate(bulletHighangle, transform.position, transform.rotation);
		
		BulletUnitGun bulletSrc = bulletObject.GetComponent<BulletUnitGun>();
		
		bulletSrc.SetProperty(m_TargetCoreID, m_UnitTemplate.m_AttackDamage, m_UnitTemplate.m_Range);
		
		bulletSrc.LogAttackerInfo(id, BirthDay, m_UnitEnegy, m_UnitShield);
	}
	#endregion
}

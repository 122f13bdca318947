/*
 * Uses the joints joint9 and joint6 under the root as the right and left cannons, then queues four
 * bullets at 0.12, 0.4, 0.55 and 0.8 with the flag alternating true and false.
 */
using UnityEngine;
using System;

public class UnitFlyingAttack1018 : UnitFlyingMortor 
{
	override protected void SetNodeName(int ModelCode)
	{
		Transform[] children = this.transform.root.GetComponentsInChildren<Transform>();
		foreach (Transform child in children)
		{
			if (child.name.Equals("joint9"))
			{
				cannonRight = child;
			}
			else if (child.name.Equals("joint6"))
			{
				cannonLeft = child;
			}
		}

		BulletList.Add(new UnitBullet(bulletObject, 0.12f, true));
		BulletList.Add(new UnitBullet(bulletObject, 0.4f, false));
		BulletList.Add(new UnitBullet(bulletObject, 0.55f, true));
		BulletList.Add(new UnitBullet(bulletObject, 0.8f, false));
	}
}

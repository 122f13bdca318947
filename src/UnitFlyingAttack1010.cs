/*
 * Sets up an attack variant that looks for the nodes fx_pos_r and fx_pos_l anywhere under the root
 * object as its right and left cannons, then queues four bullets of the same prefab at 0.1, 0.4,
 * 0.7 and 0.9 with the flag alternating false and true.
 */
using UnityEngine;
using System;

public class UnitFlyingAttack1010 : UnitFlyingMortor
{
	override protected void SetNodeName(int ModelCode)
	{
		Transform[] children = this.transform.root.GetComponentsInChildren<Transform>();
		foreach (Transform child in children)
		{
			if (child.name.Equals("fx_pos_r"))
			{
				cannonRight = child;
			}
			else if (child.name.Equals("fx_pos_l"))
			{
				cannonLeft = child;
			}
		}

		BulletList.Add(new UnitBullet(bulletObject, 0.1f, false));
		BulletList.Add(new UnitBullet(bulletObject, 0.4f, true));
		BulletList.Add(new UnitBullet(bulletObject, 0.7f, false));
		BulletList.Add(new UnitBullet(bulletObject, 0.9f, true));
	}
}

/*
 * Stores the node fx_effect_ax found under the root as cannonLeft, then queues a single bullet at
 * 0.55 with the flag set.
 */
using UnityEngine;
using System;

public class UnitFlyingAttack1013 : UnitFlyingMortor
{
	override protected void SetNodeName(int ModelCode)
	{
		Transform[] children = this.transform.root.GetComponentsInChildren<Transform>();
		foreach (Transform child in children)
		{
			if (child.name.Equals("fx_effect_ax"))
			{
				cannonLeft = child;
			}
		}
		BulletList.Add(new UnitBullet(bulletObject, 0.55f, true));
	}
}

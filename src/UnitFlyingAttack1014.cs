/*
 * Binds fx_effect_ax_R and fx_effect_ax_L under the root to the right and left cannon fields, then
 * queues four bullets at 0.2, 0.4, 0.6 and 0.8 with the flag alternating true and false. If a name
 * is absent, that field keeps its previous value.
 */
using UnityEngine;
using System;

public class UnitFlyingAttack1014 : UnitFlyingMortor
{
	override protected void SetNodeName(int ModelCode)
	{
		Transform[] children = this.transform.root.GetComponentsInChildren<Transform>();
		foreach (Transform child in children)
		{
			if (child.name.Equals("fx_effect_ax_R"))
			{
				cannonRight = child;
			}
			else if (child.name.Equals("fx_effect_ax_L"))
			{
				cannonLeft = child;
			}
		}
		BulletList.Add(new UnitBullet(bulletObject, 0.2f, true));
		BulletList.Add(new UnitBullet(bulletObject, 0.4f, false));
		BulletList.Add(new UnitBullet(bulletObject, 0.6f, true));
		BulletList.Add(new UnitBullet(bulletObject, 0.8f, false));
	}
}

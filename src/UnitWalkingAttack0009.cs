/*
 * Binds the right and left cannons to the R_joint5 and L_joint5 transforms, then queues four
 * bullets at event times 0.1, 0.4, 0.7 and 0.9, with LeftShot alternating false and true.
 */
using UnityEngine;

public class UnitWalkingAttack0009 : UnitMortorLead {
	protected override void SetNodeName() {
		Transform[] allTransform = transform.root.GetComponentsInChildren<Transform>();
		foreach(Transform childTransform in allTransform) {
			if(childTransform.name.Equals("R_joint5")) {
				cannonRight = childTransform;
			}
			else if(childTransform.name.Equals("L_joint5")) {
				cannonLeft = childTransform;
			}
		}
		
		BulletList.Add(new UnitBullet(bulletObject, 0.1f, false));
		BulletList.Add(new UnitBullet(bulletObject, 0.4f, true));
		BulletList.Add(new UnitBullet(bulletObject, 0.7f, false));
		BulletList.Add(new UnitBullet(bulletObject, 0.9f, true));
	}
}

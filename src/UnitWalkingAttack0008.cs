/*
 * Binds this mortar unit's left cannon to the joint18 transform and queues a single LeftShot true
 * bullet at event time 0.1.
 */
using UnityEngine;

public class UnitWalkingAttack0008 : UnitMortorLead {
	protected override void SetNodeName() {
		Transform[] allTransform = transform.root.GetComponentsInChildren<Transform>();
		foreach(Transform childTransform in allTransform) {
			if(childTransform.name.Equals("joint18")) {
				cannonLeft = childTransform;
			}
		}
		
		BulletList.Add(new UnitBullet(bulletObject, 0.1f, true));
	}
}

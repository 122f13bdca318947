/*
 * A unit variant that finds its right and left gun-effect transforms by name under its root. It
 * then registers five bullets from the same prefab, each with a float from 0.1 to 0.9 and a flag.
 */
using UnityEngine;

public class UnitWalkingAttack0015 : UnitMortorLead
{
    #region Override Methods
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

        BulletList.Add(new UnitBullet(bulletObject, 0.1f, true));
        BulletList.Add(new UnitBullet(bulletObject, 0.27f, false));
        BulletList.Add(new UnitBullet(bulletObject, 0.5f, false));
        BulletList.Add(new UnitBullet(bulletObject, 0.75f, true));
        BulletList.Add(new UnitBullet(bulletObject, 0.9f, false));
    }
    #endregion
}

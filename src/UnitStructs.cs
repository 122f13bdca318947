/*
 * Two internal structs pairing a UnitWalking with a size; the shield one adds a UnitDamageShield.
 */
using UnityEngine;

internal struct UnitShadowStruct
{
	public UnitWalking unit;
	public float size;
}

internal struct UnitShieldStruct
{
	public UnitWalking unit;
	public float size;
	public UnitDamageShield damageShield;
}

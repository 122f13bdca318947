/*
 * Shared constants for card slot and inventory limits, drop percentages, and the fortify chance
 * factors used by CardComposer and CardGenerator.
 */
using UnityEngine;

public static class CardConsts
{
	public static readonly int MAX_CARDSLOT = 9;

	#region - Factory Properties

	public static readonly float fortifyBase = 0.855255f;
	public static readonly float fortifyModifier = 0.735294f;
	#endregion

	public static readonly int MAX_INVENTORYSLOT = 50;
	public static readonly int CoreCardGetPercentage = 15;
	public static readonly int EtherCardGetPercentage = 30;
	public static readonly int TowerCardGetPercentage = 100;

	public static readonly float fortifyChanceBase = 0.65f;
}

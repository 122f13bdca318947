/// <summary>
/// Endless-mode spawn entry; speedModifier scales the unit's move speed.
/// </summary>
public class UnitSpawnInfoForEndless : UnitSpawnInfo
{
	public float speedModifier;
}

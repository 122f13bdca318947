/// <summary>
/// Tower families: the hundreds digit of a tower model id (TowerPool.GetTowerCountByType).
/// </summary>
public static class TOWER_TYPE
{
	public const int TOWER_TYPE_SWORD = 1;
	public const int TOWER_TYPE_GUN = 2;
	public const int TOWER_TYPE_FLAME = 3;
	public const int TOWER_TYPE_MORTAR = 4;
	public const int TOWER_TYPE_MISSILE = 5;
	public const int TOWER_TYPE_RAYGUN = 6;
	public const int TOWER_TYPE_MAGNUM = 7;
	// Counted as the barricade towers (family 8) in the Flurry tower log.
	public const int TOWER_TYPE_SLOW = 8;
}

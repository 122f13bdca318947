namespace TowerRecords
{
	/// <summary>
	/// Tower families: a tower model id divided by 100.
	/// </summary>
	public enum TOWER_CATEGORY
	{
		MELEE = 1,
		GUN = 2,
		FLAME = 3,
		MORTAR = 4,
		MISSILE = 5,
		LASER = 6,
		EMPPOWERUP = 7,
		BARRICADE = 8
	}
}

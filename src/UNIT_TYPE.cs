namespace MonsterRecords
{
	/// <summary>
	/// What UnitBase.GetUnitType() returns: ground monsters 0, flying units 1.
	/// </summary>
	public enum UNIT_TYPE
	{
		MONSTER = 0,
		FLYING = 1
	}
}

/// <summary>
/// A unit (enemy) id. Cast from an int, it passes as that int wherever the tutorial takes a unit
/// id.
/// </summary>
public struct ID_UNIT
{
	private int id;

	public static explicit operator ID_UNIT(int id)
	{
		ID_UNIT unit;
		unit.id = id;
		return unit;
	}

	public static implicit operator int(ID_UNIT unit)
	{
		return unit.id;
	}
}

/// <summary>
/// A tower model id (e.g. 111, 624). Cast from an int, it passes as that int wherever the tutorial
/// takes a tower id.
/// </summary>
public struct ID_OBJ
{
	private int id;

	public static explicit operator ID_OBJ(int id)
	{
		ID_OBJ obj;
		obj.id = id;
		return obj;
	}

	public static implicit operator int(ID_OBJ obj)
	{
		return obj.id;
	}
}

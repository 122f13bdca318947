/// <summary>
/// Five logging levels with implicit values from None as 0 to OnlyErrors as 4.
/// </summary>
public enum PathLog
{
	None,
	Normal,
	Heavy,
	InGame,
	OnlyErrors
}

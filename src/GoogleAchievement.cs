/// <summary>
/// Achievement numbers for GameData.UnlockAchievement that are named rather than written out.
/// </summary>
public static class GoogleAchievement
{
	// The ether laser kills a unit.
	public const int OMG = 11;
	// The ether laser hits five or more at once.
	public const int Wow = 12;
}

/// <summary>
/// GMS log categories (the actionID of GameData.GMS_AddData).
/// </summary>
public static class GameDataManager
{
	public static class GMS_CATEGORY
	{
		// Card compose. The other ids in use: 101 crystal purchase, 102 card sell, 104 silver eye,
		// 105 gift, 111 stage end, 112 Tapjoy award.
		public const int CARD = 103;
	}
}

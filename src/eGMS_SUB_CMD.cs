/// <summary>
/// GMS log actions for the card system (the actionID of GameData.GMS_AddData).
/// </summary>
public enum eGMS_SUB_CMD
{
	// Cards bought in the card shop.
	GSC_CARD_GETINFO = 106,
}

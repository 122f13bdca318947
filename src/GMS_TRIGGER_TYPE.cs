/// <summary>
/// GMS log actions raised by the game itself (the actionID of GameData.GMS_AddData).
/// </summary>
public static class GMS_TRIGGER_TYPE
{
	// The stage-end action, as UI_Scene_StageResult logs it.
	public const int Stage_End_Salvage = 111;
}

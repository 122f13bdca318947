/// <summary>
/// GMS item ids (the itemID of GameData.GMS_AddData).
/// </summary>
public enum GMS_DATA_PARAM
{
	// Crystals.
	Salvage = 20001,
	// Base of the stage record ids: Wave + stage * 100 + mode * 10 (+ grade).
	Wave = 80000,
}

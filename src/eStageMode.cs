/// <summary>
/// Compared with GameData.StageMode (a STAGEMODE), so its members are STAGEMODE constants.
/// </summary>
public static class eStageMode
{
	public const STAGEMODE NORMAL = STAGEMODE.NORMAL;
}

/// <summary>
/// The debug switch that opens every stage, with its hell and endless modes, on the stage select
/// screen. Init reads the build's debug switches; Release turns it off again.
/// </summary>
public static class DebugModeControl
{
	private static bool allStageUnlocked = false;

	public static bool IsAllStageUnlocked
	{
		get { return allStageUnlocked; }
	}

	public static void Init()
	{
		allStageUnlocked = ComponentSwitch.All_Stage_Unlock || ComponentSwitch.openDebugModeForUsers;
	}

	public static void Release()
	{
		allStageUnlocked = false;
	}
}

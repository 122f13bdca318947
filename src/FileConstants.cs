/// <summary>
/// Data paths relative to the data root. A folder name without a trailing '/' is meant for
/// CFileManager.GetFileListInDirectory, whose names then start with '/' ("wave" + "/Stage01" + ".pdt").
/// </summary>
public static class FileConstants
{
	public const string TowerDirectory = "tower";
	public const string TowerExt = ".tpd";
	public const string CSVfileExt = ".pdt";
	public const string WaveDirectory = "wave";
	public const string WaveUIDirectory = "waveui";
	public const string CoreDirectory = "core";
	public const string CoreEtherDataPath = "core/CoreEther.pdt";
	public const string StageTowerDirectory = "stagetower";
	public const string MapDirectory = "navimap";
	public const string MapExt = ".wzd";
	public const string ETC = "ETC";
	public const string Market = "Market";
	public const string HighScoreDataPath = "ETC/HighScore.pdt";
	public const string Stage = "Stage";
	public const string TacticalAnalysisDirectory = "TacticalAnalysis";
}

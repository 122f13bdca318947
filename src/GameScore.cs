/// <summary>
/// The score of one stage. Towers add points as they are built, sold and deal damage; CalculateScore
/// adds the resources and the main cores' HP at the end. Hell mode doubles every point. A new one is
/// made for each stage (GameAssetManagers.Init).
/// </summary>
public class GameScore
{
	public static class ScorePoint
	{
		public static int resourceGain = 1;
		public static int resourceLeft = 2;
		public static int resourceMaxpoint = 1;
		public static int coreMainRemainHP = 10;
		public static int towerBuild = 10;
		public static int towerSell = -5;
		public static float towerDamage = 0.01f;
	}

	private int maxMoney;
	private int towerPoint;
	private float damagePoint;

	public int TotalGameScore { get; private set; }
	public int ResourceScore { get; private set; }
	public int CoreScore { get; private set; }
	public int ResourceGain { get; private set; }
	public int ResourceLeft { get; private set; }
	public int ResourecRecord { get; private set; }
	public int MainCoreRemainHP { get; private set; }

	/// <summary>
	/// Keeps the highest balance it is given.
	/// </summary>
	public int MaxMoney
	{
		set
		{
			if (value > maxMoney)
			{
				maxMoney = value;
			}
		}
	}

	public void ScoreTowerBuildPoint()
	{
		towerPoint += ScorePoint.towerBuild;
	}

	public void ScoreTowerSellPoint()
	{
		towerPoint += ScorePoint.towerSell;
	}

	public void ScoreTowerDamagePoint(float damage)
	{
		damagePoint += damage * ScorePoint.towerDamage;
	}

	/// <summary>
	/// Resource gain is the waves' resource score (WaveControlBase.GetResourceScore).
	/// </summary>
	public void CalculateScore()
	{
		GameContext context = GameContext.GetInstance;
		WaveControlBase waveControl = GameAssetManagers.GetInstance.waveControl;
		int mag = context.gameData.StageMode == STAGEMODE.HELL ? 2 : 1;

		ResourceGain = waveControl != null ? waveControl.GetResourceScore(1) : 0;
		ResourceLeft = context.gameData.Money;
		ResourecRecord = maxMoney;
		MainCoreRemainHP = (int)(CorePool.GetInstance.GetMainCoreListCurrentTotalHP() + 0.5f);

		ResourceScore = (ResourceGain * ScorePoint.resourceGain + ResourceLeft * ScorePoint.resourceLeft
			+ ResourecRecord * ScorePoint.resourceMaxpoint) * mag;
		CoreScore = MainCoreRemainHP * ScorePoint.coreMainRemainHP * mag;
		TotalGameScore = ResourceScore + CoreScore + (towerPoint + (int)damagePoint) * mag;
	}
}

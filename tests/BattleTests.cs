using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Scaleform;
using UnityEngine;
using Xunit;

// A battle as the start plays it (player/: Program.Run from the logo to the main menu, then the stage
// select's buttons), driven by taps on the bases, the build menu's buttons and frames: towers, cores,
// the wave file's events, checkpoints and the endless mode.
[Collection("Game")]
public class BattleTests
{
	// A fresh game (a new save; the engine and the game's singletons new) started by the start up to the
	// main menu, with the stage open as the one before it opens it; then the stage select starts the stage
	// (endless: once stage 1 is cleared, which opens that mode; cleared: played again, without its
	// tutorial) and the frames run until its HUD is up. The lines the engine logs go to log, if given.
	internal static GameContext Play(int stage, bool endless = false, bool cleared = false, Action<string> log = null)
	{
		FreshGame.Reset(Directory.CreateTempSubdirectory("battle").FullName);
		EngineLoop.Log = log ?? (line => { });
		Program.Run(new StringReader("wait 1\ncall LogoIntro EndFrameLogoIntro\nwait 1\ncall Opening EndFrameOpening\nwait 1\ncall Title OnEndTitleAni\ncall Title OnScreen\nwait 3"));
		GameContext context = GameContext.GetInstance;
		context.gameData.UnlockStage(stage);
		if (endless || cleared)
			context.gameData.SetClearMode(stage);
		SFManager.Call("MainMenu", "OnNo_warningClicked");
		SFManager.Call("MainMenu", "Main_StartGame_Clicked");
		Run(1);
		SFManager.Call("StageSelect", "OnBtnStageS", stage);
		if (endless)
			SFManager.Call("StageSelect", "OnModeEndless");
		SFManager.Call("StageSelect", "StartStage_Clicked", stage);
		Run(4);
		if (stage == 1 && !endless)
			SFManager.Call("Tutorial", "OnCancel_tutorialClicked");
		return context;
	}

	internal static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += Program.Step)
			EngineLoop.Frame(Program.Step);
	}

	internal static void RunUntil(Func<bool> done)
	{
		for (int frame = 0; !done(); frame++)
		{
			Assert.True(frame < 200 * 30, "timed out");
			EngineLoop.Frame(Program.Step);
		}
	}

	static float StageTime { get { return GameContext.GetInstance.gameData.StageTime; } }
	static IngameMapManager Map { get { return GameAssetManagers.GetInstance.ingameMapManager; } }

	// Taps the middle of a base on the screen, then presses a button of the menu that opens (twice, as a
	// player does: the first press selects it, the second builds). Gives what the build cost.
	internal static int Build(int baseIndex, string button)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(Map.GetCurrenteMapTemplate().BaseTower[baseIndex]._v3PositionCenter);
		EngineLoop.Tap(p.x, p.y);
		Run(0.2f);
		int money = GameContext.GetInstance.gameData.Money;
		SFManager.Call("TowerBuildUI", button);
		SFManager.Call("TowerBuildUI", button);
		EngineLoop.Frame(Program.Step);
		money -= GameContext.GetInstance.gameData.Money;
		Run(0.1f);
		return money;
	}

	internal static TowerBase TowerOn(int baseIndex)
	{
		return Map.GetBaseTowerbyIndex(baseIndex);
	}

	static bool Ready(int baseIndex, int model)
	{
		TowerBase t = TowerOn(baseIndex);
		return t != null && t.towerModelID == model && !t.IsBuild();
	}

	internal static List<UnitBase> Units()
	{
		List<UnitBase> units = new List<UnitBase>();
		IEnumerator<UnitBase> e = UnitPool.GetInstance.GetUnitEnumerator();
		while (e.MoveNext())
			units.Add(e.Current);
		return units;
	}

	// Stage 1 opens with its tutorial's pop-up, which blocks the HUD's input until the player cancels it.
	// A tap on an empty base opens its build menu, also while another base's menu is open.
	[Fact]
	public void StageLoadsAndATappedBaseBuildsTheTowerForItsPrice()
	{
		List<string> log = new List<string>();
		GameContext context = Play(1, log: log.Add);
		Assert.Contains(log, line => line.EndsWith("SetInputEnable(False)"));
		Assert.EndsWith("SetInputEnable(True)", log.FindLast(line => line.Contains("SetInputEnable")));

		Assert.Equal(4, Map.GetCurrenteMapTemplate().BaseTower.Count);
		Assert.Equal(100f, CorePool.GetInstance.GetMainCoreListCurrentTotalHP());
		Assert.Equal(211, TowerOn(3).towerModelID);
		Assert.Equal(200, context.gameData.Money);

		// Base 1's menu open, a tap on base 0 opens base 0's in its place; a second tap closes it.
		UI_Scene_TowerBuild menu = (UI_Scene_TowerBuild)SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_TOWERBUILD_UI);
		foreach ((int tapped, bool shown) in new[] { (1, true), (0, true), (0, false) })
		{
			Vector3 p = Camera.main.WorldToScreenPoint(Map.GetCurrenteMapTemplate().BaseTower[tapped]._v3PositionCenter);
			EngineLoop.Tap(p.x, p.y);
			Run(0.2f);
			Assert.Equal(shown, menu.IsShowBuildMenu());
		}

		Assert.Equal(50, Build(0, "onTouchSubmachine"));
		Assert.Equal(211, TowerOn(0).towerModelID);

		// Short of the price the button refuses.
		context.gameData.Money = 40;
		Run(1);
		Assert.Equal(0, Build(1, "onTouchSubmachine"));
		Assert.Null(TowerOn(1));
	}

	// Stage 1's first walkers (bio, small) meet the towers on bases 0 and 3 (211: attack 4, range 2):
	// the first hit lands on a unit in range of the tower whose turret faces it, and takes 4 x 1.3 x 1.3.
	[Fact]
	public void TowerTurnsToAUnitInItsRangeAndHitsItForItsDamage()
	{
		Play(1);
		Build(0, "onTouchSubmachine");

		RunUntil(() => Units().Exists(u => u.m_UnitEnegy < 40f));

		UnitBase hit = Assert.Single(Units(), u => u.m_UnitEnegy < 40f);
		Assert.Equal(40f - 4f * 1.3f * 1.3f, hit.m_UnitEnegy, 3);
		TowerBase shooter = new List<TowerBase>(TowerPool.GetInstance.GetTowerList()).Find(t => (t.transform.position - hit.transform.position).magnitude <= 2f);
		Vector3 aim = shooter.rotationAxis.transform.forward, toUnit = hit.getCenterWeight() - shooter.rotationAxis.transform.position;
		Assert.True(Vector3.Angle(aim, toUnit) < 10f);
	}

	[Fact]
	public void UpgradeCostsTheNewPriceAndSellingRefundsTheValue()
	{
		Play(1);
		Build(0, "onTouchSubmachine");
		RunUntil(() => Ready(0, 211));

		Assert.Equal(70, Build(0, "onTouchMachine"));
		RunUntil(() => Ready(0, 212));

		Assert.Equal(-60, Build(0, "onTouchSalvage"));
		Run(3);
		Assert.Null(TowerOn(0));
	}

	// A laser upgraded to the beam (623) is aimed on the angle screen before it is built; the top beam
	// (624) can be turned again with its rotate button.
	[Fact]
	public void BeamTowerIsAimedWhereThePlayerTurnsIt()
	{
		GameContext context = Play(4, cleared: true);
		context.gameData.Money = 1000;
		Build(0, "onTouchLaser");
		RunUntil(() => Ready(0, 611));
		Build(0, "onTouchTwin_Laser");
		RunUntil(() => Ready(0, 612));

		Build(0, "onTouchLaser_beam");
		SFManager.Call("TowerAngle", "onWestClicked");
		SFManager.Call("TowerAngle", "onOKClicked");
		RunUntil(() => Ready(0, 623));
		Assert.True(Vector3.Angle(Vector3.left, Beam()) < 1f);

		Build(0, "onTouchEnergy_beam");
		SFManager.Call("TowerAngle", "onOKClicked");
		RunUntil(() => Ready(0, 624));
		Build(0, "onTouchRotate");
		SFManager.Call("TowerAngle", "onSouthClicked");
		SFManager.Call("TowerAngle", "onOKClicked");
		Run(0.5f);
		Assert.True(Vector3.Angle(Vector3.back, Beam()) < 1f);
	}

	static Vector3 Beam()
	{
		return TowerOn(0).transform.root.GetComponentInChildren<LaserEnergy>().transform.parent.forward;
	}

	// The options' navi line, on in a new game: from each start base a path arrow walks its A* path to the
	// core, and DrawNaviLine draws that path point by point (0.05 above it) as a line.
	[Fact]
	public void RouteLineHoldsThePathTheArrowWalksToTheCore()
	{
		Play(1);
		Run(2);

		UIArrowMover arrow = (UIArrowMover)Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(UIArrowMover)));
		Vector3 start = Map.GetCurrenteMapTemplate().StartbaseList[0].CenterPos, core = Map.GetCurrenteMapTemplate().MainCoreList[0].CenterPos;
		VectorLine line = GameAssetManagers.GetInstance.unitSpawnManager.VectorLineObjects.FindLast(l => l != null);
		Assert.Equal("DrawnLine", line.name);
		Assert.Equal(arrow.path, line.points3);
		Assert.True((arrow.path[0] - start).magnitude < 0.5f);
		Assert.True((arrow.path[arrow.path.Length - 1] - core).magnitude < 1f);
		Assert.True((arrow.transform.position - start).magnitude > 0.5f);
	}

	// Stage 1 with one tower of the player's: the walkers take the A* path and the flyers their route to
	// the core, and hit it until it falls; the stage is lost.
	[Fact]
	public void UnitsReachTheCoreAndTheStageIsLostWhenItFalls()
	{
		GameContext context = Play(1);
		Build(0, "onTouchSubmachine");

		RunUntil(() => SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_STAGERESULT) != null);

		Assert.True(context.stage.IsStageOver());
		Assert.False(context.stage.IsStageClear());
		Assert.Equal(0, (int)(CorePool.GetInstance.GetMainCoreListCurrentTotalHP() + 0.5f));
		Vector3 core = Map.GetCurrenteMapTemplate().MainCoreList[0].CenterPos;
		Assert.All(Units(), u => Assert.True((u.positionUnit - core).magnitude < 3f));
		Assert.Contains(Units(), u => u is UnitFlying);
		Assert.Contains(Units(), u => u is UnitWalking);
	}

	// Stage 4's wave file: rain at 5 s (a laser, 8 x 1.3 against bio, hits at 70 %), a checkpoint at 20 s,
	// the map change at 25 s (its second layout has two bases), a second wave at 30 s; every unit dies and
	// the stage is won. Score: 2 waves + 2 x money left + the most money held (300), 10 x core HP, 10 for
	// the one tower built and 1 per 100 damage dealt (6 walkers of 40 HP, the last hits counted whole).
	[Fact]
	public void WaveFileEventsRunAndTheStageIsWonWithItsScore()
	{
		GameContext context = Play(4, cleared: true);
		Build(0, "onTouchLaser");

		RunUntil(() => StageTime > 6f);
		Assert.Equal(Weather.Rainy, context.gameData.CurrentWeather);
		RunUntil(() => Units().Exists(u => u.m_UnitEnegy < 40f));
		Assert.Equal(40f - 8f * 0.7f * 1.3f, Assert.Single(Units(), u => u.m_UnitEnegy < 40f).m_UnitEnegy, 3);
		RunUntil(() => StageTime > 21f);
		Assert.Equal(4, context.gameData.CheckpointAvailable());
		RunUntil(() => StageTime > 26f);
		Assert.Equal(1, Map.m_MapIndex);
		Assert.Equal(2, Map.GetCurrenteMapTemplate().BaseTower.Count);
		RunUntil(() => SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_STAGERESULT) != null);
		Run(0.1f);

		Assert.True(context.stage.IsStageClear());
		Assert.Equal(0, context.gameData.CheckpointAvailable());
		GameScore score = context.gameData.gameScore;
		Assert.Equal(2 * 1 + context.gameData.Money * 2 + 300 * 1, score.ResourceScore);
		Assert.Equal(score.MainCoreRemainHP * 10, score.CoreScore);
		Assert.Equal(score.ResourceScore + score.CoreScore + 10 + 2, score.TotalGameScore);
	}

	// Left after stage 4's checkpoint (20 s), the stage resumes from the main menu with its towers, money,
	// time and weather.
	[Fact]
	public void CheckpointResumesTheStageFromTheMainMenu()
	{
		GameContext context = Play(4, cleared: true);
		Build(0, "onTouchLaser");
		RunUntil(() => context.gameData.CheckpointAvailable() > 0);
		int money = context.gameData.Money, wave = GameAssetManagers.GetInstance.waveControl.GetWaveCount();

		context.sceneMover.GotoMainMenu();
		Run(4);
		Assert.Null(context.stage);
		SFManager.Call("MainMenu", "OnNo_warningClicked");
		SFManager.Call("MainMenu", "Main_ResumeGame_Clicked");
		Run(5);

		Assert.Equal(611, TowerOn(0).towerModelID);
		Assert.Equal(money, context.gameData.Money);
		Assert.Equal(wave, GameAssetManagers.GetInstance.waveControl.GetWaveCount());	// its checkpoint row fired again
		Assert.InRange(StageTime, 20f, 26f);
		Assert.Equal(Weather.Rainy, context.gameData.CurrentWeather);
	}

	// The endless stage plays no wave file: a wave of its own every 15 s from 20 s on.
	[Fact]
	public void EndlessStageKeepsSendingWavesOfItsOwn()
	{
		GameContext context = Play(1, true);
		Build(0, "onTouchSubmachine");

		RunUntil(() => StageTime > 66f);

		Assert.IsType<CEndlessStage>(context.stage);
		Assert.Equal(5, GameAssetManagers.GetInstance.waveControl.GetWaveCount());
		Assert.Equal(80f, GameAssetManagers.GetInstance.waveControl.GetCurrentWaveProperty().m_Time);
		Assert.NotEmpty(Units());
	}

	// The endless portal takes a life for each enemy that passes it; the path arrows, sent again at each
	// tower built, are not enemies and take none.
	[Fact]
	public void PathArrowsTakeNoLifeAtTheEndlessPortal()
	{
		Play(1, true);
		Build(0, "onTouchSubmachine");
		Build(1, "onTouchSubmachine");
		Run(5);

		Assert.Equal(15f, CorePool.GetInstance.GetMainCoreListCurrentTotalHP());
	}

	// Stage 2 (map 01), played again, offers the slow (711) and the flame up to the napalm (323); with the
	// barricade in its pass sold, the walkers take the middle road between them. A walker in the slow's
	// range walks at 711's 0.5 of its speed; the napalm's first hit (5 x 1.3 x 1.3, on each walker in its
	// flame) sets it burning (323: 3 HP a second for 3 s), and the burn takes its first 3 HP in the same frame.
	[Fact]
	public void SlowAndNapalmTowersSlowAndBurnTheWalkersInTheirRange()
	{
		GameContext context = Play(2, cleared: true);
		context.gameData.Money = 1000;
		Build(2, "onTouchSalvage");
		Build(3, "onTouchSlow");
		Build(4, "onTouchFlame");
		RunUntil(() => Ready(4, 311));
		Build(4, "onTouchLong_flame");
		RunUntil(() => Ready(4, 312));
		Build(4, "onTouchNapalm");

		Vector3 slow = TowerOn(3).transform.position;
		RunUntil(() => Units().Exists(u => (u.positionUnit - slow).magnitude < 1.8f));
		UnitBase walker = Units().Find(u => (u.positionUnit - slow).magnitude < 1.8f);
		Run(0.3f);
		Assert.Equal(0.5f, walker.m_SecondState[(int)UnitBase.SECOND_STATE.DOWNSPEED].StateValue);
		Assert.Equal(walker.speedmove * 0.5f, walker.GetComponent<UnitwalkingMover>().speed);

		RunUntil(() => Units().Exists(u => u.m_UnitEnegy < 40f));
		UnitBase burning = Units().Find(u => u.m_UnitEnegy < 40f);
		Assert.Equal(40f - 5f * 1.3f * 1.3f - 3f, burning.m_UnitEnegy, 3);
		Assert.Equal(3f, burning.m_SecondState[(int)UnitBase.SECOND_STATE.POISON].StateValue);
	}

	// The endless core holds one ether. The laser armed takes it and, pressed again, is disarmed and
	// gives it back; once the core is hit, repair pressed with the laser armed sets it healing with that
	// same ether.
	[Fact]
	public void EndlessCoresEtherArmsTheLaserAndGoesBackOrToTheRepair()
	{
		Play(1, true);
		CorePool cores = CorePool.GetInstance;
		Assert.Equal(1, cores.CurrentEtherCount);

		SFManager.Call("InGameHUD", "Eter_Attack_Clicked");
		Assert.Equal(0, cores.CurrentEtherCount);
		SFManager.Call("InGameHUD", "Eter_Attack_Clicked");
		Assert.Equal(1, cores.CurrentEtherCount);

		Build(0, "onTouchBarricade");
		RunUntil(() => cores.GetMainCoreListCurrentTotalHP() < 15f);
		SFManager.Call("InGameHUD", "Eter_Attack_Clicked");
		SFManager.Call("InGameHUD", "Eter_Repair_Clicked");
		CoreBase main = cores.GetMainCoreList()[0];
		Assert.Equal(ETHER_TYPE.HEAL, main.EtherMode);
		Assert.Equal(0, cores.CurrentEtherCount);
	}

	// A stage left from the pause menu while the time stop runs ends it: the stage started again (here
	// restarted) stops time with its ether.
	[Fact]
	public void TimeStopWorksAgainInTheStageRestartedDuringIt()
	{
		Play(1, true);
		SFManager.Call("InGameHUD", "Eter_TimeStop_Clicked");
		Run(0.2f);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(CoreTimedEther)));

		SFManager.Call("InGameHUD", "OptionCliked_InGame");
		Run(0.2f);
		SFManager.Call("PauseMenu", "Pause_StartGame_Clicked");
		SFManager.Call("CheckButton", "OnYes_exitClicked");
		Run(4);
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(CoreTimedEther)));
		Assert.Equal(1, CorePool.GetInstance.CurrentEtherCount);

		SFManager.Call("InGameHUD", "Eter_TimeStop_Clicked");
		Run(0.2f);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(CoreTimedEther)));
		Build(0, "onTouchBarricade");
		RunUntil(() => CoreTimedEther.GetCurrentEtherMode() == ETHER_TYPE.NONE);	// its flags are static: the time stop ends here
	}
}

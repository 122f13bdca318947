using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using Xunit;

// Enemy units and waves (src/UnitBase, UnitFlying, WaveControl, WaveRuntimeBuilder, CUnitTemplate, ...)
// on the stage 1 data: navimap/Stage21_00.wzd, wave/Stage21.pdt, unit/Enemy.upd.
[Collection("Game")]
public class UnitsTests
{
	// A normal stage whose wave step runs on its own, as CNormalStage.UpdateIngame runs it each frame.
	class WaveStage : CNormalStage
	{
		public override void Update(float delta)
		{
		}

		public void Step()
		{
			UpdateWave();
			GameAssetManagers.GetInstance.unitSpawnManager.UpdateUnitCreateQueue();
		}
	}

	// A unit prefab as the UnitFactory holds it, named with its model id.
	static GameObject Prefab(int id)
	{
		GameObject prefab = (GameObject)Resources.Load("test/unit" + id);
		prefab.name = id.ToString();
		if (id < 1000)
		{
			prefab.AddComponent<Seeker>();
			prefab.AddComponent<UnitwalkingMover>();
			prefab.AddComponent<UnitWalking>();
		}
		else
		{
			prefab.AddComponent<UnitFlying>();
		}
		return prefab;
	}

	// The stage 1 battle as GameAssetManagers.Init builds it, less the HUD.
	static WaveStage LoadStage1(bool endless)
	{
		EngineLoop.Reset();
		EngineLoop.Rethrow = true;
		UnitPool.GetInstance.DestoryUnits();
		GameContext context = GameContext.GetInstance;
		context.StageNum = 1;
		context.StageMapNum = 21;
		context.isEndlessMode = endless;
		context.stage = null;
		context.gameData.StageTime = 0;
		context.gameData.isGameStart = true;
		context.voicePlayer = new GameObject("voice").AddComponent<VoicePlayer>();
		foreach (int id in new[] { 1, 5, 1010 })
		{
			context.gameData.SetSawUnit(id, true);
		}

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		GameObject mapFactory = new GameObject("MapFactory");
		mapFactory.tag = "MapFactory";
		mapFactory.AddComponent<CMapFactory>();
		GameObject unitFactory = new GameObject("UnitFactory");
		unitFactory.tag = "UnitFactory";
		unitFactory.AddComponent<CUnitFactory>().m_UnitModel = new[] { Prefab(1), Prefab(5), Prefab(1010) };
		((GameObject)Resources.Load("EnviFX/fx_TelePort")).AddComponent<AudioSource>();

		GameAssetManagers managers = GameAssetManagers.GetInstance;
		managers.ingameUI = new IngameUI();
		// The wave-1 message needs the HUD; its object is left off, so the message is skipped.
		GameObject hud = new GameObject("SF_UI");
		hud.SetActive(false);
		managers.ingameUI.MessageTextUI = hud.AddComponent<InGameTextMsgMgr>();
		managers.ingameMapManager = new IngameMapManager();
		managers.ingameMapManager.SetMapTemplate("Stage21");
		managers.ingameMapManager.SetNaviMapModel(0);
		managers.unitSpawnManager = UnitSpawnManager.CreateUnitSpawnManager(endless);
		managers.unitSpawnManager.NewUnitQueue();
		managers.waveControl = WaveControlBase.CreateWaveControl(endless);
		managers.waveControl.SetWave("Stage21");
		context.StartEvent("Stage Start");
		return new WaveStage();
	}

	static List<UnitBase> Units()
	{
		List<UnitBase> units = new List<UnitBase>();
		IEnumerator<UnitBase> e = UnitPool.GetInstance.GetUnitEnumerator();
		while (e.MoveNext())
		{
			units.Add(e.Current);
		}
		return units;
	}

	static void RunUntil(WaveStage stage, float stageTime)
	{
		GameData data = GameContext.GetInstance.gameData;
		while (data.StageTime < stageTime)
		{
			EngineLoop.Frame(0.1f);
			data.StageTime += 0.1f;
			stage.Step();
		}
	}

	// Stage 1: wave 1 (4 walkers) at 10 s, wave 2 (6 walkers, 2 flyers) at 30/32 s, one unit out of each
	// spawn point every half second.
	[Fact]
	public void WavesSpawnTheirEnemiesAtTheirTimes()
	{
		WaveStage stage = LoadStage1(false);

		RunUntil(stage, 9.9f);
		Assert.Empty(Units());
		RunUntil(stage, 12.5f);
		Assert.Equal(4, Units().Count);
		Assert.All(Units(), u => Assert.Equal(1, u.getModelID()));
		Assert.All(Units(), u => Assert.Equal(1, u.BirthDay));

		RunUntil(stage, 36f);
		List<UnitBase> flyers = Units().FindAll(u => u is UnitFlying);
		Assert.Equal(2, flyers.Count);
		Assert.Equal(12, Units().Count);
		Vector3 routeStart = GameAssetManagers.GetInstance.ingameMapManager.navimeshCurrent.splinecurve.getLineGuide(0)[0]._posSectionStart;
		Assert.All(flyers, f => Assert.Equal(2, f.BirthDay));
		Assert.All(flyers, f => Assert.True((f.positionUnit - routeStart).magnitude < 0.01f));
		Assert.Equal(4, GameAssetManagers.GetInstance.waveControl.GetWaveCount());
		Assert.Equal(3, GameAssetManagers.GetInstance.waveControl.GetEndWaveNumber());
	}

	// A flyer of wave 3 (40 HP, 10 shield) flies its route, at half speed while slowed; a burn eats its
	// shield and then its HP once a second; the killing hit pays its reward and, as the wave's last
	// unit, drops the wave bonus cube.
	[Fact]
	public void UnitIsSlowedAndBurnedThenDiesAndDropsItsReward()
	{
		WaveStage stage = LoadStage1(false);
		GameContext context = GameContext.GetInstance;
		context.stage = stage;
		GameObject unitObject = GameObject.FindWithTag("UnitFactory").GetComponent<CUnitFactory>().NewUnitInstantiate(1010, Vector3.zero, Quaternion.identity);
		UnitFlying unit = unitObject.GetComponent<UnitFlying>();
		unit.InitUnitProperty(1010, 0, 0, 0, 0);
		unit.unitCountOfWave = 4;
		EngineLoop.Frame(0.1f);
		EngineLoop.Frame(0.1f);

		Vector3 before = unit.positionUnit;
		EngineLoop.Frame(0.5f);
		float fullStep = (unit.positionUnit - before).magnitude;
		unit.SetSecondState(UnitBase.SECOND_STATE.DOWNSPEED, 0.5f, 3f);
		before = unit.positionUnit;
		EngineLoop.Frame(0.5f);
		Assert.InRange((unit.positionUnit - before).magnitude / fullStep, 0.45f, 0.55f);

		unit.SetSecondState(UnitBase.SECOND_STATE.BURN, 10f, 2.5f);
		EngineLoop.Frame(0.1f);
		Assert.Equal(0f, unit.m_UnitShield);
		Assert.Equal(40f, unit.m_UnitEnegy);
		EngineLoop.Frame(1f);
		Assert.Equal(30f, unit.m_UnitEnegy);

		context.gameData.Money = 100;
		DamageProperty hit = new DamageProperty();
		hit.Damage = 50;
		hit.AttackTowerID = 511;
		unit.ApplyDamage(hit);

		Assert.True(unit.IsUnitDie());
		Assert.Null(UnitPool.GetInstance[unit.id]);
		Assert.Equal(115, context.gameData.Money);
		RewardObject cube = Assert.Single(RewardObject.GetRewardCubeList);
		Assert.Equal(4, cube.resource);
		Object.Destroy(cube.gameObject);
		EngineLoop.Frame(UNITBASE_CONSTANTS.DIE_DESTROY_TIME + 0.1f);
		Assert.True(unitObject == null);
		context.stage = null;
	}

	// The endless stage has no wave file of its own to play: after the stage's core event it builds wave
	// after wave from the stage's enemies, each bigger, stronger and faster, and one is always waiting.
	[Fact]
	public void EndlessStageBuildsWavesOfItsOwn()
	{
		WaveStage stage = LoadStage1(true);
		WaveControlBase waves = GameAssetManagers.GetInstance.waveControl;

		Assert.Equal((int)EVENT_PRESET.CORE_ON, waves.GetCurrentWaveProperty().m_Type);
		waves.AddWaveCount();
		List<WavePropertyForEndless> built = new List<WavePropertyForEndless>();
		for (int i = 0; i < 40; i++)
		{
			built.Add((WavePropertyForEndless)waves.GetCurrentWaveProperty());
			waves.AddWaveCount();
		}

		Assert.Equal(new[] { 1, 1010, 5, 1 }, built.GetRange(0, 4).ConvertAll(w => w.m_EnemyID));
		Assert.Equal(20f, built[0].m_Time);
		Assert.Equal(35f, built[1].m_Time);
		Assert.True(built[39].m_EnemyMaxCount > built[0].m_EnemyMaxCount);
		Assert.True(built[39].m_EnemyAddEnergy > built[0].m_EnemyAddEnergy);
		Assert.True(built[39].m_EnemySpeed > built[0].m_EnemySpeed);
		Assert.NotNull(waves.GetCurrentWaveProperty());

		// Wave 40 (the walker 1 again) spawns its units with the wave's extra HP and speed.
		GameAssetManagers.GetInstance.unitSpawnManager.SetUnitQueue(built[39]);
		EngineLoop.Frame(0.1f);
		GameAssetManagers.GetInstance.unitSpawnManager.UpdateUnitCreateQueue();
		UnitBase unit = Assert.Single(Units());
		Assert.Equal(40f + built[39].m_EnemyAddEnergy, unit.m_MaxUnitEnegy);
		Assert.Equal(0.8f * built[39].m_EnemySpeed, unit.speedmove, 4);
		GameContext.GetInstance.isEndlessMode = false;
	}

	// A time stop (the ether) pushes every wave not yet come by its whole seconds; those already
	// fired keep their time.
	[Fact]
	public void TimeStopPushesTheWavesStillToCome()
	{
		LoadStage1(false);
		WaveControlBase waves = GameAssetManagers.GetInstance.waveControl;
		waves.SetWaveCount(2);
		TimedEventHandler.TimedEventArgs stop = new TimedEventHandler.TimedEventArgs();
		stop.time = 12.7f;

		TimedEventHandler.GetInstance.PostMessage(TimedEventHandler.TIMEEVENT_TYPE.TIME_STOP, stop);

		Assert.Equal(10f, waves.GetPrevWaveProperty().m_Time);
		Assert.Equal(42f, waves.GetCurrentWaveProperty().m_Time);
		Assert.Equal(44f, waves.GetNextWaveProperty().m_Time);
	}

	// The shield takes the hit first, scaled by the tower's shield ratio, and only what breaks through
	// reaches HP (turned back into unscaled damage); with the shield switched off the hit goes to HP.
	[Fact]
	public void ShieldTakesTheHitFirstUnlessSwitchedOff()
	{
		LoadStage1(false);
		GameObject unitObject = GameObject.FindWithTag("UnitFactory").GetComponent<CUnitFactory>().NewUnitInstantiate(1010, Vector3.zero, Quaternion.identity);
		UnitFlying unit = unitObject.GetComponent<UnitFlying>();
		unit.InitUnitProperty(1010, 0, 0, 0, 0);
		DamageProperty hit = new DamageProperty();
		hit.Damage = 8;
		hit.RelData = new RelationData(0, 0, 0, 0, 2, 0);

		unit.ApplyDamage(hit);
		Assert.Equal(0f, unit.m_UnitShield);
		Assert.Equal(37f, unit.m_UnitEnegy);

		unit.m_UnitShield = 10;
		unit.SetSecondState(UnitBase.SECOND_STATE.INVALITYSHILD, 0, 5);
		unit.ApplyDamage(hit);
		Assert.Equal(10f, unit.m_UnitShield);
		Assert.Equal(29f, unit.m_UnitEnegy);
	}

	// A unit removed by UnitPool.DestoryUnits (checkpoint restore) leaves the pool without taking the
	// new unit that got its id.
	[Fact]
	public void DestroyedUnitDoesNotUnregisterTheUnitThatReusedItsId()
	{
		LoadStage1(false);
		CUnitFactory factory = GameObject.FindWithTag("UnitFactory").GetComponent<CUnitFactory>();
		UnitBase old = factory.NewUnitInstantiate(1, Vector3.zero, Quaternion.identity).GetComponent<UnitBase>();

		UnitPool.GetInstance.DestoryUnits();
		UnitBase restored = factory.NewUnitInstantiate(1, Vector3.zero, Quaternion.identity).GetComponent<UnitBase>();
		EngineLoop.Frame(0.1f);

		Assert.Equal(old.id, restored.id);
		Assert.Same(restored, UnitPool.GetInstance[restored.id]);
	}
}

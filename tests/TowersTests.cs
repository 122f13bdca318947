using System;
using System.Collections.Generic;
using Scaleform;
using UnityEngine;
using Xunit;

// Towers that throw shells and the core's laser in a running stage, as the start joins them: the
// endless mode of stage 1 opens every tower, the build menu's buttons build and upgrade them, the
// HUD's ether button and a tap fire the laser.
[Collection("Game")]
public class TowersTests
{
	static IngameMapManager Map { get { return GameAssetManagers.GetInstance.ingameMapManager; } }

	static void Tap(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		EngineLoop.Tap(p.x, p.y);
	}

	// Base 3's tower sold, the tower is built on base 0 and upgraded along its tree (each step once the
	// last is up); then, alone on the field, it takes energy or shield off an enemy within its range
	// (Tower.tpd): the mortar's shell (411), the railgun's shot (233, through 211 and 212) at a walker
	// on the road, the flame mortar's fire (333, through 311 and 312) all round it, the air mine (523,
	// through 511 and 512) that drifts up and homes in on a flyer. The first two hit the first walker
	// to come within range, within 2 s of its coming.
	[Theory]
	[InlineData(411, false, "onTouchMortar")]
	[InlineData(233, true, "onTouchSubmachine", "onTouchMachine", "onTouchRailgun")]
	[InlineData(333, true, "onTouchFlame", "onTouchLong_flame", "onTouchFlame_mortar")]
	[InlineData(523, false, "onTouchAntiAir", "onTouchAir_missileII", "onTouchQuad_airmine")]
	public void ShellTowerDamagesAnEnemyInItsRange(int model, bool walker, params string[] buttons)
	{
		GameContext context = BattleTests.Play(1, endless: true);
		context.gameData.Money = 1000;
		BattleTests.Build(3, "onTouchSalvage");
		foreach (string button in buttons)
		{
			TowerBase last = Map.GetBaseTowerbyIndex(0);
			BattleTests.Build(0, button);
			BattleTests.RunUntil(() => Map.GetBaseTowerbyIndex(0) != last && !Map.GetBaseTowerbyIndex(0).IsBuild());
		}
		TowerBase tower = Map.GetBaseTowerbyIndex(0);
		Assert.Equal(model, tower.towerModelID);
		Assert.Single(TowerPool.GetInstance.GetTowerList());

		float range = GameAssetManagers.GetInstance.towerConstructionManager.GetDefaultTowerInfoReference(model).m_AttackMaxRange;
		Dictionary<UnitBase, float> health = new Dictionary<UnitBase, float>();
		UnitBase hit = null, first = null;
		float entered = 0f;
		BattleTests.RunUntil(() =>
		{
			foreach (UnitBase u in BattleTests.Units())
			{
				if (!health.ContainsKey(u))
					health[u] = u.m_UnitEnegy + u.m_UnitShield;
				if (first == null && u is UnitWalking && (u.positionUnit - tower.transform.position).magnitude < range)
				{
					first = u;
					entered = context.gameData.StageTime;
				}
			}
			hit = new List<UnitBase>(health.Keys).Find(u => (!walker || u is UnitWalking) && u.m_UnitEnegy + u.m_UnitShield < health[u]);
			return hit != null;
		});
		Assert.InRange((hit.positionUnit - tower.transform.position).magnitude, 0f, range);
		if (walker)
		{
			Assert.Same(first, hit);
			Assert.InRange(context.gameData.StageTime - entered, 0f, 2f);
		}
	}

	// Base 3's tower sold, a damage boost (723, through 711 and 712) on base 1 raises the attack power of
	// the towers within its range (2.5) by its 0.2 (Tower.tpd); the ground missile (423, through 411 and
	// 412; 424 one step on) built on base 0 next to it fires missiles that carry the raised power: the
	// first hit on a walker (bio, small: 0.7 x 0.7 for this tower) takes its attack x 1.2 x 0.7 x 0.7.
	[Theory]
	[InlineData(423, 30f, "onTouchMortar", "onTouchLong_mortar", "onTouchGround_missile")]
	[InlineData(424, 40f, "onTouchMortar", "onTouchLong_mortar", "onTouchGround_missile", "onTouchGround_missileII")]
	public void GroundMissileNextToADamageBoostHitsHarder(int model, float attack, params string[] buttons)
	{
		GameContext context = BattleTests.Play(1, endless: true);
		context.gameData.Money = 1000;
		BattleTests.Build(3, "onTouchSalvage");
		Action<int, string[]> upgrade = (index, steps) =>
		{
			foreach (string button in steps)
			{
				TowerBase last = Map.GetBaseTowerbyIndex(index);
				BattleTests.Build(index, button);
				BattleTests.RunUntil(() => Map.GetBaseTowerbyIndex(index) != last && !Map.GetBaseTowerbyIndex(index).IsBuild());
			}
		};
		upgrade(1, new[] { "onTouchSlow", "onTouchSlowII", "onTouchDamage_boost" });
		upgrade(0, buttons);
		Assert.Equal(723, Map.GetBaseTowerbyIndex(1).towerModelID);
		Assert.Equal(model, Map.GetBaseTowerbyIndex(0).towerModelID);

		Dictionary<UnitBase, float> health = new Dictionary<UnitBase, float>();
		UnitBase hit = null;
		BattleTests.RunUntil(() =>
		{
			foreach (UnitBase u in BattleTests.Units())
				if (!health.ContainsKey(u))
					health[u] = u.m_UnitEnegy + u.m_UnitShield;
			hit = new List<UnitBase>(health.Keys).Find(u => u.m_UnitEnegy + u.m_UnitShield < health[u]);
			return hit != null;
		});
		Assert.IsType<UnitWalking>(hit);
		Assert.Equal(health[hit] - attack * 1.2f * 0.7f * 0.7f, hit.m_UnitEnegy + hit.m_UnitShield, 3);
	}

	// The laser armed on the HUD, a tap on an enemy marks the ground under it (the HUD's target mark);
	// 10 s later (CoreEther.pdt) the core's shell falls there and destroys it. A barricade, which does
	// not attack, starts the stage's clock; the enemy is one away from the core (which strikes those at
	// it), held where it was marked by the time stop (another ether skill; two ether given).
	[Fact]
	public void CoreLaserDestroysTheEnemyWhereItFalls()
	{
		BattleTests.Play(1, endless: true);
		BattleTests.Build(0, "onTouchBarricade");
		Vector3 core = Map.GetCurrenteMapTemplate().MainCoreList[0].CenterPos;
		Predicate<UnitBase> walker = u => u is UnitWalking && (u.positionUnit - core).magnitude > 3f;
		BattleTests.RunUntil(() => BattleTests.Units().Exists(walker));
		CorePool.GetInstance.CurrentEtherCount = 2;
		SFManager.Call("InGameHUD", "Eter_TimeStop_Clicked");
		BattleTests.Run(0.2f);
		UnitBase target = BattleTests.Units().Find(walker);
		Vector3 at = target.positionUnit;

		SFManager.Call("InGameHUD", "Eter_Attack_Clicked");
		BattleTests.Run(0.2f);
		Tap(at);
		BattleTests.Run(0.2f);
		CoreBase main = CorePool.GetInstance.GetMainCoreList()[0];
		Assert.Equal(ETHER_TYPE.CORE_BEAM, main.EtherMode);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(EtherAtkTargetPos)));
		BattleTests.Run(9f);
		Assert.False(target.IsUnitDie());

		BattleTests.RunUntil(() => main.EtherMode == ETHER_TYPE.NONE);
		BattleTests.Run(1f);
		Assert.True(target.IsUnitDie());
		Assert.Equal(0f, target.m_UnitEnegy);
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(EtherAtkTargetPos)));
		BattleTests.RunUntil(() => CoreTimedEther.GetCurrentEtherMode() == ETHER_TYPE.NONE);	// its flags are static: the time stop ends here
	}
}

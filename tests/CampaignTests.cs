using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Scaleform;
using UnityEngine;
using Xunit;

// The campaign's stages 2 to 4 as a player meets them: stage 2's tutorial by play (player/campaign.txt),
// walkers that find every road barricaded and attack what blocks them, and the silver eye's price on stage 4.
[Collection("Game")]
public class CampaignTests
{
	static GameData Data { get { return GameContext.GetInstance.gameData; } }

	// The campaign script from a fresh game up to stage 3: stage 1 and stage 2 by play, stage 2's tutorial
	// (eye, two barricades, the pass's barricade sold) to its last step, and the stage cleared.
	[Fact]
	public void StageTwosTutorialRunsToItsEndByPlay()
	{
		FreshGame.Reset(Directory.CreateTempSubdirectory("campaign").FullName);
		EngineLoop.Log = line => { };
		string script = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "player", "campaign.txt"));
		Program.Run(new StringReader(script.Substring(0, script.IndexOf("# stage 3"))));

		Assert.Equal(24, Data.TutorialCurrentState);
		Assert.Equal(4, Data.GetClearMode(2) & 4);
		Assert.True(Data.IsSilverEyeUsed());
	}

	// Stage 2 played again: its pass is barricaded; barricades on the left and right roads close the
	// others, so the walkers take the pass and attack its barricade.
	[Fact]
	public void WalkersAttackTheBarricadeThatClosesTheirLastRoad()
	{
		GameContext context = BattleTests.Play(2, cleared: true);
		context.gameData.Money = 50;	// this save never played stage 1's tutorial, which stage 2's money waits for
		BattleTests.Build(0, "onTouchBarricade");
		BattleTests.Build(1, "onTouchBarricade");
		TowerBase pass = BattleTests.TowerOn(2);
		float hp = pass.m_TowerHp;

		BattleTests.RunUntil(() => pass.m_TowerHp < hp);

		Assert.Equal(811, pass.towerModelID);
		Assert.Contains(BattleTests.Units(), u => u is UnitWalking && (u.positionUnit - pass.transform.position).magnitude < 1.5f);
		Assert.Equal(1200f, BattleTests.TowerOn(0).m_TowerHp);
	}

	// Stage 2's wave file brings a cruiser over the start base at 15 s (it arrives, then idles; the clock runs from the first
	// tower built); the next one, at 40 s, arrives in its turn and sends the first away (it leaves and is gone).
	[Fact]
	public void CruiserArrivesAndLeavesWhenTheNextOneComes()
	{
		BattleTests.Play(2, cleared: true).gameData.Money = 25;
		BattleTests.Build(0, "onTouchBarricade");
		BattleTests.RunUntil(() => Data.StageTime > 17f);
		CruiseAnimation first = (CruiseAnimation)Assert.Single(Object.FindObjectsOfType(typeof(CruiseAnimation)));
		Assert.True(first.animation.IsPlaying("Idle"));

		BattleTests.RunUntil(() => Object.FindObjectsOfType(typeof(CruiseAnimation)).Length == 2);
		CruiseAnimation second = System.Array.Find((CruiseAnimation[])Object.FindObjectsOfType(typeof(CruiseAnimation)), c => c != first);
		Assert.True(second.animation.IsPlaying("Arrive"));
		Assert.Equal("Leave", first.animation.clip.name);
		BattleTests.Run(1.5f);
		Assert.Same(second, Assert.Single(Object.FindObjectsOfType(typeof(CruiseAnimation))));
		Assert.True(second.animation.IsPlaying("Idle"));
	}

	// Stage 4's first play: after the ether skills' five tips the eye costs 20 crystals; with fewer the
	// window refuses and the eye stays unbought, with enough it is bought and the crystals are saved.
	[Fact]
	public void StageFoursEyeCostsTwentyCrystalsAndIsRefusedWithFewer()
	{
		Eye(1000 - 19);
		Assert.Equal(19, Data.GetUserCrystal);
		Assert.False(Data.IsSilverEyeUsed());
		Assert.NotNull(SWF_UI_Broker.GetInstance.GetSWFMovie(SWF_UI_Broker.SWF_INGAME_EYE));

		Eye(0);
		Assert.Equal(980, Data.GetUserCrystal);
		Assert.True(Data.IsSilverEyeUsed());
		Data.Load();
		Assert.Equal(980, Data.GetUserCrystal);
	}

	// The eye bought on stage 4 draws its route (TacticalAnalysis/Stage03_00.pdt, as the game's
	// CollectTacticsAnalysisData wrote it): the path the navigation arrow, sent as a tower is built,
	// walks from the start base.
	[Fact]
	public void EyeDrawsThePathTheNavigationArrowWalks()
	{
		Eye(0);
		BattleTests.Build(0, "onTouchLaser");
		BattleTests.Run(1);

		UIArrowMover arrow = (UIArrowMover)Assert.Single(Object.FindObjectsOfType(typeof(UIArrowMover)));
		List<VectorLine> drawn = (List<VectorLine>)typeof(TacticsAnalysis).GetField("routeLines", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		Assert.Equal(arrow.path, Assert.Single(drawn).points3);
	}

	static void Eye(int spent)
	{
		BattleTests.Play(4);
		Data.CrystalTransaction(TRANSACTION_TYPE.CARD_SYSTEM_PURCHASE, -spent);
		for (int tip = 0; tip < 5; tip++)
		{
			SFManager.Call("Tutorial", "OnOK_TipClicked");
			BattleTests.Run(0.5f);
		}
		Assert.Equal(31, Data.TutorialCurrentState);
		SFManager.Call("InGameHUD", "OnEyeClicked");
		BattleTests.Run(1);
		SFManager.Call("IngameEYE", "OnYes_eyeClicked");
		BattleTests.Run(0.5f);
	}
}

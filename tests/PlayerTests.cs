using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The start (player/): a script played from the logo to the stage 1 HUD, in-process on a fresh engine.
[Collection("Game")]
public class PlayerTests
{
	// Singletons other tests may have made against objects EngineLoop.Reset forgets: a fresh start needs new ones.
	static void Fresh<T>() where T : class
	{
		typeof(Singleton<T>).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
	}

	[Fact]
	public void ScriptGoesFromTheLogoToTheStage1Hud()
	{
		EngineLoop.Reset();
		Fresh<GameContext>();
		Fresh<GameAssetManagers>();
		Fresh<UnitPool>();
		Fresh<TowerPool>();
		Fresh<CorePool>();
		Fresh<TimedEventHandler>();
		EngineLoop.PersistentDataPath = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
		List<string> lines = new List<string>();
		EngineLoop.Log = lines.Add;

		Program.Run(new StringReader(string.Join("\n",
			"wait 1",
			"call LogoIntro EndFrameLogoIntro",
			"wait 1",
			"call Opening EndFrameOpening",
			"wait 1",
			"call Title OnScreen",
			"wait 3",
			"call MainMenu OnNo_warningClicked",
			"call MainMenu Main_StartGame_Clicked",
			"wait 1",
			"call StageSelect OnBtnStageS 1",
			"call StageSelect StartStage_Clicked 1",
			"wait 4",
			"call NoSuchScreen Press")));

		string[] reached = { "LogoIntro.swf", "Opening.swf", "Title.swf", "MainMenu_LG.swf", "StageSelect_LG.swf", "InGameHUD.swf", "TowerBuildUI.swf" };
		int at = 0;
		foreach (string screen in reached)
		{
			at = lines.FindIndex(at, l => l == "SF " + screen + " first frame");
			Assert.True(at >= 0, screen + " not reached");
		}
		Assert.Contains("scene Stage21", lines);
		Assert.StartsWith("! ArgumentException: no live movie named NoSuchScreen", lines[lines.Count - 1]);
	}
}

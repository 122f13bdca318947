/*
 * Plays one script in-process on a fresh engine with its own temporary save folder, collecting
 * every engine log line. The script runs from the logo through a won stage 1 and back to the main
 * menu. The test then checks that the screens' first frames come in order, and looks for the stage
 * scene, the error for an unknown screen and the win texts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The start (player/): a script played in-process on a fresh engine, from the logo through a won
// stage 1 and back to the main menu.
[Collection("Game")]
public class PlayerTests
{
	[Fact]
	public void ScriptPlaysFromTheLogoThroughStage1BackToTheMainMenu()
	{
		string saves = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
		FreshGame.Reset(saves);
		List<string> lines = new List<string>();
		EngineLoop.Log = lines.Add;

		Program.Run(new StringReader(string.Join("\n",
			"wait 1", "call LogoIntro EndFrameLogoIntro", "wait 1", "call Opening EndFrameOpening", "wait 1",
			"call Title OnScreen", "wait 3",
			"call MainMenu OnNo_warningClicked", "call MainMenu Main_StartGame_Clicked", "wait 1",
			"call StageSelect OnBtnStageS 1", "call StageSelect StartStage_Clicked 1", "wait 4",
			"call NoSuchScreen Press",
			"call Tutorial OnCancel_tutorialClicked", "wait 1",
			"tap 400 182", "wait 0.5", "call TowerBuildUI onTouchSubmachine", "call TowerBuildUI onTouchSubmachine", "wait 1",
			"tap 400 272", "wait 0.5", "call TowerBuildUI onTouchAntiAir", "call TowerBuildUI onTouchAntiAir", "wait 1",
			"tap 400 272", "wait 0.5", "call TowerBuildUI onTouchSubmachine", "call TowerBuildUI onTouchSubmachine",
			"wait 90",
			"call successAndfail OnClickPopupOK", "call successAndfail OnMainmenuClicked", "wait 4")));
		// The save folder is removed before the checks, so a failed assertion leaves nothing
		// behind.
		Directory.Delete(saves, true);

		string[] reached = { "LogoIntro.swf", "Opening.swf", "Title.swf", "MainMenu_LG.swf", "StageSelect_LG.swf", "InGameHUD.swf",
			"TowerBuildUI.swf", "successAndfail.swf", "MainMenu_LG.swf" };
		int at = 0;
		foreach (string screen in reached)
		{
			// Each search starts at the last match, so the screens must appear in this order;
			// MainMenu_LG.swf must be found both before and after the stage.
			at = lines.FindIndex(at, l => l == "SF " + screen + " first frame");
			Assert.True(at >= 0, screen + " not reached");
		}
		Assert.Contains("scene Stage21", lines);
		// The call to a screen with no live movie is logged as an exception, and the script still
		// goes on to later screens.
		Assert.Contains(lines, l => l.StartsWith("! ArgumentException: no live movie named NoSuchScreen"));
		Assert.Contains("SF IngameText.swf flashValue.popupTEXT text = \"Mission complete!\"", lines);
		Assert.Contains("SF successAndfail.swf flashValue1.title_TEXT.reward text = \"20\"", lines);
	}
}

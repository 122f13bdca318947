using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The string tables as the screens show them, through the start (player/).
[Collection("Game")]
public class StringsTests
{
	// The opening joins strings 1801-1809 with no separator (UI_Scene_Opening.GetStringOfScene): the
	// spaces between them stand inside the quotes of the cells, which the reader keeps. Played in English
	// from the logo, then again in Korean from the information menu's scenario.
	[Fact]
	public void OpeningTextsKeepTheSpacesBetweenTheirStrings()
	{
		FreshGame.Reset(Directory.CreateTempSubdirectory("strings").FullName);
		List<string> lines = new List<string>();
		EngineLoop.Log = lines.Add;
		Program.Run(new StringReader("wait 1\ncall LogoIntro EndFrameLogoIntro\nwait 1\ncall Opening EndFrameOpening\nwait 1\n"
			+ "call Title OnEndTitleAni\ncall Title OnScreen\nwait 3\ncall MainMenu OnNo_warningClicked\ncall MainMenu Main_Option_Clicked\n"
			+ "wait 1\ncall Option OnClickLanguage 1\ncall Option OnBack_OptionClicked\nwait 1\ncall MainMenu Main_Information_Clicked\n"
			+ "wait 1\ncall InfomationMenu Scenario_Clicked\nwait 1\ncall Opening EndFrameOpening"));
		string[] texts = { "01 text = \"Year 2150. Mankind left the dying Earth aboard the Space Ark.\"",
			"02 text = \"Years later, an alien fleet found the Ark and its soldiers boarded the ship.\"",
			"04 text = \"Commander, build your towers and defend the cores.\"",
			"01 text = \"2150년. 인류는 죽어가는 지구를 떠나 우주 방주에 올랐다.\"",
			"02 text = \"몇 년 뒤, 외계 함대가 방주를 발견했고 그들의 병사들이 배에 올라탔다.\"",
			"04 text = \"사령관, 타워를 세워 코어를 지켜라.\"" };
		foreach (string text in texts)
			Assert.Contains("SF Opening.swf flashValue.textScene" + text, lines);
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using Scaleform;
using UnityEngine;
using Xunit;

// The main menu's screens through the start (player/): options, info, special upgrade (cards), crystal shop.
[Collection("Game")]
public class MenusTests : IDisposable
{
	static readonly string[] toMainMenu = { "wait 1", "call LogoIntro EndFrameLogoIntro", "wait 1", "call Opening EndFrameOpening",
		"wait 1", "call Title OnScreen", "wait 3", "call MainMenu OnNo_warningClicked" };

	readonly List<string> lines = new List<string>();

	/// <summary>A fresh start of the program on the persistent folder, played to the main menu and on through the script.</summary>
	void Start(string persistent, params string[] script)
	{
		Dispose();
		EngineLoop.PersistentDataPath = persistent;
		lines.Clear();
		EngineLoop.Log = lines.Add;
		Program.Run(new StringReader(string.Join("\n", toMainMenu) + "\n" + string.Join("\n", script)));
	}

	/// <summary>What a new process starts without: the engine, the game's singletons and the one-camera flag.</summary>
	public void Dispose()
	{
		FreshGame.Reset(null);
	}

	static string NewFolder()
	{
		return Path.Combine(Path.GetTempPath(), "menus-test-" + Guid.NewGuid().ToString("N"));
	}

	/// <summary>A button of a screen, then a second of frames (cards attach their clips in their Start).</summary>
	static void Press(string screen, string method, params object[] args)
	{
		SFManager.Call(screen, method, args);
		Second();
	}

	static void Second()
	{
		for (int i = 0; i < 30; i++)
			EngineLoop.Frame(1f / 30f);
	}

	/// <summary>Turns over each card of the bought package and keeps it.</summary>
	static void TakeBoughtCards()
	{
		foreach (Clip_BackfaceCard card in UnityEngine.Object.FindObjectsOfType(typeof(Clip_BackfaceCard)))
		{
			Press("SpecialUpgrade", "OnClicked_BackfaceCard", card.GetCardIdx());
			Press("SpecialUpgrade", "OnCardGetClicked");
		}
	}

	[Fact]
	public void OptionsAreSavedAndLoadedOnTheNextStart()
	{
		string folder = NewFolder();
		Start(folder, "call MainMenu Main_Option_Clicked", "wait 1", "call Option OnMoveBGMSlidersCallback 3",
			"call Option OnMoveSESlidersCallback 6", "call Option OnBibOff", "call Option OnClickLanguage 1", "call Option OnBack_OptionClicked");
		Start(folder, "call MainMenu Main_Option_Clicked", "wait 1");
		GameContext context = GameContext.GetInstance;
		Assert.Equal(0.3f, context.soundManager.BGMVolume, 3);
		Assert.Equal(0.6f, context.soundManager.SEVolume, 3);
		Assert.False(context._input.vibEnable);
		Assert.Equal(1, context.localizedStringData.LocalizeState);
		Assert.Contains("SF Option.swf flashValue.LG_language.kor GotoAndStop(2)", lines);
	}

	[Fact]
	public void InfoMenuShowsTowersEnemiesAndTheScenario()
	{
		Start(NewFolder(), "call MainMenu Main_Information_Clicked", "wait 1", "call InfomationMenu TowerInformation_Clicked", "wait 1",
			"call TowerInfo OnClickedTowerMainButton 111", "wait 1", "call TowerInfo btnarrow_clicked", "wait 1",
			"call InfomationMenu EnemyInformation_Clicked", "wait 1", "call EnemyInfo OnEnemylist_Clicked 10", "call EnemyInfo OneEbackBtn_Clicked", "wait 1",
			"call InfomationMenu Scenario_Clicked", "wait 1", "call Opening EndFrameOpening", "wait 1", "call InfomationMenu OneEbackBtn_Clicked 0");
		Assert.Contains("SF TowerInfo.swf flashValue.towerDetailInfo.Name text = \"Sword\"", lines);
		Assert.Contains("SF EnemyInfo.swf flashValue.enemyDetailInfo.Name text = \"Drone\"", lines);
		int replay = lines.IndexOf("> call InfomationMenu Scenario_Clicked");
		Assert.Contains("SF Opening.swf first frame", lines.GetRange(replay, lines.Count - replay));
		Assert.DoesNotContain("scene Title_Scaleform", lines.GetRange(replay, lines.Count - replay));
		Assert.Equal("SF movie destroyed: InfomationMenu.swf (UI_Scene_InfoMenu)", lines.FindLast(l => l.StartsWith("SF ")));
		// Opened again and left by its back button: on the main menu, the device back key asks whether to quit, and yes quits.
		Press("MainMenu", "Main_Information_Clicked");
		Press("InfomationMenu", "OneEbackBtn_Clicked", 0);
		EngineLoop.KeyPress(KeyCode.Escape);
		Second();
		Assert.Contains("SF CheckButton.swf flashValue1.boxTEXT text = \"Do you want to quit the game?\"", lines);
		Press("CheckButton", "OnYes_exitClicked");
		Assert.True(EngineLoop.QuitRequested);
	}

	// The card package is paid in crystals and its cards kept, one equipped, two compounded into one, that one sold.
	[Fact]
	public void CardsBoughtEquippedCompoundedAndSold()
	{
		Start(NewFolder(), "call MainMenu Main_Upgrade_Clicked", "wait 1", "call SpecialUpgrade btn_PackageCard_clicked 1", "call SpecialUpgrade popget_cardFactory", "wait 1");
		GameData data = GameContext.GetInstance.gameData;
		CardSystemManager cards = CardSystemManager.GetInstance;
		Assert.Equal(900, data.GetUserCrystal);
		TakeBoughtCards();
		CardBase[] kept = cards.GetCardsFromInventory();
		Assert.Equal(3, kept.Length);

		Press("SpecialUpgrade", "btnequip_clicked");
		Press("SpecialUpgrade", "btn_FrontCard_clicked", (uint)Clip_FrontfaceCard.CARDBASESTATE.EQUIP_BASE_VIEW, kept[0].cardID);
		Press("SpecialUpgrade", "equipInforBTN_clicked");
		Assert.True(kept[0].IsCardEquip);
		// Another card looked at and its decision closed: nothing equipped, the side menu answers again.
		Press("SpecialUpgrade", "btn_FrontCard_clicked", (uint)Clip_FrontfaceCard.CARDBASESTATE.EQUIP_BASE_VIEW, kept[1].cardID);
		Press("SpecialUpgrade", "equipInforBACKclicked");
		Assert.False(kept[1].IsCardEquip);

		Press("SpecialUpgrade", "btnfactory_clicked");
		Assert.Contains("SF SpecialUpgrade.swf flashValue.Card_Layout.sidemenu Invoke SetMenuToComp()", lines);
		Press("SpecialUpgrade", "maintap_clicked");
		Press("SpecialUpgrade", "btn_FrontCard_clicked", (uint)Clip_FrontfaceCard.CARDBASESTATE.COMP_BASE_VIEW, kept[1].cardID);
		Press("SpecialUpgrade", "onSubTap_clicked");
		Press("SpecialUpgrade", "btn_FrontCard_clicked", (uint)Clip_FrontfaceCard.CARDBASESTATE.COMP_BASE_VIEW, kept[2].cardID);
		Press("SpecialUpgrade", "btn_cardcompound_clicked");
		Press("SpecialUpgrade", "card_successANICallback");
		Press("SpecialUpgrade", "DeleteSlotCardsCallback");
		Press("SpecialUpgrade", "OnCardGetClicked");
		CardBase made = Assert.Single(cards.GetCardsFromInventory(), c => !c.IsCardEquip);
		Assert.DoesNotContain(made.cardID, new[] { kept[1].cardID, kept[2].cardID });

		Press("SpecialUpgrade", "cardsell_clicked");
		Press("SpecialUpgrade", "btn_FrontCard_clicked", (uint)Clip_FrontfaceCard.CARDBASESTATE.SELL_BASE_VIEW, made.cardID);
		Press("SpecialUpgrade", "btnsell2_clicked");
		Press("CheckButton", "OnYes_exitClicked");
		Assert.Same(kept[0], Assert.Single(cards.GetCardsFromInventory()));
		Assert.Equal(900 + made.sellPrice, data.GetUserCrystal);
	}

	// A package dearer than the crystals left is refused: nothing paid, no card made.
	[Fact]
	public void CardPackageRefusedWithoutEnoughCrystals()
	{
		Start(NewFolder(), "call MainMenu Main_Upgrade_Clicked", "wait 1", "call SpecialUpgrade btn_PackageCard_clicked 3", "call SpecialUpgrade popget_cardFactory", "wait 1");
		TakeBoughtCards();
		Press("SpecialUpgrade", "btn_PackageCard_clicked", 3u);
		Press("SpecialUpgrade", "popget_cardFactory");
		Assert.Equal(100, GameContext.GetInstance.gameData.GetUserCrystal);
		Assert.Equal(5, CardSystemManager.GetInstance.GetCardCntInInventory());
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(Clip_BackfaceCard)));
	}

	// Nothing in this build opens the crystal shop (its button is hidden and does nothing); opened as
	// UI_Scene_SpecialUpgrade.SceneChange_CrystalShop opens it, it lists the goods, and a purchase adds no crystals.
	[Fact]
	public void CrystalShopPurchaseIsRefused()
	{
		Start(NewFolder(), "call MainMenu Main_Upgrade_Clicked", "wait 1", "call SpecialUpgrade btncrysalMenu_clicked", "wait 1");
		Assert.DoesNotContain("scene CrystalShop_SF", lines);
		Application.LoadLevelAdditive("CrystalShop_SF");
		Second();
		Assert.Equal(3, UnityEngine.Object.FindObjectsOfType(typeof(CrystalShopGoodsCard)).Length);
		Press("CrystalShop", "OnClickedCrystalGoods", 2);
		Assert.Equal(1000, GameContext.GetInstance.gameData.GetUserCrystal);
	}
}

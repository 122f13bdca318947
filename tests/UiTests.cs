using Xunit;

// Screens' types and the game-server client (src/GMSData, DebugModeControl; stubs/GameServer).
[Collection("Game")]
public class UiTests
{
	// The GMS client logs in, sends its rank and reads the leaderboard, its gifts and the
	// first-purchase offer back from the game server stand-in.
	[Fact]
	public void GmsClientAnswersFromWhatTheServerRecorded()
	{
		GameServer server = GameServer.Instance = new GameServer();
		GameData data = GameContext.GetInstance.gameData;
		data.UserID = "u1";
		data.UserName = "me";
		GMSData gms = new GMSData();

		gms.SendLoginInfo();
		Assert.True(gms.CheckFirstPlay());
		server.Login("u2", "other");
		server.RecordRank("u2", data.GetKillCount() + 10, 0);
		gms.SendRankRecord();
		var page = gms.GetLeaderboardList(1, 1, 25);
		var own = gms.GetLeaderboardList(1, 0, 1);
		Assert.Equal(new[] { "other", "me" }, page.ConvertAll(p => p.userName));
		Assert.Equal(2, own[0].rank);
		Assert.Empty(gms.GetLeaderboardList(1, 26, 25));

		int index = server.PutGift("u1", "welcome", 30);
		var gifts = gms.GetGiftList();
		Assert.Equal(30, Assert.Single(gifts).count);
		Assert.True(gms.GiftReceiveConfirm(index));
		Assert.False(gms.GiftReceiveConfirm(index));
		Assert.Empty(gms.GetGiftList());

		Assert.True(gms.CheckFirstPurchase());
		gms.SendFirstPurchase();
		Assert.False(gms.CheckFirstPurchase());

		gms.AddData(101, 20001, 0, 5);
		gms.Load();
		gms.AddData(105, 20001, 5, 30);
		gms.SendAssetVarLog();
		Assert.Equal(105, Assert.Single(server.AssetLogs).action);
	}

	// The debug unlock-all switch stays off in this build.
	[Fact]
	public void DebugUnlockAllIsOff()
	{
		DebugModeControl.Init();
		Assert.False(DebugModeControl.IsAllStageUnlocked);
	}
}

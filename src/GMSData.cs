using System.Collections.Generic;

/// <summary>
/// The game's client of its GMS game server: login, asset change logs, leaderboard, gifts, notices
/// and the first purchase. The player is the one GameData holds (UserID, UserName). Asset changes
/// are kept until SendAssetVarLog sends them.
/// </summary>
public class GMSData
{
	public struct GiftItem
	{
		public int Index;
		public string comment;
		public int count;
	}

	public struct NoticeItem
	{
		public string comment;
	}

	/// <summary>
	/// rank 0 and a null userName mean no entry.
	/// </summary>
	public struct LeaderboardPlayerInfo
	{
		public int rank;
		public string userName;
		public int hergusKilled;
		public int maxEndlessWave;
	}

	private GameServer server;
	private List<int[]> assetLogs = new List<int[]>();

	public GMSData()
	{
		server = GameServer.Instance;
	}

	private GameData User
	{
		get { return GameContext.GetInstance.gameData; }
	}

	/// <summary>
	/// A newly loaded save starts a new log: changes not sent yet belong to the save before it.
	/// </summary>
	public void Load()
	{
		assetLogs.Clear();
	}

	public void AddData(int actionID, int itemID, int amountPrev, int amountVar)
	{
		assetLogs.Add(new int[] { actionID, itemID, amountPrev, amountVar });
	}

	public void SendAssetVarLog()
	{
		string id = User.UserID;
		foreach (int[] log in assetLogs)
		{
			server.Log(id, log[0], log[1], log[2], log[3]);
		}
		assetLogs.Clear();
	}

	public void SendLoginInfo()
	{
		server.Login(User.UserID, User.UserName);
	}

	public void SendRankRecord()
	{
		server.RecordRank(User.UserID, User.GetKillCount(), User.GetMaxEndlessWave());
	}

	/// <summary>
	/// rankType 1 ranks by kills, 2 by endless wave. rank 0 asks for the player's own entry;
	/// otherwise count entries from the 1-based rank on.
	/// </summary>
	public List<LeaderboardPlayerInfo> GetLeaderboardList(int rankType, int rank, int count)
	{
		List<GameServer.Player> ranking = server.Ranking(rankType);
		List<LeaderboardPlayerInfo> list = new List<LeaderboardPlayerInfo>();
		if (rank == 0)
		{
			string id = User.UserID ?? string.Empty;
			int own = ranking.FindIndex(p => p.id == id);
			if (own >= 0)
			{
				list.Add(MakeInfo(ranking[own], own + 1));
			}
			return list;
		}

		for (int i = rank - 1; i >= 0 && i < ranking.Count && i < rank - 1 + count; i++)
		{
			list.Add(MakeInfo(ranking[i], i + 1));
		}
		return list;
	}

	private LeaderboardPlayerInfo MakeInfo(GameServer.Player p, int rank)
	{
		LeaderboardPlayerInfo info = new LeaderboardPlayerInfo();
		info.rank = rank;
		info.userName = p.name;
		info.hergusKilled = p.kills;
		info.maxEndlessWave = p.maxWave;
		return info;
	}

	public List<GiftItem> GetGiftList()
	{
		List<GiftItem> list = new List<GiftItem>();
		foreach (GameServer.Gift g in server.GiftsOf(User.UserID))
		{
			GiftItem item;
			item.Index = g.index;
			item.comment = g.comment;
			item.count = g.count;
			list.Add(item);
		}
		return list;
	}

	public bool GiftReceiveConfirm(int giftNo)
	{
		return server.ReceiveGift(User.UserID, giftNo);
	}

	public List<NoticeItem> GetNoticeList()
	{
		List<NoticeItem> list = new List<NoticeItem>();
		foreach (string notice in server.Notices)
		{
			NoticeItem item;
			item.comment = notice;
			list.Add(item);
		}
		return list;
	}

	public bool CheckFirstPlay()
	{
		return server.IsFirstPlay(User.UserID);
	}

	/// <summary>
	/// True while the player has made no purchase, so the first-purchase offer still stands.
	/// </summary>
	public bool CheckFirstPurchase()
	{
		return !server.HasPurchased(User.UserID);
	}

	public void SendFirstPurchase()
	{
		server.RecordPurchase(User.UserID);
	}
}

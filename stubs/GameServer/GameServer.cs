// Stands in for the game's GMS game server (its back end; not part of this code). A plain
// in-memory server: it keeps what the client (GMSData) sends and answers from that alone. It
// keeps logins, asset logs, rank records and first purchases per player id, and gifts and notices
// put in by the operator (here: a test or the start). Nothing is sent over a network.
using System.Collections.Generic;
using System.Linq;

public class GameServer
{
	public class Player
	{
		public string id;
		public string name;
		public int logins;
		public bool ranked;
		public int kills;
		public int maxWave;
		public bool purchased;
	}

	public class Gift
	{
		public int index;
		public string player;
		public string comment;
		public int count;
	}

	// One asset change as the client logs it.
	public struct AssetLog
	{
		public string player;
		public int action, item, amountPrev, amountVar;
	}

	// The server the game talks to; a test may replace it with a fresh one.
	public static GameServer Instance = new GameServer();

	readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
	readonly List<Gift> gifts = new List<Gift>();
	int lastGiftIndex = 0;
	public readonly List<AssetLog> AssetLogs = new List<AssetLog>();
	public readonly List<string> Notices = new List<string>();

	Player Get(string id)
	{
		id = id ?? string.Empty;
		Player p;
		if (!players.TryGetValue(id, out p))
		{
			players[id] = p = new Player { id = id };
		}
		return p;
	}

	public void Login(string id, string name)
	{
		Player p = Get(id);
		p.name = name;
		p.logins++;
	}

	// A player plays for the first time until a second login is recorded.
	public bool IsFirstPlay(string id)
	{
		return Get(id).logins <= 1;
	}

	public void Log(string id, int action, int item, int amountPrev, int amountVar)
	{
		AssetLogs.Add(new AssetLog { player = id, action = action, item = item, amountPrev = amountPrev, amountVar = amountVar });
	}

	public void RecordRank(string id, int kills, int maxWave)
	{
		Player p = Get(id);
		p.ranked = true;
		p.kills = kills;
		p.maxWave = maxWave;
	}

	// Ranked players, best first, by kills (rankType 1) or by endless wave (otherwise); the
	// player at index i holds rank i + 1.
	public List<Player> Ranking(int rankType)
	{
		return players.Values.Where(p => p.ranked).OrderByDescending(p => rankType == 1 ? p.kills : p.maxWave).ToList();
	}

	public void RecordPurchase(string id)
	{
		Get(id).purchased = true;
	}

	public bool HasPurchased(string id)
	{
		return Get(id).purchased;
	}

	public int PutGift(string id, string comment, int count)
	{
		gifts.Add(new Gift { index = ++lastGiftIndex, player = id ?? string.Empty, comment = comment, count = count });
		return lastGiftIndex;
	}

	public List<Gift> GiftsOf(string id)
	{
		return gifts.Where(g => g.player == (id ?? string.Empty)).ToList();
	}

	// A gift is given once: receiving it takes it off the list.
	public bool ReceiveGift(string id, int index)
	{
		return gifts.RemoveAll(g => g.index == index && g.player == (id ?? string.Empty)) > 0;
	}
}

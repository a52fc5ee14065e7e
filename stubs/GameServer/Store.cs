// The stand-in for the game's HTTP server: its in-memory data (players, insects, saves, friends, notices, bosses,
// battle records, world news, servers). Nothing is written to disk. GameServer locks the Store while it handles a
// request; code that changes it while the server runs should lock it too.
using System;
using System.Collections.Generic;
using System.Linq;

namespace InsectsWar.Server
{
	public class Store
	{
		/// <summary>The province codes the client knows (InformationConvert).</summary>
		public static readonly string[] ProvinceCodes = {
			"BJ", "SH", "TJ", "CQ", "HE", "SX", "NM", "LN", "JL", "HL", "JS", "AH", "FJ", "JX", "SD", "HA", "HB",
			"HN", "GD", "GX", "HI", "SC", "GZ", "YN", "XZ", "SN", "GS", "GH", "NX", "XJ", "TW", "HK", "MO", "ZJ" };

		/// <summary>Base64 of 初学者, the first designation (DesignationsHandler.designations_en[0]).</summary>
		public const string FirstDesignation = "5Yid5a2m6ICF";

		/// <summary>The counters of an Achievement row, in the order the client reads them.</summary>
		public static readonly string[] AchievementCounters = {
			"StartWar", "Initialforay", "AbilityUpgrade", "FriendsAccompanied", "SecondLogined", "ReceiveAwards",
			"UpTheVictory", "SetOfPersonalData", "UnityAndCourage", "TestTask", "EnhancedEsoteric", "LevelReached",
			"MagicStart", "SoulShard", "FriendsOfThanks", "FindSecretary", "AthleticHotshots", "SoulEvolution",
			"ExtremeDesignation", "IndianaJones" };

		/// <summary>Notice.Type values (NoticeType in the client).</summary>
		public const int NoticeInsectWar = 0, NoticeBossInvite = 1, NoticeBossAward = 2, NoticeWhisper = 3, NoticeSystem = 4;

		public static readonly TimeSpan BossCooling = TimeSpan.FromMinutes(5);

		public Dictionary<long, PlayerRecord> Players { get; } = new Dictionary<long, PlayerRecord>();
		public Dictionary<string, int> SidUcids { get; } = new Dictionary<string, int>();
		public List<ServerEntry> Servers { get; } = new List<ServerEntry>();
		public List<NoticeRecord> Notices { get; } = new List<NoticeRecord>();
		public List<FriendLink> Friends { get; } = new List<FriendLink>();
		public List<FriendRequest> FriendRequests { get; } = new List<FriendRequest>();
		public List<BattleRecordEntry> BattleRecords { get; } = new List<BattleRecordEntry>();
		public List<WorldNewsEntry> WorldNews { get; } = new List<WorldNewsEntry>();
		public List<string> Logs { get; } = new List<string>();
		/// <summary>The players the store made as opponents, by level * 100 + slot.</summary>
		public Dictionary<int, long> ComputerPlayers { get; } = new Dictionary<int, long>();

		public Random Random { get; } = new Random();

		long _nextPlayerId = 10001;
		long _nextInsectId = 1;
		int _nextUcid = 100001;
		int _nextId = 1;

		public Store(string serverUrl)
		{
			Servers.Add(new ServerEntry { ServerID = 1, ServerName = "第1大陆", ServerUrl = serverUrl });
		}

		public int NextId()
		{
			return _nextId++;
		}

		/// <summary>A given sid always gets the same ucid, a new sid a new one; a blank sid gets -1.</summary>
		public int UcidForSid(string sid)
		{
			if (string.IsNullOrWhiteSpace(sid))
				return -1;
			sid = sid.Trim();
			int ucid;
			if (!SidUcids.TryGetValue(sid, out ucid))
			{
				ucid = _nextUcid++;
				SidUcids[sid] = ucid;
			}
			return ucid;
		}

		public PlayerRecord Find(long id)
		{
			PlayerRecord p;
			return Players.TryGetValue(id, out p) ? p : null;
		}

		public PlayerRecord FindByUcid(int ucid)
		{
			return Players.Values.FirstOrDefault(p => p.Ucid == ucid && p.AutoComputerUser == 0);
		}

		/// <summary>
		/// A new player: coins, diamonds, power 10, six level-1 insects of types 0-5, all Locked and none Active
		/// (the client unlocks and activates the one chosen on the character screen), an Achievement row of
		/// zeros and a level-1 boss.
		/// </summary>
		public PlayerRecord CreatePlayer(int ucid, string ip)
		{
			PlayerRecord p = new PlayerRecord();
			p.Id = _nextPlayerId++;
			p.Ucid = ucid;
			p.Name = "玩家" + p.Id;
			p.Designation = FirstDesignation;
			p.Password = string.Empty;
			p.UniqueNumber = Guid.NewGuid().ToString("N");
			p.Coin = 2000;
			p.Diamond = 50;
			p.Power = 10;
			p.Ip = string.IsNullOrEmpty(ip) ? "127.0.0.1" : ip;
			p.Province = "GD";
			p.Address = string.Empty;
			p.UserAvatarID = 1;
			p.Sex = 1;
			p.Summary = string.Empty;
			for (int type = 0; type < 6; type++)
				p.Insects.Add(NewInsect(p.Id, type, 1));
			p.Achievement["Id"] = p.Id;
			p.Achievement["PlayerID"] = p.Id;
			foreach (string counter in AchievementCounters)
				p.Achievement[counter] = 0;
			p.Boss = new BossRecord { Id = NextId(), PlayerID = p.Id, Level = 1 };
			ResetBoss(p, DateTime.Now);
			Players[p.Id] = p;
			return p;
		}

		public InsectRecord NewInsect(long playerId, int type, int level)
		{
			InsectRecord w = new InsectRecord();
			w.Id = _nextInsectId++;
			w.PlayerID = playerId;
			w.Type = type;
			w.Level = level;
			w.Hp = 19 * level + 100;
			w.AttackForce = (long)Math.Round(4.3 * level + 20);
			w.Defense = 5;
			w.Locked = true;
			w.Active = false;
			w.Designation = FirstDesignation;
			return w;
		}

		/// <summary>An opponent the store makes at a level (one per level and slot, made once and kept).</summary>
		public PlayerRecord ComputerPlayer(int level, int slot)
		{
			level = Math.Max(1, Math.Min(100, level));
			long id;
			PlayerRecord p;
			if (ComputerPlayers.TryGetValue(level * 100 + slot, out id) && (p = Find(id)) != null)
				return p;
			p = CreatePlayer(0, "127.0.0.1");
			p.AutoComputerUser = 1;
			p.Name = "虫友" + p.Id;
			p.Coin = 1000 + 100 * level;
			p.Integration = 10 * level;
			p.Province = ProvinceCodes[(level + slot) % ProvinceCodes.Length];
			p.UserAvatarID = slot % 6 + 1;
			p.Sex = slot % 2;
			InsectRecord w = p.Insects[slot % 6];
			w.Level = level;
			w.Hp = 19 * level + 100;
			w.AttackForce = (long)Math.Round(4.3 * level + 20);
			w.Locked = false;
			w.Active = true;
			ComputerPlayers[level * 100 + slot] = p.Id;
			return p;
		}

		/// <summary>Players other than the given one whose active insect is within range levels of level.</summary>
		public List<PlayerRecord> Opponents(long exceptId, int level, int range)
		{
			return Players.Values
				.Where(p => p.Id != exceptId && p.ActiveInsect != null && Math.Abs(p.ActiveInsect.Level - level) <= range)
				.OrderBy(p => Math.Abs(p.ActiveInsect.Level - level)).ThenBy(p => p.Id)
				.ToList();
		}

		/// <summary>Rank by arena record (wins, then fewer losses) among the players who have one; 0 for none.</summary>
		public int AthleticsRank(PlayerRecord p)
		{
			if (p.WinCount + p.LoseCount == 0)
				return 0;
			return 1 + Players.Values.Count(o => o.Id != p.Id && o.WinCount + o.LoseCount > 0
				&& (o.WinCount > p.WinCount || (o.WinCount == p.WinCount && (o.LoseCount < p.LoseCount
				|| (o.LoseCount == p.LoseCount && o.Id < p.Id)))));
		}

		public static long Score(PlayerRecord p)
		{
			return p.Integration * 100L + (p.ActiveInsect == null ? 0 : p.ActiveInsect.Level);
		}

		/// <summary>Rank within a province (the player's own by default) by points, then active insect level.</summary>
		public int ProvinceRank(PlayerRecord p, string province = null)
		{
			province = province ?? p.Province;
			return 1 + Players.Values.Count(o => o.Id != p.Id && o.Province == province
				&& (Score(o) > Score(p) || (Score(o) == Score(p) && o.Id < p.Id)));
		}

		public FriendLink Link(long ownerId, long friendId)
		{
			return Friends.FirstOrDefault(f => f.OwnerId == ownerId && f.FriendId == friendId);
		}

		public List<FriendLink> LinksOf(long ownerId)
		{
			return Friends.Where(f => f.OwnerId == ownerId).OrderBy(f => f.Id).ToList();
		}

		/// <summary>Makes two players friends (a link each way).</summary>
		public void MakeFriends(long a, long b)
		{
			if (Link(a, b) == null)
				Friends.Add(new FriendLink { Id = NextId(), OwnerId = a, FriendId = b });
			if (Link(b, a) == null)
				Friends.Add(new FriendLink { Id = NextId(), OwnerId = b, FriendId = a });
		}

		public bool RemoveFriends(long a, long b)
		{
			return Friends.RemoveAll(f => (f.OwnerId == a && f.FriendId == b) || (f.OwnerId == b && f.FriendId == a)) > 0;
		}

		public NoticeRecord AddNotice(long playerId, int type, string message, DateTime sendDate)
		{
			NoticeRecord n = new NoticeRecord { Id = NextId(), PlayerID = playerId, Type = type, Message = message, SendDate = sendDate };
			Notices.Add(n);
			return n;
		}

		public void AddWorldNews(long playerId, string information)
		{
			WorldNews.Add(new WorldNewsEntry { Id = NextId(), PlayerID = playerId, Information = information, Time = DateTime.Now });
		}

		/// <summary>Today's arena record of a player (made on first use when create is set).</summary>
		public BattleRecordEntry TodayRecord(long playerId, bool create)
		{
			BattleRecordEntry r = BattleRecords.FirstOrDefault(b => b.PlayerID == playerId && b.Time.Date == DateTime.Today);
			if (r == null && create)
			{
				r = new BattleRecordEntry { Id = NextId(), PlayerID = playerId, Time = DateTime.Now };
				BattleRecords.Add(r);
			}
			return r;
		}

		/// <summary>The player's boss, refreshed when its day is over and un-cooled when its cool-down is over.</summary>
		public BossRecord Boss(PlayerRecord p, DateTime now)
		{
			if (now >= p.Boss.RefreshTime)
				ResetBoss(p, now);
			if (p.Boss.Cooling == 1 && now >= p.Boss.CoolingTime)
				p.Boss.Cooling = 0;
			return p.Boss;
		}

		/// <summary>A fresh boss for the day (a level up once one was beaten), with the friends' help marks cleared.</summary>
		public void ResetBoss(PlayerRecord p, DateTime now)
		{
			BossRecord b = p.Boss;
			if (b.MaxLife > 0 && b.CurrentLife == 0)
				b.Level++;
			b.MaxLife = 1000 + 500 * b.Level;
			b.CurrentLife = b.MaxLife;
			b.Atk = 30 + 10 * b.Level;
			b.Gold = 200 * b.Level;
			b.Experience = 100 * b.Level;
			b.Power = 2 + b.Level;
			b.DayAttacked = 0;
			b.FriendsDayAttacked = 0;
			b.Locked = 0;
			b.Cooling = 0;
			b.Awarded = 0;
			b.SendGift = 0;
			b.CoolingTime = now;
			b.RefreshTime = now.Date.AddDays(1);
			b.Name = "砍刀怪";
			b.Description = "砍刀怪每天刷新 邀请好友一起打败它领取奖励";
			foreach (FriendLink f in LinksOf(p.Id))
				f.Help = 0;
		}
	}

	public class PlayerRecord
	{
		public long Id;
		public int Ucid;
		/// <summary>Plain text, as the client holds it (sent base64 where the client decodes it).</summary>
		public string Name;
		/// <summary>Base64 of the designation's name, as the client holds it.</summary>
		public string Designation;
		public string Password;
		public string UniqueNumber;
		public int Coin;
		public int Diamond;
		public int Power;
		public string Ip;
		public string Province;
		public string Address;
		public int UserAvatarID;
		public int Sex;
		public string Summary;
		public int Integration;
		/// <summary>Arena totals (GameServerStatisticsHandler mode=4).</summary>
		public int WinCount;
		public int LoseCount;
		public int AutoComputerUser;
		public List<InsectRecord> Insects = new List<InsectRecord>();
		/// <summary>Id, PlayerID and the counters of Store.AchievementCounters.</summary>
		public Dictionary<string, long> Achievement = new Dictionary<string, long>();
		/// <summary>The saved equipment, skills and props: one flat JSON object per item, as uploaded.</summary>
		public List<string> Equipment = new List<string>();
		public List<string> Skills = new List<string>();
		public List<string> Props = new List<string>();
		public BossRecord Boss;
		/// <summary>The days the player signed in on (server time asked with bbs=1).</summary>
		public HashSet<DateTime> LoginDays = new HashSet<DateTime>();

		public InsectRecord ActiveInsect
		{
			get { return Insects.FirstOrDefault(w => w.Active); }
		}
	}

	public class InsectRecord
	{
		public long Id;
		public long PlayerID;
		public int Type;
		public int Level;
		public long Experience;
		public int Hp;
		public long AttackForce;
		public long Defense;
		public long Wisdom;
		public long Power;
		public long Speed;
		public bool Locked;
		public bool Active;
		public int UpgradeID;
		public int UpgradedVersion;
		public int SoulShard;
		public string Designation;
	}

	public class BossRecord
	{
		public long Id;
		public long PlayerID;
		public int Level;
		public int Gold;
		public int Experience;
		public int Power;
		public int Atk;
		public int MaxLife;
		public int CurrentLife;
		public int DayAttacked;
		public int FriendsDayAttacked;
		public DateTime RefreshTime;
		public DateTime CoolingTime;
		public int Locked;
		public int Cooling;
		public int Awarded;
		/// <summary>0 may ask friends, 1 asked, 2 thanked them.</summary>
		public int SendGift;
		public string Description;
		public string Name;
	}

	public class ServerEntry
	{
		public int ServerID;
		public string ServerName;
		public string ServerUrl;
	}

	public class NoticeRecord
	{
		public int Id;
		public long PlayerID;
		/// <summary>Base64 of UTF-8, as the client sends it.</summary>
		public string Message;
		public int IsReader;
		public DateTime SendDate;
		public int Type;
	}

	/// <summary>One direction of a friendship: Owner's view of Friend.</summary>
	public class FriendLink
	{
		public int Id;
		public long OwnerId;
		public long FriendId;
		public int Fate;
		/// <summary>Owner's boss and this friend: 0 not asked, 1 asked, 2 helped, 3 thanked.</summary>
		public int Help;
	}

	public class FriendRequest
	{
		public long FromId;
		public long ToId;
	}

	public class BattleRecordEntry
	{
		public int Id;
		public long PlayerID;
		public DateTime Time;
		public int WinCount;
		public int LoseCount;
		public int Awarded;
	}

	public class WorldNewsEntry
	{
		public int Id;
		public long PlayerID;
		public string Information;
		public DateTime Time;
	}
}

// The stand-in for the game's HTTP server: an HttpListener on http://127.0.0.1:PORT/ (and http://localhost:PORT/, the
// server list's second server) that answers every .ashx handler of shared/protocol.md from the Store, in the reply
// formats the client's parsers read. DES replies use the game's own MySecurity.KeyPwd.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using MySecurity;

namespace InsectsWar.Server
{
	public class GameServer : IDisposable
	{
		const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

		readonly HttpListener _listener = new HttpListener();

		/// <summary>Listens on http://127.0.0.1:port/ and http://localhost:port/; port 0 picks a free port.</summary>
		public GameServer(int port)
		{
			Port = port > 0 ? port : FreePort();
			Url = "http://127.0.0.1:" + Port + "/";
			Store = new Store(Url);
			// A second game server in the list: this one under its host name, apart from the central host the
			// game's own address names (where the client registers a player's server, SaveUcHandler).
			string alias = "http://localhost:" + Port + "/";
			Store.Servers.Add(new ServerEntry { ServerID = 2, ServerName = "第2大陆", ServerUrl = alias });
			_listener.Prefixes.Add(alias);
			BbsUrl = Url + "bbs";
			UpdateUrl = Url + "download";
			_listener.Prefixes.Add(Url);
		}

		public int Port { get; }
		public string Url { get; }
		public Store Store { get; }
		/// <summary>The forum address sent with the server time at sign-in.</summary>
		public string BbsUrl { get; set; }
		/// <summary>When set, the sign-in server time (mode=0 with bbs=1) answers update|UpdateUrl.</summary>
		public bool ForceUpdate { get; set; }
		public string UpdateUrl { get; set; }

		public void Start()
		{
			_listener.Start();
			new Thread(Listen) { IsBackground = true, Name = "GameServer" }.Start();
		}

		public void Stop()
		{
			if (_listener.IsListening)
				_listener.Close();
		}

		public void Dispose()
		{
			Stop();
		}

		static int FreePort()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		void Listen()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = _listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Handle(context));
			}
		}

		void Handle(HttpListenerContext context)
		{
			int status = 200;
			string reply;
			try
			{
				string raw = context.Request.RawUrl ?? "/";
				int question = raw.IndexOf('?');
				string path = question < 0 ? raw : raw.Substring(0, question);
				string handler = Unescape(path.Substring(path.LastIndexOf('/') + 1));
				Dictionary<string, string> query = ParseQuery(question < 0 ? string.Empty : raw.Substring(question + 1));
				byte[] body = ReadAll(context.Request.InputStream);
				string ip = context.Request.RemoteEndPoint == null ? "127.0.0.1" : context.Request.RemoteEndPoint.Address.ToString();
				lock (Store)
				{
					reply = Answer(handler, query, body, ip);
				}
				if (reply == null)
				{
					status = 404;
					reply = "NULL";
				}
			}
			catch (Exception e)
			{
				status = 500;
				reply = e.GetType().Name + ": " + e.Message;
			}
			try
			{
				byte[] bytes = Encoding.UTF8.GetBytes(reply);
				context.Response.StatusCode = status;
				context.Response.ContentType = "text/plain; charset=utf-8";
				context.Response.ContentLength64 = bytes.Length;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>The reply of one handler, or null for an unknown handler.</summary>
		string Answer(string handler, Dictionary<string, string> q, byte[] body, string ip)
		{
			switch (handler.ToLowerInvariant())
			{
				case "gameserverhandler.ashx": return GameServerHandler(q);
				case "creategameplayer.ashx": return CreateGamePlayer(q, ip);
				case "saveuchandler.ashx": return "OK";
				case "getserverlisthandler.ashx": return GetServerList();
				case "sidinfohandler.ashx": return SidInfo(q, body);
				case "getonebattleplayer.ashx": return GetOneBattlePlayer(q);
				case "gameserverstatisticshandler.ashx": return Statistics(q);
				case "machetemonsterhandler.ashx": return MacheteMonster(q);
				case "userinfohandlehandler.ashx": return UserInfo(q);
				case "noticehandler.ashx": return NoticeHandler(q);
				case "savelvupnoticehandler.ashx": return SaveLvUpNotice(q);
				case "saveplayerdatahandler.ashx": return SavePlayerData(body);
				case "getworldinfohandler.ashx": return GetWorldInfo(q);
				case "getrolerankhandler.ashx": return GetRoleRank();
				case "logwriterhandler.ashx": Store.Logs.Add(Str(q, "logContent")); return "OK";
				case "getclientipaddresshandler.ashx": return ip;
				default: return null;
			}
		}

		// ---------------------------------------------------------------- GameServerHandler, CreateGamePlayer

		string GameServerHandler(Dictionary<string, string> q)
		{
			switch (Int(q, "mode"))
			{
				case 0:
					// Server time: DateTime.ToBinary. At sign-in (bbs=1) "ticks|bbsUrl", or "update|url".
					if (Str(q, "bbs") != "1")
						return DateTime.Now.ToBinary().ToString(CultureInfo.InvariantCulture);
					PlayerRecord player = Store.Find(Long(q, "pid"));
					if (player != null && player.LoginDays.Add(DateTime.Today))
						Store.AddWorldNews(player.Id, Clean(player.Name) + "登陆切切虫战");
					if (ForceUpdate)
						return "update|" + UpdateUrl;
					return DateTime.Now.ToBinary().ToString(CultureInfo.InvariantCulture) + "|" + BbsUrl;
				case 1:
					PlayerRecord ranked = Store.Find(Long(q, "pid"));
					if (ranked == null)
						return "NULL";
					return Des(new Json().Num("AthleticsRank", Store.AthleticsRank(ranked)).Num("WinCount", ranked.WinCount)
						.Num("LoseCount", ranked.LoseCount).ToString());
				case 2:
					PlayerRecord own = Store.FindByUcid(Int(q, "ucid"));
					return own == null ? "NULL" : Des(PlayerBlob(own));
				case 4:
					ServerEntry first = Store.Servers[0];
					return first.ServerUrl + "|" + first.ServerID;
				default:
					return "NULL";
			}
		}

		/// <summary>Both query forms: the player of the ucid (made on first call) as the mode=2 DES blob.</summary>
		string CreateGamePlayer(Dictionary<string, string> q, string ip)
		{
			int ucid;
			if (!int.TryParse(Str(q, "ucId"), NumberStyles.Integer, CultureInfo.InvariantCulture, out ucid))
				return "NULL";
			PlayerRecord player = Store.FindByUcid(ucid) ?? Store.CreatePlayer(ucid, ip);
			return Des(PlayerBlob(player));
		}

		string GetServerList()
		{
			return string.Join("|", Store.Servers.Select(s =>
				new Json().Num("ServerID", s.ServerID).Str("ServerName", s.ServerName).Str("ServerUrl", s.ServerUrl).ToString()));
		}

		/// <summary>POST form field sid: the same sid always gets the same ucid, a blank one -1.</summary>
		string SidInfo(Dictionary<string, string> q, byte[] body)
		{
			string sid = null;
			foreach (string pair in Encoding.UTF8.GetString(body).Split('&'))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0 && WebUtility.UrlDecode(pair.Substring(0, eq)) == "sid")
					sid = WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
			if (sid == null)
				sid = Str(q, "sid");
			return Store.UcidForSid(sid).ToString(CultureInfo.InvariantCulture);
		}

		// ---------------------------------------------------------------- GetOneBattlePlayer

		/// <summary>mode 1: the player targetID; otherwise a stored player near insectLevel (mode 0 prefers pCode's
		/// province), or one the store makes at that level.</summary>
		string GetOneBattlePlayer(Dictionary<string, string> q)
		{
			long id = Long(q, "id");
			int level = Math.Max(1, Int(q, "insectLevel", 1));
			int mode = Int(q, "mode");
			PlayerRecord target;
			if (mode == 1)
			{
				target = Store.Find(Long(q, "targetID"));
				if (target == null || target.ActiveInsect == null)
					return "NULL";
			}
			else
			{
				List<PlayerRecord> near = Store.Opponents(id, level, 2);
				string province = Str(q, "pCode");
				if (mode == 0 && near.Any(p => p.Province == province))
					near = near.Where(p => p.Province == province).ToList();
				target = near.Count > 0 ? near[Store.Random.Next(near.Count)] : Store.ComputerPlayer(level, Store.Random.Next(10));
			}
			return Des(BattleBlob(target, id));
		}

		// ---------------------------------------------------------------- GameServerStatisticsHandler

		string Statistics(Dictionary<string, string> q)
		{
			int mode = Int(q, "mode");
			if (mode == 0)
				return Des(ProvincesRanking());
			long pid = Long(q, "pid");
			PlayerRecord player = Store.Find(pid);
			switch (mode)
			{
				case 1:
				{
					// Ten opponents for the arena (ArenaUIController fills ten slots).
					int level = Math.Max(1, Int(q, "insectLevel", 1));
					List<PlayerRecord> list = Store.Opponents(pid, level, 5).Take(10).ToList();
					for (int slot = 0; list.Count < 10; slot++)
					{
						PlayerRecord c = Store.ComputerPlayer(level, slot);
						if (c.Id != pid && !list.Contains(c))
							list.Add(c);
					}
					return Des(string.Join("&", list.Select(p => BattleBlob(p, pid))));
				}
				case 2:
					// The player's rank among the players of the asked province (the map's touched one).
					return player == null ? "0" : Store.ProvinceRank(player, Str(q, "province")).ToString(CultureInfo.InvariantCulture);
				case 3:
					return player == null ? "0" : Store.AthleticsRank(player).ToString(CultureInfo.InvariantCulture);
				case 4:
				{
					if (player == null)
						return "0";
					BattleRecordEntry today = Store.TodayRecord(pid, true);
					if (Str(q, "winorlose") == "1")
					{
						today.WinCount++;
						player.WinCount++;
					}
					else
					{
						today.LoseCount++;
						player.LoseCount++;
					}
					return "succeed";
				}
				case 5:
				{
					List<BattleRecordEntry> recent = Store.BattleRecords.Where(b => b.PlayerID == pid)
						.OrderByDescending(b => b.Time).Take(3).ToList();
					return recent.Count == 0 ? "NULL" : Des(string.Join("|", recent.Select(BattleRecordJson)));
				}
				case 6:
				{
					BattleRecordEntry today = Store.TodayRecord(pid, false);
					return today == null ? "NULL" : Des(BattleRecordJson(today));
				}
				case 7:
				{
					BattleRecordEntry today = Store.TodayRecord(pid, false);
					if (today == null)
						return "0";
					today.Awarded = Int(q, "award", 1);
					return "succeed";
				}
				case 8:
				{
					// Fewer holders of the designation than count: fight a computer (Type 1); else a holder (Type 2).
					string designation = Str(q, "designation");
					int count = Int(q, "count");
					List<PlayerRecord> holders = Store.Players.Values.Where(p => p.Id != pid && p.ActiveInsect != null
						&& (p.Designation == designation || p.Insects.Any(w => w.Designation == designation))).ToList();
					if (count > 0 && holders.Count >= count)
						return new Json().Num("Type", 2).Str("Output", BattleBlob(holders[Store.Random.Next(holders.Count)], pid)).ToString();
					return new Json().Num("Type", 1).Str("Output", string.Empty).ToString();
				}
				default:
					return "NULL";
			}
		}

		string ProvincesRanking()
		{
			var provinces = Store.Players.Values.Where(p => Store.ProvinceCodes.Contains(p.Province)).GroupBy(p => p.Province)
				.Select(g => new
				{
					Code = g.Key,
					Activity = g.Count(),
					Combat = g.Sum(p => p.ActiveInsect == null ? 0 : p.ActiveInsect.Level),
					Points = g.Sum(p => p.Integration)
				})
				.Select(r => new { r.Code, r.Activity, r.Combat, Score = r.Activity * 10 + r.Combat * 10 + r.Points })
				.OrderByDescending(r => r.Score).ThenBy(r => r.Code, StringComparer.Ordinal).ToList();
			return string.Join("|", provinces.Select((r, i) => new Json().Num("RankingId", i + 1).Str("ProvinceCode", r.Code)
				.Num("Activity", r.Activity).Num("CombatEffectiveness", r.Combat).Num("CompositeScore", r.Score).ToString()));
		}

		static string BattleRecordJson(BattleRecordEntry b)
		{
			return new Json().Num("Id", b.Id).Num("PlayerID", b.PlayerID).Str("Time", b.Time.ToString(TimeFormat, CultureInfo.InvariantCulture))
				.Num("WinCount", b.WinCount).Num("LoseCount", b.LoseCount).Num("Awarded", b.Awarded).ToString();
		}

		// ---------------------------------------------------------------- MacheteMonsterHandler

		string MacheteMonster(Dictionary<string, string> q)
		{
			PlayerRecord player = Store.Find(Long(q, "pid"));
			if (player == null)
				return "NULL";
			DateTime now = DateTime.Now;
			BossRecord boss = Store.Boss(player, now);
			switch (Int(q, "mode"))
			{
				case 0:
					// Also with help=1&tid: the helper tid looks at pid's boss.
					return Des(BossJson(boss));
				case 1:
				{
					// The fight reports the boss's whole loss from full (MaxHp - Hp, the result panel's total damage),
					// its life at the start being the life left: that loss is what remains off its MaxLife.
					boss.CurrentLife = Math.Max(0, Math.Min(boss.CurrentLife, boss.MaxLife - Math.Max(0, Int(q, "damage"))));
					if (Str(q, "helper") == "1")
					{
						long helperId = Long(q, "helperid");
						boss.FriendsDayAttacked++;
						FriendLink link = Store.Link(player.Id, helperId);
						FriendLink back = Store.Link(helperId, player.Id);
						if (link != null)
						{
							link.Help = 2;
							link.Fate++;
						}
						if (back != null)
							back.Fate++;
					}
					else
					{
						boss.DayAttacked++;
					}
					return "Succeed";
				}
				case 2:
					// A boss already cooling down, or beaten, cannot be challenged.
					if (boss.Cooling == 1 || boss.CurrentLife == 0)
						return "Fail";
					boss.Cooling = 1;
					boss.CoolingTime = now + Store.BossCooling;
					return "Succeed";
				case 3:
				case 5:
					// 3 ends the cool-down; 5 resets the boss to not cooling (RefreshPlayerMacheteMonster).
					boss.Cooling = 0;
					boss.CoolingTime = now;
					return "Succeed";
				case 4:
				{
					// Ask every friend for help: a MacheteMonsterInvite notice each.
					if (boss.SendGift == 0)
						boss.SendGift = 1;
					string message = B64(new Json().Str("Id", player.Id.ToString(CultureInfo.InvariantCulture))
						.Str("Time", now.ToString(TimeFormat, CultureInfo.InvariantCulture)).ToString());
					foreach (FriendLink link in Store.LinksOf(player.Id))
					{
						if (link.Help == 0)
							link.Help = 1;
						Store.AddNotice(link.FriendId, Store.NoticeBossInvite, message, now);
					}
					return "Succeed";
				}
				case 6:
				{
					List<FriendLink> links = Store.LinksOf(player.Id);
					if (links.Count == 0)
						return "NULL";
					return Des(string.Join("|", links.Select(link =>
					{
						PlayerRecord friend = Store.Find(link.FriendId);
						return new Json().Num("Id", link.Id).Str("FirendName", friend == null ? string.Empty : Clean(friend.Name))
							.Num("LocalPlayerID", player.Id).Num("TargetPlayerID", link.FriendId).Num("HelpOrAssistance", link.Help).ToString();
					})));
				}
				case 7:
					boss.Awarded = 1;
					return "succeed";
				case 8:
				{
					// Thank the friends who helped: a MacheteMonsterAward notice each with the gift.
					boss.SendGift = 2;
					string message = B64(new Json().Str("Time", now.ToString(TimeFormat, CultureInfo.InvariantCulture))
						.Str("FirendID", player.Id.ToString(CultureInfo.InvariantCulture)).Str("GiftType", Str(q, "GiftType"))
						.Str("Type", Str(q, "type")).Str("Result", Str(q, "result")).ToString());
					foreach (FriendLink link in Store.LinksOf(player.Id).Where(l => l.Help == 2))
					{
						link.Help = 3;
						Store.AddNotice(link.FriendId, Store.NoticeBossAward, message, now);
					}
					return "succeed";
				}
				default:
					return "NULL";
			}
		}

		// ---------------------------------------------------------------- UserInfoHandleHandler

		string UserInfo(Dictionary<string, string> q)
		{
			long id = Long(q, "id");
			PlayerRecord me = Store.Find(id);
			switch (Int(q, "mode"))
			{
				case 0:
				{
					// A friend request from id to tid; "0" when it cannot be made.
					long tid = Long(q, "tid");
					if (me == null || Store.Find(tid) == null || tid == id)
						return "0";
					if (Store.Link(id, tid) == null && !Store.FriendRequests.Any(r => r.FromId == id && r.ToId == tid))
						Store.FriendRequests.Add(new FriendRequest { FromId = id, ToId = tid });
					return "1";
				}
				case 1:
					return Store.RemoveFriends(id, Long(q, "fid")) ? "1" : "0";
				case 2:
					return FriendRows(Store.LinksOf(id), int.MaxValue, 1);
				case 3:
					return FriendRows(Store.LinksOf(id), 10, Int(q, "pi", 1));
				case 4:
					return FriendRows(Store.LinksOf(id), Math.Max(1, Int(q, "ps", 10)), Int(q, "pi", 1));
				case 5:
				{
					PlayerRecord other = Store.Find(Long(q, "sid"));
					return other == null ? "NULL" : Des(FlatPlayer(other));
				}
				case 7:
				{
					List<string> rows = Store.FriendRequests.Where(r => r.ToId == id).Select(r => Store.Find(r.FromId))
						.Where(p => p != null).Select(p => UserInfoRow(id, p, 0, 0)).ToList();
					return rows.Count == 0 ? "NULL" : Des(string.Join("|", rows));
				}
				case 8:
				{
					// id answers tid's request: cv=1 accept, cv=2 decline.
					long tid = Long(q, "tid");
					bool asked = Store.FriendRequests.RemoveAll(r => r.FromId == tid && r.ToId == id) > 0;
					if (asked && Str(q, "cv") == "1" && me != null && Store.Find(tid) != null)
						Store.MakeFriends(id, tid);
					return "Succeed";
				}
				default:
					return "NULL";
			}
		}

		/// <summary>One page (1-based) of friend rows, DES; "NULL" when empty.</summary>
		string FriendRows(List<FriendLink> links, int pageSize, int page)
		{
			List<string> rows = links.Skip(Math.Max(0, page - 1) * pageSize).Take(pageSize).Select(link =>
			{
				PlayerRecord friend = Store.Find(link.FriendId);
				if (friend == null)
					return null;
				FriendLink back = Store.Link(friend.Id, link.OwnerId);
				int asks = back != null && back.Help == 1 && friend.Boss.CurrentLife > 0 ? 1 : 0;
				return UserInfoRow(link.OwnerId, friend, link.Fate, asks);
			}).Where(r => r != null).ToList();
			return rows.Count == 0 ? "NULL" : Des(string.Join("|", rows));
		}

		/// <summary>A UserInfo row for GameInfo.AnalyzeJsonData: UserID the list's owner, FirendID the other player
		/// (the friend, or the player asking to be one), whose name and figures the row shows.</summary>
		string UserInfoRow(long ownerId, PlayerRecord other, int fate, int helpOrAssistance)
		{
			return new Json().Num("UserID", ownerId).Num("FirendID", other.Id).Str("NickName", B64(other.Name))
				.Str("Province", Flat(other.Province)).Num("Sex", other.Sex).Str("Summary", B64(other.Summary))
				.Num("UserAvatarID", other.UserAvatarID).Num("Fate", fate).Num("Ranking", Store.AthleticsRank(other))
				.Num("HelpOrAssistance", helpOrAssistance).ToString();
		}

		// ---------------------------------------------------------------- NoticeHandler

		string NoticeHandler(Dictionary<string, string> q)
		{
			switch (Int(q, "mode"))
			{
				case 0:
				{
					// content = base64 of the LitJson ANotice; one that cannot be read is answered "Failed" (the client
					// then drops it from its queue).
					Dictionary<string, string> n = ScalarsOrNull(Base64Text(Str(q, "content")));
					if (n == null)
						return "Failed";
					Store.AddNotice(LongOf(n, "PlayerID", 0), (int)LongOf(n, "Type", 0), TextOf(n, "Message", string.Empty), DateOf(n, "SendDate"))
						.IsReader = (int)LongOf(n, "IsReader", 0);
					return "Succeed";
				}
				case 1:
					Store.Notices.RemoveAll(n => n.Id == Int(q, "ID"));
					return "Succeed";
				case 2:
				{
					// content = the LitJson ANotice itself.
					Dictionary<string, string> n = ScalarsOrNull(Str(q, "content"));
					if (n == null)
						return "Failed";
					NoticeRecord notice = Store.Notices.FirstOrDefault(x => x.Id == LongOf(n, "Id", -1));
					if (notice != null)
						notice.IsReader = (int)LongOf(n, "IsReader", notice.IsReader);
					return "Succeed";
				}
				case 3:
				{
					// base64 of the '|'-joined rows, or of "NULL".
					long pid = Long(q, "PID");
					List<string> rows = Store.Notices.Where(n => n.PlayerID == pid).OrderBy(n => n.Id).Select(n =>
						new Json().Num("Id", n.Id).Num("PlayerID", n.PlayerID).Str("Message", n.Message).Num("IsReader", n.IsReader)
							.Str("SendDate", n.SendDate.ToString(TimeFormat, CultureInfo.InvariantCulture)).Num("Type", n.Type).ToString()).ToList();
					return B64(rows.Count == 0 ? "NULL" : string.Join("|", rows));
				}
				default:
					return "NULL";
			}
		}

		// ---------------------------------------------------------------- level-up news, save upload, world, ranks

		string SaveLvUpNotice(Dictionary<string, string> q)
		{
			Store.AddWorldNews(Long(q, "playerId"), Clean(Str(q, "pName")) + "的战虫升到了" + Int(q, "lv") + "级");
			return "Succeed";
		}

		/// <summary>Body = GZip(UTF-8(KeyPwd DES of the LitJson PlayerSaveData)); the reply's second '$' part is the
		/// number of days the player signed in on.</summary>
		string SavePlayerData(byte[] body)
		{
			string text;
			try
			{
				using (GZipStream gzip = new GZipStream(new MemoryStream(body), CompressionMode.Decompress))
					text = Encoding.UTF8.GetString(ReadAll(gzip));
			}
			catch (InvalidDataException)
			{
				return "NULL";
			}
			Dictionary<string, string> save = ScalarsOrNull(KeyPwd.Instance.Decrypto(text.Trim()));
			Dictionary<string, string> info = save == null ? null : ScalarsOrNull(TextOf(save, "PlayerInfo", string.Empty));
			PlayerRecord p = info == null ? null : Store.Find(LongOf(info, "Id", 0));
			if (p == null)
				return "NULL";

			p.Name = TextOf(info, "Name", p.Name);
			p.Sex = (int)LongOf(info, "Sex", p.Sex);
			p.Designation = TextOf(info, "Designation", p.Designation);
			p.Password = TextOf(info, "Password", p.Password);
			p.UniqueNumber = TextOf(info, "UniqueNumber", p.UniqueNumber);
			p.Coin = (int)LongOf(info, "Coin", p.Coin);
			p.Diamond = (int)LongOf(info, "Diamond", p.Diamond);
			p.Power = (int)LongOf(info, "Power", p.Power);
			p.Ip = TextOf(info, "Ip", p.Ip);
			p.Province = TextOf(info, "Province", p.Province);
			p.Address = TextOf(info, "Address", p.Address);
			p.Summary = TextOf(info, "Summary", p.Summary);
			p.Integration = (int)LongOf(info, "Integration", p.Integration);
			p.UserAvatarID = (int)LongOf(info, "UserAvatarID", p.UserAvatarID);

			Dictionary<string, string> achievement = Scalars(TextOf(save, "PlayerAchievement", "{}"));
			foreach (string counter in Store.AchievementCounters)
				p.Achievement[counter] = LongOf(achievement, counter, p.Achievement[counter]);

			List<InsectRecord> insects = new List<InsectRecord>();
			foreach (string item in Items(TextOf(save, "PlayerWarInsects", string.Empty)))
			{
				Dictionary<string, string> w = Scalars(item);
				insects.Add(new InsectRecord
				{
					Id = LongOf(w, "Id", 0), PlayerID = p.Id, Type = (int)LongOf(w, "Type", 0), Level = (int)LongOf(w, "Level", 1),
					Experience = LongOf(w, "Experience", 0), Hp = (int)LongOf(w, "Hp", 0), AttackForce = LongOf(w, "AttackForce", 0),
					Defense = LongOf(w, "Defense", 0), Wisdom = LongOf(w, "Wisdom", 0), Power = LongOf(w, "Power", 0),
					Speed = LongOf(w, "Speed", 0), Locked = TextOf(w, "Locked", "True") == "True", Active = TextOf(w, "Active", "False") == "True",
					UpgradeID = (int)LongOf(w, "UpgradeID", 0), UpgradedVersion = (int)LongOf(w, "UpgradedVersion", 0),
					SoulShard = (int)LongOf(w, "SoulShard", 0), Designation = TextOf(w, "Designation", Store.FirstDesignation)
				});
			}
			if (insects.Count > 0)
				p.Insects = insects;
			p.Equipment = Items(TextOf(save, "PlayerEquipment", string.Empty)).Select(Flatten).ToList();
			p.Skills = Items(TextOf(save, "PlayerSkills", string.Empty)).Select(Flatten).ToList();
			p.Props = Items(TextOf(save, "PlayerProps", string.Empty)).Select(Flatten).ToList();
			return "Succeed$" + p.LoginDays.Count;
		}

		/// <summary>News after the given id, each row followed by '|' (the client skips the last piece); "NULL" if none.</summary>
		string GetWorldInfo(Dictionary<string, string> q)
		{
			long after = Long(q, "id");
			List<WorldNewsEntry> news = Store.WorldNews.Where(n => n.Id > after).OrderBy(n => n.Id).ToList();
			if (news.Count == 0)
				return "NULL";
			return string.Concat(news.Select(n => new Json().Num("Id", n.Id).Str("Information", n.Information)
				.Num("Time", n.Time.ToBinary()).Num("playerID", n.PlayerID).ToString() + "|"));
		}

		/// <summary>The ten players with the most points, each row followed by '|'.</summary>
		string GetRoleRank()
		{
			return string.Concat(Store.Players.Values.OrderByDescending(p => p.Integration).ThenBy(p => p.Id).Take(10)
				.Select(p => new Json().Num("Integration", p.Integration).Num("Id", p.Id).Num("UserAvatarID", p.UserAvatarID).ToString() + "|"));
		}

		// ---------------------------------------------------------------- reply records

		/// <summary>The mode=2 / CreateGamePlayer plaintext (GameInfo.GetServerData): MainInfo, WarInsectInfo (a JSON
		/// string of '|'-joined flat objects, for AnalyzeJsonData), Achievement and MacheteMonster.</summary>
		string PlayerBlob(PlayerRecord p)
		{
			Json main = new Json().Num("Id", p.Id).Str("Name", p.Name).Str("Designation", p.Designation).Str("Password", p.Password)
				.Str("UniqueNumber", p.UniqueNumber).Num("Coin", p.Coin).Num("Diamond", p.Diamond).Num("Power", p.Power)
				.Str("Ip", p.Ip).Str("Province", p.Province).Str("Address", p.Address).Num("UserAvatarID", p.UserAvatarID)
				.Num("Sex", p.Sex).Str("Summary", p.Summary).Num("Integration", p.Integration).Num("WinCount", p.WinCount)
				.Num("LoseCount", p.LoseCount).Num("AthleticsRank", Store.AthleticsRank(p)).Num("AutoComputerUser", p.AutoComputerUser);
			return new Json().Raw("MainInfo", main.ToString()).Str("WarInsectInfo", string.Join("|", p.Insects.Select(InsectJson)))
				.Raw("Achievement", AchievementJson(p)).Raw("MacheteMonster", BossJson(Store.Boss(p, DateTime.Now))).ToString();
		}

		/// <summary>The GetOneBattlePlayer plaintext: '$' sections player, insects, equipment, props, skills,
		/// achievement, province rank, fate with the viewer ("NULL" for an empty section).</summary>
		string BattleBlob(PlayerRecord p, long viewerId)
		{
			Json main = new Json().Num("Id", p.Id).Str("Name", B64(p.Name)).Str("Designation", p.Designation).Str("Password", Flat(p.Password))
				.Str("UniqueNumber", Flat(p.UniqueNumber)).Num("Coin", p.Coin).Num("Diamond", p.Diamond).Num("Power", p.Power)
				.Str("Ip", Flat(p.Ip)).Str("Province", Flat(p.Province)).Num("UserAvatarID", p.UserAvatarID).Str("Address", B64(p.Address))
				.Num("Sex", p.Sex).Str("Summary", B64(p.Summary)).Num("Integration", p.Integration).Num("WinCount", p.WinCount)
				.Num("LoseCount", p.LoseCount).Num("AthleticsRank", Store.AthleticsRank(p)).Num("AutoComputerUser", p.AutoComputerUser);
			FriendLink link = Store.Link(viewerId, p.Id);
			return string.Join("$", new[] {
				main.ToString(),
				Section(p.Insects.Select(InsectJson)),
				Section(p.Equipment),
				Section(p.Props),
				Section(p.Skills),
				AchievementJson(p),
				Store.ProvinceRank(p).ToString(CultureInfo.InvariantCulture),
				(link == null ? 0 : link.Fate).ToString(CultureInfo.InvariantCulture)
			});
		}

		static string Section(IEnumerable<string> items)
		{
			string joined = string.Join("|", items);
			return joined.Length == 0 ? "NULL" : joined;
		}

		/// <summary>UserInfoHandleHandler mode=5 (GetPlayerInfoData, read with AnalyzeJsonData).</summary>
		static string FlatPlayer(PlayerRecord p)
		{
			return new Json().Num("Id", p.Id).Str("Name", B64(p.Name)).Str("Designation", Flat(p.Designation))
				.Str("Password", Flat(p.Password)).Str("UniqueNumber", Flat(p.UniqueNumber)).Num("Coin", p.Coin).Num("Power", p.Power)
				.Num("Diamond", p.Diamond).Str("Ip", Flat(p.Ip)).Str("Province", Flat(p.Province)).Num("Sex", p.Sex)
				.Str("Summary", B64(p.Summary)).Num("UserAvatarID", p.UserAvatarID).Str("Address", B64(p.Address)).ToString();
		}

		static string InsectJson(InsectRecord w)
		{
			return new Json().Num("Id", w.Id).Num("Hp", w.Hp).Num("Active", w.Active ? 1 : 0).Num("Level", w.Level).Num("Type", w.Type)
				.Num("AttackForce", w.AttackForce).Num("Defense", w.Defense).Num("Wisdom", w.Wisdom).Num("Power", w.Power)
				.Num("Speed", w.Speed).Num("Locked", w.Locked ? 1 : 0).Num("Experience", w.Experience).Num("UpgradeID", w.UpgradeID)
				.Num("PlayerID", w.PlayerID).Num("UpgradedVersion", w.UpgradedVersion).Num("SoulShard", w.SoulShard)
				.Str("Designation", Flat(w.Designation)).ToString();
		}

		static string AchievementJson(PlayerRecord p)
		{
			Json json = new Json().Num("Id", p.Achievement["Id"]).Num("PlayerID", p.Achievement["PlayerID"]);
			foreach (string counter in Store.AchievementCounters)
				json.Num(counter, p.Achievement[counter]);
			return json.ToString();
		}

		static string BossJson(BossRecord b)
		{
			return new Json().Num("Id", b.Id).Num("PlayerID", b.PlayerID).Num("Level", b.Level).Num("Gold", b.Gold)
				.Num("Experience", b.Experience).Num("Power", b.Power).Num("Atk", b.Atk).Num("MaxLife", b.MaxLife)
				.Num("CurrentLife", b.CurrentLife).Num("DayAttacked", b.DayAttacked).Num("FriendsDayAttacked", b.FriendsDayAttacked)
				.Str("RefreshTime", b.RefreshTime.ToString(TimeFormat, CultureInfo.InvariantCulture))
				.Str("CoolingTime", b.CoolingTime.ToString(TimeFormat, CultureInfo.InvariantCulture))
				.Num("Locked", b.Locked).Num("Cooling", b.Cooling).Num("Awarded", b.Awarded).Num("SendGift", b.SendGift)
				.Str("Description", B64(b.Description)).Str("Name", B64(b.Name)).ToString();
		}

		// ---------------------------------------------------------------- helpers

		static string Des(string plain)
		{
			return KeyPwd.Instance.Encrypto(plain);
		}

		static string B64(string text)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? string.Empty));
		}

		/// <summary>A plain-text value without the record separators.</summary>
		static string Clean(string text)
		{
			return (text ?? string.Empty).Replace("|", string.Empty).Replace("$", string.Empty).Replace("&", string.Empty);
		}

		/// <summary>A value for the naive AnalyzeJsonData: no ',' or ':' either.</summary>
		static string Flat(string text)
		{
			return Clean(text).Replace(",", string.Empty).Replace(":", string.Empty);
		}

		static string Unescape(string text)
		{
			return Uri.UnescapeDataString(text);
		}

		/// <summary>The raw query split on '&' and the first '=', percent-decoded only ('+' stays '+').</summary>
		static Dictionary<string, string> ParseQuery(string query)
		{
			Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (string pair in query.Split('&'))
			{
				if (pair.Length == 0)
					continue;
				int eq = pair.IndexOf('=');
				string key = Unescape(eq < 0 ? pair : pair.Substring(0, eq));
				values[key] = eq < 0 ? string.Empty : Unescape(pair.Substring(eq + 1));
			}
			return values;
		}

		static string Str(Dictionary<string, string> q, string key)
		{
			string value;
			return q.TryGetValue(key, out value) ? value : string.Empty;
		}

		static long Long(Dictionary<string, string> q, string key, long fallback = 0)
		{
			long value;
			return long.TryParse(Str(q, key).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : fallback;
		}

		static int Int(Dictionary<string, string> q, string key, int fallback = 0)
		{
			return (int)Long(q, key, fallback);
		}

		static byte[] ReadAll(Stream stream)
		{
			using (MemoryStream copy = new MemoryStream())
			{
				stream.CopyTo(copy);
				return copy.ToArray();
			}
		}

		/// <summary>'|'-joined JSON objects of a save.</summary>
		static IEnumerable<string> Items(string joined)
		{
			return joined.Split('|').Where(s => s.Trim().Length > 0);
		}

		/// <summary>The scalar members of a JSON object as text: strings as they are, numbers as written, booleans
		/// "True"/"False", null as null; nested objects and arrays are left out.</summary>
		static Dictionary<string, string> Scalars(string json)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				foreach (JsonProperty member in doc.RootElement.EnumerateObject())
				{
					switch (member.Value.ValueKind)
					{
						case JsonValueKind.String: values[member.Name] = member.Value.GetString(); break;
						case JsonValueKind.Number: values[member.Name] = member.Value.GetRawText(); break;
						case JsonValueKind.True: values[member.Name] = "True"; break;
						case JsonValueKind.False: values[member.Name] = "False"; break;
						case JsonValueKind.Null: values[member.Name] = null; break;
					}
				}
			}
			return values;
		}

		/// <summary>Scalars, or null when the text is not a JSON object.</summary>
		static Dictionary<string, string> ScalarsOrNull(string json)
		{
			try
			{
				return string.IsNullOrEmpty(json) ? null : Scalars(json);
			}
			catch (Exception e) when (e is JsonException || e is InvalidOperationException)
			{
				return null;
			}
		}

		static string Base64Text(string base64)
		{
			try
			{
				return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
			}
			catch (FormatException)
			{
				return null;
			}
		}

		/// <summary>A saved item as a flat JSON object for Json_Self.GetVal: numbers bare, everything else a string
		/// (booleans "True"/"False", as Props.IsUsed is compared with "False").</summary>
		static string Flatten(string json)
		{
			Json flat = new Json();
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				foreach (JsonProperty member in doc.RootElement.EnumerateObject())
				{
					switch (member.Value.ValueKind)
					{
						case JsonValueKind.Number: flat.Raw(member.Name, member.Value.GetRawText()); break;
						case JsonValueKind.String: flat.Str(member.Name, Clean(member.Value.GetString())); break;
						case JsonValueKind.True: flat.Str(member.Name, "True"); break;
						case JsonValueKind.False: flat.Str(member.Name, "False"); break;
						case JsonValueKind.Null: flat.Str(member.Name, string.Empty); break;
					}
				}
			}
			return flat.ToString();
		}

		static string TextOf(Dictionary<string, string> values, string key, string fallback)
		{
			string value;
			return values.TryGetValue(key, out value) && value != null ? value : fallback;
		}

		static long LongOf(Dictionary<string, string> values, string key, long fallback)
		{
			double value;
			return double.TryParse(TextOf(values, key, string.Empty), NumberStyles.Float, CultureInfo.InvariantCulture, out value)
				? (long)value : fallback;
		}

		static DateTime DateOf(Dictionary<string, string> values, string key)
		{
			DateTime value;
			return DateTime.TryParse(TextOf(values, key, string.Empty), CultureInfo.InvariantCulture, DateTimeStyles.None, out value)
				? value : DateTime.Now;
		}
	}

	/// <summary>Writes one flat JSON object: bare numbers, escaped strings, raw JSON values.</summary>
	class Json
	{
		readonly StringBuilder _text = new StringBuilder();

		public Json Num(string key, long value)
		{
			return Raw(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public Json Str(string key, string value)
		{
			return Raw(key, Quote(value ?? string.Empty));
		}

		public Json Raw(string key, string json)
		{
			_text.Append(_text.Length == 0 ? "{" : ",").Append(Quote(key)).Append(':').Append(json);
			return this;
		}

		public override string ToString()
		{
			return (_text.Length == 0 ? "{" : _text.ToString()) + "}";
		}

		static string Quote(string text)
		{
			StringBuilder quoted = new StringBuilder("\"");
			foreach (char c in text)
			{
				switch (c)
				{
					case '"': quoted.Append("\\\""); break;
					case '\\': quoted.Append("\\\\"); break;
					case '\n': quoted.Append("\\n"); break;
					case '\r': quoted.Append("\\r"); break;
					case '\t': quoted.Append("\\t"); break;
					default:
						if (c < ' ')
							quoted.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
						else
							quoted.Append(c);
						break;
				}
			}
			return quoted.Append('"').ToString();
		}
	}
}

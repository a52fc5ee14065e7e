extern alias gs;
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Text;
using Xunit;
using gs::InsectsWar.Server;

/// <summary>
/// J24-J28: the adventure sub-screens of scene 5, each opened as AdventureUIController.GoToLv10..50 opens it
/// (SceneInfo flags, the loading scene 4, then 5), each fight sent toward the battle scene, and the rules of
/// the trials, the boss, the arena, the treasures and the titles.
/// </summary>
public class AdventureTests
{
	// ---- the way in: the flags GoToLv10..50 set, the loading scene, scene 5 ----

	static void Set(Game g, string type, string member, object value)
	{
		Type t = ((object)g.Value("GameInfo.Instance")).GetType().Assembly.GetTypes().First(x => x.Name == type);
		FieldInfo f = t.GetField(member, BindingFlags.Public | BindingFlags.Static);
		if (f != null) f.SetValue(null, value); else t.GetProperty(member).SetValue(null, value);
	}

	/// <summary>A player with one fighter (unlocked and active at the level, as the create-player flow leaves it,
	/// who has fought before), signed in.</summary>
	static Game SignIn(Game.World w, int level, Action<PlayerRecord> arrange = null)
	{
		PlayerRecord p = w.Server.Store.CreatePlayer(100001, "127.0.0.1");
		p.Insects[0].Locked = false;
		p.Insects[0].Active = true;
		p.Insects[0].Level = level;
		p.Achievement["StartWar"] = 1;
		if (arrange != null) arrange(p);
		return w.SignIn();
	}

	/// <summary>Signed in and taken to the sub-screen target (10 trials, 20 boss, 30 treasures, 40 arena, 50 titles).</summary>
	static Game Enter(Game.World w, int target, int level, Action<PlayerRecord> arrange = null)
	{
		Game g = SignIn(w, level, arrange);
		Return(g, target);
		return g;
	}

	/// <summary>Scene 5 through the loading scene, as GoToLv10..50 and ControlEngine.Jump load it.</summary>
	static void Return(Game g, int target)
	{
		Set(g, "SceneInfo", "TargetUI", target);
		Set(g, "SceneInfo", "EnterBossUI", target == 20);
		Set(g, "SceneInfo", "EnterArenaUI", target == 40);
		Set(g, "GameInfo", "LoadLevel", 5);
		g.Call("Engine.LoadLevel", 4);
		Assert.True(g.RunUntil(() => g.Level == 5), "scene 5 was not reached");
		g.Run("wait 0.1");
	}

	const string Panels = "Parent/UIPanelManager/";

	static dynamic Find(Game g, string path)
	{
		dynamic found = g.Call("GameObject.Find", Panels + path);
		Assert.True(found != null, "no active " + path);
		return found;
	}

	static float Scale(Game g, string path)
	{
		return (float)Find(g, path).transform.localScale.x;
	}

	static dynamic Script(Game g, string path, string type)
	{
		foreach (object c in (IEnumerable)g.Call("Engine.Components", Find(g, path)))
			if (c.GetType().Name == type) return c;
		return null;
	}

	/// <summary>Pressed as the console presses: METHOD sent to the scripts at the path.</summary>
	static void Press(Game g, string path, string method)
	{
		Assert.Equal("", g.Run("press " + Panels + path + " " + method));
	}

	static bool LoadsTheFight(Game g)
	{
		return g.RunUntil(() => g.Level == 2) && (int)g.Value("GameInfo.LoadLevel") == 2;
	}

	static string Mode(Game g)
	{
		return g.Value("ControlEngine.Mode").ToString();
	}

	// ---- J24 trials ----

	const string Trials = "TrialsUI/TrialsUIController";
	const string Stages = "TrialsUI/Front/NextS/Btn_blue/Down_Btn_";

	[Fact]
	public void J24_AFloorsStageStartsATrialFight_BackFromItTheStageShowsItsStarsAndTheNextStageOpens()
	{
		using (Game.World w = new Game.World())
		{
			Game g = Enter(w, 10, 10);
			Press(g, "TrialsUI/Back/Button/Up_Btn_1", "SetNextFloor");
			Assert.Equal(0f, Scale(g, Stages + "1/ConditionsBP1"));
			Assert.Equal(1f, Scale(g, Stages + "2/ConditionsBP1"));
			Press(g, Stages + "1", "Challenge");
			Assert.True(LoadsTheFight(g));
			Assert.Equal("TrialsMode", Mode(g));
			Assert.Equal(1, (int)g.Value("ControlEngine.TrialsMode"));
			Assert.Equal(10 - 5, (int)g.Value("GameInfo.localPlayer.Power"));

			// The fight is won with three stars (ControlEngine.WINHANDLE), then scene 5 again.
			g.Value("GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark")[1] = 3;
			Return(g, 10);
			Assert.Equal(1f, Scale(g, Stages + "1/StarGroup/3"));
			Assert.Equal(0f, Scale(g, Stages + "2/ConditionsBP1"));
			Assert.Equal(1f, Scale(g, Stages + "3/ConditionsBP1"));
		}
	}

	// ---- J25 boss ----

	const string Boss = "BossUI/BossUIController";

	static PlayerRecord Friend(Game.World w, PlayerRecord p, int help)
	{
		PlayerRecord friend = w.Server.Store.CreatePlayer(100002, "127.0.0.1");
		w.Server.Store.MakeFriends(p.Id, friend.Id);
		w.Server.Store.Link(p.Id, friend.Id).Help = help;
		return friend;
	}

	/// <summary>Runs a request coroutine of DBCenterHandler as the battle scene runs it (ControlEngine's reports).</summary>
	static void Report(Game g, Func<dynamic, object> request)
	{
		g.Value("GameInfo.Instance").StartCoroutine((dynamic)request(g.Value("DBCenterHandler.Home")));
	}

	[Fact]
	public void J25_SeekHelpInvitesTheFriends_ChallengeCoolsTheBossAndStartsTheFight_BackFromItTheDamageShows_ACoolingBossRefuses()
	{
		using (Game.World w = new Game.World())
		{
			PlayerRecord p = null, friend = null;
			Game g = Enter(w, 20, 20, r => friend = Friend(w, p = r, 0));
			BossRecord boss = p.Boss;
			Assert.Contains("F_Coin \"金币：" + boss.Gold + "\"", g.Run("show " + Panels + Boss));
			Assert.Equal(friend.Name, (string)Script(g, Boss + "/Helpers/Helper0", "HelperName").F_HelperName.Text);

			Press(g, Boss, "SeekHelp");
			Assert.True(g.RunUntil(() => w.Server.Store.Notices.Any(n => n.PlayerID == friend.Id && n.Type == Store.NoticeBossInvite)));
			Assert.Equal(1, boss.SendGift);

			Press(g, Boss, "Challenge");
			Assert.True(LoadsTheFight(g));
			Assert.Equal("MacheteMonster", Mode(g));
			Assert.Equal(1, boss.Cooling);
			Assert.Equal(boss.MaxLife, (int)g.Value("InsectsWarDataInterface.Instance.TargetPlayerInfo.ActiveInsect.Hp"));

			// The fight reports its damage (ControlEngine.WINHANDLE / LOSEHANDLE), then scene 5 again.
			long pid = p.Id;
			Report(g, home => home.UpdatePlayerMacheteMonsterCurrentLife("update_machetemonster_hurt", boss.MaxLife / 4, pid));
			Assert.True(g.RunUntil(() => boss.CurrentLife == boss.MaxLife * 3 / 4));
			Return(g, 20);
			string screen = g.Run("show " + Panels + Boss);
			Assert.Contains("剩余比例  75%", screen);
			Assert.Contains("F_AttacksCount \"1\"", screen);
			Assert.Matches("F_CT_Minute \"0[45]\"", screen);

			// Cooling down: the server refuses the next challenge and the screen stays.
			Press(g, Boss, "Challenge");
			g.Run("wait 1");
			Assert.Equal(5, g.Level);
		}
	}

	[Fact]
	public void J25_ABeatenBossPaysGoldPowerAndExperience_AGiftPackSendsTheHelpersAFifthOfAReward()
	{
		using (Game.World w = new Game.World())
		{
			PlayerRecord p = null, friend = null;
			Game g = Enter(w, 20, 20, r =>
			{
				friend = Friend(w, p = r, 2);
				r.Boss.CurrentLife = 0;
				r.Boss.SendGift = 1;
			});
			BossRecord boss = p.Boss;
			Press(g, Boss, "ReceiveAwards");
			Assert.True(g.RunUntil(() => boss.Awarded == 1 && (int)g.Value("GameInfo.localPlayer.Coin") == 2000 + boss.Gold));
			Assert.Equal(10 + boss.Power, (int)g.Value("GameInfo.localPlayer.Power"));
			Assert.Equal(boss.Experience, (long)g.Value("GameInfo.localPlayer.ActiveInsect.Experience"));

			Press(g, Boss, "Love");
			Press(g, Boss, "GiftPacks");
			Assert.True(g.RunUntil(() => w.Server.Store.Notices.Any(n => n.PlayerID == friend.Id && n.Type == Store.NoticeBossAward)));
			string gift = Encoding.UTF8.GetString(Convert.FromBase64String(w.Server.Store.Notices.Last().Message));
			// Love: experience (type 1) or power (type 2), a fifth of the boss's.
			Assert.Contains("\"GiftType\":\"1\"", gift);
			Assert.True(gift.Contains("\"Type\":\"1\",\"Result\":\"" + boss.Experience / 5 + "\"")
				|| gift.Contains("\"Type\":\"2\",\"Result\":\"" + boss.Power / 5 + "\""), gift);
			Assert.Equal(2, boss.SendGift);
		}
	}

	// ---- J26 arena ----

	const string Arena = "ArenaUI/ArenaUIController";

	[Fact]
	public void J26_ThreeWinsTodayClaimThreeTimesTheFightingBenefit_AnOpponentStartsAnArenaFight_BackFromItTheRecordShowsAndHeIsTaken()
	{
		using (Game.World w = new Game.World())
		{
			PlayerRecord p = null;
			Game g = Enter(w, 40, 40, r =>
			{
				p = r;
				w.Server.Store.TodayRecord(r.Id, true).WinCount = r.WinCount = 3;
			});
			Assert.Equal(1f, Scale(g, Arena + "/B_ReceiveAwards"));
			Press(g, Arena, "ReceiveAwards");
			// Level 40's FightingBenefit (Income.xml) is 215.
			Assert.True(g.RunUntil(() => (int)g.Value("GameInfo.localPlayer.Coin") == 2000 + 3 * 215));
			Assert.Equal(1, w.Server.Store.TodayRecord(p.Id, false).Awarded);

			string opponent = "ArenaUI/Opponents/ArenaItem3";
			long target = long.Parse(((string)Script(g, opponent, "ArenaItem").F_ID.Text).Substring(3));
			Press(g, opponent, "ArenaSelect");
			Assert.True(LoadsTheFight(g));
			Assert.Equal("Athletics", Mode(g));
			Assert.Equal(3, (int)g.Value("ControlEngine.AthleticsPlayerIndex"));
			Assert.Equal(target, (long)g.Value("InsectsWarDataInterface.Instance.TargetPlayerInfo.Id"));

			// The fight is won (ControlEngine.WINHANDLE marks the opponent, records the win), then scene 5 again.
			g.Value("GameInfo.localPlayer.PlayerChallengerPushInformationMark")[3] = true;
			Report(g, home => home.RequestInsertOrUpdateBattleRecord("RequestInsertOrUpdateBattleRecord", true));
			Assert.True(g.RunUntil(() => p.WinCount == 4));
			Return(g, 40);
			DateTime today = DateTime.Today;
			Assert.Contains("F_RecentRecord0 \"" + today.Month + "月" + today.Day + "日，4胜，0负\"", g.Run("show " + Panels + "ArenaUI"));
			Assert.Equal(1f, Scale(g, opponent + "/HasChallenges"));
			Press(g, opponent, "ArenaSelect");
			g.Run("wait 1");
			Assert.Equal(5, g.Level);
		}
	}

	// ---- J27 treasures ----

	const string Treasures = "TreasuresUI/TreasuresUIController";

	[Fact]
	public void J27_ChallengeStartsASuitChipFight_BackFromItTheChipShowsAndTheChallengeCools()
	{
		using (Game.World w = new Game.World())
		{
			Game g = Enter(w, 30, 30);
			Press(g, Treasures, "Challenge");
			Assert.True(LoadsTheFight(g));
			Assert.Equal("Swordfight", Mode(g));
			Assert.Equal(30, (int)g.Value("InsectsWarDataInterface.Instance.TargetPlayerInfo.ActiveInsect.Level"));

			// The fight is won (ControlEngine.WINHANDLE adds a chip), then scene 5 again.
			g.Value("GameInfo.localPlayer.ActiveInsect.WarInsectSuitChips")[1] = 1;
			Return(g, 30);
			Assert.Equal(1, (int)Script(g, Treasures + "/Suit_2", "SuitInfo").Count);
			Assert.Equal(1f, Scale(g, Treasures + "/G_Challenge"));
			Assert.Equal(0f, Scale(g, Treasures + "/B_Challenge"));
		}
	}

	[Theory]
	[InlineData(10, 3)]
	[InlineData(9, 0)]
	public void Suit_TenOfEachChipGrantThePiecesAndOpenTheNextTier(int third, int granted)
	{
		using (Game.World w = new Game.World())
		{
			Game g = SignIn(w, 30);
			g.Value("GameInfo.localPlayer.ActiveInsect").WarInsectSuitChips = new[] { 10, 10, third };
			Return(g, 30);
			Assert.Equal(granted / 3f, Scale(g, Treasures + "/ReceivePackage"));
			Press(g, Treasures, "Suit");
			g.Run("wait 8");
			Assert.Equal(granted, ((IEnumerable)g.Value("GameInfo.localPlayer.Equipments")).Cast<dynamic>().Count(e => e.IsSuit == 1));
			Assert.Equal(granted > 0, (bool)g.Value("GameInfo.localPlayer.PlayerSuitUnlockIdentification")[0]);
			Assert.Contains("使用等级：" + (granted > 0 ? 40 : 30), g.Run("show " + Panels + Treasures + "/Suit_1"));
		}
	}

	// ---- J28 titles ----

	const string Titles = "TitleUI/TitleUIController";

	[Fact]
	public void J28_AnOpenTitleAsksTheDesignationCheckAndStartsTheChallenge()
	{
		using (Game.World w = new Game.World())
		{
			Game g = SignIn(w, 65);
			dynamic held = g.Value("GameInfo.localPlayer.PlayerDesignations");
			foreach (dynamic d in ((IEnumerable)held.Keys).Cast<object>().Take(6).ToList())
				held[d] = true;
			Return(g, 50);
			Assert.Equal(1f, Scale(g, Titles + "/Title6/TitleItem/TitleBP_Challenge"));
			Press(g, Titles + "/Title6/TitleItem", "Challenge");
			Assert.Equal(1f, Scale(g, Titles + "/PowerDialog"));
			Press(g, Titles, "B_Yes");
			Assert.True(LoadsTheFight(g));
			Assert.Equal("Challenge", Mode(g));
			Assert.Equal("DT006", g.Value("ControlEngine.TargetChallengeDesignationsType").ToString());
			Assert.Equal(65, (int)g.Value("InsectsWarDataInterface.Instance.TargetPlayerInfo.ActiveInsect.Level"));
			Assert.Equal(10 - 5, (int)g.Value("GameInfo.localPlayer.Power"));
		}
	}
}

/*
 * Drives a running game session against an in-process server world: each job test arranges a
 * stored player and signs in. It then sets the static scene flags by reflection and loads scene 4
 * so the game goes on to scene 5 on the chosen sub-screen. From there it presses UI scripts,
 * fights through Fight.WinBackTo, and checks server records, player values and UI scales, where
 * scale 1 means shown and 0 hidden. The rule theories at the end call the game's classes directly
 * instead: LocalPlayer installs GameInfo.localPlayer, and Settle builds a ControlEngine with its
 * private fields filled, then runs WarCheck, so each rule test creates its player before settling.
 */
extern alias gs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Xunit;
using Assets.InsectsWarGame;
using Assets.InsectsWarGame.Entity;
using Assets.OO.Script_OO.Culture;
using UnityEngine;
using gs::InsectsWar.Server;

/// <summary>
/// J24-J28: the adventure sub-screens of scene 5, each opened as AdventureUIController.GoToLv10..50 opens it
/// (SceneInfo flags, the loading scene 4, then 5), each fight fought by swipes in the battle scene and back,
/// and the rules of the trials, the boss, the arena, the treasures and the titles.
/// </summary>
public class AdventureTests
{
	// ---- the way in: the flags GoToLv10..50 set, the loading scene, scene 5 ----

	static void Set(Game g, string type, string member, object value)
	{
		// The type is looked up by simple name in the assembly holding the session's GameInfo
		// instance, so the write reaches the session's copy of the game rather than the test's own
		// reference; First throws when no type has that name.
		Type t = ((object)g.Value("GameInfo.Instance")).GetType().Assembly.GetTypes().First(x => x.Name == type);
		FieldInfo f = t.GetField(member, BindingFlags.Public | BindingFlags.Static);
		// A public static field is preferred; when the type has none by that name, a static
		// property of that name is set instead.
		if (f != null) f.SetValue(null, value); else t.GetProperty(member).SetValue(null, value);
	}

	/// <summary>A player with one fighter (unlocked and active at the level, as the create-player flow leaves it,
	/// who has fought before), signed in.</summary>
	static Game SignIn(Game.World w, int level, Action<PlayerRecord> arrange = null)
	{
		// Level is set on insect 0 and StartWar on the achievements before sign-in, so the client
		// loads them with the player; the trials help test resets StartWar to 0 to get the
		// first-fight help.
		PlayerRecord p = w.Fighter();
		p.Insects[0].Level = level;
		p.Achievement["StartWar"] = 1;
		if (arrange != null) arrange(p);
		return w.SignIn();
	}

	/// <summary>Signed in and taken to the sub-screen target (10 trials, 20 boss, 30 treasures, 40 arena, 50 titles).</summary>
	static Game Enter(Game.World w, int target, int level, Action<PlayerRecord> arrange = null)
	{
		Game g = SignIn(w, level, arrange);
		// Enter is SignIn followed by one Return, so every sub-screen test starts in scene 5 on
		// the wanted screen.
		Return(g, target);
		return g;
	}

	/// <summary>Scene 5 through the loading scene, as GoToLv10..50 and ControlEngine.Jump load it.</summary>
	static void Return(Game g, int target)
	{
		// The flags must be set before scene 4 loads, since the loading scene and scene 5 read
		// them; only target 20 raises EnterBossUI and only 40 raises EnterArenaUI, so each call
		// clears the other screen's flag.
		Set(g, "SceneInfo", "TargetUI", target);
		Set(g, "SceneInfo", "EnterBossUI", target == 20);
		Set(g, "SceneInfo", "EnterArenaUI", target == 40);
		// LoadLevel names the scene the loading scene goes on to; 5 here, while LoadsTheFight
		// expects it to become 2 when a fight starts.
		Set(g, "GameInfo", "LoadLevel", 5);
		g.Call("Engine.LoadLevel", 4);
		// A false RunUntil fails the test here with the message, and the short wait lets the
		// screen finish its start-up before anything is read.
		Assert.True(g.RunUntil(() => g.Level == 5), "scene 5 was not reached");
		g.Run("wait 0.1");
	}

	/// <summary>
	/// Every UI path used by Find, Scale, Script and Press is taken under this panel root.
	/// </summary>
	const string Panels = "Parent/UIPanelManager/";

	static dynamic Find(Game g, string path)
	{
		// The found object is asserted non-null, so a missing or inactive panel fails the test
		// with its path rather than throwing later.
		dynamic found = g.Call("GameObject.Find", Panels + path);
		Assert.True(found != null, "no active " + path);
		return found;
	}

	static float Scale(Game g, string path)
	{
		// Screens here show and hide by scale, so the x scale (1 or 0) is what the asserts
		// compare.
		return (float)Find(g, path).transform.localScale.x;
	}

	static dynamic Script(Game g, string path, string type)
	{
		// Returns the first component whose type's simple name matches, or null when none does;
		// callers then read its fields dynamically.
		foreach (object c in (IEnumerable)g.Call("Engine.Components", Find(g, path)))
			if (c.GetType().Name == type) return c;
		return null;
	}

	/// <summary>Pressed as the console presses: METHOD sent to the scripts at the path.</summary>
	static void Press(Game g, string path, string method)
	{
		// The console answers an empty string on success, so any returned text fails the assert.
		Assert.Equal("", g.Run("press " + Panels + path + " " + method));
	}

	static bool LoadsTheFight(Game g)
	{
		// Both conditions must hold: scene 2 is reached, and GameInfo.LoadLevel reads 2.
		return g.RunUntil(() => g.Level == 2) && (int)g.Value("GameInfo.LoadLevel") == 2;
	}

	static string Mode(Game g)
	{
		return g.Value("ControlEngine.Mode").ToString();
	}

	/// <summary>Challenge and B_Yes with too little power show the screen's lack-of-power dialog; it is closed and
	/// the power put back to 10.</summary>
	static void RefusedForPowerThenPowerBack(Game g, string item, string screen)
	{
		// Callers arrange power 4 beforehand, so the first attempt is refused and the
		// lack-of-power dialog shows at scale 1 before it is closed.
		Press(g, item, "Challenge");
		Press(g, screen, "B_Yes");
		Assert.Equal(1f, Scale(g, screen + "/LackOfPowerDialog"));
		Press(g, screen, "CloseLackOfPowerDialog");
		// Power is restored both on the player and through APlayer.Encrypt under POWER_ID, so the
		// next attempt starts from 10.
		g.Value("GameInfo.localPlayer").Power = 10;
		g.Call("APlayer.Encrypt", 10L, APlayer.POWER_ID);
	}

	// ---- J24 trials ----

	const string Trials = "TrialsUI/TrialsUIController";
	/// <summary>
	/// The stage number is appended to this prefix, giving e.g. Down_Btn_10 for the floor's tenth
	/// stage.
	/// </summary>
	const string Stages = "TrialsUI/Front/NextS/Btn_blue/Down_Btn_";

	[Fact]
	public void J24_AFloorsTenthStageIsATrialFight_WonItPaysChipsOrASoulShard_BackTheStageShowsItsStars()
	{
		using (Game.World w = new Game.World())
		{
			// At level 100 a trial won pays no reward cards; the floor's first nine stages are done.
			Game g = SignIn(w, 100, r => r.Power = 4);
			// A mark of 3 on stages 1 to 9 gives each of them three stars, so stage 10 is reached
			// on the floor.
			for (int k = 1; k <= 9; k++)
				g.Value("GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark")[k] = 3;
			Return(g, 10);
			Press(g, "TrialsUI/Back/Button/Up_Btn_1", "SetNextFloor");
			// ConditionsBP1 at scale 0: stage 10 shows no unmet condition.
			Assert.Equal(0f, Scale(g, Stages + "10/ConditionsBP1"));
			// Too little power: the lack-of-power dialog; with the power back, the trial can be tried again.
			RefusedForPowerThenPowerBack(g, Stages + "10", Trials);
			Press(g, Stages + "10", "Challenge");
			Press(g, Trials, "B_Yes");
			Assert.True(LoadsTheFight(g));
			Assert.Equal("TrialsMode", Mode(g));
			Assert.Equal(10, (int)g.Value("ControlEngine.TrialsMode"));
			// The restored 10 power less the trial's cost of 5 leaves 5.
			Assert.Equal(10 - 5, (int)g.Value("GameInfo.localPlayer.Power"));

			Fight.WinBackTo(g, 5);
			int stars = g.Value("GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark")[10];
			Assert.InRange(stars, 1, 3);
			// Star k is shown exactly when k <= stars; e.g. 2 stars gives scales 1, 1, 0.
			for (int k = 1; k <= 3; k++)
				Assert.Equal(k <= stars ? 1f : 0f, Scale(g, Stages + "10/StarGroup/" + k));
			// Secret chips (1-4) or a soul shard, shown on the tower.
			int chips = g.Value("GameInfo.localPlayer.SecrectChip"), shards = g.Value("GameInfo.localPlayer.ActiveInsect.SoulShard");
			// Exactly one reward: 1 to 4 chips with no shard, or no chips and one shard.
			Assert.True(chips > 0 ? shards == 0 && chips <= 4 : shards == 1);
			string screen = g.Run("show " + Panels + Trials);
			Assert.Contains("F_PeruCanShard \"" + chips + "\"", screen);
			Assert.Contains("F_SoulShard \"" + shards + "\"", screen);
		}
	}

	[Fact]
	public void Trials_APlayerWithNoFightYetGetsTheBattleHelp_ItsStartClosesItAndNoTrialIsFoughtOrPaid()
	{
		using (Game.World w = new Game.World())
		{
			// StartWar 0 marks a player who has never fought, which opens the battle help instead
			// of the fight.
			Game g = Enter(w, 10, 10, r => r.Achievement["StartWar"] = 0);
			Press(g, "TrialsUI/Back/Button/Up_Btn_1", "SetNextFloor");
			Press(g, Stages + "1", "Challenge");
			Press(g, Trials, "B_Yes");
			Assert.Contains("BattleHelp_UI", g.Run("show " + Panels + "TrialsUI/HelpUI"));
			Assert.Equal("", g.Run("press " + Panels + "TrialsUI/HelpUI/BattleHelp_UI/B_HelpStart"));
			// After the help's start the help is gone, the game is still in scene 5 and the power
			// is still 10, so no trial was loaded or charged.
			g.Run("wait 2");
			Assert.DoesNotContain("BattleHelp_UI", g.Run("show " + Panels + "TrialsUI/HelpUI"));
			Assert.Equal(5, g.Level);
			Assert.Equal(10, (int)g.Value("GameInfo.localPlayer.Power"));
		}
	}

	/// <summary>
	/// 20 is the smallest shard count that allows the upgrade; 19 is one short and takes the
	/// shard-receive path.
	/// </summary>
	[Theory]
	[InlineData(20)]
	[InlineData(19)]
	public void Upgrade_TwentySoulShardsMakeTheFighterItsSoulVersionWithItsSkill(int shards)
	{
		using (Game.World w = new Game.World())
		{
			Game g = SignIn(w, 10, r => r.Insects[0].SoulShard = shards);
			// The adventure menu's way in keeps the fighter chosen on the main menu.
			Set(g, "SceneInfo", "CurrentInsect", Activator.CreateInstance(g.Value("GameInfo.Instance").GetType().Assembly.GetType("Assets.OO.Script_OO.Culture.InsectData")));
			Return(g, 10);
			bool enough = shards >= 20;
			// Enough shards show B_Upgrade and hide B_SoulShardRC; too few do the reverse.
			Assert.Equal(enough ? 1f : 0f, Scale(g, Trials + "/B_Upgrade"));
			Assert.Equal(enough ? 0f : 1f, Scale(g, Trials + "/B_SoulShardRC"));
			if (!enough)
			{
				// The shards to go: the dialog shows the mantis (type 0) as its soul version, as itself, with its caption (5).
				Press(g, Trials, "SoulShardReceive");
				string dialog = g.Run("show Parent/OtherUIManager/SoulShardDialogUI");
				// Each part followed by a newline is a part the dialog listing shows, while Font0
				// is listed at scale 0, hidden.
				foreach (string part in new[] { "Advanced0", "Insect0", "Font5" })
					Assert.Contains(part + Environment.NewLine, dialog);
				Assert.Contains("Font0 (scale 0)", dialog);
				return;
			}
			Press(g, Trials, "Upgrade");
			// The upgrade leaves no shards from the 20 and sets UpgradedVersion to 1.
			Assert.Equal(0, (int)g.Value("GameInfo.localPlayer.ActiveInsect.SoulShard"));
			Assert.Equal(1, (int)g.Value("GameInfo.localPlayer.ActiveInsect.UpgradedVersion"));
			// A mantis (type 0) gets XuanFengZhan.
			Assert.Contains(((IEnumerable)g.Value("GameInfo.localPlayer.Skills")).Cast<dynamic>(), k => k.Name == "XuanFengZhan");
		}
	}

	// ---- J25 boss ----

	const string Boss = "BossUI/BossUIController";

	static PlayerRecord Friend(Game.World w, PlayerRecord p, int help)
	{
		// A second stored player is made a friend of p, and the link's Help is set: 0 for the
		// invite test, 2 for the gift test.
		PlayerRecord friend = w.Server.Store.CreatePlayer(100002, "127.0.0.1");
		w.Server.Store.MakeFriends(p.Id, friend.Id);
		w.Server.Store.Link(p.Id, friend.Id).Help = help;
		return friend;
	}

	[Fact]
	public void J25_SeekHelpInvitesTheFriends_ChallengeCoolsTheBoss_AFightBeatsIt_BackItsLifeIsGoneAndItsAwardPaid()
	{
		using (Game.World w = new Game.World())
		{
			PlayerRecord p = null, friend = null;
			// p and friend are captured inside the arrange callback because it runs before
			// sign-in, while the record is still being prepared.
			Game g = Enter(w, 20, 20, r => friend = Friend(w, p = r, 0));
			BossRecord boss = p.Boss;
			Assert.Contains("F_Coin \"金币：" + boss.Gold + "\"", g.Run("show " + Panels + Boss));
			Assert.Equal(friend.Name, (string)Script(g, Boss + "/Helpers/Helper0", "HelperName").F_HelperName.Text);

			Press(g, Boss, "SeekHelp");
			// SeekHelp must end in a boss-invite notice for the friend, and the boss record's
			// SendGift becomes 1.
			Assert.True(g.RunUntil(() => w.Server.Store.Notices.Any(n => n.PlayerID == friend.Id && n.Type == Store.NoticeBossInvite)));
			Assert.Equal(1, boss.SendGift);

			Press(g, Boss, "Challenge");
			Assert.True(LoadsTheFight(g));
			Assert.Equal("MacheteMonster", Mode(g));
			// The challenge sets the boss's Cooling to 1, and the fight's opponent gets the boss's
			// MaxLife as its HP.
			Assert.Equal(1, boss.Cooling);
			Assert.Equal(boss.MaxLife, (int)g.Value("InsectsWarDataInterface.Instance.TargetPlayerInfo.ActiveInsect.Hp"));

			// The fight reports the damage, then scene 5 again.
			Fight.WinBackTo(g, 5);
			Assert.Equal(0, boss.CurrentLife);
			string screen = g.Run("show " + Panels + Boss);
			// After the win the screen reads 0% remaining and one attack counted.
			Assert.Contains("剩余比例  0%", screen);
			Assert.Contains("F_AttacksCount \"1\"", screen);

			// Beaten: its gold, power and experience are paid.
			Press(g, Boss, "ReceiveAwards");
			// Coins start at 2000, so the award adds exactly the boss's gold once Awarded is 1.
			Assert.True(g.RunUntil(() => boss.Awarded == 1 && (int)g.Value("GameInfo.localPlayer.Coin") == 2000 + boss.Gold));
			Assert.Equal(10 + boss.Power, (int)g.Value("GameInfo.localPlayer.Power"));
			Assert.Equal(boss.Experience, (long)g.Value("GameInfo.localPlayer.ActiveInsect.Experience"));

			// Cooling down (and beaten): the server refuses the next challenge and the screen stays.
			Press(g, Boss, "Challenge");
			// The refused challenge leaves the game in scene 5 after a second.
			g.Run("wait 1");
			Assert.Equal(5, g.Level);
		}
	}

	[Fact]
	public void Boss_WhenTheCoolDownRunsOutTheBossIsFetchedAgainAndCanBeChallenged()
	{
		using (Game.World w = new Game.World())
		{
			PlayerRecord p = null;
			Game g = Enter(w, 20, 20, r =>
			{
				(p = r).Boss.Cooling = 1;
				// Cooling ends 3 seconds from now, so the countdown shows 01 to 03 seconds.
				r.Boss.CoolingTime = DateTime.Now.AddSeconds(3);
			});
			Assert.Matches("F_CT_Seconds \"0[1-3]\"", g.Run("show " + Panels + Boss));
			// The countdown runs on the device's clock.
			DateTime end = DateTime.Now.AddSeconds(10);
			// Polls for up to 10 seconds of real time, since the countdown uses the device clock
			// rather than game time.
			while (DateTime.Now < end && (int)g.Value("GameInfo.localPlayer.MacheteMonster.Cooling") == 1)
				g.Run("wait 0.1");
			// Once the countdown ends, both the server's record and the client's copy read Cooling
			// 0, and the boss is fetched again.
			Assert.Equal(0, p.Boss.Cooling);
			Assert.Equal(0, (int)g.Value("GameInfo.localPlayer.MacheteMonster.Cooling"));
			Assert.Contains("F_Coin \"金币：" + p.Boss.Gold + "\"", g.Run("show " + Panels + Boss));
			Press(g, Boss, "Challenge");
			Assert.True(LoadsTheFight(g));
		}
	}

	[Fact]
	public void Boss_AGiftPackForABeatenBossSendsTheHelpersAFifthOfAReward()
	{
		using (Game.World w = new Game.World())
		{
			PlayerRecord p = null, friend = null;
			Game g = Enter(w, 20, 20, r =>
			{
				// The boss is already beaten with SendGift 1, the state the gift pack needs, and
				// the friend's link has Help 2.
				friend = Friend(w, p = r, 2);
				r.Boss.CurrentLife = 0;
				r.Boss.SendGift = 1;
			});
			BossRecord boss = p.Boss;
			Press(g, Boss, "Love");
			Press(g, Boss, "GiftPacks");
			Assert.True(g.RunUntil(() => w.Server.Store.Notices.Any(n => n.PlayerID == friend.Id && n.Type == Store.NoticeBossAward)));
			// The newest notice carries Base64 of UTF-8 JSON, decoded here to read the gift.
			string gift = Encoding.UTF8.GetString(Convert.FromBase64String(w.Server.Store.Notices.Last().Message));
			// Love: experience (type 1) or power (type 2), a fifth of the boss's.
			Assert.Contains("\"GiftType\":\"1\"", gift);
			// A fifth uses integer division, e.g. experience 103 gives 20.
			Assert.True(gift.Contains("\"Type\":\"1\",\"Result\":\"" + boss.Experience / 5 + "\"")
				|| gift.Contains("\"Type\":\"2\",\"Result\":\"" + boss.Power / 5 + "\""), gift);
			// Sending the pack moves SendGift from 1 to 2.
			Assert.Equal(2, boss.SendGift);
		}
	}

	// ---- J26 arena ----

	const string Arena = "ArenaUI/ArenaUIController";

	[Fact]
	public void J26_ThreeWinsTodayClaimThreeTimesTheFightingBenefit_AnOpponentsArenaFightWon_TheRecordShowsAndHeIsTaken()
	{
		using (Game.World w = new Game.World())
		{
			PlayerRecord p = null;
			Game g = Enter(w, 40, 40, r =>
			{
				p = r;
				// Three wins are set both on the server's today record and on the player record,
				// so the client sees them and the claim button shows.
				w.Server.Store.TodayRecord(r.Id, true).WinCount = r.WinCount = 3;
			});
			Assert.Equal(1f, Scale(g, Arena + "/B_ReceiveAwards"));
			Assert.Equal(0f, Scale(g, Arena + "/Received"));
			Press(g, Arena, "ReceiveAwards");
			// Level 40's FightingBenefit (Income.xml) is 215.
			Assert.True(g.RunUntil(() => (int)g.Value("GameInfo.localPlayer.Coin") == 2000 + 3 * 215));
			Assert.Equal(1, w.Server.Store.TodayRecord(p.Id, false).Awarded);
			Assert.Equal(1f, Scale(g, Arena + "/Received"));

			string opponent = "ArenaUI/Opponents/ArenaItem3";
			dynamic item = Script(g, opponent, "ArenaItem");
			// The ID label's first three characters are dropped before parsing the number.
			long target = long.Parse(((string)item.F_ID.Text).Substring(3));
			Assert.Equal("Avatar" + w.Server.Store.Find(target).UserAvatarID, (string)item.Avatar.renderer.material.mainTexture.name);
			Press(g, opponent, "ArenaSelect");
			Assert.True(LoadsTheFight(g));
			Assert.Equal("Athletics", Mode(g));
			// The index matches ArenaItem3, the opponent selected.
			Assert.Equal(3, (int)g.Value("ControlEngine.AthleticsPlayerIndex"));
			Assert.Equal(target, (long)g.Value("InsectsWarDataInterface.Instance.TargetPlayerInfo.Id"));

			// Won: the win recorded, then scene 5 again.
			Fight.WinBackTo(g, 5);
			Assert.Equal(4, p.WinCount);
			DateTime today = DateTime.Today;
			// Today's record line shows month and day with 4 wins and 0 losses.
			Assert.Contains("F_RecentRecord0 \"" + today.Month + "月" + today.Day + "日，4胜，0负\"", g.Run("show " + Panels + "ArenaUI"));
			// The beaten opponent shows HasChallenges, and selecting him again leaves the game in
			// scene 5.
			Assert.Equal(1f, Scale(g, opponent + "/HasChallenges"));
			Press(g, opponent, "ArenaSelect");
			g.Run("wait 1");
			Assert.Equal(5, g.Level);
		}
	}

	[Fact]
	public void Arena_BelowThreeWinsTodayTheClaimIsHidden()
	{
		using (Game.World w = new Game.World())
		{
			// Two wins, one short of the three the claim needs.
			Game g = Enter(w, 40, 40, r => w.Server.Store.TodayRecord(r.Id, true).WinCount = r.WinCount = 2);
			g.Run("wait 1");
			// All three claim objects stay at scale 0 after the screen has settled.
			foreach (string claim in new[] { "B_ReceiveAwards", "Received", "ReceiveAwards_Press" })
				Assert.Equal(0f, Scale(g, Arena + "/" + claim));
		}
	}

	[Fact]
	public void Arena_AVisitTheMorningAfterTheRefreshTimeFetchesTheChallengersAgain_TheNextRefreshIsThatEvening()
	{
		using (Game.World w = new Game.World())
		{
			Game g = Enter(w, 40, 40);
			// PlayerPrefs keeps the next refresh under this key per UcID, as DateTime.ToBinary
			// written as a string.
			string key = "cp_update_time" + g.Value("GameInfo.UcID");
			object earlier = g.Value("SceneInfo.rcp");
			// The next morning by the server's clock: the refresh time (the first visit's evening) has passed.
			DateTime morning = ((DateTime)g.Value("SceneInfo.ServerTime")).Date.AddDays(1).AddHours(8);
			Set(g, "SceneInfo", "ServerTime", morning);
			Return(g, 40);
			// A different rcp object means the challengers were fetched again.
			Assert.NotSame(earlier, g.Value("SceneInfo.rcp"));
			// Example: a visit at 08:00 sets the next refresh to 21:00 of the same day.
			Assert.Equal(morning.Date.AddHours(21), DateTime.FromBinary(long.Parse((string)g.Call("PlayerPrefs.GetString", key))));
		}
	}

	[Fact]
	public void Arena_AFirstVisitInTheEveningSetsTheNextRefreshForTheNextEvening()
	{
		using (Game.World w = new Game.World())
		{
			Game g = SignIn(w, 40);
			// At 22:00 today's 21:00 has passed, so the next refresh is 21:00 tomorrow.
			DateTime evening = DateTime.Today.AddHours(22);
			Set(g, "SceneInfo", "ServerTime", evening);
			Return(g, 40);
			string key = "cp_update_time" + g.Value("GameInfo.UcID");
			Assert.Equal(evening.Date.AddDays(1).AddHours(21), DateTime.FromBinary(long.Parse((string)g.Call("PlayerPrefs.GetString", key))));
		}
	}

	[Fact]
	public void EachScreenReturnsToTheMainMenuWithThePlayersFigures()
	{
		using (Game.World w = new Game.World())
		{
			// Coin 1234 is a value the main menu's gold label must show after each return.
			Game g = SignIn(w, 50, r => r.Coin = 1234);
			string[] screens = { "TrialsUI", "BossUI", "TreasuresUI", "ArenaUI", "TitleUI" };
			for (int i = 0; i < screens.Length; i++)
			{
				// Screen i is target 10 * (i + 1): TrialsUI 10, BossUI 20, TreasuresUI 30, ArenaUI
				// 40, TitleUI 50.
				Return(g, 10 * (i + 1));
				Assert.Equal("", g.Run("press " + Panels + screens[i] + "/Return"));
				// The main menu is level 1; the failure message names the screen that did not
				// return.
				Assert.True(g.RunUntil(() => g.Level == 1), screens[i] + " did not return");
				g.Run("wait 1");
				Assert.Contains("F_Gold \"1234\"", g.Run("show Parent/MainUIController/F_Gold"));
			}
		}
	}

	// ---- J27 treasures ----

	const string Treasures = "TreasuresUI/TreasuresUIController";

	[Fact]
	public void J27_ChallengeStartsASuitChipFight_WonItsChipShowsAndTheChallengeCools()
	{
		using (Game.World w = new Game.World())
		{
			Game g = Enter(w, 30, 30);
			Press(g, Treasures, "Challenge");
			Assert.True(LoadsTheFight(g));
			Assert.Equal("Swordfight", Mode(g));
			// The suit chip opponent's insect is at level 30, the player's level.
			Assert.Equal(30, (int)g.Value("InsectsWarDataInterface.Instance.TargetPlayerInfo.ActiveInsect.Level"));

			// Won: a chip of one of the three pieces, then scene 5 again.
			Fight.WinBackTo(g, 5);
			// Exactly one chip is added over the three Suit slots.
			Assert.Equal(1, Enumerable.Range(1, 3).Sum(k => (int)Script(g, Treasures + "/Suit_" + k, "SuitInfo").Count));
			// After the win G_Challenge shows and B_Challenge hides, the challenge cooling down.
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
			// Two slots are full; with the third at 10 the suit is granted, at 9 nothing is.
			g.Value("GameInfo.localPlayer.ActiveInsect").WarInsectSuitChips = new[] { 10, 10, third };
			Return(g, 30);
			// ReceivePackage scale is 1 when granted is 3 and 0 when it is 0.
			Assert.Equal(granted / 3f, Scale(g, Treasures + "/ReceivePackage"));
			Press(g, Treasures, "Suit");
			g.Run("wait 8");
			// Suit pieces are the equipments with IsSuit 1.
			Assert.Equal(granted, ((IEnumerable)g.Value("GameInfo.localPlayer.Equipments")).Cast<dynamic>().Count(e => e.IsSuit == 1));
			Assert.Equal(granted > 0, (bool)g.Value("GameInfo.localPlayer.PlayerSuitUnlockIdentification")[0]);
			// The first suit's use level moves from 30 to 40 once the tier is claimed.
			Assert.Contains("使用等级：" + (granted > 0 ? 40 : 30), g.Run("show " + Panels + Treasures + "/Suit_1"));
		}
	}

	[Fact]
	public void Suit_TheSixthTierClaimedEndsItsEffectWithThePiecesHidden()
	{
		using (Game.World w = new Game.World())
		{
			// Level 80 with the first five tiers already unlocked, so the claim is the sixth.
			Game g = SignIn(w, 80);
			dynamic unlocked = g.Value("GameInfo.localPlayer.PlayerSuitUnlockIdentification");
			for (int k = 0; k < 5; k++)
				unlocked[k] = true;
			g.Value("GameInfo.localPlayer.ActiveInsect").WarInsectSuitChips = new[] { 10, 10, 10 };
			Return(g, 30);
			Assert.Equal(1f, Scale(g, Treasures + "/Suit_1"));
			Press(g, Treasures, "Suit");
			g.Run("wait 9");
			// The sixth flag is set and Suit_1 is hidden afterwards.
			Assert.True((bool)unlocked[5]);
			Assert.Equal(0f, Scale(g, Treasures + "/Suit_1"));
		}
	}

	// ---- J28 titles ----

	const string Titles = "TitleUI/TitleUIController";

	[Fact]
	public void J28_AnOpenTitleAsksTheDesignationCheckAndStartsTheChallenge_WonTheTitleIsHeld()
	{
		using (Game.World w = new Game.World())
		{
			Game g = SignIn(w, 65, r => r.Power = 4);
			dynamic held = g.Value("GameInfo.localPlayer.PlayerDesignations");
			// Holding the first six designations opens Title6 for challenge; the key list is
			// copied with ToList before the dictionary is written.
			foreach (dynamic d in ((IEnumerable)held.Keys).Cast<object>().Take(6).ToList())
				held[d] = true;
			Return(g, 50);
			Assert.Equal(1f, Scale(g, Titles + "/Title6/TitleItem/TitleBP_Challenge"));
			// Too little power: the lack-of-power dialog; with the power back, the challenge can be tried again.
			RefusedForPowerThenPowerBack(g, Titles + "/Title6/TitleItem", Titles);
			Press(g, Titles + "/Title6/TitleItem", "Challenge");
			Assert.Equal(1f, Scale(g, Titles + "/PowerDialog"));
			Press(g, Titles, "B_Yes");
			Assert.True(LoadsTheFight(g));
			Assert.Equal("Challenge", Mode(g));
			// The challenged designation is DT006, the one behind Title6.
			Assert.Equal("DT006", g.Value("ControlEngine.TargetChallengeDesignationsType").ToString());
			Assert.Equal(65, (int)g.Value("InsectsWarDataInterface.Instance.TargetPlayerInfo.ActiveInsect.Level"));
			Assert.Equal(10 - 5, (int)g.Value("GameInfo.localPlayer.Power"));

			Fight.WinBackTo(g, 5);
			// After the win the challenged designation is held and becomes the player's current
			// one.
			Assert.True((bool)held[g.Value("ControlEngine.TargetChallengeDesignationsType")]);
			Assert.Equal("DT006", g.Value("GameInfo.localPlayer.DesignationsType").ToString());
			Assert.Equal(1f, Scale(g, Titles + "/Title6/TitleItem/TitleBP_Unlock"));
		}
	}

	// ---- the rules, on the game's classes (default context) ----

	static void Field(object target, string name, object value)
	{
		// Sets a private instance field by name; for an enum field the value is given as the
		// member name and parsed.
		FieldInfo f = target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
		f.SetValue(target, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, (string)value) : value);
	}

	static Player LocalPlayer(int level)
	{
		// The player gets one active insect at the level with the default trial marks, and eight
		// SecrectSkills, since chip bands index slots up to 7.
		Player player = new Player();
		player.PlayerAchievement = new Achievement();
		player.PlayerDesignations = DesignationsHandler.DefaultDesignations();
		WarInsect insect = new WarInsect { Active = true, Level = level };
		insect.InsectsTrialsModeMark = DBCenterHandler.DefaultPlayerTrialsModeMark();
		player.PlayerWarInsects.Add(insect);
		for (int i = 0; i < 8; i++)
			player.SecrectSkills.Add(new SecrectSkills());
		// GameInfo.localPlayer is replaced, so each rule test starts from a fresh player.
		return GameInfo.localPlayer = player;
	}

	/// <summary>ControlEngine settling a fight (WarCheck, both insects idle): the player's insect with hp of 100 left,
	/// the opponent's with rightHp, after the hits, the trial's round limit reached or not. The player's
	/// insect is at level 100, where a trial win pays no senior-rewards card.</summary>
	static ControlEngine Settle(InsectsWarMode mode, int trial, int hp, int rightHp, int hits, bool limit)
	{
		// Mode and TrialsMode are static and set before the engine is created, since WarCheck
		// reads them.
		ControlEngine.Mode = mode;
		ControlEngine.TrialsMode = trial;
		ControlEngine engine = new GameObject("Camera").AddComponent<ControlEngine>();
		Field(engine, "_isStarted", true);
		// MaxHp is 100 on both sides, so hp and rightHp are also the percentages of HP kept.
		Field(engine, "_lwi", new WarInsect { Hp = hp, MaxHp = 100 });
		Field(engine, "_rwi", new WarInsect { Hp = rightHp, MaxHp = 100 });
		Field(engine, "_hitCount", hits);
		// Trials up to 20 use round_04 as the limit flag and later ones use round_10; limit sets
		// whichever applies.
		Field(engine, trial <= 20 ? "round_04" : "round_10", limit);
		Field(engine, "_win", new GameObject("win"));
		foreach (string side in new[] { "_leftWarInsectControl", "_rightWarInsectControl" })
		{
			// Both controls wait in WaitHit, the idle state WarCheck needs before it ends a fight.
			WarInsectControl control = new GameObject(side).AddComponent<WarInsectControl>();
			control.BossState = WarInsectControl.FireBossState.WaitHit;
			Field(engine, side, control);
		}
		typeof(ControlEngine).GetMethod("WarCheck", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(engine, null);
		// Every case must end the fight, so a state other than ShowResult fails here.
		Assert.Equal(ControlEngine.WarState.ShowResult, engine.State);
		return engine;
	}

	static bool Won(ControlEngine engine)
	{
		// Reads the private win flag WarCheck sets.
		return (bool)typeof(ControlEngine).GetField("_iswin", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(engine);
	}

	[Theory]
	// 1-9: won alive; stars by the HP kept (up to 30%, 70%, more).
	[InlineData(1, 80, 0, 6, false, true, 3)]
	[InlineData(5, 0, 40, 6, false, false, 0)]
	// 10-20: last 4 rounds alive; 30-70: last 10 rounds.
	[InlineData(10, 50, 30, 8, true, true, 2)]
	[InlineData(20, 0, 30, 7, true, false, 0)]
	[InlineData(30, 20, 60, 20, true, true, 1)]
	// 80-150: won alive; a star needs 30% HP kept.
	[InlineData(80, 40, 0, 9, false, true, 1)]
	[InlineData(120, 20, 0, 9, false, true, 0)]
	// 160-200: last 16 hits alive or beat him; stars by the hits (16, 12, 8); dying within them loses.
	[InlineData(160, 30, 0, 8, false, true, 3)]
	[InlineData(180, 30, 20, 16, true, true, 1)]
	[InlineData(200, 0, 20, 10, false, false, 0)]
	// The other trials: won alive; stars by the hits (more than 8, 8, 4).
	[InlineData(11, 10, 0, 4, false, true, 3)]
	[InlineData(12, 10, 0, 9, false, true, 1)]
	public void Trials_EachModesWinTestAndStarMarks(int trial, int hp, int rightHp, int hits, bool limit, bool win, int stars)
	{
		// E.g. trial 10 keeping 50 of 100 HP with the 4-round limit reached wins with 2 stars;
		// trial 20 at 0 HP loses with none.
		Player player = LocalPlayer(100);
		Assert.Equal(win, Won(Settle(InsectsWarMode.TrialsMode, trial, hp, rightHp, hits, limit)));
		// TryGetValue leaves mark at 0 when the trial has no entry.
		player.ActiveInsect.InsectsTrialsModeMark.TryGetValue(trial, out int mark);
		Assert.Equal(stars, mark);
	}

	[Theory]
	[InlineData(10, 2)]
	[InlineData(160, 7)]
	[InlineData(190, 0)]
	public void Trials_ATenthTrialWonPaysOneToFourSecretChipsOfItsBand_OrASoulShard(int trial, int skill)
	{
		bool chips = false, shard = false;
		// Chips and the shard are random, so up to 200 fresh runs are made until both outcomes
		// have been seen.
		for (int run = 0; run < 200 && !(chips && shard); run++)
		{
			Player player = LocalPlayer(100);
			// 80 HP kept against a beaten opponent is a win.
			Settle(InsectsWarMode.TrialsMode, trial, 80, 0, 4, false);
			int got = player.SecrectChip;
			// The chips all land on the band's skill slot: trial 10 slot 2, 160 slot 7, 190 slot
			// 0.
			Assert.Equal(got, player.SecrectSkills[skill].StarCount);
			Assert.Equal(got, player.SecrectSkills.Sum(k => k.StarCount));
			if (got > 0) Assert.InRange(got, 1, 4);
			// A shard comes only on a run that paid no chips.
			Assert.Equal(got > 0 ? 0 : 1, player.ActiveInsect.SoulShard);
			chips |= got > 0;
			shard |= got == 0;
		}
		Assert.True(chips && shard);
	}

	[Theory]
	[InlineData(3, 4)]
	[InlineData(10, 10)]
	public void Treasures_ASuitChipFightWonAddsAChipToASlotBelowTen(int third, int after)
	{
		// Ten runs, since which slot takes the chip is random; only the slot below ten can grow,
		// so [10,10,3] becomes [10,10,4] and [10,10,10] stays.
		for (int run = 0; run < 10; run++)
		{
			Player player = LocalPlayer(30);
			player.ActiveInsect.WarInsectSuitChips = new[] { 10, 10, third };
			Settle(InsectsWarMode.Swordfight, 201, 50, 0, 5, false);
			Assert.Equal(new[] { 10, 10, after }, player.ActiveInsect.WarInsectSuitChips);
		}
	}

	[Theory]
	[InlineData(30, true)]
	[InlineData(0, false)]
	public void Titles_AChallengeWonMarksTheDesignation(int hp, bool won)
	{
		Player player = LocalPlayer(65);
		// With hp 0 against an opponent at 10 the challenge is lost and DT006 neither held nor
		// worn.
		ControlEngine.TargetChallengeDesignationsType = DesignationsType.DT006;
		Settle(InsectsWarMode.Challenge, 201, hp, won ? 0 : 10, 5, false);
		Assert.Equal(won, player.PlayerDesignations[DesignationsType.DT006]);
		Assert.Equal(won, player.DesignationsType == DesignationsType.DT006);
	}

	[Theory]
	[InlineData(52, false)]
	[InlineData(53, true)]
	public void Titles_TheNextTitleOpensForChallengeAtItsLevel_AChallengeNeedsFivePower(int level, bool open)
	{
		// With DT001 held, the second title opens at level 53: at 52 it shows its lock and level
		// 0.
		Player player = LocalPlayer(level);
		player.PlayerDesignations[DesignationsType.DT001] = true;
		TitleUIController titles = new GameObject("TitleUIController").AddComponent<TitleUIController>();
		titles.GetTittle();
		TitleItem second = titles.Title2.transform.Find("TitleItem").GetComponent<TitleItem>();
		Assert.Equal(open ? 1 : 0, second.TitleBP_Challenge.transform.localScale.x);
		Assert.Equal(open ? 0 : 1, second.TitleBP_Lock.transform.localScale.x);
		Assert.Equal(open ? 53 : 0, second.level);

		// Four power is below the challenge's five, so B_Yes shows the dialog and takes nothing.
		player.Power = 4;
		typeof(TitleUIController).GetMethod("B_Yes", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(titles, null);
		Assert.Equal(1, titles.LackOfPowerDialog.transform.localScale.x);
		Assert.Equal(4, player.Power);
	}

	[Theory]
	[InlineData(2, 0)]
	[InlineData(6, 3)]
	[InlineData(9, 7)]
	[InlineData(10, 10)]
	public void Arena_TodaysWinsPayThreeSevenOrTenTimesTheFightingBenefit(int wins, int times)
	{
		// Wins 2, 6, 9 and 10 pay 0, 3, 7 and 10 times the benefit of 215.
		Player player = LocalPlayer(40);
		BattleRecord today = new BattleRecord { WinCount = wins };
		SceneInfo.TodayBattleRecord = new List<BattleRecord> { today };
		ArenaUIController arena = new GameObject("ArenaUIController").AddComponent<ArenaUIController>();
		Field(arena, "Award", 215);
		// With the award state at End, one Update call pays, and Awarded becomes 1 even when the
		// payment is 0.
		Field(arena, "_AwardState", "End");
		typeof(ArenaUIController).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(arena, null);
		Assert.Equal(215 * times, player.Coin);
		Assert.Equal(1, today.Awarded);
	}
}

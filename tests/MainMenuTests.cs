/*
 * Drives the game end to end through a Game harness signed into a Game.World test server. It uses
 * "press" on a scene path plus a name to act on a UI controller, "show" to dump a UI subtree as
 * text, and Value and Call to read or invoke client state. Each journey test builds a fresh World
 * in a using block and arranges a server-side PlayerRecord, through Player or the Store, before
 * signing in. It then asserts on client fields, on the server Store, or on text in the dumps, and
 * polls asynchronous results with RunUntil. The last tests check price tables, daily-award sums,
 * the stamina Countdown and province codes directly.
 */
extern alias gs;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Assets.OO.Script_OO.Culture;
using Xunit;
using PlayerRecord = gs::InsectsWar.Server.PlayerRecord;
using Store = gs::InsectsWar.Server.Store;

/// <summary>J5-J16: the main menu (scene 1) and the loading scene 4, from the start's sign-in; then the rules they rest on.</summary>
public class MainMenuTests
{
	/// <summary>
	/// Every path below is a scene hierarchy path. In a press command, the word after the path
	/// names what is pressed on that object.
	/// </summary>
	const string Menu = "Parent/MainUIController";
	const string Begin = Menu + "/Main_UI_Panel/Begin_UI/BeginUIController";
	const string Adventure = Menu + "/Main_UI_Panel/AdventureUI/AdventureUIController";
	const string Dialogs = "Parent/Dialogs/DialogsController";
	const string Pay = "Parent/OtherUI/Pay_UI/PayUIController";
	const string Award = "Parent/Chest/DailyAward_UI/DailyAwardController";

	/// <summary>A player of this machine's account on the server with the Mantis unlocked at a level, then signed in.</summary>
	static Game Player(Game.World world, int level, Action<PlayerRecord> arrange = null)
	{
		// Insects[0] is the first fighter. Its level decides which level-locked cards open and how
		// much daily income a reward pays.
		PlayerRecord p = world.Fighter();
		p.Insects[0].Level = level;
		// The arrange callback runs before SignIn, so its edits to the server record are what the
		// client loads.
		if (arrange != null) arrange(p);
		Game g = world.SignIn();
		// Lets the sign-in settle before a test presses anything.
		g.Run("wait 1");
		return g;
	}

	/// <summary>
	/// Notice payloads are handed to the Store as Base64 of UTF-8 JSON.
	/// </summary>
	static string B64(string text)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
	}

	[Fact]
	public void J5_J6_ANewUserChoosesTheSecondServerThenCreatesAPlayer_TheChosenInsectIsUnlockedAndTheServerKept()
	{
		using (Game.World world = new Game.World())
		{
			// No Fighter record exists here, so the sign-in is a new user and the menu opens on
			// character creation.
			Game g = world.SignIn();
			g.Run("wait 1");
			Assert.Contains("Character_UI", g.Run("show " + Menu));
			g.Run("press " + Menu + " GoToServerSelect");
			// List item 2 is the second server, which is Servers[1] in the zero-based store list
			// and carries ID 2.
			g.Run("press Parent/OtherUI/ServerSelect_UI/SelectServerUI/list/Mover/ServerItem(Clone)/2 OnClick");
			Assert.Equal(world.Server.Store.Servers[1].ServerUrl, (string)g.Value("GameInfo.serverUrl"));
			Assert.Equal(2, (int)g.Value("GameInfo.serverID"));

			g.Run("press " + Menu + "/Main_UI_Panel/Character_UI/CharacterController CharacterSelected_Locust");
			g.Run("press " + Menu + " ClickStartGame");
			// Creation is asynchronous; 2000 is the starting gold the other tests also build on.
			Assert.True(g.RunUntil(() => g.Run("show " + Menu + "/F_Gold").Contains("\"2000\"")));
			Assert.Equal(2, (int)g.Value("GameInfo.localPlayer.ActiveInsect.Type"));
			Assert.False((bool)g.Value("GameInfo.localPlayer.ActiveInsect.Locked"));
			// The chosen server ID is kept in PlayerPrefs under "ServerID" followed by the UcID.
			Assert.Equal(2, (int)g.Call("PlayerPrefs.GetInt", "ServerID" + g.Value("GameInfo.UcID")));
			Assert.Contains("Begin_ScrollList", g.Run("show " + Menu + "/Main_UI_Panel/Begin_UI"));
		}
	}

	[Fact]
	public void J7_TurningToTheLevel20FighterUnlocksItByLevel_TheNextIsBoughtFor50Diamonds()
	{
		using (Game.World world = new Game.World())
		{
			// At level 20 the first right turn reaches a card unlocked by level, and the second
			// reaches one priced at 50 diamonds.
			Game g = Player(world, 20);
			g.Run("press " + Begin + " TurnRight");
			g.Run("press " + Begin + " TurnRight");
			g.Run("press " + Dialogs + " RoleDialog");
			Assert.Contains("F_Amount \"50\"", g.Run("show " + Dialogs));
			g.Run("press " + Dialogs + " Unlock");
			// Paying 50 leaves 0 diamonds. The three unlocked fighters are the first one, the
			// level-20 one and the bought one.
			Assert.Equal(0, (int)g.Value("GameInfo.localPlayer.Diamond"));
			Assert.Equal(3, (int)g.Value("PlayerDataController.UnLockInsect.Count"));
		}
	}

	[Fact]
	public void J7_J34_ALockedCardLeavesTheFighterActive_TheChestLeadsBack_ARestartReachesTheAdventureScreen()
	{
		using (Game.World world = new Game.World())
		{
			// At level 1 the card to the right stays locked, so leaving for the chest must not
			// make it the active fighter.
			Game g = Player(world, 1);
			int active = (int)g.Value("GameInfo.localPlayer.ActiveInsect.Type");
			g.Run("press " + Begin + " TurnRight");
			g.Run("press " + Menu + " GoToChest");
			g.Run("press " + Menu + "/ReturnController Chest2Begin");
			Assert.Equal(active, (int)g.Value("GameInfo.localPlayer.ActiveInsect.Type"));
			// Back on the unlocked first card, its start button shows.
			Assert.DoesNotContain("Button_Start (scale 0)", g.Run("show " + Begin));
			g.Run("quit");
			// A fresh sign-in after quit must still reach the adventure screen, which lists its
			// Lv20 entry.
			g = world.SignIn();
			g.Run("press " + Menu + " GoToAdventureUI");
			Assert.Contains("Lv20", g.Run("show " + Adventure));
		}
	}

	[Fact]
	public void J8_TheAdventureMenuOpensStages_ADoneTaskIsReceived_NewsShows_StaminaRefills()
	{
		using (Game.World world = new Game.World())
		{
			// A second player authors the world news line the adventure screen should fetch.
			PlayerRecord other = world.Server.Store.CreatePlayer(7, "127.0.0.1");
			world.Server.Store.AddWorldNews(other.Id, "虫友的战虫升到了20级");
			// ReceiveAwards at 1 marks the task done but not yet received; receiving it moves the
			// value to 2 and drops it from the list.
			Game g = Player(world, 20, p => p.Achievement["ReceiveAwards"] = 1);
			g.Run("press " + Menu + " GoToAdventureUI");
			// At level 20 the Lv20 element is at scale 0. The \b keeps the pattern from matching
			// inside a longer name that ends in Lv20.
			Assert.Matches(@"\bLv20 \(scale 0\)", g.Run("show " + Adventure));
			Assert.True(g.RunUntil(() => g.Run("show " + Adventure + "/WorldInfoList").Contains("虫友的战虫升到了20级")));

			Assert.Contains("使用奖励系统，获得收益", g.Run("show " + Adventure + "/ScrollList"));
			g.Run("press " + Adventure + "/ScrollList/Mover/Prefabs_Selection(Clone)/AchItem Receive");
			Assert.Equal(2, (int)g.Value("GameInfo.localPlayer.PlayerAchievement.ReceiveAwards"));
			Assert.DoesNotContain("使用奖励系统", g.Run("show " + Adventure + "/ScrollList"));

			g.Run("press " + Adventure + " ReceiveHP");
			// Stamina starts at 10, so claiming it gives 11. The countdown then shows 10 minutes,
			// one 600-second interval.
			Assert.True(g.RunUntil(() => g.Value("GameInfo.localPlayer.Power") == 11));
			g.Run("wait 1");
			Assert.Contains("F_Minute \"10\"", g.Run("show " + Adventure));
		}
	}

	[Fact]
	public void J9_AReceivedAchievementShowsItsBadge()
	{
		using (Game.World world = new Game.World())
		{
			// IndianaJones at 2 is a received achievement, so Item20 shows with its lock hidden
			// and Item1 is not listed.
			Game g = Player(world, 1, p => p.Achievement["IndianaJones"] = 2);
			g.Run("press " + Menu + " GoToAchievement");
			string badges = g.Run("show Parent/OtherUI/AchievementUI");
			Assert.Matches(@"Item20 <AchievementItem>\s+IsAchievement\s+Lock \(scale 0\)", badges);
			Assert.DoesNotContain("Item1 <", badges);
		}
	}

	[Fact]
	public void J10_TheFirstDayRewardAddsAFifthOfTheLevelIncome()
	{
		using (Game.World world = new Game.World())
		{
			Game g = Player(world, 1);
			g.Run("press " + Menu + " GoToChest");
			g.Run("press " + Award + " ContinuousLanding_1");
			// The level-1 income is 200, so a fifth adds 40 to the 2000 start.
			Assert.Equal(2040, (int)g.Value("GameInfo.localPlayer.Coin"));
			Assert.Equal(1, (int)g.Value("GameInfo.localPlayer.DailyPrizeMark")[0]);
		}
	}

	[Fact]
	public void J10_ASignInAMonthAfterTheLastEndsTheStreak()
	{
		using (Game.World world = new Game.World())
		{
			Game g = Player(world, 1);
			// The edits are made on the client player before quit, so the next sign-in sees a last
			// login a month back and resets the streak to 0.
			g.Value("GameInfo.localPlayer").LoginTimes = 3;
			g.Value("GameInfo.localPlayer").LastLoginTime = DateTime.Now.AddMonths(-1);
			g.Run("quit");
			g = world.SignIn();
			Assert.Equal(0, (int)g.Value("GameInfo.localPlayer.LoginTimes"));
		}
	}

	[Fact]
	public void J11_PersonalSettingsAreSavedToThePlayerAndTheServer()
	{
		using (Game.World world = new Game.World())
		{
			Game g = Player(world, 1);
			const string Settings = "Parent/OtherUI/PersonalSettingsUI/PersonalSettingsUIController";
			g.Run("press " + Menu + " GoToPersonalSettings");
			g.Run("press " + Settings + " ClickButtonName");
			g.Run("type 小螳螂");
			g.Run("press " + Settings + " ClickButtonBI");
			g.Run("type 我是一只螳螂");
			g.Run("press " + Settings + " SexGirl");
			g.Run("press Parent/OtherUI/PersonalSettingsUI/Avatars/Avatar3 Select");
			g.Run("press " + Settings + " Determine");
			Assert.Equal("小螳螂", (string)g.Value("GameInfo.localPlayer.Name"));
			// SexGirl stores 0.
			Assert.Equal(0, (int)g.Value("GameInfo.localPlayer.Sex"));
			Assert.Equal(3, (int)g.Value("GameInfo.localPlayer.UserAvatarID"));
			PlayerRecord saved = world.Server.Store.FindByUcid((int)g.Value("GameInfo.UcID"));
			// The summary reaches the server record later, so the poll reads it under a lock on
			// the Store to avoid racing the write.
			Assert.True(g.RunUntil(() => { lock (world.Server.Store) return saved.Summary == "我是一只螳螂"; }));
			// After a restart, a change of the name alone keeps the sex and the avatar.
			g.Run("quit");
			g = world.SignIn();
			g.Run("press " + Menu + " GoToPersonalSettings");
			g.Run("press " + Settings + " ClickButtonName");
			g.Run("type 大螳螂");
			g.Run("press " + Settings + " Determine");
			// Only the name is changed here, so sex 0 and avatar 3 from the first save must
			// survive the restart.
			Assert.Equal(new[] { 0, 3 }, new[] { (int)g.Value("GameInfo.localPlayer.Sex"), (int)g.Value("GameInfo.localPlayer.UserAvatarID") });
			// A name typed and then left with Return is not applied by a later save.
			g.Run("press " + Menu + " GoToPersonalSettings");
			g.Run("press " + Settings + " ClickButtonName");
			g.Run("type 错名");
			g.Run("press " + Menu + "/ReturnController PersonalSettingsReturn");
			g.Run("press " + Menu + " GoToPersonalSettings");
			g.Run("press " + Settings + " Determine");
			// Return discards the typed name, so Determine on the reopened panel keeps the earlier
			// one.
			Assert.Equal("大螳螂", (string)g.Value("GameInfo.localPlayer.Name"));
		}
	}

	[Fact]
	public void J12_TheInboxAppliesAPowerGift_TheNextCheckStillPasses()
	{
		using (Game.World world = new Game.World())
		{
			Game g = Player(world, 1, p => world.Server.Store.AddNotice(p.Id, Store.NoticeBossAward,
				B64("{\"Time\":\"2024-01-01 10:00:00\",\"FirendID\":\"10009\",\"GiftType\":\"2\",\"Type\":\"2\",\"Result\":\"3\"}"), DateTime.Now));
			// The notice arrives by polling, so this waits up to 15 for MainUIController to hold
			// exactly one.
			Assert.True(g.RunUntil(() => g.Value("MainUIController.notices.Count") == 1, 15));
			g.Run("press " + Menu + " GoToSysInfo_UI");
			// The gift's Result of 3 is added to the base power of 10.
			Assert.Equal(13, (int)g.Value("GameInfo.localPlayer.Power"));
			Assert.Contains("F_ThanksgivingGiftName2 \"体力\"", g.Run("show Parent/SysInfo/SysInfo_UI"));
			// After the gift is applied, CheckData must not set the isEx flag.
			g.Call("GameInfo.CheckData");
			Assert.False((bool)g.Value("APlayer.isEx"));
		}
	}

	[Fact]
	public void J13_AMoneyPackEndsUnpaidWithTheBalanceKept_25DiamondsBuyFivePower()
	{
		using (Game.World world = new Game.World())
		{
			Game g = Player(world, 1);
			// A money pack ends unpaid: coin stays at 2000 and cur_id stays 0.
			g.Run("press " + Pay + " Coin500");
			Assert.Equal(2000, (int)g.Value("GameInfo.localPlayer.Coin"));
			Assert.Equal(0, (int)g.Value("UCPay.cur_id"));
			g.Run("press " + Pay + " HPPlus5");
			Assert.Contains("WeatherToBuy", g.Run("show Parent/Dialogs/DialogsUI"));
			g.Run("press " + Dialogs + " IsBuy");
			// Five power on top of 10 gives 15, and 25 of the player's 50 diamonds remain.
			Assert.Equal(15, (int)g.Value("GameInfo.localPlayer.Power"));
			Assert.Contains("Diamond_Num \"25\"", g.Run("show " + Pay));
			// The unpaid answer ended the purchase: the wait overlay is gone.
			Assert.Contains("MengBan (scale 0)", g.Run("show " + Pay));
			Assert.Contains("no active object", g.Run("show loading(Clone)"));
		}
	}

	[Fact]
	public void J14_TheRoleRankListsThePlayersWithTheMostPoints()
	{
		using (Game.World world = new Game.World())
		{
			PlayerRecord top = world.Server.Store.CreatePlayer(7, "127.0.0.1");
			// 500 points puts this player above the signed-in one, so it must be rankItem0, shown
			// under its Id.
			top.Integration = 500;
			Game g = Player(world, 1);
			g.Run("press " + Menu + "/ReturnController ShowRoleRankUI");
			Regex first = new Regex("rankItem0\\s+rankItem <RankItemInfo>\\s+Power_Text \"500\"\\s+Name_Text \"" + top.Id + "\"");
			Assert.True(g.RunUntil(() => first.IsMatch(g.Run("show " + Menu + "/Main_UI_Panel/RoleRankUI"))));
		}
	}

	[Fact]
	public void J15_FeedbackGoesToTheUcSdk_TheForumAndRatingOpen_InviteMarksItsReward()
	{
		using (Game.World world = new Game.World())
		{
			Game g = Player(world, 1);
			// The feedback call is only printed to the console, so output is captured here. The
			// finally block restores the console even if the press throws.
			TextWriter console = Console.Out;
			StringWriter printed = new StringWriter();
			Console.SetOut(printed);
			try { g.Run("press " + Menu + " GoToFeedback"); }
			finally { Console.SetOut(console); }
			Assert.Contains("callFeedback", printed.ToString());
			g.Run("press " + Menu + " GoToBBS");
			g.Run("press " + Menu + " GoToFavorable");
			Assert.Contains(world.Server.BbsUrl, g.Value("Engine.OpenedUrls"));
			// The forum and the rating page are the two URLs opened.
			Assert.Equal(2, g.Value("Engine.OpenedUrls").Count);
			g.Run("press Parent/Chest/TaskReward_UI/TaskRewardController ClickInvite");
			// Removing the hidden F_Received leaves a match only if a visible Received label with
			// a value is present.
			Assert.Contains("Received \"", g.Run("show Parent/Chest/TaskReward_UI/TaskRewardController/Invite").Replace("F_Received (scale 0)", ""));
		}
	}

	[Fact]
	public void J16_EachWayOutReachesItsLevelThroughTheLoadingScene()
	{
		using (Game.World world = new Game.World())
		{
			// The first sign-in creates the player; each loop run then signs in again from a fresh
			// start.
			Player(world, 1).Run("quit");
			foreach ((string press, int level) in new[] { (Adventure + " GoToLv20", 5), (Adventure + " GoToLv40", 5),
				(Menu + " GoToDating", 6), (Menu + " GoToBattleScene", 2) })
			{
				Game g = world.SignIn();
				g.Run("press " + Menu + " GoToAdventureUI");
				g.Run("press " + press);
				// Every way out goes through loading scene 4 first, then reaches its target level.
				Assert.Equal(4, g.Level);
				Assert.True(g.RunUntil(() => g.Level == level), press);
				g.Run("quit");
			}
		}
	}

	// ---------------------------------------------------------------- the rules

	[Fact]
	public void Fighters_LockedOnesNeedLevels20To60OrDiamonds150And250_TooFewDiamondsKeepThemLocked()
	{
		using (Game.World world = new Game.World())
		{
			// 149 diamonds is one short of the 150 price.
			Game g = Player(world, 1, p => p.Diamond = 149);
			// The optional group also counts amounts that are hidden at scale 0, and group 2 holds
			// the number.
			MatchCollection amounts = Regex.Matches(g.Run("show " + Begin + "/Begin_ScrollList"), "F_Amount (\\(scale 0\\) )?\"(\\d+)\"");
			Assert.Equal("0 20 40 60 150 250", string.Join(" ", new[] { 0, 1, 2, 3, 4, 5 }.Select(i => amounts[i].Groups[2].Value)));
			// Four right turns land on index 4, the 150-diamond card.
			for (int i = 0; i < 4; i++) g.Run("press " + Begin + " TurnRight");
			g.Run("press " + Dialogs + " RoleDialog");
			Assert.Contains("F_Amount \"150\"", g.Run("show " + Dialogs));
			g.Run("press " + Dialogs + " Unlock");
			Assert.Equal(149, (int)g.Value("GameInfo.localPlayer.Diamond"));
			// Only the starting fighter stays unlocked, and the store dialog reports the failed
			// purchase.
			Assert.Equal(1, (int)g.Value("PlayerDataController.UnLockInsect.Count"));
			Assert.Contains("PurchaseFailed", g.Run("show " + Dialogs + "/Store_Dialog"));
		}
	}

	[Fact]
	public void DailyAward_StreaksOf1To3PayAFifthTwoAndThreeFifthsOnce_TheSevenDayRewardWaits()
	{
		using (Game.World world = new Game.World())
		{
			// A level-3 income of 300 with a streak of 3.
			Game g = Player(world, 3);
			g.Value("GameInfo.localPlayer").LoginTimes = 3;
			g.Run("press " + Menu + " GoToChest");
			// Pressing slot 1 a second time must not pay again, and the 30-day slot stays unpaid.
			foreach (string slot in new[] { "1", "2", "7", "30", "1" }) g.Run("press " + Award + " ContinuousLanding_" + slot);
			// The level-3 income is 300: 60 + 120 + 180.
			Assert.Equal(2360, (int)g.Value("GameInfo.localPlayer.Coin"));
			Assert.Equal("1 1 1 0", string.Join(" ", (int[])g.Value("GameInfo.localPlayer.DailyPrizeMark")));
		}
	}

	[Fact]
	public void Diamonds_PowerX2X3AndBothVipsCost25_150_400_150_500_TooFewOpenNoDialog()
	{
		using (Game.World world = new Game.World())
		{
			// The five items cost 25+150+400+150+500 = 1225, so 1624 leaves 399, one short of
			// another HPX3 at 400.
			Game g = Player(world, 1, p => p.Diamond = 1624);
			foreach (string item in new[] { "HPPlus5", "HPX2", "HPX3", "VIP", "VIP_Super" })
			{
				g.Run("press " + Pay + " " + item);
				g.Run("press " + Dialogs + " IsBuy");
			}
			Assert.Equal(399, (int)g.Value("GameInfo.localPlayer.Diamond"));
			// Only HPPlus5 adds stamina: 10 + 5 = 15.
			Assert.Equal(15, (int)g.Value("GameInfo.localPlayer.Power"));
			Assert.True(g.Value("GameInfo.localPlayer.OOX2") && g.Value("GameInfo.localPlayer.OOX3") && g.Value("GameInfo.localPlayer.OOVIP2"));
			g.Run("press " + Pay + " HPX3");
			Assert.DoesNotContain("WeatherToBuy", g.Run("show Parent/Dialogs/DialogsUI"));
		}
	}

	[Fact]
	public void StaminaCountdown_TheIntervalCountsDownFromTheClaim_OnceOverTheRefillIsDue()
	{
		// A claim 100 s ago against a 600 s interval leaves about 500 s. The range allows for time
		// passing during the test.
		DateTime claimed = DateTime.Now.AddSeconds(-100);
		Countdown c = new Countdown { IntervalSeconds = 600, StartTime = claimed.TimeOfDay, curDay = claimed.Day };
		c.SetCountdown();
		Assert.InRange(c.TotalSeconds, 495, 500);
		Assert.True(c.IsRefreshTime);

		// 1300 s covers two whole 600 s intervals, which matches SleepHour 2; nothing is left to
		// count down.
		claimed = DateTime.Now.AddSeconds(-1300);
		c = new Countdown { IntervalSeconds = 600, StartTime = claimed.TimeOfDay, curDay = claimed.Day };
		c.SetCountdown();
		Assert.Equal(0, c.TotalSeconds);
		Assert.False(c.IsRefreshTime);
		Assert.Equal(2, c.SleepHour);
	}

	[Fact]
	public void Provinces_HubeiAndHunanAreNotShownAsHebeiAndHenan()
	{
		// HB and HN must map to names distinct from the one HE maps to.
		Assert.Equal("湖北", InformationConvert.Handle.ProvinceChineseCharacters("HB"));
		Assert.Equal("湖南", InformationConvert.Handle.ProvinceChineseCharacters("HN"));
		Assert.Equal("河北", InformationConvert.Handle.ProvinceChineseCharacters("HE"));
	}
}

extern alias gs;
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;
using PlayerRecord = gs::InsectsWar.Server.PlayerRecord;

/// <summary>J17-J22: the battle scene (level 2) from the main menu, then the rules the fight rests on.</summary>
public class BattleTests
{
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
	const string Map = "OOUI/Main_UI_Panel/Battle_MapUI/";

	/// <summary>A signed-in player whose Mantis is unlocked and active, as the create-player flow leaves it.</summary>
	static Game SignIn(Game.World w, Action<PlayerRecord> arrange = null)
	{
		PlayerRecord p = w.Fighter();
		if (arrange != null) arrange(p);
		return w.SignIn();
	}

	/// <summary>From the main menu to the battle map, as MainUIController.GoToBattleScene goes (through scene 4).</summary>
	static void EnterBattle(Game g)
	{
		g.Run("press Parent/MainUIController GoToBattleScene");
		Assert.True(g.RunUntil(() => g.Level == 2 && MapShown(g)));
	}

	/// <summary>The map is on the screen (dismissed, it stays active at scale 0).</summary>
	static bool MapShown(Game g) { return g.Run("show OOUI").Contains("Battle_MapUI" + Environment.NewLine); }

	/// <summary>Shake on the map until the opponent screen shows the one found.</summary>
	static void ShakeForOpponent(Game g)
	{
		g.Run("shake");
		Assert.True(g.RunUntil(() => g.Run("show").Contains("Role_R")));
	}

	/// <summary>Shake for an opponent, shake again to start the fight (the flash flies), until the first round is due.</summary>
	static dynamic StartFight(Game g)
	{
		ShakeForOpponent(g);
		g.Run("shake");
		Assert.True(g.RunUntil(() => State(g) == "WaitStart"));
		return Fight.Engine(g);
	}

	static string State(Game g) { return Fight.Engine(g).State.ToString(); }

	static Match At(Game g, string path, string name)
	{
		return Regex.Match(g.Run("show " + path), Regex.Escape(name) + @" @(\d+),(\d+)");
	}

	static void Touch(Game g, string path, string name)
	{
		Match m = At(g, path, name);
		Assert.True(m.Success, name + " is not on the screen");
		g.Run("touch " + m.Groups[1].Value + " " + m.Groups[2].Value);
	}

	static dynamic Get(object o, string name)
	{
		Type t = o as Type ?? o.GetType();
		FieldInfo f = t.GetField(name, Any);
		return f != null ? f.GetValue(o is Type ? null : o) : t.GetProperty(name, Any).GetValue(o is Type ? null : o);
	}

	static void Set(object o, string name, object value)
	{
		Type t = o as Type ?? o.GetType();
		FieldInfo f = t.GetField(name, Any);
		if (f != null) f.SetValue(o is Type ? null : o, value);
		else t.GetProperty(name, Any).SetValue(o is Type ? null : o, value);
	}

	static dynamic Call(object o, string name, params object[] args)
	{
		Type t = o as Type ?? o.GetType();
		return t.GetMethod(name, Any).Invoke(o is Type ? null : o, args);
	}

	/// <summary>A type of the game's copy loaded by the session.</summary>
	static Type T(Game g, string name)
	{
		return ((object)g.Value("GameInfo.localPlayer")).GetType().Assembly.GetType(name);
	}

	static dynamic E(Game g, string type, string name) { return Enum.Parse(T(g, type), name); }

	// ---------------------------------------------------------------- the jobs

	[Fact]
	public void J17_AShakeFindsAnOpponent_SwipesWinTheFight_CoinsPointsNoticeAndSave()
	{
		using (Game.World w = new Game.World())
		{
			// An upgraded fighter shows its upgraded portrait beside the opponent's.
			Game g = SignIn(w, p => p.Insects[0].UpgradedVersion = 1);
			EnterBattle(g);
			// The opponent screen's Return: the map again, and its shake searches anew.
			ShakeForOpponent(g);
			g.Run("press OOUI/Main_UI_Panel/Battle2_UI/Battle2UIReturn");
			Assert.True(MapShown(g));
			dynamic ce = StartFight(g);
			dynamic role = ((dynamic)g.Call("GameObject.Find", "OOUI")).transform.Find("Main_UI_Panel/Battle2_UI/L/Role_L").gameObject.GetComponent("Battle2UIRole");
			Assert.Equal("Upgraded_Role3", (string)role.RoleImage.renderer.material.GetTexture("_MainTex").name);
			Assert.Equal(9, (int)g.Value("GameInfo.localPlayer.Power"));
			dynamic target = ce.TargetPlayer;
			long targetId = target.Id;
			int coin = target.Coin, points = target.Integration;

			Fight.WearOut(target.ActiveInsect);
			Assert.True(Fight.SliceUntil(g, () => State(g) == "ShowResult"));
			string screen = g.Run("show");
			Assert.Contains("rightArticleBlood [0.00]", screen);
			Assert.Contains("leftArticleBlood [1.00]", screen);
			Assert.Contains("SliceResultTipAdvance(Clone)", screen);

			double won = coin * 0.05 + (coin * 0.05 % 10 != 0 ? 1 : 0);
			Assert.Equal(2000 + Convert.ToInt32(won), (int)g.Value("GameInfo.localPlayer.Coin"));
			Assert.Equal(points / 10, (int)g.Value("GameInfo.localPlayer.Integration"));
			Assert.True(g.RunUntil(() => { lock (w.Server.Store) return w.Server.Store.Notices.Any(n => n.PlayerID == targetId); }));
			Assert.True(g.RunUntil(() => { lock (w.Server.Store) return w.Server.Store.FindByUcid(100001).Coin == 2000 + Convert.ToInt32(won); }));
			// Back to the map after the coins have flown.
			Assert.True(g.RunUntil(() => MapShown(g), 8));
		}
	}

	[Fact]
	public void J17_WithNoPowerTheShakeShowsTheLackOfPowerDialogAndStartsNoFight()
	{
		using (Game.World w = new Game.World())
		{
			Game g = SignIn(w, p => p.Power = 0);
			EnterBattle(g);
			ShakeForOpponent(g);
			Assert.Contains("LackOfPowerDialog (scale 0)", g.Run("show"));
			g.Run("shake");
			g.Run("wait 3");
			// The whole-scene show lists no part of an object at scale 0: the dialog is in sight.
			Assert.Contains("  LackOfPowerDialog" + Environment.NewLine, g.Run("show"));
			// The help's start opens its own dialog, in sight over the help.
			g.Run("press " + Map + "BattleController B_StartHelp");
			Assert.Contains("Help_LackOfPowerDialog (scale 0)", g.Run("show"));
			g.Run("press Battle/BattleHelp_UI/B_HelpStart");
			g.Run("wait 3");
			Assert.Contains("  Help_LackOfPowerDialog" + Environment.NewLine, g.Run("show"));
			Assert.NotEqual("WaitStart", State(g));
			Assert.Equal(0, (int)g.Value("GameInfo.localPlayer.Power"));
		}
	}

	[Fact]
	public void J17_TheOpponentScreensHelpShowsItsPages_ItsStartFights()
	{
		using (Game.World w = new Game.World())
		{
			Game g = SignIn(w);
			EnterBattle(g);
			ShakeForOpponent(g);
			g.Run("press OOUI/Main_UI_Panel/Battle2_UI/B_StartHelp");
			g.Run("wait 1");
			Assert.Contains("BattleHelp_UI <BattleHelpUIController>", g.Run("show"));
			Assert.Contains("Container3", g.Run("show Battle/BattleHelp_UI/list"));
			g.Run("press Battle/BattleHelp_UI/B_HelpStart");
			Assert.True(g.RunUntil(() => State(g) == "WaitStart"));
			Assert.Equal(9, (int)g.Value("GameInfo.localPlayer.Power"));
		}
	}

	[Theory]
	[InlineData("GuaiSheng", "SED")]
	[InlineData("Xian", "SEA")]
	public void J17_AFighterInAFullSuitShowsThatSuitsEffect(string suit, string effect)
	{
		using (Game.World w = new Game.World())
		{
			Game g = SignIn(w);
			dynamic insect = g.Value("GameInfo.localPlayer.ActiveInsect");
			for (int k = 1; k <= 3; k++)
				g.Call("EquipmentTable.CreateEquipment", g.Call("EquipmentTable.GetSuitEquipmentInfo", suit + k));
			foreach (dynamic e in (IEnumerable)g.Value("GameInfo.localPlayer.Equipments"))
				if (e.IsSuit == 1) insect.WarInsectEquipments.Add(e);
			EnterBattle(g);
			StartFight(g);
			// The effect shows while the fighter waits to be hit.
			Assert.True(g.RunUntil(() => Regex.IsMatch(g.Run("show"), @"(?m)^SE[A-F]\(Clone\)")));
			Assert.Matches("(?m)^" + effect + @"\(Clone\)", g.Run("show"));
		}
	}

	/// <summary>Another stored player: an active insect of the type and level, in the province.</summary>
	static PlayerRecord Opponent(Game.World w, int type, int level, string province)
	{
		PlayerRecord o = w.Server.Store.CreatePlayer(0, "127.0.0.1");
		o.Insects[type].Locked = false;
		o.Insects[type].Active = true;
		o.Insects[type].Level = level;
		o.Province = province;
		return o;
	}

	[Fact]
	public void J18_AnOpponentFoundByATypedId_ANumberOnly()
	{
		using (Game.World w = new Game.World())
		{
			long id = Opponent(w, 1, 5, "SH").Id;
			Game g = SignIn(w);
			EnterBattle(g);
			g.Run("press " + Map + "GoToBattle3_UI");
			g.Run("press Battle/FindPlayer_UI/Click");
			g.Run("type x" + id);
			g.Run("press Battle/FindPlayer_UI/DismissBattle3_UI2");
			g.Run("wait 2");
			Assert.DoesNotContain("Role_R", g.Run("show"));

			g.Run("press " + Map + "GoToBattle3_UI");
			g.Run("press Battle/FindPlayer_UI/DisputePress");
			g.Run("press Battle/FindPlayer_UI/Click");
			g.Run("type " + id);
			Assert.Contains("F_ID \"" + id + "\"", g.Run("show Battle"));
			g.Run("press Battle/FindPlayer_UI/DismissBattle3_UI2");
			Assert.True(g.RunUntil(() => g.Run("show").Contains("ID：" + id)));
			Assert.Contains("等级：5", g.Run("show OOUI/Main_UI_Panel/Battle2_UI/R"));
			Assert.Equal("Dispute", g.Value("ControlEngine.OrdinaryGameType").ToString());
		}
	}

	[Fact]
	public void J19_ATouchOnAProvinceAsksThePlayersRankingThere()
	{
		using (Game.World w = new Game.World())
		{
			Opponent(w, 1, 5, "BJ").Integration = 50;
			Opponent(w, 2, 5, "BJ").Integration = 40;
			Game g = SignIn(w);
			EnterBattle(g);
			g.Run("wait 5");
			Touch(g, Map + "MapController/MapGroup/Province", "BeiJing");
			Assert.True(g.RunUntil(() => g.Run("show " + Map + "MapController").Contains("F_Rngking \"3\"")));
			Assert.Equal("BJ", (string)g.Value("InsectsWarDataInterface.ProvinceCode"));
		}
	}

	[Fact]
	public void J14_TheProvincesRankingListsEachProvinceFromTheServer_ItsReturnBringsTheMapBack()
	{
		using (Game.World w = new Game.World())
		{
			Game g = SignIn(w);
			EnterBattle(g);
			// The Back key asks whether to quit the game; No stays on the map.
			g.Run("key escape");
			Assert.Contains("AppQuitItem(Clone)", g.Run("show"));
			g.Run("press AppQuitItem(Clone)/Btn_N");
			g.Run("press " + Map + "GotoRanking_UI");
			Assert.True(g.RunUntil(() => g.Run("show OOUI/Main_UI_Panel/RankingUI").Contains("RankingInfo")));
			Assert.False(MapShown(g));
			// The ranking's return brings the map back, and its buttons work again.
			g.Run("press OOUI/Main_UI_Panel/RankingUI/DismissRanking_UI");
			Assert.True(MapShown(g));
			g.Run("press " + Map + "GoToMail_UI");
			Assert.Contains("Mail_UI", g.Run("show Battle"));
		}
	}

	[Fact]
	public void J20_PaidMailReachesTheOpponentFor1000Coins_NotWithoutThem()
	{
		using (Game.World w = new Game.World())
		{
			long id = Opponent(w, 1, 1, "GD").Id;
			Game g = SignIn(w, p => p.Coin = 1500);
			EnterBattle(g);
			g.Run("press " + Map + "GoToMail_UI");
			Assert.Contains("LackOfCoinDialog (scale 0)", g.Run("show Battle/Mail_UI"));
			// An ID that is no number: the error shows, the map comes back, and the mended ID sends.
			g.Run("press Battle/Mail_UI/ClickButtonID");
			g.Run("type 12a");
			g.Run("press Battle/Mail_UI/ClickButtonText");
			g.Run("type 再战一场");
			g.Run("press Battle/Mail_UI/Send");
			Assert.Contains("Send Error!", g.Run("show Camera/loading"));
			Assert.True(g.RunUntil(() => MapShown(g), 3));
			g.Run("press " + Map + "GoToMail_UI");
			g.Run("press Battle/Mail_UI/ClickButtonID");
			g.Run("type " + id);
			g.Run("press Battle/Mail_UI/Send");
			Assert.Contains("SENDING.....", g.Run("show Camera/loading"));
			Assert.True(g.RunUntil(() => (int)g.Value("GameInfo.localPlayer.Coin") == 500));
			lock (w.Server.Store)
				Assert.Contains(w.Server.Store.Notices, n => n.PlayerID == id && n.Type == gs::InsectsWar.Server.Store.NoticeWhisper
					&& System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(n.Message)).EndsWith("再战一场"));
			Assert.True(g.RunUntil(() => MapShown(g)));
			// The send's return unlocks the map: a shake finds an opponent.
			ShakeForOpponent(g);

			g.Run("press " + Map + "GoToMail_UI");
			g.Run("press Battle/Mail_UI/Send");
			Assert.Equal(1f, (float)((dynamic)g.Call("GameObject.Find", "Battle/Mail_UI/MailUIController/LackOfCoinDialog")).transform.localScale.x);
			g.Run("wait 2");
			Assert.Equal(500, (int)g.Value("GameInfo.localPlayer.Coin"));
			lock (w.Server.Store)
				Assert.Single(w.Server.Store.Notices, n => n.PlayerID == id);
		}
	}

	[Fact]
	public void J21_CarnageForDiamonds_SlicesPayCoins_ABombEndsIt()
	{
		using (Game.World w = new Game.World())
		{
			Game g = SignIn(w);
			g.Call("Engine.SendMessage", g.Call("GameObject.Find", "Parent/Dialogs/DialogsController"), "SetMatchDialogs", 1);
			g.Run("press Parent/Dialogs/DialogsController EnterMatch");
			Assert.True(g.RunUntil(() => g.Level == 2 && g.Run("show").Contains("MatchUI")));
			Assert.Equal(49, (int)g.Value("GameInfo.localPlayer.Diamond"));
			// The pool holds bombs as bombs: a star asked for is never one.
			foreach (dynamic star in (IEnumerable)Get(((dynamic)g.Call("GameObject.Find", "StarSlice")).GetComponent("StarSliceEngine"), "star_objects_store"))
				Assert.Equal(((string)star.StarObject.name).StartsWith("Bomb"), (int)star.Type >= (int)E(g, "StarType", "BlueBomb"));

			// Coins per slice at level 1: 240 * 3 / 20 / 4 = 9.
			Func<int> coins = () => int.Parse(Regex.Match(g.Run("show MatchUI"), "Coin \"(\\d+)\"").Groups[1].Value);
			Assert.True(Fight.SliceUntil(g, () => coins() > 0, "Star00", true));
			Assert.Equal(0, coins() % 9);
			Assert.True(Fight.SliceUntil(g, () => g.Run("show").Contains("GameOverPanel"), "Bomb00", true));
			// The frenzy's high gravity ends with the bomb, as it ends when the time is up.
			Assert.Equal(-130f, (float)g.Value("Physics.gravity").y);
			int won = coins();
			Assert.True(g.RunUntil(() => g.Run("show Camera").Contains("F_Coin \"" + won + "\"")));
			Touch(g, "Camera/MatchReward", "B_Yes");
			Assert.Equal(2000 + won, (int)g.Value("GameInfo.localPlayer.Coin"));
			Assert.True(g.RunUntil(() => g.Level == 1));
		}
	}

	static dynamic Rewards(Game g) { return ((dynamic)g.Call("GameObject.Find", "SeniorRewards(Clone)")).GetComponent("SeniorRewards"); }

	/// <summary>Waits for the reward cards to settle, then picks the middle one; gives the experience it holds.</summary>
	static int Pick(Game g)
	{
		Assert.True(g.RunUntil(() => Rewards(g).State.ToString() == "CheckClick"));
		Match card = Regex.Matches(g.Run("show SeniorRewards(Clone)"), @"CARD1\(Clone\) @(\d+),(\d+)")[1];
		g.Run("touch " + card.Groups[1].Value + " " + card.Groups[2].Value);
		return Get(Rewards(g), "_target_card").GetComponent("SeniorRewardsCard").ExpValue;
	}

	[Fact]
	public void J22_RewardCardsAfterATrialWin_TheDraw_ARedrawForADiamond_TheLevelUpBonus()
	{
		using (Game.World w = new Game.World())
		{
			Game g = SignIn(w, p => p.Insects[0].Experience = 200);
			// A trial's start, as the trials tower does it: the opponent (5 power), trial 1, scene 4 then 2.
			dynamic data = g.Value("InsectsWarDataInterface.Instance");
			Set(T(g, "InsectsWarDataInterface"), "MODE", 2);
			data.GetTargetPlayer();
			Assert.True(g.RunUntil(() => (bool)g.Value("InsectsWarDataInterface.IswwwDone")));
			Assert.True(data.GetServerData());
			data.ControlEngineConvertTrialsMode(1);
			Set(T(g, "GameInfo"), "LoadLevel", 2);
			g.Call("Engine.LoadLevel", 4);
			Assert.True(g.RunUntil(() => g.Level == 2 && g.Run("show").Contains("WarUi")));
			data.TargetPlayerInfo.ActiveInsect.Hp = 1;
			Assert.True(g.RunUntil(() => g.Run("show").Contains("CARD1(Clone)")));

			// The first card passes level 1's 206: the level-up bonus (60 + 3 * level coins, 1-2 power).
			int first = Pick(g);
			Assert.True(g.RunUntil(() => Rewards(g).State.ToString() == "ButtonClick", 30));
			Assert.Equal(2, (int)g.Value("GameInfo.localPlayer.ActiveInsect.Level"));
			// The level-up fires its fireworks once.
			Assert.Equal(3, Regex.Matches(g.Run("show SeniorRewards(Clone)"), "SeniorRewardsFireworks").Count);
			Assert.Equal(200 + first - 206, (long)g.Value("GameInfo.localPlayer.ActiveInsect.Experience"));
			Assert.Equal(2000 + 66, (int)g.Value("GameInfo.localPlayer.Coin"));
			Assert.InRange((int)g.Value("GameInfo.localPlayer.Power"), 5 + 1, 5 + 2);

			// A redraw costs a diamond; the second card's experience carries over past level 2's 222.
			Touch(g, "SeniorRewards(Clone)", "BUTTON0");
			Assert.Equal(49, (int)g.Value("GameInfo.localPlayer.Diamond"));
			int second = Pick(g);
			Assert.True(g.RunUntil(() => Rewards(g).State.ToString() == "ButtonClick", 30));
			Touch(g, "SeniorRewards(Clone)", g.Run("show SeniorRewards(Clone)").Contains("BUTTON1") ? "BUTTON1" : "BUTTON2");
			long exp = 200 + first - 206 + second;
			Assert.Equal(exp >= 222 ? 3 : 2, (int)g.Value("GameInfo.localPlayer.ActiveInsect.Level"));
			Assert.Equal(exp >= 222 ? exp - 222 : exp, (long)g.Value("GameInfo.localPlayer.ActiveInsect.Experience"));
			// Done: back to the trials (scene 5) through the loading scene.
			Assert.True(g.RunUntil(() => g.Level == 5));
		}
	}

	// ---------------------------------------------------------------- the rules

	/// <summary>Unity's Random.Range answering the given values in turn, keeping what was asked.</summary>
	sealed class Rolls : Random
	{
		readonly int[] values;
		int next;
		public readonly System.Collections.Generic.List<string> Asked = new System.Collections.Generic.List<string>();

		public Rolls(params int[] values) { this.values = values; }

		public override int Next(int min, int max)
		{
			Asked.Add(min + ".." + max);
			return values[next++ % values.Length];
		}
	}

	static void Roll(Game g, Rolls rolls)
	{
		Set(((object)g.Value("Physics.gravity")).GetType().Assembly.GetType("UnityEngine.StandIn.Engine"), "random", rolls);
	}

	static void Mode(Game g, string mode) { Set(T(g, "ControlEngine"), "Mode", E(g, "InsectsWarMode", mode)); }

	[Fact]
	public void Rounds_TurnsAlternateByPairs_TheUpgradedSideAttacksMoreOften_TheOpponentsRollBands()
	{
		using (Game.World w = new Game.World())
		{
			Game g = SignIn(w);
			EnterBattle(g);
			dynamic ce = StartFight(g);
			Func<int, string> plan = roll =>
			{
				Roll(g, new Rolls(roll));
				Call(ce, "InitializeRoundData");
				dynamic rds = Get(ce, "_rds");
				Assert.Equal(999, (int)rds.Count);
				for (int i = 0; i < 4; i++) Assert.NotEqual(rds[i].LeftState.ToString(), rds[i].RightState.ToString());
				return rds[0].LeftState + " " + rds[1].LeftState + " " + rds[2].LeftState;
			};
			// Even rounds: Range(0, 10) <= 5 lets the player attack; the odd round after gives the turn back.
			Assert.Equal("MoveTo WaitHit MoveTo", plan(5));
			Assert.Equal("WaitHit MoveTo WaitHit", plan(6));
			// Upgraded against normal: 7 in 10 (<= 6); both upgraded: 6 in 10 (<= 5); normal against upgraded: 5 in 10 (<= 4).
			ce.LeftWarInsectControl.WarInsect.UpgradedVersion = 1;
			Assert.Equal("MoveTo WaitHit MoveTo", plan(6));
			ce.RightWarInsectControl.WarInsect.UpgradedVersion = 1;
			Assert.Equal("WaitHit MoveTo WaitHit", plan(6));
			ce.LeftWarInsectControl.WarInsect.UpgradedVersion = 0;
			Assert.Equal("WaitHit MoveTo WaitHit", plan(5));
			// The boss rolls every round: Range(0, 100) <= 40 makes the player wait.
			Mode(g, "MacheteMonster");
			Assert.Equal("WaitHit WaitHit WaitHit", plan(40));
			Assert.Equal("MoveTo MoveTo MoveTo", plan(41));
			Mode(g, "Ordinary");

			// The opponent's roll: attack 70, crit 20, batter 0 laid end to end over 0..99; the rest is a skill.
			dynamic insect = ce.TargetPlayer.ActiveInsect;
			dynamic right = ce.RotaryTableEngine.RightRotaryTableResultData;
			insect.AttackProbability = 70;
			insect.CritProbability = 20;
			insect.BatterProbability = 0;
			insect.Level = 30;
			Func<int, int, string> roll = (value, band) =>
			{
				Rolls rolls = new Rolls(value, band, 1);
				Roll(g, rolls);
				ce.InitializeTargetRoundData();
				return right.ResultType + " " + right.WST + " " + right.BatterAndBurstValue + (rolls.Asked.Count > 1 ? " " + rolls.Asked[2] : "");
			};
			// The hit count's upper bound grows with the level: 3 + L/30, 5 + L/20, 7 + L/10 by band (60, 20, 20).
			Assert.Equal("Attack Attack 1 1..4", roll(0, 59));
			Assert.Equal("Attack Attack 1 1..6", roll(69, 60));
			Assert.Equal("Burst Crit 1 1..6", roll(70, 79));
			Assert.Equal("Burst Crit 1 1..10", roll(89, 80));
			Assert.Equal("Skill Heal 0", roll(90, 0));
			// With batter 10 the three bands fill 0..99: a skill never comes.
			insect.BatterProbability = 10;
			Assert.Equal("Even Batter 1 1..4", roll(90, 0));
			Assert.Equal("Even Batter 1 1..4", roll(99, 0));
		}
	}

	[Fact]
	public void Damage_EachFormulaOnBothSides_PropsSkillsAndStatuses_TheOpponentMirrorsThePlayer()
	{
		using (Game.World w = new Game.World())
		{
			Opponent(w, 1, 1, "GD");
			Game g = SignIn(w);
			EnterBattle(g);
			dynamic ce = StartFight(g);
			// The opponent (a Scorpion) stands where the table puts a Scorpion on the right.
			object scorpion = E(g, "Assets.InsectsWarGame.Entity.WarInsectType", "Scorpion");
			Assert.Equal((float)g.Value("GameInfo.RightWarInsectDefaultVector")[(dynamic)scorpion].x, (float)ce.GetWarInsect("right").transform.position.x);

			dynamic left = ce.LeftWarInsectControl, right = ce.RightWarInsectControl;
			dynamic me = left.WarInsect, it = right.WarInsect;
			me.AttackForce = 40; me.AttackEquipment = 0; me.ExplosionKilledForce = 10; me.BatterForce = 16; me.Defense = 8;
			it.AttackForce = 30; it.AttackEquipment = 2; it.ExplosionKilledForce = 6; it.BatterForce = 4; it.Defense = 10;
			Func<string, string, int, int, float> hit = (side, result, count, hp) =>
			{
				me.MaxHp = 100;
				me.Hp = side == "right" ? 400 : 100;
				it.MaxHp = 200;
				it.Hp = hp;
				dynamic round = Get(ce, "_rds")[Get(ce, "_hitCount")];
				round.LeftState = E(g, "WarInsectControl+FireBossState", side == "left" ? "MoveTo" : "WaitHit");
				round.RightState = E(g, "WarInsectControl+FireBossState", side == "left" ? "WaitHit" : "MoveTo");
				Set(ce, "rc", 0u);
				dynamic data = side == "left" ? ce.RotaryTableEngine.LeftRotaryTableResultData : ce.RotaryTableEngine.RightRotaryTableResultData;
				data.ResultType = E(g, "CardFlop+FlopResultType", result);
				data.BatterAndBurstValue = count;
				Call(ce, "StartWarAdvance");
				return round.CurrentDamage;
			};
			Func<string, dynamic> skill = name => E(g, "InsectsWarGame.ObjectScript.WST", name);

			// Attack: (force + equipment - the other's defense) * hits / 4; Even: (force + batter) * min(hits / 4, 3), no defense.
			Assert.Equal(30f, hit("left", "Attack", 4, 200));
			Assert.Equal(15f, hit("left", "Attack", 2, 200));
			Assert.Equal(24f, hit("right", "Attack", 4, 200));
			Assert.Equal(168f, hit("left", "Even", 16, 200));
			Assert.Equal(34f, hit("right", "Even", 4, 200));
			// Burst: (force + explosion - the other's defense) * hits * 0.7, times 0.50..1.49.
			Assert.InRange(hit("left", "Burst", 2, 200), 28f, 83.5f);
			me.Defense = 0; it.Defense = 36;
			Assert.InRange(hit("right", "Burst", 2, 200), 25f, 74.6f);
			me.Defense = 8; it.Defense = 10;

			// The defender's shield halves a hit; the attacker's vampire keeps 40% of it.
			right.WarInsectSkillEngine.PassiveWarSkill.Add(skill("Shield"));
			Assert.Equal(15f, hit("left", "Attack", 4, 200));
			right.WarInsectSkillEngine.PassiveWarSkill.Clear();
			left.WarInsectSkillEngine.InitiativeWarSkill.Add(skill("Vampire"));
			Assert.Equal(12f, hit("left", "Attack", 4, 200));
			left.WarInsectSkillEngine.InitiativeWarSkill.Clear();

			// Possessed, the opponent adds its own missing share of HP (half of 200) to its hits; the player's
			// HP (400 of 100 when the opponent attacks) plays no part.
			right.WarInsectSkillEngine.StatusWarSkills.Add(skill("DemonicPossession"));
			Assert.Equal(36f, hit("right", "Attack", 4, 100));
			Assert.Equal(51f, hit("right", "Even", 4, 100));
			Assert.InRange(hit("right", "Burst", 2, 100), 29f, 87.2f);
			right.WarInsectSkillEngine.StatusWarSkills.Clear();

			// The opponent's poison takes half of the player's MaxHp each attacking round.
			right.WarInsectSkillEngine.StatusWarSkills.Add(skill("HighlyToxic"));
			hit("right", "Attack", 4, 200);
			Assert.Equal(350, (int)me.Hp);
			right.WarInsectSkillEngine.StatusWarSkills.Clear();

			// The opponent's poison and possession start even when the player's already show.
			left.WarInsectSkillEngine.ShowHighlyToxicEffect = true;
			left.WarInsectSkillEngine.IsShowDemonicPossessioned = true;
			foreach (string name in new[] { "HighlyToxic", "DemonicPossession" })
			{
				right.WarInsectSkillEngine.WskStack.Push(skill(name));
				hit("right", "Attack", 1, 200);
				Assert.True(right.WarInsectSkillEngine.StatusWarSkills.Contains(skill(name)));
			}

			// The opponent's super crit leaves the player a fifth of his MaxHp (equal levels), also when the
			// player's own last spin was a super crit.
			ce.RotaryTableEngine.LeftRotaryTableResultData.WST = skill("SupperCrit");
			right.WarInsectSkillEngine.WskStack.Push(skill("SupperCrit"));
			hit("right", "Attack", 1, 200);
			g.Run("wait 2.5");
			Assert.Equal(200, (int)it.Hp);
			Assert.InRange((int)me.Hp, 0, 20);

			// An attack prop adds 40% at four hits or more, and is then used up; below four it waits.
			Type props = T(g, "Assets.InsectsWarGame.Entity.Props");
			for (int i = 0; i < 2; i++)
			{
				dynamic prop = Activator.CreateInstance(props);
				prop.Name = "WeiLiYaoJi1";
				me.WarInsectProps.Add(prop);
			}
			Assert.Equal(22f, hit("left", "Attack", 3, 200));
			Assert.Equal(42f, hit("left", "Attack", 4, 200));
			Assert.True(me.WarInsectProps[0].IsUsed);
			Assert.False(me.WarInsectProps[1].IsUsed);
		}
	}

	[Fact]
	public void WarCheck_EndsTheFightPerMode_AWinOrALossMovesCoinsAndPoints()
	{
		using (Game.World w = new Game.World())
		{
			PlayerRecord other = Opponent(w, 1, 1, "GD");
			other.Coin = 1234;
			other.Integration = 55;
			Game g = SignIn(w);
			EnterBattle(g);
			dynamic ce = StartFight(g);
			dynamic me = ce.LeftWarInsectControl.WarInsect, it = ce.RightWarInsectControl.WarInsect;
			dynamic player = g.Value("GameInfo.localPlayer");
			Func<string, int, int, int, string> check = (mode, trial, left, right) =>
			{
				Mode(g, mode);
				ControlEngineTrials(g, trial);
				me.Hp = left;
				it.Hp = right;
				ce.State = E(g, "ControlEngine+WarState", "War");
				Call(ce, "WarCheck");
				return ce.State.ToString() != "ShowResult" ? "on" : Get(ce, "_iswin") ? "win" : "loss";
			};
			// The fight ends only when both fighters stand still.
			ce.RightWarInsectControl.BossState = E(g, "WarInsectControl+FireBossState", "Hit");
			Assert.Equal("on", check("Ordinary", 201, 50, 0));
			ce.RightWarInsectControl.BossState = E(g, "WarInsectControl+FireBossState", "WaitHit");
			ce.LeftWarInsectControl.BossState = E(g, "WarInsectControl+FireBossState", "WaitHit");
			Assert.Equal("on", check("Ordinary", 201, 50, 60));
			Assert.Contains("leftArticleBlood [" + (50f / (int)me.MaxHp).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "]", g.Run("show WarUi"));

			// Ordinary: a loss costs 10% of the opponent's coins (+1 off a tens) and 10% of one's points.
			player.Coin = 2000;
			player.Integration = 100;
			Assert.Equal("loss", check("Ordinary", 201, 0, 60));
			Assert.Equal(2000 - 124, (int)player.Coin);
			Assert.Equal(90, (int)player.Integration);
			player.Coin = 50;
			Assert.Equal("loss", check("Ordinary", 201, 0, 60));
			Assert.Equal(0, (int)player.Coin);
			// A win brings 5% of its coins (+1 off a tens) and 10% of its points.
			player.Coin = 2000;
			Assert.Equal("win", check("Ordinary", 201, 50, 0));
			Assert.Equal(2000 + 63, (int)player.Coin);
			Assert.Equal(81 + 5, (int)player.Integration);
			ce.TargetPlayer.Coin = 1000;
			Assert.Equal("win", check("Ordinary", 201, 50, 0));
			Assert.Equal(2063 + 50, (int)player.Coin);

			// Trials: the last one standing, marked by the HP left (50 of 119: 2 stars); trial 10 is won by
			// standing 4 rounds; trial 201 never ends.
			Assert.Equal("win", check("TrialsMode", 5, 50, 0));
			Assert.Equal(2, (int)me.InsectsTrialsModeMark[5]);
			Assert.Equal("loss", check("TrialsMode", 5, 0, 50));
			Set(ce, "round_04", true);
			Assert.Equal("win", check("TrialsMode", 10, 50, 60));
			Assert.Equal("loss", check("TrialsMode", 10, 0, 60));
			Set(ce, "round_04", false);
			Assert.Equal("on", check("TrialsMode", 10, 50, 60));
			Assert.Equal("on", check("TrialsMode", 201, 50, 0));
			Mode(g, "Ordinary");
		}
	}

	static void ControlEngineTrials(Game g, int trial) { Set(T(g, "ControlEngine"), "TrialsMode", trial); }

	[Fact]
	public void SliceRuns_TheLastRunOfAColourDecidesThePlayersAttack_PurpleRunsPickASkill()
	{
		using (Game.World w = new Game.World())
		{
			Game g = SignIn(w);
			EnterBattle(g);
			dynamic ce = StartFight(g);
			dynamic slicer = ce.StarSliceEngineInstance;
			dynamic data = ce.RotaryTableEngine.LeftRotaryTableResultData;
			Func<string, string> decide = stars =>
			{
				dynamic sliced = Get(slicer, "slice_star_control_store");
				sliced.Clear();
				Set(slicer, "_target_wst", E(g, "InsectsWarGame.ObjectScript.WST", "None"));
				data.AdvanceCommonAttacks = false;
				foreach (string type in stars.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
				{
					foreach (dynamic star in (IEnumerable)Get(slicer, "star_objects_store"))
						if (star.Type.ToString() == type) { sliced.Add(star.StarObject.GetComponent("StarControl")); break; }
					Call(slicer, "SliceResult");
				}
				// The round ends: every jet thrown, no star left in the air.
				Set(slicer, "jet_count", 1);
				Get(slicer, "star_objects").Clear();
				slicer.State = E(g, "StarSliceEngineState", "StarSlice");
				Call(slicer, "Update");
				return data.ResultType + " " + data.WST + " " + data.BatterAndBurstValue + (data.AdvanceCommonAttacks ? " special" : "");
			};
			Assert.Equal("Attack Attack 1", decide(""));
			Assert.Equal("Attack Attack 3", decide("BlueStar BlueStar BlueStar"));
			Assert.Equal("Burst Crit 1", decide("BlueStar BlueStar CircleStar RedStar"));
			Assert.Equal("Even Batter 5", decide("RedStar GreenStar CircleStar GreenStar GreenStar GreenStar"));
			// Circle stars alone (the lucky ability) make an attack, not the last round's result again.
			Assert.Equal("Attack Attack 1", decide("CircleStar"));
			// Four purple: a skill only when the fighter has one to give.
			Assert.Equal("Attack Attack 4", decide("PurpleStar PurpleStar PurpleStar PurpleStar"));
			// An upgraded fighter with three skills has four to draw from: one always comes (possession, or the
			// special attack).
			dynamic insect = g.Value("GameInfo.localPlayer.ActiveInsect");
			insect.UpgradedVersion = 1;
			for (int i = 0; i < 3; i++)
			{
				dynamic skill = Activator.CreateInstance(T(g, "Assets.InsectsWarGame.Entity.Skills"));
				skill.Name = "EMoFuShen";
				insect.WarInsectSkills.Add(skill);
			}
			for (int i = 0; i < 6; i++)
				Assert.Contains(decide("PurpleStar PurpleStar PurpleStar PurpleStar"), new[] { "Skill DemonicPossession 4", "Attack Attack 4 special" });
			// The last run decides: a short purple run after the skill's run gives no skill.
			Assert.Equal("Attack Attack 1", decide("PurpleStar PurpleStar PurpleStar PurpleStar BlueStar PurpleStar"));
		}
	}

	[Fact]
	public void Experience_CarriesOverEachLevelUp_ALevelNoticeEveryTenLevels()
	{
		using (Game.World w = new Game.World())
		{
			Game g = SignIn(w, p => p.Insects[0].Experience = 200);
			dynamic insect = g.Value("GameInfo.localPlayer.ActiveInsect");
			dynamic need = g.Value("GameInfo.LevelExperienceDict");
			Assert.Equal(206L, (long)need[1]);
			g.Call("ControlEngine.SetPlayerWarInsectLevel", 5L);
			Assert.Equal(1, (int)insect.Level);
			Assert.Equal(205L, (long)insect.Experience);
			// 205 + 1 reaches 206: level 2 with nothing left; then two levels at once, the rest kept.
			g.Call("ControlEngine.SetPlayerWarInsectLevel", 1L);
			Assert.Equal(2, (int)insect.Level);
			Assert.Equal(0L, (long)insect.Experience);
			g.Call("ControlEngine.SetPlayerWarInsectLevel", (long)need[2] + (long)need[3] + 7);
			Assert.Equal(4, (int)insect.Level);
			Assert.Equal(7L, (long)insect.Experience);
			Assert.Equal(19 * 4 + 100, (int)insect.MaxHp);

			// Reaching levels 10 and 20 is told to the world; 11, 21 and 22 are not.
			insect.Level = 9;
			insect.Experience = 0;
			g.Call("ControlEngine.SetPlayerWarInsectLevel", (long)need[9]);
			insect.Level = 19;
			g.Call("ControlEngine.SetPlayerWarInsectLevel", (long)need[19] + (long)need[20] + (long)need[21]);
			Assert.Equal(22, (int)insect.Level);
			g.Run("wait 1");
			lock (w.Server.Store)
			{
				Assert.Single(w.Server.Store.WorldNews, n => n.Information.EndsWith("升到了10级"));
				Assert.Single(w.Server.Store.WorldNews, n => n.Information.EndsWith("升到了20级"));
				Assert.DoesNotContain(w.Server.Store.WorldNews, n => n.Information.Contains("升到了11级") || n.Information.Contains("升到了21级"));
			}
			Assert.Equal(1, (int)g.Value("GameInfo.localPlayer.PlayerAchievement.LevelReached"));

			// Level 100 is the last: experience past its threshold is kept, with no level 101.
			insect.Level = 99;
			insect.Experience = 0;
			g.Call("ControlEngine.SetPlayerWarInsectLevel", (long)need[99] + (long)need[100] + 3);
			Assert.Equal(100, (int)insect.Level);
			Assert.Equal((long)need[100] + 3, (long)insect.Experience);
		}
	}
}

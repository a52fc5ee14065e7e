using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>J23: the box-board (scene 3) entered for power from the main menu, then GamePlay's rules.</summary>
public class BoxBoardTests
{
	/// <summary>Unity's Random as a test sets it: the given rolls first, then seeded ones.</summary>
	sealed class Dice : Random
	{
		public readonly Queue<double> Rolls = new Queue<double>();

		public Dice() : base(1) { }

		public override double NextDouble() { return Rolls.Count > 0 ? Rolls.Dequeue() : base.NextDouble(); }
	}

	/// <summary>A signed-in player whose first fighter is unlocked and active (as the create-player flow leaves it),
	/// with the trial marks 1..marks set, on the box-board entered as the menu enters it (cost 2 power).</summary>
	static Game Board(Game.World world, int marks = 0)
	{
		world.Fighter();
		Game g = world.SignIn();
		Marks(g, marks);
		Enter(g);
		return g;
	}

	/// <summary>The menu's dialogs, with the box-board's cost set as AdventureUIController.GoToLv5 sets it.</summary>
	static dynamic Dialogs(Game g)
	{
		dynamic dialogs = ((dynamic)g.Call("GameObject.Find", "Parent/Dialogs/DialogsController")).GetComponent("DialogsController");
		dialogs.SetGambleDialogs(2);
		return dialogs;
	}

	static void Enter(Game g)
	{
		Dialogs(g);
		g.Run("press Parent/Dialogs/DialogsController EnterGamble");
		Assert.True(g.RunUntil(() => g.Level == 3));
		g.Run("wait 0.1");
	}

	static string Text(Game g, string path) { return ((dynamic)g.Call("GameObject.Find", path)).GetComponent("SpriteText").Text; }

	/// <summary>The boxes under "Stage" that a touch can hit (name, touch point), only the ones next to the player when next is set.</summary>
	static List<(string name, float x, float y)> Boxes(Game g, bool next)
	{
		string pattern = @"(\w+)\(Clone\) @([\d.]+),([\d.]+)" + (next ? " <Box> <ChangAlpha>" : "");
		return Regex.Matches(g.Run("show Stage"), pattern).Select(m => (m.Groups[1].Value, float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture))).ToList();
	}

	/// <summary>Touches the box, with Unity's Random.value giving the rolls first where they are given.</summary>
	static void Touch(Game g, (string name, float x, float y) box, params double[] rolls)
	{
		if (rolls.Length > 0)
		{
			Dice dice = new Dice();
			foreach (double r in rolls) dice.Rolls.Enqueue(r);
			Type engine = ((object)g.Call("GameObject.Find", "Stage")).GetType().Assembly.GetType("UnityEngine.StandIn.Engine");
			engine.GetField("random", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, dice);
		}
		g.Run(FormattableString.Invariant($"touch {box.x} {box.y}"));
	}

	static bool Running(Game g) { return g.Value("AVGManager.isRun").ToString() == "RUN"; }

	/// <summary>The newest line of the board's prize history.</summary>
	static string Notice(Game g) { return Regex.Matches(g.Run("show Stage"), "TipOfAward\\(Clone\\) \"([^\"]*)\"").Last().Groups[1].Value; }

	/// <summary>Opens normal boxes (each giving half a box's experience) toward the nearest special box until it is next to the player.</summary>
	static (string name, float x, float y) ToSpecialBox(Game g)
	{
		var target = Boxes(g, false).First(b => b.name == "BoxSpecial");
		for (int i = 0; i < 6 && !Boxes(g, true).Any(b => b.name == "BoxSpecial"); i++)
			Touch(g, Boxes(g, true).OrderBy(b => Math.Pow(b.x - target.x, 2) + Math.Pow(b.y - target.y, 2)).First(), 0.5, 0);
		return Boxes(g, true).First(b => b.name == "BoxSpecial");
	}

	/// <summary>Leaves by the back dialog's yes for the main menu.</summary>
	static void Leave(Game g)
	{
		g.Run("press MenuController/Back");
		g.Run("press MenuController/backDiag/Yes");
		Assert.True(g.RunUntil(() => g.Level == 1));
	}

	static void Marks(Game g, int upTo)
	{
		dynamic mark = g.Value("GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark");
		for (int i = 1; i <= 110; i++) mark[i] = i <= upTo ? 3 : 0;
	}

	[Fact]
	public void J23_EnteringCostsPower_TouchesOpenBoxes_QuitHandsOnTheExperienceWithTheRewardCards_PrizesReachThePlayer()
	{
		using (Game.World world = new Game.World())
		{
			Game g = Board(world, marks: 110);
			Assert.Equal(8, (int)g.Value("GameInfo.localPlayer.Power"));
			Assert.Equal("7", Text(g, "Fuel"));
			int owned = g.Value("GameInfo.localPlayer.Equipments.Count");
			Touch(g, ToSpecialBox(g), 0.5, 0.5, 0.2, 0.5);
			Assert.NotEqual("", (string)g.Value("AVGManager.equipOfGet"));
			while (Running(g)) Touch(g, Boxes(g, true).First(b => b.name != "BoxSpecial"), 0.5, 0.3);
			Assert.Equal("0", Text(g, "Fuel"));
			long exp = g.Value("AVGManager.expNum");

			g.Run("wait 3.5");
			g.Run("press AVGManager/quitTip");
			// The experience passes level 1's 206: the reward cards show; their BUTTON2 leaves for the main menu.
			Assert.True(g.RunUntil(() => g.Run("show SeniorRewards(Clone)/BUTTON2").Contains("@")));
			Match button = Regex.Match(g.Run("show SeniorRewards(Clone)/BUTTON2"), @"@([\d.]+),([\d.]+)");
			g.Run("touch " + button.Groups[1].Value + " " + button.Groups[2].Value);
			Assert.True(g.RunUntil(() => g.Level == 1));
			int level = 1;
			for (; exp >= 5 * level * level + level + 200; level++) exp -= 5 * level * level + level + 200;
			Assert.Equal(level, (int)g.Value("GameInfo.localPlayer.ActiveInsect.Level"));
			Assert.Equal(exp, (long)g.Value("GameInfo.localPlayer.ActiveInsect.Experience"));
			Assert.Equal(owned + 1, (int)g.Value("GameInfo.localPlayer.Equipments.Count"));
			Assert.False(g.Value("Engine.HasQuit"));
		}
	}

	[Fact]
	public void J23_TheBackDialogLeavesEarly_ThePowerIsSpentAndNoExperienceGiven()
	{
		using (Game.World world = new Game.World())
		{
			Game g = Board(world);
			Touch(g, Boxes(g, true)[0], 0.5, 0.3);
			Assert.Equal(16, (long)g.Value("AVGManager.expNum"));
			// The Back key asks whether to quit the game; No goes on with the board.
			g.Run("key escape");
			Assert.Contains("AppQuitItem(Clone)", g.Run("show"));
			g.Run("press AppQuitItem(Clone)/Btn_N");
			Leave(g);
			Assert.Equal(8, (int)g.Value("GameInfo.localPlayer.Power"));
			Assert.Equal(0, (long)g.Value("GameInfo.localPlayer.ActiveInsect.Experience"));

			// Entering again: the spend is recorded as power, so the game's data check right after it passes.
			object dialogs = Dialogs(g);
			dialogs.GetType().GetMethod("EnterGamble", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialogs, null);
			g.Call("GameInfo.CheckData");
			Assert.True(g.RunUntil(() => g.Level == 3 || g.Value("Engine.HasQuit")));
			Assert.Equal(6, (int)g.Value("GameInfo.localPlayer.Power"));
			Assert.False(g.Value("Engine.HasQuit"));
		}
	}

	[Fact]
	public void TheTrialMarksSetTheBoardsLevel_ItsStepsSpecialBoxesAndExperiencePerBox()
	{
		using (Game.World world = new Game.World())
		{
			Game g = Board(world, marks: 39);
			// marks up to 39: level (39 + 1) / 2 = 20; marks up to 110: level 55. Steps level / 20 + 5, special
			// boxes 2 + level / 30, a box's experience AdvData's Exp / Count / steps * 2; 55 cells less 10 cut out and the player's.
			foreach (var (marks, steps, specials, exp) in new[] { (39, "6", 2, 2220 / 5 / 6 * 2), (110, "7", 3, 15380 / 5 / 7 * 2) })
			{
				if (marks == 110) { Leave(g); Marks(g, marks); Enter(g); }
				Assert.Equal(steps, Text(g, "Fuel"));
				Assert.Equal(44, Boxes(g, false).Count);
				Assert.Equal(specials, Boxes(g, false).Count(b => b.name == "BoxSpecial"));
				Touch(g, Boxes(g, true).First(b => b.name != "BoxSpecial"), 0.5, 0.3);
				Assert.Equal(exp, (long)g.Value("AVGManager.expNum"));
			}
		}
	}

	[Fact]
	public void NormalBoxesGiveExperienceAStepOrABomb_OnlyBoxesNextToThePlayerOpen_PlayStopsWhenTheStepsRunOut()
	{
		using (Game.World world = new Game.World())
		{
			Game g = Board(world);
			var next = Boxes(g, true);
			Touch(g, Boxes(g, false).First(b => !next.Contains(b)), 0.5, 0.3);
			Assert.Equal("5", Text(g, "Fuel"));
			Assert.Equal(0, (long)g.Value("AVGManager.expNum"));

			// A box's experience is 16 at level 1: x0.5, x1, x1.2, x1.5 by the second roll; 0.1-0.2 a step back, below a bomb.
			long total = 0;
			foreach (var (rolls, exp, fuel, notice) in new[] {
				(new[] { 0.5, 0.0 }, 8, "4", "经验:+8"), (new[] { 0.15 }, 0, "5", "行动力+1！"), (new[] { 0.05 }, 0, "3", "行动力：-1！"),
				(new[] { 0.5, 0.3 }, 16, "2", "经验:+16"), (new[] { 0.5, 0.5 }, 19, "1", "经验:+19"), (new[] { 0.5, 0.9 }, 24, "0", "经验:+24") })
			{
				Touch(g, Boxes(g, true).First(b => b.name != "BoxSpecial"), rolls);
				total += exp;
				Assert.Equal(total, (long)g.Value("AVGManager.expNum"));
				Assert.Equal(fuel, Text(g, "Fuel"));
				Assert.Equal(notice, Notice(g));
			}
			Assert.Contains("Explode(Clone)", g.Run("show Stage"));
			Assert.False(Running(g));
		}
	}

	[Fact]
	public void ASpecialBoxGivesAPrizeOnlyWhenItsScaledPriceFitsHalfTheLevelsCoins_ElseTripleExperience_OrSteps()
	{
		using (Game.World world = new Game.World())
		{
			// Level 1: 240 coins, a budget of 120; a skill (x1.0) dearer than that gives 3 x 16 x 1.5 experience instead.
			Game g = Board(world);
			var box = ToSpecialBox(g);
			long exp = g.Value("AVGManager.expNum");
			Touch(g, box, 0.5, 0.5, 0.95, 0.5);
			if ((int)g.Value("PrizeInfo.SkillStr.Count") == 1)
			{
				Assert.True(((dynamic)g.Call("SkillTable.GetSkillInfo", (string)g.Value("PrizeInfo.SkillStr")[0])).Price <= 120);
				Assert.Equal(Notice(g), (string)g.Value("AVGManager.skillOfGet"));
				Assert.Equal(exp, (long)g.Value("AVGManager.expNum"));
			}
			else
			{
				Assert.Equal("经验:+72", Notice(g));
				Assert.Equal(exp + 72, (long)g.Value("AVGManager.expNum"));
			}

			// Otherwise a special box gives 2, 3 or 5 steps for the one it takes.
			Leave(g);
			Enter(g);
			box = ToSpecialBox(g);
			int fuel = int.Parse(Text(g, "Fuel"));
			Touch(g, box, 0.2, 0.05);
			Assert.Equal((fuel + 4).ToString(), Text(g, "Fuel"));
			Assert.Equal("行动力+5", Notice(g));
		}
	}

	[Fact]
	public void TwoEquipmentPrizesAreBothGranted()
	{
		Assets.InsectsWarGame.Entity.Player player = new Assets.InsectsWarGame.Entity.Player();
		GameInfo.localPlayer = player;
		PrizeInfo.EquipmentStr.AddRange(new[] { "MuCi", "MuJia" });
		Assets.OO.Script_OO.Culture.PlayerDataController.CreatePrize();
		Assert.Equal(new[] { "MuCi", "MuJia" }, player.Equipments.Select(e => e.Name));
		Assert.Empty(PrizeInfo.EquipmentStr);
	}
}

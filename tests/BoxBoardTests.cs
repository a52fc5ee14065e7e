using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>J23: the box-board (scene 3) entered for power from the main menu, then GamePlay's rules.</summary>
public class BoxBoardTests
{
	/// <summary>Unity's Random.value as a test sets it: the given rolls first, then seeded ones.</summary>
	sealed class Dice : Random
	{
		public readonly Queue<double> Rolls = new Queue<double>();

		public Dice() : base(1) { }

		public override double NextDouble() { return Rolls.Count > 0 ? Rolls.Dequeue() : base.NextDouble(); }
	}

	/// <summary>A signed-in player whose first fighter is unlocked and active (as the create-player flow leaves it),
	/// with the trial marks 1..marks set, on the box-board entered as the menu enters it (cost 2 power).</summary>
	static Game Board(Game.World world, long experience = 0, int marks = 0)
	{
		var store = world.Server.Store;
		var insect = store.CreatePlayer(store.UcidForSid("local-" + Environment.UserName), "127.0.0.1").Insects[0];
		insect.Locked = false;
		insect.Active = true;
		insect.Experience = experience;
		Game g = world.SignIn();
		dynamic mark = g.Value("GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark");
		for (int i = 1; i <= marks; i++) mark[i] = 3;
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

	static Dice Roll(Game g)
	{
		Dice dice = new Dice();
		Type engine = ((object)g.Call("GameObject.Find", "Stage")).GetType().Assembly.GetType("UnityEngine.StandIn.Engine");
		engine.GetField("random", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, dice);
		return dice;
	}

	static string Text(Game g, string path) { return ((dynamic)g.Call("GameObject.Find", path)).GetComponent("SpriteText").Text; }

	/// <summary>The boxes under "Stage" (name, touch point), the ones next to the player first when next is set.</summary>
	static List<(string name, float x, float y)> Boxes(Game g, bool next)
	{
		string pattern = @"(\w+)\(Clone\) @([\d.]+),([\d.]+)" + (next ? " <Box> <ChangAlpha>" : "");
		return Regex.Matches(g.Run("show Stage"), pattern).Select(m => (m.Groups[1].Value, float.Parse(m.Groups[2].Value), float.Parse(m.Groups[3].Value))).ToList();
	}

	static void Touch(Game g, (string name, float x, float y) box, params double[] rolls)
	{
		Dice dice = Roll(g);
		foreach (double r in rolls) dice.Rolls.Enqueue(r);
		g.Run("touch " + box.x + " " + box.y);
	}

	static bool Running(Game g) { return g.Value("AVGManager.isRun").ToString() == "RUN"; }

	[Fact]
	public void J23_EnteringCostsPower_TouchesOpenBoxes_QuitHandsOnTheExperienceWithTheRewardCards_PrizesReachThePlayer()
	{
		using (Game.World world = new Game.World())
		{
			Game g = Board(world, experience: 200);
			Assert.Equal(8, (int)g.Value("GameInfo.localPlayer.Power"));
			Assert.Equal("5", Text(g, "Fuel"));
			int touches = 0;
			while (Running(g) && touches++ < 20) Touch(g, Boxes(g, true)[0]);
			Assert.True(touches > 3);
			long exp = g.Value("AVGManager.expNum");
			int prizes = ((string)g.Value("AVGManager.equipOfGet")).Split('、', StringSplitOptions.RemoveEmptyEntries).Length;
			Assert.True(exp > 0);

			g.Run("wait 3.5");
			g.Run("press AVGManager/quitTip");
			// 200 + exp passes level 1's 206: the reward cards show; their BUTTON2 leaves for the main menu.
			Assert.True(g.RunUntil(() => g.Run("show SeniorRewards(Clone)/BUTTON2").Contains("@")));
			string button = Regex.Match(g.Run("show SeniorRewards(Clone)/BUTTON2"), @"@([\d.]+),([\d.]+)").Groups.Cast<Group>().Skip(1).Aggregate("touch", (s, c) => s + " " + c.Value);
			g.Run(button);
			Assert.True(g.RunUntil(() => g.Level == 1));
			Assert.Equal(2, (int)g.Value("GameInfo.localPlayer.ActiveInsect.Level"));
			Assert.Equal(200 + exp - 206, (long)g.Value("GameInfo.localPlayer.ActiveInsect.Experience"));
			Assert.Equal(prizes, (int)g.Value("GameInfo.localPlayer.Equipments.Count"));
			Assert.False(g.Value("Engine.HasQuit"));
		}
	}

	[Fact]
	public void J23_TheBackDialogLeavesEarly_ThePowerIsSpentAndNoExperienceGiven()
	{
		using (Game.World world = new Game.World())
		{
			Game g = Board(world);
			// The spend is recorded as power: the game's data check (as the reward cards' buttons make it) passes.
			Touch(g, Boxes(g, true)[0], 0.5, 0.3);
			Assert.False(g.Value("Engine.HasQuit"));
			Assert.Equal(16, (long)g.Value("AVGManager.expNum"));
			g.Run("press MenuController/Back");
			g.Run("press MenuController/backDiag/Yes");
			Assert.True(g.RunUntil(() => g.Level == 1));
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
}

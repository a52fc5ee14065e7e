using System;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>A fight of the battle scene (level 2) fought as a player fights it: the stars swiped where show puts them.</summary>
public static class Fight
{
	/// <summary>The scene's ControlEngine (on "Camera").</summary>
	public static dynamic Engine(Game g) { return ((dynamic)g.Call("GameObject.Find", "Camera")).GetComponent("ControlEngine"); }

	/// <summary>Swipes (or taps) the targets through the screen, where show puts them, until done holds.</summary>
	public static bool SliceUntil(Game g, Func<bool> done, string target = "Star00", bool tap = false)
	{
		for (int i = 0; i < 3000 && !done(); i++)
		{
			Match m = Regex.Match(g.Run("show"), target + @"\d\(Clone\) @(\d+),(\d+)");
			if (!m.Success) { g.Call("Engine.Step"); continue; }
			int x = int.Parse(m.Groups[1].Value), y = int.Parse(m.Groups[2].Value);
			g.Run(tap ? "touch " + x + " " + y : "swipe " + x + " " + y + " " + (x + 10) + " " + (y + 20));
		}
		return done();
	}

	/// <summary>A worn-out opponent's insect: a few hits end it, its own do nothing.</summary>
	public static void WearOut(dynamic rival)
	{
		rival.Hp = 12;
		rival.AttackForce = 0;
		rival.ExplosionKilledForce = 0;
		rival.BatterForce = 0;
	}

	/// <summary>Once the fight loaded from another scene is set, the opponent is worn out; then the stars are swiped
	/// until the game has left the battle for the given level.</summary>
	public static void WinBackTo(Game g, int level)
	{
		Assert.True(g.RunUntil(() => g.Level == 2 && Engine(g).State.ToString() == "WaitStart"), "no fight");
		WearOut(Engine(g).TargetPlayer.ActiveInsect);
		Assert.True(SliceUntil(g, () => Engine(g).State.ToString() == "ShowResult"), "the fight did not end");
		Assert.True(g.RunUntil(() => g.Level == level, 30), "not back from the fight");
		g.Run("wait 0.1");
	}
}

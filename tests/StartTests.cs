using System.IO;
using Xunit;

/// <summary>J1-J4: sign-in to the main menu, Back, no network, forced update, from the start's scene 0.</summary>
public class StartTests
{
	[Fact]
	public void J1_SignInFillsThePlayerAndReachesTheMainMenu_ASecondStartLoadsTheLocalSave()
	{
		using (Game.World world = new Game.World())
		{
			Game first = world.SignIn();
			long id = first.Value("GameInfo.localPlayer.Id");
			Assert.Equal(world.Server.Store.FindByUcid(first.Value("GameInfo.UcID")).Id, id);
			Assert.Equal(2000, (int)first.Value("GameInfo.localPlayer.Coin"));
			Assert.Equal(6, (int)first.Value("GameInfo.localPlayer.PlayerWarInsects.Count"));
			first.Run("quit");
			Assert.True(first.Value("Engine.HasQuit"));

			// The server's copy changes; a second start reads the local save instead.
			world.Server.Store.Find(id).Coin = 7;
			Game second = world.SignIn();
			Assert.Equal(id, (long)second.Value("GameInfo.localPlayer.Id"));
			Assert.Equal(2000, (int)second.Value("GameInfo.localPlayer.Coin"));
		}
	}

	[Fact]
	public void J2_BackOpensTheQuitDialog_CancelClosesIt_YesQuits()
	{
		using (Game.World world = new Game.World())
		{
			Game game = world.SignIn();
			game.Run("key escape");
			Assert.Contains("AppQuitItem(Clone)", game.Run("show"));
			game.Run("press AppQuitItem(Clone)/Btn_N");
			Assert.DoesNotContain("AppQuitItem(Clone)", game.Run("show"));
			game.Run("key escape");
			game.Run("press AppQuitItem(Clone)/Btn_Y");
			Assert.True(game.Value("Engine.HasQuit"));
		}
	}

	[Fact]
	public void J3_AnUnreachableGameServerShowsTheNoNetworkNoticeAfterTheRetries_OkQuits()
	{
		using (Game.World world = new Game.World())
		{
			// The account's chosen server (kept per ucid) no longer answers.
			Directory.CreateDirectory(world.Data);
			File.WriteAllText(Path.Combine(world.Data, "PlayerPrefs.json"),
				"{\"FirstLogin\":\"1\",\"ServerID100001\":\"2\",\"ServerUrl100001\":\"http://127.0.0.1:1/\"}");
			Game game = world.Start();
			game.Run("press UcInit/Login_Btn");
			Assert.True(game.RunUntil(() => game.Run("show").Contains("NoNetwork(Clone)")));
			Assert.Equal(0, game.Level);
			game.Run("touch 480 320");
			Assert.True(game.Value("Engine.HasQuit"));
			Assert.True(game.Value("GameInfo.NoNetWork"));
		}
	}

	[Fact]
	public void J4_AForcedUpdateOpensTheDownloadAndQuits()
	{
		using (Game.World world = new Game.World())
		{
			world.Server.ForceUpdate = true;
			Game game = world.Start();
			game.Run("press UcInit/Login_Btn");
			Assert.True(game.RunUntil(() => game.Run("show").Contains("VersionUpdateItem(Clone)")));
			game.Run("press VersionUpdateItem(Clone)/Btn_Y");
			Assert.Contains(world.Server.UpdateUrl, game.Value("Engine.OpenedUrls"));
			Assert.True(game.Value("Engine.HasQuit"));
		}
	}
}

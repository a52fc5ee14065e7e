using System.Linq;
using Xunit;

/// <summary>J34-J35: the save and the reload, the notice queue.</summary>
public class SaveTests
{
	[Fact]
	public void J35_ASentNoticeReachesTheServer_AnUnsentOneSurvivesARestart()
	{
		using (Game.World world = new Game.World())
		{
			Game game = world.SignIn();
			game.Call("Notice.SendNotice", 42, "hello");
			Assert.True(game.RunUntil(() => world.Server.Store.Notices.Any(n => n.PlayerID == 42) && game.Value("Notice.NoticesContent.Count") == 0));

			// The server goes away: the next notice cannot be sent and is kept at quit.
			world.NewServer();
			game.Call("Notice.SendNotice", 43, "later");
			game.Run("wait 1");
			game.Run("quit");
			Assert.Empty(world.Server.Store.Notices);

			Game again = world.SignIn();
			Assert.True(again.RunUntil(() => world.Server.Store.Notices.Any(n => n.PlayerID == 43)));
			Assert.Equal("later", System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(world.Server.Store.Notices.Single().Message)));
		}
	}
}

/*
 * Tests drive the game through a Game.World that holds a local data folder and a game server,
 * signing in Game sessions one after another and steering them with text commands, Call
 * invocations and Value reads. Each test changes state in one session and quits, then checks the
 * server store, the decrypted local save or a fresh session to see what survived. Saved opens the
 * local preferences file and decrypts its save entry, so two quits can be compared member by
 * member. The gs alias reaches the server's types, so a test can build a new server on the same
 * port.
 */
extern alias gs;
using System.Linq;
using Xunit;

/// <summary>J34-J35: the save and the reload, the notice queue.</summary>
public class SaveTests
{
	[Fact]
	public void J34_APurchaseIsSavedHereAndOnTheServer_ANewStartLoadsIt()
	{
		using (Game.World world = new Game.World())
		{
			// The level is set on the server's record before sign-in, so the reload below shows
			// that server data reached the session.
			world.Fighter().Insects[0].Level = 3;
			Game game = world.SignIn();
			game.Run("wait 1");
			// 25 diamonds buy 5 power; the adventure menu's way in saves.
			game.Run("press Parent/OtherUI/Pay_UI/PayUIController HPPlus5");
			game.Run("press Parent/Dialogs/DialogsController IsBuy");
			game.Run("press Parent/MainUIController GoToAdventureUI");
			long id = game.Value("GameInfo.localPlayer.Id");
			// RunUntil keeps the game running until the server's record shows the purchase, giving
			// the save time to arrive before the session quits.
			Assert.True(game.RunUntil(() => world.Server.Store.Find(id).Diamond == 25 && world.Server.Store.Find(id).Power == 15));
			game.Run("quit");

			Game again = world.SignIn();
			Assert.Equal(25, (int)again.Value("GameInfo.localPlayer.Diamond"));
			Assert.Equal(15, (int)again.Value("GameInfo.localPlayer.Power"));
			Assert.Equal(3, (int)again.Value("GameInfo.localPlayer.ActiveInsect.Level"));
			// Another device: no local save, the server's copy.
			System.IO.Directory.Delete(world.Data, true);
			// With the data folder deleted, the diamonds can only have come from the server.
			Assert.Equal(25, (int)world.SignIn().Value("GameInfo.localPlayer.Diamond"));
		}
	}

	/// <summary>The local save, decrypted, member by member (PlayerInfoPersistence).</summary>
	static System.Collections.Generic.Dictionary<string, System.Text.Json.JsonElement> Saved(Game.World world)
	{
		// The preferences file is a JSON object of string keys and string values, and one of those
		// values holds the encrypted save.
		string prefs = System.IO.File.ReadAllText(System.IO.Path.Combine(world.Data, "PlayerPrefs.json"));
		string save = System.Text.Json.JsonSerializer.Deserialize<System.Collections.Generic.Dictionary<string, string>>(prefs)["100001UDX01"];
		// The decrypted text is itself a JSON object, and each member is kept as a JsonElement so
		// it can be compared as text.
		return System.Text.Json.JsonSerializer.Deserialize<System.Collections.Generic.Dictionary<string, System.Text.Json.JsonElement>>(MySecurity.KeyPwd.Instance.Decrypto(save));
	}

	[Fact]
	public void Save_EachEntityComesBackFromTheLocalSave()
	{
		using (Game.World world = new Game.World())
		{
			world.Fighter().Insects[0].Level = 7;
			Game game = world.SignIn();
			game.Run("wait 1");
			// These calls add one equipment, one prop and one skill by name, and the checks at the
			// end look for those names.
			game.Call("PlayerDataController.SetLowEquipmentInfo", "MuCi");
			game.Call("PlayerDataController.SetPropsInfo", "EMoGuoShi1");
			game.Call("PlayerDataController.SetSkillInfo", "FangHuZhao");
			dynamic player = game.Value("GameInfo.localPlayer");
			// These edits are made on the live player object before quit, so they are part of the
			// first save.
			player.ActiveInsect.InsectsTrialsModeMark[1] = 3;
			player.ActiveInsect.SoulShard = 4;
			player.DailyPrizeMark[2] = 1;
			game.Run("quit");
			var first = Saved(world);

			// The second session changes nothing before quitting, so any member that differs was
			// not restored from the first save.
			world.SignIn().Run("quit");
			var second = Saved(world);
			// The player's record also carries the anti-cheat log (Mssage), which grows with every start.
			foreach (var save in new[] { first, second })
				save["Player"] = System.Text.Json.JsonSerializer.SerializeToElement(System.Text.RegularExpressions.Regex.Replace(save["Player"].GetString(), "\"Mssage\":\"[^\"]*\",", ""));
			// The login time moves on; the cached boss is fetched again before its screen.
			foreach (string member in first.Keys)
				if (member != "LastLoginTime" && member != "MacheteMonster")
					Assert.True(first[member].ToString() == second[member].ToString(), member + " changed: " + first[member] + " / " + second[member]);
			// An empty list would also match across both saves, so each added item must also be
			// present in the first save.
			Assert.Contains("MuCi", first["WarInsectEquipments"].ToString());
			Assert.Contains("EMoGuoShi1", first["Props"].ToString());
			Assert.Contains("FangHuZhao", first["Skills"].ToString());
		}
	}

	[Fact]
	public void Save_ATamperedValueQuitsTheGameAndIsNeverSaved()
	{
		using (Game.World world = new Game.World())
		{
			world.Fighter();
			Game game = world.SignIn();
			game.Run("wait 1");
			object player = game.Value("GameInfo.localPlayer");
			// A memory editor changes the coins behind the anti-cheat slot.
			player.GetType().BaseType.GetField("_coin", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(player, 999999);
			game.Call("GameInfo.CheckData");
			game.Run("wait 1");
			Assert.True(game.Value("Engine.HasQuit"));
			// The coins stay at 2000 on the server and in a new session, so the tampered value was
			// never saved.
			Assert.Equal(2000, world.Server.Store.Find((long)game.Value("GameInfo.localPlayer.Id")).Coin);
			Assert.Equal(2000, (int)world.SignIn().Value("GameInfo.localPlayer.Coin"));
		}
	}

	[Fact]
	public void J35_ASentNoticeReachesTheServer_AnUnsentOneSurvivesARestart()
	{
		using (Game.World world = new Game.World())
		{
			Game game = world.SignIn();
			game.Call("Notice.SendNotice", 42, "hello");
			// The test waits for both conditions: the server has stored the notice, and the local
			// queue is empty again.
			Assert.True(game.RunUntil(() => world.Server.Store.Notices.Any(n => n.PlayerID == 42) && game.Value("Notice.NoticesContent.Count") == 0));

			// The server goes away: the next notice cannot be sent and is kept at quit.
			world.NewServer();
			game.Call("Notice.SendNotice", 43, "later");
			game.Run("wait 1");
			game.Run("quit");
			// An empty store shows the replacement server received nothing before the quit.
			Assert.Empty(world.Server.Store.Notices);

			Game again = world.SignIn();
			// The notice kept at quit is sent by the next session.
			Assert.True(again.RunUntil(() => world.Server.Store.Notices.Any(n => n.PlayerID == 43)));
			// Sent once: a later start does not send it again.
			again.Run("quit");
			world.SignIn().Run("wait 1");
			// Single fails if the notice was sent twice; the message is stored as Base64 of its
			// UTF-8 text.
			Assert.Equal("later", System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(world.Server.Store.Notices.Single().Message)));
		}
	}

	[Fact]
	public void J35_AnInboxPollThatFailedIsAskedAgain_TheNewNoticeArrives()
	{
		using (Game.World world = new Game.World())
		{
			Game game = world.SignIn();
			long id = (long)game.Value("GameInfo.localPlayer.Id");
			int port = world.Server.Port;
			world.Server.Stop();
			// The server stays stopped for 12 seconds while the session keeps polling the inbox.
			game.Run("wait 12");
			// The new server listens on the same port, so the running client reaches it without
			// any change.
			world.Server = new gs::InsectsWar.Server.GameServer(port);
			world.Server.Start();
			world.Server.Store.AddNotice(id, gs::InsectsWar.Server.Store.NoticeWhisper, "aGk=", System.DateTime.Now);
			// The 30 passed to RunUntil allows a longer wait for the retried poll.
			Assert.True(game.RunUntil(() => game.Value("GameInfo.localPlayer.Notices.Count") > 0, 30));
		}
	}

	[Fact]
	public void J35_AMailSentJustBeforeQuitReachesItsTargetOnce_TheNextStartDoesNotSendItAgain()
	{
		using (Game.World world = new Game.World())
		{
			world.Fighter();
			// The target player is created directly in the store, and its Id is what gets typed
			// into the mail form.
			long a = world.Server.Store.CreatePlayer(100009, "127.0.0.1").Id;
			Game b = world.SignIn();
			b.Run("press Parent/MainUIController GoToBattleScene");
			Assert.True(b.RunUntil(() => b.Run("show").Contains("Battle_MapUI")));
			// The mail is sent and the session quits straight after, with no wait in between.
			foreach (string command in new[] { "press OOUI/Main_UI_Panel/Battle_MapUI/GoToMail_UI", "press Battle/Mail_UI/ClickButtonID", "type " + a,
				"press Battle/Mail_UI/ClickButtonText", "type hello", "press Battle/Mail_UI/Send", "quit" })
				b.Run(command);
			world.SignIn().Run("wait 1");
			Assert.Single(world.Server.Store.Notices, n => n.PlayerID == a);
		}
	}

	[Fact]
	public void J12_J35_AQuitRightAfterOpeningTheInboxKeepsTheReadMarks_TheNextStartDeletesThem()
	{
		using (Game.World world = new Game.World())
		{
			long b = world.Fighter().Id;
			long a = world.Server.Store.CreatePlayer(100009, "127.0.0.1").Id;
			for (int i = 0; i < 2; i++)
				world.Server.Store.AddNotice(b, gs::InsectsWar.Server.Store.NoticeWhisper, System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("玩家" + a + "发送消息：hi")), System.DateTime.Now);
			Game game = world.SignIn();
			Assert.True(game.RunUntil(() => game.Value("MainUIController.notices.Count") == 2, 15));
			game.Run("press Parent/MainUIController GoToSysInfo_UI");
			// The session quits right after the inbox is opened.
			game.Run("quit");

			Game again = world.SignIn();
			// The next start removes b's notices from the server, so the read marks were kept
			// through the quit.
			Assert.True(again.RunUntil(() => !world.Server.Store.Notices.Any(n => n.PlayerID == b)));
		}
	}
}

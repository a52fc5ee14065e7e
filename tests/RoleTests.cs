extern alias gs;
using System;
using System.Linq;
using System.Threading;
using gs::InsectsWar.Server;
using Xunit;

/// <summary>J29-J33: friends, equipping a fighter, the three stores and strengthening, in scene 6 reached from the
/// main menu through the loading scene.</summary>
public class RoleTests
{
	const string Dating = "Parent/OtherUI/DatingUI/DatingUIConrtoller";
	const string EqStore = "Parent/OtherUI/EquipmentStore_UI/";
	const string EqList = "Culture/Equipment_UI/Equipment_Selection_Controller/ScrollList/";

	/// <summary>The account the next sign-in finds, its first fighter unlocked and active at the given level (as the
	/// create-player flow leaves it).</summary>
	static PlayerRecord Me(Game.World w, int level = 1)
	{
		PlayerRecord me = w.Server.Store.CreatePlayer(100001, null);
		me.Insects[0].Locked = false;
		me.Insects[0].Active = true;
		me.Insects[0].Level = level;
		return me;
	}

	/// <summary>Signs in (making the account if there is none), gives the items (e.g. "SetLowEquipmentInfo:MuCi"),
	/// then goes by the main menu's way in (GoToDating, GoToCultureUI or GoToShop) through the loading scene to scene 6.</summary>
	static Game Role(Game.World w, string way, params string[] items)
	{
		if (w.Server.Store.FindByUcid(100001) == null) Me(w);
		Game g = w.SignIn();
		foreach (string item in items)
		{
			g.Call("PlayerDataController." + item.Split(':')[0], item.Split(':')[1]);
			Thread.Sleep(2); // an item's id is the time in milliseconds
		}
		g.Run("press Parent/MainUIController GoToAdventureUI");
		g.Run("press Parent/MainUIController " + way);
		Assert.True(g.RunUntil(() => g.Level == 6), "scene 6 was not reached");
		g.Run("wait 0.1");
		return g;
	}

	static dynamic Player(Game g) { return g.Value("GameInfo.localPlayer"); }

	[Fact]
	public void J29_AFriendFoundByIdIsAsked_ARequestAccepted_AFriendDeletedMailedAndHelped()
	{
		using (Game.World w = new Game.World())
		{
			long me = Me(w).Id;
			PlayerRecord found = w.Server.Store.CreatePlayer(1, null), asking = w.Server.Store.CreatePlayer(2, null), old = w.Server.Store.CreatePlayer(3, null);
			w.Server.Store.MakeFriends(me, old.Id);
			w.Server.Store.FriendRequests.Add(new FriendRequest { FromId = asking.Id, ToId = me });
			Game g = Role(w, "GoToDating");

			// Find a player by a typed id and ask them.
			g.Run("press " + Dating + " FindFs");
			g.Run("press " + Dating + " InputFsId");
			g.Run("type " + found.Id);
			g.Run("press " + Dating + " FindFsId");
			Assert.True(g.RunUntil(() => g.Run("show " + Dating + "/AF_Name").Contains(found.Name)));
			g.Run("wait 1"); // the search's result shows for a second
			g.Run("press " + Dating + " AddFsDetermine");
			Assert.True(g.RunUntil(() => w.Server.Store.FriendRequests.Any(r => r.FromId == me && r.ToId == found.Id)));

			// Accept the waiting request: both lists are built again, the old friend first.
			g.Run("press " + Dating + " RequestFs");
			g.Run("press " + Dating + "/Request_ScrollList/Request(Clone)/RequestInfo Determine");
			Assert.True(g.RunUntil(() => w.Server.Store.Link(me, asking.Id) != null));
			g.Run("press " + Dating + " RequestFsDelete");
			Assert.True(g.RunUntil(() => g.Run("show " + Dating + "/Dating_ScrollList").Contains(asking.Name)));

			// Delete the old friend: only that row and that friendship go.
			g.Run("press " + Dating + "/Dating_ScrollList/Fs(Clone)#1/FsInfo FsDelete");
			g.Run("press Parent/Dialogs/DialogsController DeleteFs");
			Assert.True(g.RunUntil(() => w.Server.Store.Link(me, old.Id) == null));
			string list = g.Run("show " + Dating + "/Dating_ScrollList");
			Assert.DoesNotContain(old.Name, list);
			Assert.Contains(asking.Name, list);
			Assert.NotNull(w.Server.Store.Link(me, asking.Id));

			// A free mail to the friend, then a hand with the friend's boss: the fight is set and the battle loads.
			const string Row = Dating + "/Dating_ScrollList/Fs(Clone)/FsInfo";
			g.Run("press " + Row + " Mail");
			g.Run("press Parent/Child/Mail_UI/MailUIController ClickButtonText");
			g.Run("type hello");
			g.Run("press Parent/Child/Mail_UI/MailUIController Send");
			Assert.True(g.RunUntil(() => w.Server.Store.Notices.Any(n => n.PlayerID == asking.Id)));
			g.Run("wait 2");
			g.Run("press " + Row + " SeekHelp");
			Assert.True(g.RunUntil(() => g.Level == 4));
			Assert.True(g.Value("ControlEngine.MacheteMonsterHelper"));
			Assert.Equal(2, (int)g.Value("GameInfo.LoadLevel"));
			Assert.Equal(asking.Id, (long)g.Value("InsectsWarDataInterface.Instance.TargetPlayerInfo.Id"));
		}
	}
}

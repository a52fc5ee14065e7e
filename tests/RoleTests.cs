extern alias gs;
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Assets.OO.Script_OO.Culture;
using gs::InsectsWar.Server;
using Xunit;

/// <summary>J29-J33: friends, equipping a fighter, the three stores and strengthening, in scene 6 reached from the
/// main menu through the loading scene (J33 in the main menu's EquipmentQH).</summary>
public class RoleTests
{
	const string Dating = "Parent/OtherUI/DatingUI/DatingUIConrtoller";
	const string EqStore = "Parent/OtherUI/EquipmentStore_UI/";
	const string EqList = "Culture/Equipment_UI/Equipment_Selection_Controller/ScrollList/Mover/";

	/// <summary>Signs in (making the account if there is none), gives the items (e.g. "SetLowEquipmentInfo:MuCi"),
	/// then goes by the main menu's way in (GoToDating, GoToCultureUI or GoToShop) through the loading scene to scene 6.</summary>
	static Game Role(Game.World w, string way, params string[] items)
	{
		if (w.Server.Store.FindByUcid(100001) == null) w.Fighter();
		Game g = w.SignIn();
		g.Run("wait 0.5");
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

	/// <summary>The fighter's figures as the culture screen shows them.</summary>
	static string Figures(Game g) { return g.Run("show Parent/OtherUI/Culture_UI/Role"); }

	/// <summary>The open dialog's name, or "".</summary>
	static string Dialog(Game g)
	{
		string shown = g.Run("show Parent/Dialogs/DialogsController/DialogsUI");
		g.Run("press Parent/Dialogs/DialogsController CloseDialog");
		return shown.Split('\n').Length > 3 ? shown.Split('\n')[2].Trim() : "";
	}

	[Fact]
	public void J29_AFriendFoundByIdIsAsked_ARequestAccepted_AFriendDeletedMailedAndHelped()
	{
		using (Game.World w = new Game.World())
		{
			long me = w.Fighter().Id;
			PlayerRecord found = w.Server.Store.CreatePlayer(1, null), asking = w.Server.Store.CreatePlayer(2, null);
			PlayerRecord refused = w.Server.Store.CreatePlayer(3, null), old = w.Server.Store.CreatePlayer(4, null), late = w.Server.Store.CreatePlayer(5, null);
			w.Server.Store.MakeFriends(me, old.Id);
			w.Server.Store.FriendRequests.Add(new FriendRequest { FromId = asking.Id, ToId = me });
			w.Server.Store.FriendRequests.Add(new FriendRequest { FromId = refused.Id, ToId = me });
			w.Server.Store.FriendRequests.Add(new FriendRequest { FromId = late.Id, ToId = me });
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

			// Accept one waiting request (only its row goes), decline the others: both lists are built again, the old friend first.
			g.Run("press " + Dating + " RequestFs");
			Assert.Contains(refused.Name, g.Run("show Parent/Child/RequestFriendUI"));
			g.Run("press Parent/Child/RequestFriendUI/Request_ScrollList/Mover/Request(Clone)#1/RequestInfo Determine");
			Assert.True(g.RunUntil(() => w.Server.Store.Link(me, asking.Id) != null));
			string requests = g.Run("show Parent/Child/RequestFriendUI");
			Assert.Contains(refused.Name, requests);
			Assert.Contains(late.Name, requests);
			g.Run("press Parent/Child/RequestFriendUI/Request_ScrollList/Mover/Request(Clone)#1/RequestInfo Cancel");
			g.Run("press Parent/Child/RequestFriendUI/Request_ScrollList/Mover/Request(Clone)#1/RequestInfo Cancel");
			Assert.True(g.RunUntil(() => w.Server.Store.FriendRequests.All(r => r.ToId != me)));
			Assert.Null(w.Server.Store.Link(me, refused.Id));
			g.Run("press " + Dating + " RequestFsDelete");
			Assert.True(g.RunUntil(() => g.Run("show " + Dating + "/Dating_ScrollList").Contains(asking.Name)));

			// Delete the old friend: only that row and that friendship go.
			g.Run("press " + Dating + "/Dating_ScrollList/Mover/Fs(Clone)#1/FsInfo FsDelete");
			g.Run("press Parent/Dialogs/DialogsController DeleteFs");
			Assert.True(g.RunUntil(() => w.Server.Store.Link(me, old.Id) == null));
			string list = g.Run("show " + Dating + "/Dating_ScrollList");
			Assert.DoesNotContain(old.Name, list);
			Assert.Contains(asking.Name, list);
			Assert.NotNull(w.Server.Store.Link(me, asking.Id));

			// A free mail to the friend, then a hand with the friend's boss: the fight, the damage reported for the friend, back.
			const string Row = Dating + "/Dating_ScrollList/Mover/Fs(Clone)/FsInfo";
			g.Run("press " + Row + " Mail");
			g.Run("press Parent/Child/Mail_UI/MailUIController ClickButtonText");
			g.Run("type hello");
			g.Run("press Parent/Child/Mail_UI/MailUIController Send");
			Assert.True(g.RunUntil(() => w.Server.Store.Notices.Any(n => n.PlayerID == asking.Id)));
			g.Run("wait 2");
			g.Run("press " + Row + " SeekHelp");
			Assert.True(g.RunUntil(() => g.Level == 2));
			Assert.Equal(asking.Id, (long)g.Value("InsectsWarDataInterface.Instance.TargetPlayerInfo.Id"));
			Fight.WinBackTo(g, 6);
			BossRecord boss = asking.Boss;
			Assert.Equal(0, boss.CurrentLife);
			Assert.Equal(1, boss.FriendsDayAttacked);
			Assert.Equal(2, w.Server.Store.Link(asking.Id, me).Help);
			Assert.Contains("F_Fate \"1\"", g.Run("show " + Dating + "/Dating_ScrollList"));

			// With the server gone the delete ends in a network error: the loading overlay still closes.
			w.Server.Stop();
			g.Run("press " + Row + " FsDelete");
			g.Run("press Parent/Dialogs/DialogsController DeleteFs");
			g.Run("wait 3");
			Assert.Contains("no active object", g.Run("show loading(Clone)"));
		}
	}

	[Fact]
	public void J30_AWeaponTwoArmoursAPropASkillAndAScrollAreFittedAndTheFiguresFollow()
	{
		using (Game.World w = new Game.World())
		{
			Game g = Role(w, "GoToCultureUI", "SetLowEquipmentInfo:MuCi", "SetLowEquipmentInfo:MuJia", "SetLowEquipmentInfo:MuKui",
				"SetPropsInfo:EMoGuoShi1", "SetSkillInfo:FangHuZhao");
			string bare = Figures(g);
			for (int row = 1; row <= 3; row++)
				g.Run("press " + EqList + "EquipmentSelection(Clone)#" + row + "/Item AddEquipment");
			Assert.Equal(3, (int)Player(g).ActiveInsect.WarInsectEquipments.Count);
			string fitted = Figures(g);
			Assert.NotEqual(bare, fitted);
			Assert.Contains("Delete_Min", g.Run("show Culture/Equipment_UI/Equipment_Selected_Controller/1"));

			g.Run("press Parent/OtherUI/Culture_UI/DaoJu");
			g.Run("wait 0.1");
			g.Run("press Culture/Props_UI/Props_Selection_Controller/ScrollList/Mover/PropsSelection(Clone)/Item AddProps");
			Assert.Equal("EMoGuoShi1", (string)Player(g).ActiveInsect.WarInsectProps[0].Name);
			g.Run("press Parent/OtherUI/Culture_UI/JiNeng"); // the given skill, then YuHe which the first visit fits
			g.Run("wait 0.1");
			g.Run("press Culture/Skill_UI/Skill_Selection_Controller/ScrollList/Mover/SkillSelection(Clone)#1/Item AddSkill");
			Assert.Equal(new[] { "YuHe", "FangHuZhao" }, Names(g, "GameInfo.localPlayer.ActiveInsect.WarInsectSkills"));

			// A scroll needs its twenty stars (soul shards from the trials).
			Player(g).SecrectSkills[1].StarCount = 20;
			g.Run("press Parent/OtherUI/Culture_UI/MiJuan");
			g.Run("wait 0.1");
			g.Run("press Culture/PeruCan_UI/PeruCan_Selection_Controller/ScrollList/Mover/PeruCanSelection(Clone)#1/Item AddPeruCan");
			Assert.Equal("SoulShardUncollectedFullDialog", Dialog(g));
			g.Run("press Culture/PeruCan_UI/PeruCan_Selection_Controller/ScrollList/Mover/PeruCanSelection(Clone)#2/Item AddPeruCan");
			Assert.Equal((string)Player(g).SecrectSkills[1].Name, (string)Player(g).ActiveInsect.WarInsectSecrectSkills[0].Name);

			// The weapon's slot gives it back: the list entry is free again and the figures lose it.
			g.Run("press Parent/OtherUI/Culture_UI/ZhuangBei");
			g.Run("wait 0.1");
			g.Run("press Culture/Equipment_UI/Equipment_Selected_Controller/1 ClickDelete_Min");
			Assert.Equal(2, (int)Player(g).ActiveInsect.WarInsectEquipments.Count);
			Assert.Equal(-1L, (long)Player(g).Equipments[0].WarInsectID);
			Assert.NotEqual(fitted, Figures(g));
		}
	}

	[Fact]
	public void Fitting_OneWeaponAndTwoArmoursAtMost_ThreePropsAtMost_NothingAboveTheFightersLevel()
	{
		using (Game.World w = new Game.World())
		{
			Game g = Role(w, "GoToCultureUI", "SetLowEquipmentInfo:MuCi", "SetMidEquipmentInfo:YinCi", "SetLowEquipmentInfo:MuJia",
				"SetLowEquipmentInfo:MuKui", "SetMidEquipmentInfo:YinJia", "SetLowEquipmentInfo:ShiJia", "SetPropsInfo:EMoGuoShi2",
				"SetPropsInfo:EMoGuoShi1", "SetPropsInfo:FuYin1", "SetPropsInfo:JinGangZhou1", "SetPropsInfo:WeiLiYaoJi1");
			Func<int, string> fit = row => { g.Run("press " + EqList + "EquipmentSelection(Clone)#" + row + "/Item AddEquipment"); return Dialog(g); };
			Assert.Equal("LevelIsInsufficient", fit(6)); // use level 20 at level 1
			Assert.Equal("", fit(1));
			Assert.Equal("DoesNotMatchDialog", fit(2)); // a second weapon
			Assert.Equal("", fit(3));
			Assert.Equal("", fit(4));
			Assert.Equal("IsFullDialog", fit(5)); // a third armour
			Assert.Equal(new[] { "MuCi", "MuJia", "MuKui" }, Names(g, "GameInfo.localPlayer.ActiveInsect.WarInsectEquipments"));

			g.Run("press Parent/OtherUI/Culture_UI/DaoJu");
			g.Run("wait 0.1");
			Func<int, string> use = row => { g.Run("press Culture/Props_UI/Props_Selection_Controller/ScrollList/Mover/PropsSelection(Clone)#" + row + "/Item AddProps"); return Dialog(g); };
			Assert.Equal("LevelIsInsufficient", use(1)); // a level-5 prop
			Assert.Equal("", use(2) + use(3) + use(4));
			Assert.Equal("IsFullDialog", use(5));
			Assert.Equal(new[] { "EMoGuoShi1", "FuYin1", "JinGangZhou1" }, Names(g, "GameInfo.localPlayer.ActiveInsect.WarInsectProps"));
		}
	}

	const string PrStore = "Parent/OtherUI/PropsStore_UI/", SkStore = "Parent/OtherUI/SkillStore_UI/";

	/// <summary>From the culture screen, a page's tab then the store button: that page's store.</summary>
	static void Store(Game g, string tab)
	{
		g.Run("press Parent/OtherUI/Culture_UI/" + tab);
		g.Run("press Parent/OtherUI/Culture_UI/CultureController/Pr_Store");
		g.Run("wait 0.1");
	}

	/// <summary>Buys the first unsold offer (Goods/1..8) paid in gold, or in diamonds, of a store (its saved box
	/// and controller), rolling the offers anew until there is one; gives the offer as the box keeps it.</summary>
	static dynamic Buy(Game g, string store, string box, string controller, bool gold)
	{
		for (int tries = 0; tries < 30; tries++, g.Run("press " + store + controller + " Refresh"))
			for (int i = 0; i < 8; i++)
			{
				dynamic offer = g.Value("GameInfo.localPlayer." + box)[i];
				if (offer.IsGold != gold || offer.IsUse) continue;
				g.Run("press " + store + "Goods/" + (i + 1) + " ClickSelection");
				g.Run("press " + store + controller + " SendToBuy");
				return offer;
			}
		throw new InvalidOperationException("no offer");
	}

	[Fact]
	public void J31_TheEquipmentStoreSellsOneOfEightOffers_ARefreshCostsADiamond_TheCountdownRestocks()
	{
		using (Game.World w = new Game.World())
		{
			Game g = Role(w, "GoToShop");
			Assert.Equal(8, (int)Player(g).EquipmentStoreBox.Count);
			int coin = Player(g).Coin;
			dynamic offer = Buy(g, EqStore, "EquipmentStoreBox", "EquipmentStoreUIController", true);
			Assert.Equal(coin - (int)offer.Price, (int)Player(g).Coin);
			Assert.Equal(offer.Name.Substring(1), (string)Player(g).Equipments[0].Name);
			Assert.Contains("Gold_Num \"" + Player(g).Coin + "\"", g.Run("show " + EqStore));
			Assert.Single(g.Run("show " + EqStore + "Goods").Split('\n'), l => l.Contains("CanNotBugBP") && !l.Contains("(scale 0)")); // sold

			int diamond = Player(g).Diamond;
			g.Run("press " + EqStore + "EquipmentStoreUIController ClickRefresh");
			g.Run("wait 2");
			Assert.Equal(diamond - 1, (int)Player(g).Diamond);
			Assert.DoesNotContain(true, Player(g).EquipmentStoreBox.ConvertAll(new Converter<dynamic, bool>(o => o.IsUse)));

			// mm:ss counts down from an hour; when the hour is out the store restocks by itself, for nothing.
			Assert.Matches("Minute_Num \"(59|60)\"", g.Run("show " + EqStore));
			g.Value("CountdownController.EqStore").IsRefreshTime = false;
			Player(g).EquipmentStoreBox[0].IsUse = true;
			g.Run("wait 0.1");
			Assert.True(g.Value("CountdownController.EqStore.IsRefreshTime"));
			Assert.False(Player(g).EquipmentStoreBox[0].IsUse);
			Assert.Equal(diamond - 1, (int)Player(g).Diamond);
		}
	}

	[Fact]
	public void J32_ThePropsAndSkillStoresSell_TheBoughtItemsJoinTheirPages_ARefreshCostsADiamond()
	{
		using (Game.World w = new Game.World())
		{
			Game g = Role(w, "GoToCultureUI");
			Store(g, "DaoJu");
			foreach (dynamic offer in Player(g).PropsStoreBox) Priced(offer, ((dynamic)g.Call("PropsTable.GetPropsInfo", (string)offer.Name)).Price);
			dynamic prop = Buy(g, PrStore, "PropsStoreBox", "PropsStoreController", true);
			g.Run("press Parent/MainUIController/ReturnController StoreReturn");
			Store(g, "JiNeng");
			foreach (dynamic offer in Player(g).SkillStoreBox) Priced(offer, ((dynamic)g.Call("SkillTable.GetSkillInfo", (string)offer.Name)).Price);
			dynamic skill = Buy(g, SkStore, "SkillStoreBox", "SkillStoreUIController", true);
			Assert.Equal(2000 - (int)prop.Price - (int)skill.Price, (int)Player(g).Coin);
			Assert.Equal(new[] { (string)prop.Name }, Names(g, "GameInfo.localPlayer.Props"));
			Assert.Equal(new[] { "YuHe", (string)skill.Name }, Names(g, "GameInfo.localPlayer.Skills"));
			int diamond = Player(g).Diamond;

			// With no diamonds a refresh fails: its dialog goes again, and a refresh with diamonds still works.
			g.Run("wait 2"); // the purchase's dialog closes first
			Player(g).Diamond = 0;
			g.Call("APlayer.Encrypt", 0L, Assets.InsectsWarGame.APlayer.DIAMOND_ID);
			g.Run("press " + SkStore + "SkillStoreUIController ClickRefresh");
			g.Run("wait 2");
			Assert.Contains("StoreDialog (scale 0)", g.Run("show " + SkStore + "SkillStoreUIController"));
			Player(g).Diamond = diamond;
			g.Call("APlayer.Encrypt", (long)diamond, Assets.InsectsWarGame.APlayer.DIAMOND_ID);
			g.Run("press " + SkStore + "SkillStoreUIController ClickRefresh");
			g.Run("wait 2");
			Assert.Equal(diamond - 1, (int)Player(g).Diamond);

			g.Run("press Parent/MainUIController/ReturnController StoreReturn");
			Assert.Equal(2, g.Run("show Culture/Skill_UI").Split("SkillSelection(Clone)").Length - 1);
		}
	}

	[Fact]
	public void J32_OnADeviceWritingADecimalComma_ThePropsAndSkillStoresStillFillTheirEightOffers()
	{
		using (Game.World w = new Game.World())
		{
			Game g = Role(w, "GoToCultureUI");
			CultureInfo was = CultureInfo.CurrentCulture; // the game runs on this thread
			try
			{
				CultureInfo.CurrentCulture = new CultureInfo("fr-FR"); // the tables' "0.5" is no number there
				Store(g, "DaoJu");
				g.Run("press Parent/MainUIController/ReturnController StoreReturn");
				Store(g, "JiNeng");
			}
			finally { CultureInfo.CurrentCulture = was; }
			Assert.Equal(8, (int)Player(g).PropsStoreBox.Count);
			Assert.Equal(8, (int)Player(g).SkillStoreBox.Count);
		}
	}

	[Fact]
	public void Stores_GoldOffersAtTheTablePrice_DiamondOnesAtAFiftieth_VipPaysLess_TooLittleGoldBuysNothing()
	{
		using (Game.World w = new Game.World())
		{
			Game g = Role(w, "GoToShop");
			// Eight different items within 20 levels of the fighter's (1), each priced by its table and currency.
			dynamic box = Player(g).EquipmentStoreBox;
			Assert.Equal(8, ((System.Collections.IEnumerable)box).Cast<dynamic>().Select(o => (string)o.Name).Distinct().Count());
			foreach (dynamic offer in box)
			{
				string tier = offer.Name.Substring(0, 1) == "L" ? "Low" : offer.Name.Substring(0, 1) == "M" ? "Mid" : "High";
				dynamic et = g.Call("EquipmentTable.Get" + tier + "EquipmentInfo", offer.Name.Substring(1));
				Assert.InRange((int)et.RandomSeed, 1, 21);
				Priced(offer, et.Price);
			}

			// VIP1 pays 80% of a price (rounded down).
			Player(g).OOVIP1 = true;
			int diamond = Player(g).Diamond;
			dynamic bought = Buy(g, EqStore, "EquipmentStoreBox", "EquipmentStoreUIController", false);
			Assert.Equal(diamond - (int)(bought.Price * 0.8), (int)Player(g).Diamond);
			Assert.Contains("VIP1", g.Run("show " + EqStore + "EquipmentStoreUIController"));

			// Too little gold: the failure shows, nothing is bought or paid.
			Player(g).Coin = 0;
			g.Call("APlayer.Encrypt", 0L, Assets.InsectsWarGame.APlayer.COIN_ID);
			g.Run("wait 2");
			Buy(g, EqStore, "EquipmentStoreBox", "EquipmentStoreUIController", true);
			g.Run("wait 0.6");
			Assert.Contains("PurchaseFailed", g.Run("show " + EqStore + "EquipmentStoreUIController/StoreDialog"));
			Assert.Equal(0, (int)Player(g).Coin);
			Assert.Equal(1, (int)Player(g).Equipments.Count);
		}
	}

	/// <summary>An offer in gold costs its table price, one in diamonds a fiftieth of it (at least one).</summary>
	static void Priced(dynamic offer, decimal table)
	{
		Assert.Equal(offer.IsGold ? (int)table : Math.Max(1, (int)table / 50), (int)offer.Price);
	}

	const string Qh = "Culture/Strengthening_UI/Strengthening_Controller";

	/// <summary>Opens an equipment entry's page, then strengthening with that entry.</summary>
	static void Strengthen(Game g, int row)
	{
		g.Run("press " + EqList + "EquipmentSelection(Clone)#" + row + "/Item ClickEnter");
		g.Run("press ItemIfo/ItemInfo_UI/Strengthen_Btn");
		g.Run("wait 0.1");
	}

	/// <summary>One try at a tier (Low, Mid or High): true when it succeeded.</summary>
	static bool Try(Game g, string tier)
	{
		g.Run("press " + Qh + " Click" + tier);
		g.Run("press " + Qh + " ClickDone");
		return g.Run("show Culture/Strengthening_UI/Guess/GuessController").Contains("Success\n");
	}

	const string Back = "Parent/MainUIController/ReturnController", Menu = "Parent/MainUIController/Main_UI_Panel/";

	[Fact]
	public void J33_AnUnfittedItemPickedInEquipmentQH_IsStrengthenedForItsCost_AndItsSlotShowsTheNewFigures()
	{
		using (Game.World w = new Game.World())
		{
			w.Fighter();
			Game g = w.SignIn();
			g.Run("wait 0.5");
			g.Call("PlayerDataController.SetLowEquipmentInfo", "MuCi");
			g.Run("press " + Back + " GoToEquipmentQH");
			g.Run("wait 0.1");
			g.Run("press " + Menu + "EquipmentQH/ScrollList/Mover/1/1 ClickSelection");
			g.Run("press " + Back + " GoToStrengthening");
			g.Run("press " + Menu + "Strengthening_UI/Tab_Select_M");
			g.Run("press " + Menu + "Strengthening_UI/Strengthening_Controller ClickDone");
			bool won = g.Run("show " + Menu + "Strengthening_UI/Guess").Contains("Success\n");
			Func<string> preview = () => string.Join(" ", g.Run("show " + Menu + "Strengthening_UI/Strengthening_Controller").Split('\n').Where(l => l.Contains("F_Attack_")));
			string tried = preview();
			Assert.Equal(2000 - 80, (int)Player(g).Coin); // twice the price of the level above the seed (1)
			Assert.Contains("F_Gold \"1920\"", g.Run("show " + Menu + "Strengthening_UI"));
			g.Run("press " + Menu + "Strengthening_UI/Strengthening_Controller ReturnToQH");
			dynamic item = Player(g).Equipments[0];
			Assert.Equal(new[] { 1, won ? 1 : 0 }, new[] { (int)item.StrengthenCounts, (int)item.StrengthenSucceed });
			// Seed 1: attack 4 -> 8, burst 8 -> 9 or combo 12 -> 14 on a success; the slot shows it and the tries left.
			int figure = item.AttackForce + item.ExplosionKilledForce + item.BatterForce;
			Assert.Contains(figure, won ? new[] { 8, 9, 14 } : new[] { 4, 8, 12 });
			string slot = g.Run("show " + Menu + "EquipmentQH/ScrollList/Mover/1/1");
			Assert.Contains("力： " + figure + " ", slot);
			Assert.Contains("可强化次数: 4", slot);
			// The screen after the try showed the item as re-entering shows it.
			g.Run("press " + Back + " GoToStrengthening");
			Assert.Equal(tried, preview());
		}
	}

	[Fact]
	public void Strengthening_CostsByTier_SucceedsByItsOdds_RaisesByTheSeed_NeedsTheMoneyAndATryLeft()
	{
		using (Game.World w = new Game.World())
		{
			Game g = Role(w, "GoToCultureUI", "SetLowEquipmentInfo:MuJia");
			Player(g).Coin = 100000;
			g.Call("APlayer.Encrypt", 100000L, Assets.InsectsWarGame.APlayer.COIN_ID);
			Strengthen(g, 1);
			bool won = Try(g, "Low");
			Assert.Equal(100000 - 40, (int)Player(g).Coin);
			// Armour of seed 1: defence 2 -> 4 or life 4 -> 8 on a success.
			Assert.Matches(won ? "(防御力： 4|生命值： 8)" : "(防御力： 2|生命值： 4)", g.Run("show Culture/Strengthening_UI/Guess"));
			Try(g, "High");
			Assert.Equal(48, (int)Player(g).Diamond); // 5% of the price, in diamonds
			Try(g, "Mid");
			Assert.Equal(100000 - 40 - 80, (int)Player(g).Coin);

			// Low wins half the tries, High nine in ten (each time on the item as it was bought).
			int low = 0, high = 0;
			for (int i = 0; i < 80; i++)
			{
				Player(g).Equipments[0].StrengthenCounts = 0;
				g.Run("press Parent/OtherUI/Culture_UI/ZhuangBei");
				Strengthen(g, 1);
				if (Try(g, i < 60 ? "Low" : "High")) { if (i < 60) low++; else high++; }
			}
			Assert.InRange(low, 15, 45);
			Assert.InRange(high, 14, 20);

			// A low item takes five tries; the sixth is refused. Without the coins a try is refused too.
			Player(g).Equipments[0].StrengthenCounts = 0;
			g.Run("press Parent/OtherUI/Culture_UI/ZhuangBei");
			Strengthen(g, 1);
			for (int i = 0; i < 5; i++) Try(g, "Low");
			int coin = Player(g).Coin;
			Assert.Equal("", Dialog(g));
			Try(g, "Low");
			Assert.Equal("NotBeStrengthened", Dialog(g));
			Assert.Equal(coin, (int)Player(g).Coin);
			Player(g).Coin = 10;
			g.Call("APlayer.Encrypt", 10L, Assets.InsectsWarGame.APlayer.COIN_ID);
			Strengthen(g, 1);
			Try(g, "Low");
			g.Run("wait 0.6");
			Assert.Contains("PurchaseFailed", g.Run("show " + Qh + "/StoreDialog"));
			Assert.Equal(10, (int)Player(g).Coin);
		}
	}

	[Fact]
	public void EquipmentTable_EachTierItsTriesPriceAndFiguresFromTheSeed_AnUnknownNameIsEmpty()
	{
		// Seed 20: prices from Income level 20; attack 4 x seed, burst (4.3 x seed + 20) / 3, combo the same / 2;
		// defence 2 x seed, life 4 x seed; a rate of 5 to 5 + seed / 5.
		int[] forces = { 80, 35, 53 };
		for (int i = 0; i < 30; i++)
		{
			EquipmentTable low = EquipmentTable.GetLowEquipmentInfo("ShiCi"), lowArmour = EquipmentTable.GetLowEquipmentInfo("ShiJia");
			EquipmentTable mid = EquipmentTable.GetMidEquipmentInfo("JinCi"), high = EquipmentTable.GetHighEquipmentInfo("FengCi");
			EquipmentTable highArmour = EquipmentTable.GetHighEquipmentInfo("FengJia");
			Assert.Equal(new[] { 5, 5, 7, 12 }, new[] { low.StrengthenTime, lowArmour.StrengthenTime, mid.StrengthenTime, high.StrengthenTime });
			Assert.Equal(new[] { 220m, 176m, 550m, 1100m }, new[] { low.Price, lowArmour.Price, mid.Price, high.Price });
			Assert.Equal(20, low.UseLevel);
			int[] weapon = { low.Attack, low.BurstingForce, low.BatterForce };
			Assert.Single(weapon, f => f != 0);
			Assert.Contains(weapon.Sum(), forces);
			Assert.Equal(0, low.BurstingProbability + low.BattergProbability + low.SkillsProbability);
			Assert.True(lowArmour.Defense == 40 ^ lowArmour.Life == 80);
			Assert.InRange(lowArmour.BurstingProbability + lowArmour.BattergProbability + lowArmour.SkillsProbability, 5, 9);
			Assert.InRange(mid.BurstingProbability + mid.BattergProbability + mid.SkillsProbability, 5, 9);
			// A high weapon adds a second force at 30%; high armour has both defence and life.
			int[] second = { high.Attack, high.BurstingForce, high.BatterForce };
			Assert.Equal(2, second.Count(f => f != 0));
			Assert.Equal(1, Enumerable.Range(0, 3).Count(k => second[k] == forces[k]));
			Assert.Equal(1, Enumerable.Range(0, 3).Count(k => second[k] == new[] { 24, 10, 15 }[k]));
			Assert.Equal(new[] { 40, 80 }, new[] { highArmour.Defense, highArmour.Life });
		}
		EquipmentTable none = EquipmentTable.GetLowEquipmentInfo("NoSuchThing");
		Assert.Null(none.Name);
		Assert.Equal(0m, none.Price);
	}

	/// <summary>The names of the items in a list of the game, e.g. "GameInfo.localPlayer.Equipments".</summary>
	static string[] Names(Game g, string list)
	{
		return ((System.Collections.IEnumerable)g.Value(list)).Cast<dynamic>().Select(x => (string)x.Name).ToArray();
	}
}

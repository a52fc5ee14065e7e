// The scene table's main menu (level 1).
using UnityEngine;
using UnityEngine.StandIn;

public static partial class Scenes
{
	static partial void RegisterMainMenu()
	{
		Engine.Scenes[1] = MainMenu;
		// The server list's item: one numbered button per server (serverItemControl reads its number).
		Engine.Prefabs["Prefabs/UI/ServerItem"] = g =>
		{
			g.AddComponent<UIListItemContainer>();
			for (int i = 1; i <= 2; i++) g.transform.Find(i.ToString()).gameObject.AddComponent<serverItemControl>();
		};
		// A row of the strengthening list: eight equipment slots 1..8, hidden until filled.
		Engine.Prefabs["Prefabs/UI/EquipmentQHItem"] = g =>
		{
			g.AddComponent<UIListItemContainer>();
			for (int i = 1; i <= 8; i++) g.transform.Find(i.ToString()).gameObject.AddComponent<EquipmentQH>().transform.localScale = new Vector3(0, 0, 0);
		};
	}

	/// <summary>1: the main menu. "Parent" holds the menu's controller with its panels, the other screens, the chest,
	/// the inbox and the dialogs; a panel shows once brought in (Character_UI first), but Pay_UI and TaskReward_UI, which
	/// no code brings in (the scene's own buttons did), stay up. "UcInit" takes the SDK's answers (pay).</summary>
	static void MainMenu()
	{
		Camera("Main Camera");
		new GameObject("NullObj");
		new GameObject("UcInit").AddComponent<UcSdkCallback>();
		GameObject parent = new GameObject("Parent");
		GameObject menu = parent.transform.Find("MainUIController").gameObject;
		UIPanelManager mainUI = Panels(menu, "Main_UI_Panel"), other = Panels(parent, "OtherUI");
		UIPanelManager chest = Panels(parent, "Chest"), sysInfo = Panels(parent, "SysInfo"), dialogs = Panels(parent, "Dialogs/DialogsUI");
		HidePanels(mainUI, "Begin_UI", "AdventureUI", "RoleRankUI", "EquipmentQH", "Strengthening_UI");
		HidePanels(other, "ServerSelect_UI", "AchievementUI", "PersonalSettingsUI", "Chest_UI");
		HidePanels(chest, "DailyAward_UI");
		HidePanels(sysInfo, "SysInfo_UI");
		mainUI.BringIn("Character_UI");

		MainUIController main = menu.AddComponent<MainUIController>();
		main.mainUI = mainUI;
		main.OtherUI = other;
		main.Chest = chest;
		main.SysInfo = sysInfo;
		main.AchievementUI = other.transform.Find("AchievementUI").gameObject;
		main.AchievementUI.transform.localPosition = new Vector3(0, 202, 0);
		ReturnController back = menu.transform.Find("ReturnController").gameObject.AddComponent<ReturnController>();
		back.mainUI = mainUI;
		back.OtherUI = other;
		back.Chest = chest;
		mainUI.transform.Find("Character_UI/CharacterController").gameObject.AddComponent<CharacterController>();
		mainUI.transform.Find("Begin_UI/BeginUIController").gameObject.AddComponent<BeginUIController>();
		mainUI.transform.Find("RoleRankUI/RoleRank").gameObject.AddComponent<RoleRank>();
		AdventureMenu(mainUI.transform.Find("AdventureUI"), dialogs);
		Strengthening(mainUI, back);

		other.transform.Find("ServerSelect_UI/SelectServerUI").gameObject.AddComponent<ServerUIControl>().serverItem =
			((GameObject)Resources.Load("Prefabs/UI/ServerItem", typeof(GameObject))).GetComponent<UIListItemContainer>();
		other.transform.Find("AchievementUI/AchievementUIController").gameObject.AddComponent<AchievementUIController>();
		PersonalSettingsUIController settings = other.transform.Find("PersonalSettingsUI/PersonalSettingsUIController").gameObject.AddComponent<PersonalSettingsUIController>();
		settings.mainUI = mainUI;
		settings.OtherUI = other;
		for (int id = 1; id <= 6; id++)
		{
			AvatarID cell = settings.transform.parent.Find("Avatars/Avatar" + id).gameObject.AddComponent<AvatarID>();
			cell.AvatarId = id;
			cell.PersonalSettingsUIController = settings.gameObject;
		}
		other.transform.Find("Pay_UI/PayUIController").gameObject.AddComponent<PayUIController>();
		DailyAwards(chest.transform.Find("DailyAward_UI/DailyAwardController").gameObject);
		TaskRewardController tasks = chest.transform.Find("TaskReward_UI/TaskRewardController").gameObject.AddComponent<TaskRewardController>();
		tasks.APP = Held<TaskRewardItem>(tasks.gameObject, "APP");
		tasks.Free = Held<TaskRewardItem>(tasks.gameObject, "Free");
		tasks.Invite = Held<TaskRewardItem>(tasks.gameObject, "Invite");
		sysInfo.transform.Find("SysInfo_UI/SysInfoController").gameObject.AddComponent<SysInfoController>();
		parent.transform.Find("Dialogs/DialogsController").gameObject.AddComponent<DialogsController>().DialogsUI = dialogs;
	}

	/// <summary>The adventure menu: its controller, and the stamina bottle that calls it back when the refill is shown.</summary>
	static void AdventureMenu(Transform panel, UIPanelManager dialogs)
	{
		GameObject controller = panel.Find("AdventureUIController").gameObject;
		AdventureUIController adventure = controller.AddComponent<AdventureUIController>();
		adventure.DialogsUI = dialogs;
		adventure.Devil = panel.Find("Devil").gameObject.AddComponent<PackedSprite>();
		FlashGroup bottle = panel.Find("FlashGroup").gameObject.AddComponent<FlashGroup>();
		bottle.AdventureUIController = controller;
		bottle.Flash = adventure.Flash = panel.Find("Flash").gameObject;
		adventure.FlashGroup = bottle.gameObject;
	}

	/// <summary>Strengthening: EquipmentQH lists the unfitted equipment in rows of eight slots (a slot's ClickSelection
	/// picks it); Strengthening_UI, its tiers on the tabs Tab_Select_L/M/H, marks a try on Guess and shows it through
	/// Strengthening_UI/Guess (one object); ReturnToQH shows the item's new figures in its slot.</summary>
	static void Strengthening(UIPanelManager mainUI, ReturnController back)
	{
		EquipmentQHControl list = mainUI.transform.Find("EquipmentQH/EquipmentQHControl").gameObject.AddComponent<EquipmentQHControl>();
		list.List = mainUI.transform.Find("EquipmentQH/ScrollList").gameObject.AddComponent<UIScrollList>();
		list.ListItem = ((GameObject)Resources.Load("Prefabs/UI/EquipmentQHItem", typeof(GameObject))).GetComponent<UIListItemContainer>();
		Transform qh = mainUI.transform.Find("Strengthening_UI");
		StrengtheningController strengthen = qh.Find("Strengthening_Controller").gameObject.AddComponent<StrengtheningController>();
		strengthen.mainUI = mainUI;
		strengthen.Guess = qh.Find("Guess").gameObject;
		qh.Find("Guess/GuessController").gameObject.AddComponent<GuessController>();
		back.Tab_Select_L = TierTab(qh, "L", strengthen, "ClickLow");
		back.Tab_Select_M = TierTab(qh, "M", strengthen, "ClickMid");
		back.Tab_Select_H = TierTab(qh, "H", strengthen, "ClickHigh");
	}

	/// <summary>A tier tab Tab_Select_X of Strengthening_UI calling method on the strengthening controller.</summary>
	static UIPanelTab TierTab(Transform qh, string x, MonoBehaviour strengthen, string method)
	{
		UIPanelTab tab = qh.Find("Tab_Select_" + x).gameObject.AddComponent<UIPanelTab>();
		tab.scriptWithMethodToInvoke = strengthen;
		tab.methodToInvoke = method;
		return tab;
	}

	/// <summary>The four login-streak rewards, named as DailyAwardItem reads its share of the income by name.</summary>
	static void DailyAwards(GameObject controller)
	{
		DailyAwardController award = controller.AddComponent<DailyAwardController>();
		award.CL1 = Held<DailyAwardItem>(controller, "ContinuousLanding_1");
		award.CL2 = Held<DailyAwardItem>(controller, "ContinuousLanding_2");
		award.CL7 = Held<DailyAwardItem>(controller, "ContinuousLanding_3");
		award.CL30 = Held<DailyAwardItem>(controller, "ContinuousLanding_7");
	}

	/// <summary>A child holding its script from the scene's load.</summary>
	static GameObject Held<T>(GameObject parent, string name) where T : Component
	{
		GameObject item = parent.transform.Find(name).gameObject;
		item.AddComponent<T>();
		return item;
	}

	/// <summary>Panels a manager shows only once brought in.</summary>
	static void HidePanels(UIPanelManager manager, params string[] panels)
	{
		foreach (string panel in panels) manager.transform.Find(panel).gameObject.SetActiveRecursively(false);
	}
}

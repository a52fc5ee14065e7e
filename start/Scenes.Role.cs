// The scene table's role, culture and friends screens (level 6).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

public static partial class Scenes
{
	static partial void RegisterRole()
	{
		Engine.Scenes[6] = Role;
	}

	/// <summary>6: role, culture and friends. "Parent" holds RoleMainUIController (SceneInfo.TargetRoleUI picks
	/// DatingUI or Culture_UI), the OtherUI screens (friends, culture, the three stores), the mail and request
	/// panels ("Child") and the dialogs; "Culture" the equipment, props, skill and scroll pages and strengthening;
	/// "ItemIfo" the item page.</summary>
	static void Role()
	{
		Camera("Main Camera");
		new GameObject("NullObj");
		Transform parent = new GameObject("Parent").transform;
		Transform culture = new GameObject("Culture").transform;
		RoleMainUIController role = parent.Find("MainUIController").gameObject.AddComponent<RoleMainUIController>();
		role.OtherUI = Pages(parent.Find("OtherUI"), "DatingUI", "Culture_UI", "EquipmentStore_UI", "PropsStore_UI", "SkillStore_UI");
		role.CultureUI = Pages(culture, "Equipment_UI", "Props_UI", "Skill_UI", "PeruCan_UI", "Strengthening_UI");
		role.ItemInfo = Pages(new GameObject("ItemIfo").transform, "ItemInfo_UI");
		UIPanelManager child = Pages(parent.Find("Child"), "Mail_UI", "RequestFriendUI");
		parent.Find("Dialogs/DialogsController").gameObject.AddComponent<DialogsController>();

		// Friends: the list, the search, the requests and the free mail.
		DatingUIConrtoller friends = parent.Find("OtherUI/DatingUI/DatingUIConrtoller").gameObject.AddComponent<DatingUIConrtoller>();
		friends.ChildUI = child;
		friends.Fs = Prefab("Fs");
		friends.Request = Prefab("Request");
		friends.RequestFriendUI = child.transform.Find("RequestFriendUI").gameObject;
		friends.Request_ScrollList = friends.RequestFriendUI.transform.Find("Request_ScrollList").gameObject.AddComponent<UIScrollList>();
		DatingMailController mail = child.transform.Find("Mail_UI/MailUIController").gameObject.AddComponent<DatingMailController>();
		mail.ChildUI = child;
		mail.OtherUI = role.OtherUI;

		// Culture: the fighter's figures, the page tabs, the store buttons, each page's list and its three slots.
		Transform cultureUI = parent.Find("OtherUI/Culture_UI");
		cultureUI.Find("Role").gameObject.AddComponent<RoleInfo>();
		role.ZhuangBei = Tab(cultureUI.Find("ZhuangBei"), role.CultureUI, "Equipment_UI", role, "GoToEquipmentUI");
		role.DaoJu = Tab(cultureUI.Find("DaoJu"), role.CultureUI, "Props_UI", role, "GoToPropsUI");
		role.JiNeng = Tab(cultureUI.Find("JiNeng"), role.CultureUI, "Skill_UI", role, "GoToSkillUI");
		Tab(cultureUI.Find("MiJuan"), role.CultureUI, "PeruCan_UI", role, "GoToPeruCanUI");
		CultureController money = cultureUI.Find("CultureController").gameObject.AddComponent<CultureController>();
		money.CultureUI = role.CultureUI;
		money.Eq_Store = Press(money.transform.Find("Eq_Store"), role, "GoToStore");
		money.Pr_Store = Press(money.transform.Find("Pr_Store"), role, "GoToStore");
		money.Sk_Store = Press(money.transform.Find("Sk_Store"), role, "GoToStore");
		Page<EquipmentSelectionController, EquipmentSelectedController, EquipmentSelected>(culture, "Equipment").Prefabs_Selection = Prefab("EquipmentSelection");
		Page<PropsSelectionController, PropsSelectedController, PropsSelected>(culture, "Props").Prefabs_Selection = Prefab("PropsSelection");
		Page<SkillSelectionController, SkillSelectedController, SkillSelected>(culture, "Skill").Prefabs_Selection = Prefab("SkillSelection");
		Page<PeruCanSelectionController, PeruCanSelectedController, PeruCanSelected>(culture, "PeruCan").Prefabs_Selection = Prefab("PeruCanSelection");

		// The item page and strengthening: ClickDone marks the try on Guess and shows it through Strengthening_UI/Guess.
		ReturnController back = parent.Find("MainUIController/ReturnController").gameObject.AddComponent<ReturnController>();
		back.OtherUI = role.OtherUI;
		back.CultureUI = role.CultureUI;
		back.ZhuangBei = role.ZhuangBei;
		back.DaoJu = role.DaoJu;
		back.JiNeng = role.JiNeng;
		role.ItemInfo.transform.Find("ItemInfo_UI/ItemInfo_Controller").gameObject.AddComponent<ItemInfoController>();
		Press(role.ItemInfo.transform.Find("ItemInfo_UI/Strengthen_Btn"), back, "GuessReturn");
		Transform qh = culture.Find("Strengthening_UI");
		StrengtheningController strengthen = qh.Find("Strengthening_Controller").gameObject.AddComponent<StrengtheningController>();
		strengthen.CultureUI = role.CultureUI;
		strengthen.OtherUI = role.OtherUI;
		strengthen.Guess = qh.Find("Guess").gameObject;
		qh.Find("Guess/GuessController").gameObject.AddComponent<GuessController>();

		// The stores: eight offers each, and the refresh tip that calls back when it has grown.
		EquipmentStoreUIController equipment = Store<EquipmentStoreUIController>(parent, "EquipmentStore_UI", "EquipmentStoreUIController");
		equipment.Goods = Goods<EquipmentGoods>(equipment.transform.parent);
		equipment.RefreshTip = equipment.transform.parent.Find("RefreshTip").gameObject;
		PropsStoreController props = Store<PropsStoreController>(parent, "PropsStore_UI", "PropsStoreController");
		props.Goods = Goods<PropsGoods>(props.transform.parent);
		props.RefreshTip = props.transform.parent.Find("RefreshTip").gameObject;
		SkillStoreController skills = Store<SkillStoreController>(parent, "SkillStore_UI", "SkillStoreUIController");
		skills.Goods = Goods<SkillGoods>(skills.transform.parent);
		skills.RefreshTip = skills.transform.parent.Find("RefreshTip").gameObject;
	}

	/// <summary>A panel manager on t whose pages start dismissed.</summary>
	static UIPanelManager Pages(Transform t, params string[] pages)
	{
		foreach (string page in pages) t.Find(page).gameObject.active = false;
		return t.gameObject.AddComponent<UIPanelManager>();
	}

	/// <summary>A blank prefab (an asset, not in the scene) for the lists' rows.</summary>
	static GameObject Prefab(string name)
	{
		return (GameObject)Resources.Load("Prefabs/Role/" + name, typeof(GameObject));
	}

	/// <summary>A tab at t that brings in its page of manager, then calls method on script.</summary>
	static UIPanelTab Tab(Transform t, UIPanelManager manager, string page, MonoBehaviour script, string method)
	{
		UIPanelTab tab = t.gameObject.AddComponent<UIPanelTab>();
		tab.panelManager = manager;
		tab.panel = manager.transform.Find(page).gameObject.AddComponent<UIPanelBase>();
		tab.scriptWithMethodToInvoke = script;
		tab.methodToInvoke = method;
		return tab;
	}

	/// <summary>A culture page X_UI: its list (X_Selection_Controller) and its three slots (X_Selected_Controller/1..3).</summary>
	static TList Page<TList, TSlots, TSlot>(Transform culture, string x) where TList : Component where TSlots : Component where TSlot : Component
	{
		Transform slots = culture.Find(x + "_UI/" + x + "_Selected_Controller");
		List<GameObject> group = new List<GameObject>();
		for (int i = 1; i <= 3; i++) group.Add(slots.Find(i.ToString()).gameObject.AddComponent<TSlot>().gameObject);
		typeof(TSlots).GetField("SelectedGroup").SetValue(slots.gameObject.AddComponent<TSlots>(), group);
		return culture.Find(x + "_UI/" + x + "_Selection_Controller").gameObject.AddComponent<TList>();
	}

	/// <summary>A store's controller at OtherUI/ui/name, with the refresh tip's StoreTips beside it.</summary>
	static T Store<T>(Transform parent, string ui, string name) where T : Component
	{
		parent.Find("OtherUI/" + ui + "/RefreshTip").gameObject.AddComponent<StoreTips>();
		return parent.Find("OtherUI/" + ui + "/" + name).gameObject.AddComponent<T>();
	}

	/// <summary>The eight offers of a store, Goods/1..8.</summary>
	static GameObject[] Goods<T>(Transform store) where T : Component
	{
		GameObject[] goods = new GameObject[8];
		for (int i = 0; i < 8; i++) goods[i] = store.Find("Goods/" + (i + 1)).gameObject.AddComponent<T>().gameObject;
		return goods;
	}
}

// The scene table's adventure sub-screens (level 5): trials, boss, treasures, arena and titles.
using UnityEngine;
using UnityEngine.StandIn;

public static partial class Scenes
{
	static partial void RegisterAdventure()
	{
		Engine.Scenes[5] = AdventureScreens;
	}

	/// <summary>5: "Parent/UIPanelManager" holds the five panels, each dismissed until TargetUIController brings in
	/// the one SceneInfo.TargetUI names; "Parent/OtherUIManager" holds the trials' dialogs.</summary>
	static void AdventureScreens()
	{
		Camera("Main Camera");
		new GameObject("NullObj");
		GameObject parent = new GameObject("Parent");
		UIPanelManager main = Panels(parent, "UIPanelManager");
		UIPanelManager other = Panels(parent, "OtherUIManager");
		Trials(Panel(main, "TrialsUI"), other);
		Boss(Panel(main, "BossUI"));
		Treasures(Panel(main, "TreasuresUI"));
		Arena(Panel(main, "ArenaUI"));
		Panel(main, "TitleUI").transform.Find("TitleUIController").gameObject.AddComponent<TitleUIController>();
		foreach (string name in new[] { "TrialsUI", "BossUI", "ArenaUI", "TitleUI" }) MenuReturn(main.transform.Find(name).gameObject);
		other.transform.Find("UpgradeUI/UpgradeUIController").gameObject.AddComponent<UpgradeUIController>().OtherUIManager = other;
		main.gameObject.AddComponent<TargetUIController>();
	}

	/// <summary>The panel's way back to the main menu ("Return"): the project's ButtonBehaviourScript, whose Jump loads it.</summary>
	static void MenuReturn(GameObject panel)
	{
		Transform back = panel.transform.Find("Return");
		Press(back, back.gameObject.AddComponent<ButtonBehaviourScript>(), "Jump");
	}

	/// <summary>A panel of the manager, dismissed (inactive) as the scene starts.</summary>
	static GameObject Panel(UIPanelManager manager, string name)
	{
		GameObject panel = manager.transform.Find(name).gameObject;
		panel.active = false;
		return panel;
	}

	/// <summary>Trials: twenty floors (Back/Button/Up_Btn_n, its label n) sharing the next-floor popup
	/// Front/NextS/Btn_blue with ten stages (Down_Btn_k, whose first grandchild is named k).</summary>
	static void Trials(GameObject panel, UIPanelManager other)
	{
		TrialsUIController trials = panel.transform.Find("TrialsUIController").gameObject.AddComponent<TrialsUIController>();
		trials.OtherUIManager = other;
		trials.FlashGroup = panel.transform.Find("Front/FlashGroup").gameObject;
		// A player with no fight yet gets the battle help (B_Yes brings it in); its start button closes it.
		trials.mainUI = Panels(panel, "HelpUI");
		GameObject help = Hidden(trials.mainUI.gameObject, "BattleHelp_UI");
		BattleHelpUIController helpController = help.AddComponent<BattleHelpUIController>();
		helpController.Battle = trials.mainUI;
		Buttons(help, helpController, "B_HelpStart");
		// The soul-shard dialog: per insect type (in WarInsectType's order) its soul-version art, its art and a caption.
		Transform shards = other.transform.Find("SoulShardDialogUI");
		for (int i = 0; i < 6; i++)
		{
			trials.AdvancedInsectGroup.Add(shards.Find("Advanced" + i).gameObject);
			trials.InsectGroup.Add(shards.Find("Insect" + i).gameObject);
			trials.FontGroup.Add(shards.Find("Font" + i).gameObject);
		}
		Transform stages = panel.transform.Find("Front/NextS/Btn_blue");
		for (int k = 1; k <= 10; k++)
			stages.Find("Down_Btn_" + k + "/Number/" + k).parent.parent.gameObject.AddComponent<ConditionsItem>();
		for (int n = 1; n <= 20; n++)
		{
			Transform floor = panel.transform.Find("Back/Button/Up_Btn_" + n);
			floor.GetChild(1).GetChild(0).gameObject.AddComponent<SpriteText>().Text = n.ToString();
			floor.gameObject.AddComponent<UpConditionItem>().Btn_blue = stages.gameObject;
			trials.ConditionsGroup.Add(floor.gameObject);
		}
	}

	/// <summary>Boss: the reward logos (LogoScale ids 1 gold, 2 experience, 3 power) and ten friend slots.</summary>
	static void Boss(GameObject panel)
	{
		BossUIController boss = panel.transform.Find("BossUIController").gameObject.AddComponent<BossUIController>();
		string[] logos = { "Logo_Gold", "Logo_Exp", "Logo_Hp" };
		for (int i = 0; i < logos.Length; i++)
			boss.transform.Find(logos[i]).gameObject.AddComponent<LogoScale>().ID = i + 1;
		for (int i = 0; i < 10; i++)
			boss.HelperGroup.Add(boss.transform.Find("Helpers/Helper" + i).gameObject);
	}

	/// <summary>Treasures: the six tiers on the map and their images.</summary>
	static void Treasures(GameObject panel)
	{
		TreasuresUIController treasures = panel.transform.Find("TreasuresUIController").gameObject.AddComponent<TreasuresUIController>();
		for (int i = 1; i <= 6; i++)
		{
			treasures.SuitItemGroup.Add(panel.transform.Find("Map/Suit" + i).gameObject);
			treasures.SuitImageGroup.Add(panel.transform.Find("SuitImage" + i).gameObject);
		}
		// Its return (to the main menu through scene 4); the evolution plays at scale 1 when a tier opens.
		Press(panel.transform.Find("Return"), treasures, "TreReturn");
		treasures.transform.Find("Evolution").localScale = new Vector3(0, 0, 0);
	}

	/// <summary>Arena: ten opponents (ArenaItem.PlayerIndex 0-9) and three recent-record lines.</summary>
	static void Arena(GameObject panel)
	{
		ArenaUIController arena = panel.transform.Find("ArenaUIController").gameObject.AddComponent<ArenaUIController>();
		for (int i = 0; i < 10; i++)
		{
			ArenaItem item = panel.transform.Find("Opponents/ArenaItem" + i).gameObject.AddComponent<ArenaItem>();
			item.PlayerIndex = i;
			arena.ArenaGropu.Add(item.gameObject);
		}
		// The day's claim shows once three wins earn it (SetPlayerRecord).
		foreach (string claim in new[] { "B_ReceiveAwards", "Received", "ReceiveAwards_Press" })
			arena.transform.Find(claim).localScale = new Vector3(0, 0, 0);
		for (int i = 0; i < 3; i++)
			arena.F_RecentRecord.Add(panel.transform.Find("Records/F_RecentRecord" + i).gameObject.AddComponent<SpriteText>());
	}
}

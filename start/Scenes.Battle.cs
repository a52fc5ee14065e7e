// The scene table's battle (level 2) and the parts of the battle's prefabs a job needs: stars and bombs
// to slice, the fighters' sprites and effects, the reward cards and their buttons.
using System;
using System.Collections.Generic;
using Assets.InsectsWarGame.Entity;
using UnityEngine;
using UnityEngine.StandIn;

public static partial class Scenes
{
	static partial void RegisterBattle()
	{
		Engine.Scenes[2] = Battle;
		for (int i = 0; i < 5; i++) Star("Prefabs/Stars/Star00" + (i + 1), (StarType)i);
		for (int i = 0; i < 4; i++) Star("Prefabs/Bomb/Bomb00" + (i + 1), StarType.BlueBomb + i);
		foreach (string type in Enum.GetNames(typeof(WarInsectType)))
		{
			Engine.Prefabs["Prefabs/WarInsects/" + type + "/left" + type] = g => Fighter(g, false);
			Engine.Prefabs["Prefabs/WarInsects/" + type + "/left" + type + "Advanced"] = g => Fighter(g, true);
		}
		Engine.Prefabs["Prefabs/SeniorRewards/SeniorRewards"] = RewardCards;
		Engine.Prefabs["Prefabs/SeniorRewards/CARD1"] = g =>
		{
			g.AddComponent<BoxCollider>().size = new Vector3(60, 80, 1);
			g.AddComponent<SeniorRewardsCard>().Exp = true;
		};
		Engine.Prefabs["Prefabs/TipEffects/ReduceAttackScoresTip"] = g => g.AddComponent<InsectWarActionTip>();
		Engine.Prefabs["Prefabs/TipEffects/PlusAttackScoresTip"] = g => g.AddComponent<InsectWarActionTip>();
		Engine.Prefabs["Prefabs/UI/win"] = g => g.transform.position = new Vector3(0, 400, -9);
		Engine.Prefabs["Prefabs/UI/lose"] = g => g.transform.position = new Vector3(0, 400, -9);
	}

	/// <summary>A star or bomb prefab: its type, a body that flies, a box a slice can hit.</summary>
	static void Star(string path, StarType type)
	{
		Engine.Prefabs[path] = g =>
		{
			g.AddComponent<PackedSprite>();
			g.AddComponent<Rigidbody>();
			g.AddComponent<BoxCollider>().size = new Vector3(40, 40, 1);
			g.AddComponent<StarControl>().Type = type;
		};
	}

	/// <summary>A fighter prefab: its sprite (twelve 20-frame animations the battle splits) and, upgraded, its four attack effects.</summary>
	static void Fighter(GameObject g, bool upgraded)
	{
		PackedSprite sprite = g.AddComponent<PackedSprite>();
		SPRITE_FRAME[] frames = new SPRITE_FRAME[20];
		foreach (UVAnimation a in sprite.animations) a.AppendAnim(frames);
		WarInsectControl control = g.AddComponent<WarInsectControl>();
		control.ACTIVE_EFFECT = new GameObject[upgraded ? 4 : 0];
		for (int i = 0; i < control.ACTIVE_EFFECT.Length; i++) control.ACTIVE_EFFECT[i] = g.transform.Find("Effect" + i).gameObject;
	}

	/// <summary>The reward cards panel: three card places and the redraw / next / done buttons a touch can hit.</summary>
	static void RewardCards(GameObject g)
	{
		SeniorRewards rewards = g.AddComponent<SeniorRewards>();
		for (int i = 0; i < 3; i++) g.transform.Find("BOX" + i).localPosition = new Vector3(-100 + 100 * i, 0, 0);
		rewards.BUTTON0 = RewardButton(g, "BUTTON0", -60);
		rewards.BUTTON1 = RewardButton(g, "BUTTON1", 60);
		rewards.BUTTON2 = RewardButton(g, "BUTTON2", 0);
	}

	static GameObject RewardButton(GameObject g, string name, float x)
	{
		GameObject button = g.transform.Find(name).gameObject;
		button.transform.localPosition = new Vector3(x, -94, -1.2f);
		button.AddComponent<BoxCollider>().size = new Vector3(50, 24, 1);
		return button;
	}

	/// <summary>2: the battle. "Camera" holds the ControlEngine; "OOUI" the map, the opponent and the fight's screens
	/// (OOUIControl on BattleController); "Battle" the find, mail and help panels; the slicing and result engines;
	/// "WarUi" the fight's HP bars, levels and props; "MatchUI" the carnage match.</summary>
	static void Battle()
	{
		Physics.gravity = new Vector3(0, -130, 0);   // the project's gravity, which the slicing restores after a round
		GameObject camera = Camera("Camera");
		new GameObject("NullObj");
		ControlEngine ce = camera.AddComponent<ControlEngine>();
		GameObject ooui = new GameObject("OOUI");
		UIPanelManager main = Panels(ooui, "Main_UI_Panel");
		GameObject map = Hidden(main.gameObject, "Battle_MapUI");
		main.CurrentPanel = map.AddComponent<UIPanelBase>();
		// The map's controller (OOUIControl) keeps running under the opponent and the ranking: its shake starts the fight.
		main.CurrentPanel.deactivateAllOnDismiss = false;
		ce.OOUI = ooui;
		ce.Battle_MapUI = map;
		GameObject battle = new GameObject("Battle");
		OOUIControl control = map.transform.Find("BattleController").gameObject.AddComponent<OOUIControl>();
		control.MainUI = main;
		control.Battle = battle.AddComponent<UIPanelManager>();
		Buttons(map, control, "GoToBattle2_UI", "GoToBattle3_UI", "GoToMail_UI", "GoToOOSence", "GotoRanking_UI");
		GameObject opponent = Hidden(main.gameObject, "Battle2_UI");
		Buttons(opponent, control, "B_StartBattle", "Battle2UIReturn", "B_StartHelp");
		// The shortage dialogs of the opponent screen and of its help sit beside the panels, where they can show; hidden until opened.
		control.LackOfPowerDialog = ooui.transform.Find("LackOfPowerDialog").gameObject;
		control.LackOfCoinDialog = ooui.transform.Find("LackOfCoinDialog").gameObject;
		control.Help_LackOfPowerDialog = ooui.transform.Find("Help_LackOfPowerDialog").gameObject;
		control.Help_LackOfCoinDialog = ooui.transform.Find("Help_LackOfCoinDialog").gameObject;
		foreach (GameObject dialog in new[] { control.LackOfPowerDialog, control.LackOfCoinDialog, control.Help_LackOfPowerDialog, control.Help_LackOfCoinDialog })
			dialog.transform.localScale = new Vector3(0, 0, 0);
		GameObject ranking = Hidden(main.gameObject, "RankingUI");
		ranking.transform.Find("RankingUIController").gameObject.AddComponent<RankingUIController>();
		Buttons(ranking, control, "DismissRanking_UI");
		GameObject find = Hidden(battle, "FindPlayer_UI");
		Buttons(find, find.transform.Find("BattleFindController").gameObject.AddComponent<BattleFindController>(), "Click", "DatePress", "DisputePress", "HouseworkPress", "PaymentPress");
		Buttons(find, control, "DismissBattle3_UI", "DismissBattle3_UI2");
		GameObject mail = Hidden(battle, "Mail_UI");
		Buttons(mail, mail.transform.Find("MailUIController").gameObject.AddComponent<MailUIController>(), "ClickButtonID", "ClickButtonText", "Send");
		Buttons(mail, control, "DismissMail_UI");
		// The opponent screen's help: its three pages, its start (a fight at once) and its return to the map.
		GameObject help = Hidden(battle, "BattleHelp_UI");
		help.AddComponent<BattleHelpUIController>().Battle = control.Battle;
		Buttons(help, control, "B_HelpStart", "HelpUIReturn");
		Map(map.transform.Find("MapController").gameObject);

		GameObject rotary = new GameObject("RotaryTableEngine");
		rotary.AddComponent<RotaryTableEngine>().ControlEngineObject = camera;
		new GameObject("StarSlice").AddComponent<StarSliceEngine>().RotaryTableEngineObject = rotary;

		ce.WarUi = Hidden(null, "WarUi");
		ce.LeftPropsPanel = ce.WarUi.transform.Find("LeftPropsPanel").gameObject;
		ce.RightPropsPanel = ce.WarUi.transform.Find("RightPropsPanel").gameObject;
		ce.MatchUi = Hidden(null, "MatchUI");
		ce.loading = Hidden(camera, "loading");
		ce.GameOverPanel = Hidden(camera, "GameOverPanel");
		ce.GameOverHelpPanel = Hidden(camera, "GameOverHelpPanel");
		Buttons(ce.GameOverHelpPanel, ce.GameOverHelpPanel.AddComponent<GameOverHelp>(), "GoQH", "GoShop");
		ce.MatchEndPanel = Hidden(camera, "MatchEndPanel");
		ce.MatchReward = Hidden(camera, "MatchReward");
		ce.PeruCanChipAwardsPanel = Hidden(camera, "PeruCanChipAwardsPanel");
		ce.SoulShardAwardsPanel = Hidden(camera, "SoulShardAwardsPanel");
		ce.DesignationsAwardsPanel = Hidden(camera, "DesignationsAwardsPanel");
		TitleNames(ce.DesignationsAwardsPanel);
		ce.MacheteMonsterResultPanel = Hidden(camera, "MacheteMonsterResultPanel");
		ce.SetDebrisAwardsPanel = Hidden(camera, "SetDebrisAwardsPanel");
		ce.SeniorRewardsObject = Hidden(camera, "SeniorRewardsObject");
		Button(ce.MatchUi, "MainUI/QuitBt", 60, 30);
		ce.MatchUi.transform.Find("MainUI/QuitBt").localPosition = new Vector3(200, 130, 0);
		Button(ce.MatchReward, "B_Yes", 80, 30);
		ce.MatchReward.transform.Find("B_Yes").localPosition = new Vector3(0, -60, 0);
		ce.BGMATERIAL = Materials("BG", 4);
		ce.EFFECT_MATERIAL = Materials("Effect", 6);
		ce.WARINSECT_MATERIAL = Materials("WarInsect", 6);
		ce.UPGRADED_WARINSECT_MATERIAL = Materials("UpgradedWarInsect", 6);
		ce.SUITS_EFFECT_MATERIAL = Materials("SuitsEffect", 6);
		ce.SKILL_EFFECT_MATERIAL = Materials("SkillEffect", 9);
	}

	/// <summary>A title won: the panel's eighteen title names (A0-A17), all hidden but the one won.</summary>
	static void TitleNames(GameObject g)
	{
		DesignationsAwardsPanel panel = g.AddComponent<DesignationsAwardsPanel>();
		panel.NAMES = new GameObject[18];
		for (int i = 0; i < panel.NAMES.Length; i++) panel.NAMES[i] = g.transform.Find("A" + i).gameObject;
	}

	/// <summary>The province map: each province a sprite under "Province" with a box a touch can hit.</summary>
	static void Map(GameObject g)
	{
		MapController map = g.AddComponent<MapController>();
		map.MapGroup = g.transform.Find("MapGroup").gameObject;
		map.Province = new List<SimpleSprite>();
		int i = 0;
		foreach (string province in GameInfo.ProvinceDict.Values)
		{
			GameObject p = map.MapGroup.transform.Find("Province/" + province).gameObject;
			p.transform.localPosition = new Vector3(-200 + 40 * (i % 11), 100 - 40 * (i / 11), 0);
			p.AddComponent<BoxCollider>().size = new Vector3(36, 36, 1);
			map.Province.Add(p.AddComponent<SimpleSprite>());
			i++;
		}
	}

	/// <summary>Buttons under parent, each named after the method of script it invokes.</summary>
	static void Buttons(GameObject parent, MonoBehaviour script, params string[] methods)
	{
		foreach (string method in methods) Press(parent.transform.Find(method), script, method);
	}

	/// <summary>A child (a root when parent is null) the scene holds hidden until the code shows it.</summary>
	static GameObject Hidden(GameObject parent, string name)
	{
		GameObject g = parent == null ? new GameObject(name) : parent.transform.Find(name).gameObject;
		g.SetActiveRecursively(false);
		return g;
	}

	/// <summary>The materials an array of the inspector held, by index (the art is blank).</summary>
	static Material[] Materials(string name, int count)
	{
		Material[] m = new Material[count];
		for (int i = 0; i < count; i++) m[i] = new Material { name = name + i };
		return m;
	}
}

// The scene table's box-board mini-game (level 3) and the prefabs it draws and its reward cards need.
using UnityEngine;
using UnityEngine.StandIn;

public static partial class Scenes
{
	static readonly string[] BoardBoxes = { "RedBox", "BlueBox", "GreenBox", "OrangeBox", "YellowBox", "BoxSpecial" };

	static partial void RegisterBoxBoard()
	{
		Engine.Scenes[3] = BoxBoard;
		// A box: a hexagon cell about 30 units across that a touch can hit.
		foreach (string box in BoardBoxes)
			Engine.Prefabs["Adventure/Prefabs/" + box] = g => g.AddComponent<BoxCollider>().size = new Vector3(30, 30, 1);
	}

	static GameObject BoardPrefab(string name)
	{
		return (GameObject)Resources.Load("Adventure/Prefabs/" + name);
	}

	/// <summary>3: the box-board: GamePlay draws the boxes under "Stage", "Fuel" shows the steps left, AVGManager's
	/// quit tip hands out the experience, MenuController's back dialog leaves early.</summary>
	static void BoxBoard()
	{
		Camera("Main Camera");
		new GameObject("NullObj");
		new GameObject("Stage");
		new GameObject("Fuel").AddComponent<SpriteText>();
		GamePlay play = new GameObject("GamePlay").AddComponent<GamePlay>();
		play.boxRed = BoardPrefab("RedBox"); play.boxBlue = BoardPrefab("BlueBox"); play.boxGreen = BoardPrefab("GreenBox");
		play.boxOrange = BoardPrefab("OrangeBox"); play.boxYellow = BoardPrefab("YellowBox"); play.boxSpecial = BoardPrefab("BoxSpecial");
		play.explode = BoardPrefab("Explode"); play.playerPos = BoardPrefab("PlayerPos"); play.newPlayer = BoardPrefab("NewPlayer");
		play.tipOfAward = BoardPrefab("TipOfAward"); play.notify = BoardPrefab("Notify"); play.experience = BoardPrefab("Experience");
		play.coins = BoardPrefab("Coins"); play.bom = BoardPrefab("Bom"); play.medecine = BoardPrefab("Medecine");
		play.stage = BoardPrefab("Stage"); play.equipment = BoardPrefab("Equipment"); play.skill = BoardPrefab("Skill");
		// The inspector's values: 10 of the 55 cells cut out, special boxes after the first over 3 cells from the player.
		play.limitOfBoxes = 10;
		play.limitOfDis = 3;
		GameObject manager = new GameObject("AVGManager");
		AVGManager avg = manager.AddComponent<AVGManager>();
		Press(manager.transform.Find("quitTip"), avg, "Quit");
		// The 3-2-1 that hides the cover when the round starts.
		avg.countDown = manager.transform.Find("countDown").gameObject;
		avg.countDown.AddComponent<CountDown>();
		avg.countDown.active = false;
		GameObject menu = new GameObject("MenuController");
		MenuController back = menu.AddComponent<MenuController>();
		Press(menu.transform.Find("Back"), back, "InitBackPanel");
		Press(menu.transform.Find("backDiag/Yes"), back, "QuitYes");
		Press(menu.transform.Find("backDiag/No"), back, "QuitNo");
	}
}

// The scene table's main menu (level 1).
using UnityEngine;
using UnityEngine.StandIn;

public static partial class Scenes
{
	static partial void RegisterMainMenu()
	{
		Engine.Scenes[1] = MainMenu;
	}

	/// <summary>1: the main menu. "Parent" holds the menu's controller with its panels, the other screens and the dialogs.</summary>
	static void MainMenu()
	{
		Camera("Main Camera");
		new GameObject("NullObj");
		GameObject parent = new GameObject("Parent");
		GameObject menu = parent.transform.Find("MainUIController").gameObject;
		MainUIController main = menu.AddComponent<MainUIController>();
		main.mainUI = Panels(menu, "Main_UI_Panel");
		main.OtherUI = Panels(parent, "OtherUI");
		main.Chest = Panels(parent, "Chest");
		main.SysInfo = Panels(parent, "SysInfo");
		main.mainUI.transform.Find("Begin_UI/BeginUIController").gameObject.AddComponent<BeginUIController>();
		parent.transform.Find("Dialogs/DialogsController").gameObject.AddComponent<DialogsController>();
	}
}

// The scene table: for each level, the root objects (the first segments of the names the code passes to
// GameObject.Find in that scene) and the scripts on them, as the code shows them; and the parts of the
// missing prefabs that a job needs (a collider to touch). Everything else is made blank on lookup.
using UnityEngine;
using UnityEngine.StandIn;

public static partial class Scenes
{
	public static void Register()
	{
		Engine.Scenes[0] = Boot;
		Engine.Scenes[4] = Loading;
		Engine.Prefabs["Prefabs/UI/NoNetwork"] = g => Button(g, "OkButton", 60, 30);
		RegisterMainMenu();
		RegisterBattle();
		RegisterBoxBoard();
		RegisterAdventure();
		RegisterRole();
	}

	// Each part of the game registers its levels and prefabs in its own file (Scenes.<Part>.cs).
	static partial void RegisterMainMenu();
	static partial void RegisterBattle();
	static partial void RegisterBoxBoard();
	static partial void RegisterAdventure();
	static partial void RegisterRole();

	/// <summary>A child of the prefab with a box a touch can hit.</summary>
	static void Button(GameObject prefab, string name, float width, float height)
	{
		prefab.transform.Find(name).gameObject.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
	}

	/// <summary>A button at t that calls method on script.</summary>
	static GameObject Press(Transform t, MonoBehaviour script, string method)
	{
		UIButton button = t.gameObject.AddComponent<UIButton>();
		button.scriptWithMethodToInvoke = script;
		button.methodToInvoke = method;
		return t.gameObject;
	}

	static GameObject Camera(string name)
	{
		GameObject camera = new GameObject(name);
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);
		return camera;
	}

	/// <summary>0: boot and sign-in.</summary>
	static void Boot()
	{
		Camera("Main Camera");
		new GameObject("Plane");
		new GameObject("NullObj");
		new GameObject("GameInfo").AddComponent<GameInfo>();
		GameObject login = new GameObject("UcInit");
		UcInit ucInit = login.AddComponent<UcInit>();
		login.AddComponent<UcSdkCallback>();
		Press(login.transform.Find("Login_Btn"), ucInit, "Login");
	}

	/// <summary>The panel manager at path, made under parent.</summary>
	static UIPanelManager Panels(GameObject parent, string path)
	{
		return parent.transform.Find(path).gameObject.AddComponent<UIPanelManager>();
	}

	/// <summary>4: the loading screen between scenes.</summary>
	static void Loading()
	{
		Camera("Main Camera");
		new GameObject("NullObj");
		new GameObject("Loading").AddComponent<LoadingSceneController>();
	}
}

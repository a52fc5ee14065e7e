/*
 * Boots the game client and then stays alive as a hub across scenes. Awake registers the singleton
 * and fits the screen, Start clears preferences on the very first launch, and Update runs a state
 * machine held in GIState once the platform SDK reports the game started and the user logged in.
 * The player is loaded from saved local data, or fetched from the server in a chain of steps. Each
 * network step is a coroutine that stores its request in _www, bumps _connectTimes and sets
 * _isDown. Update polls _isDown, parses the reply, advances GIState and starts the next coroutine,
 * or retries up to a limit and then shows the no-network panel. The class also fills static lookup
 * tables used elsewhere, and on pause or quit writes player data and timestamps to PlayerPrefs.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.InsectsWarGame.Entity;
using System.IO;  
using ICSharpCode.SharpZipLib.Zip;

using Assets.OO.Script_OO.Culture;
using Assets.InsectsWarGame;
using Assets.InsectsWarGame.DataBase;
using InsectsWarGame.Alt;
using LitJson;

//一下代码用于创建GameInfo
public class GameInfo : MonoBehaviour
{
	// The game server: the setting INSECTSWAR_SERVER, else the fixed address.
	public static readonly String defaultUrl = Environment.GetEnvironmentVariable("INSECTSWAR_SERVER") ?? "http://203.0.113.10:8082/";
	public const String ENCRYPTCODE = "ENCRYPT_CODE_PLACEHOLDER";
	public const bool DeGame = true;
	/// <summary>
	/// Filled either from saved text data in InitializePlayer or from the server reply in
	/// GetServerData; it stays null until one of them runs, which is why the pause and quit
	/// handlers check it.
	/// </summary>
	public static Assets.InsectsWarGame.Entity.Player localPlayer;
    public static String ServerName;
	public static bool NoNetWork = false;
	/// <summary>
	/// Screen aspect relative to a 3:2 screen, computed in Awake; 1 means exactly 3:2.
	/// </summary>
	public static float aspect = 1f;
	/// <summary>
	/// Base URL that every request coroutine prefixes; replaced by the ServerUrl from a
	/// ConnectServer reply or by the ServerUrl saved in PlayerPrefs.
	/// </summary>
	public static String serverUrl = defaultUrl;
	/// <summary>
	/// Set from the first field of the GetDefaultServer reply, which has the form url|id.
	/// </summary>
	public static String FirstSelectUrl  = defaultUrl;
	/// <summary>
	/// Set from the second field of the GetDefaultServer reply; int.Parse throws if that field is
	/// not an integer.
	/// </summary>
	public static int FirstSelectID = 1;
	/// <summary>
	/// Second field of the server-time reply; when the first field is "update" it becomes the
	/// download link opened by UpdateVersion.
	/// </summary>
	public static String bbs = String.Empty;
	public static int serverID = 1;
	/// <summary>
	/// Used as a suffix or prefix on every per-account PlayerPrefs key and as the ucid parameter in
	/// requests, so changing it points the game at a different set of saved data.
	/// </summary>
	public static int UcID = 3333883;
	/// <summary>
	/// Maps two-letter codes to name strings; rebuilt by InitializeProvince and exposed through
	/// ProvinceDict.
	/// </summary>
	private static Dictionary<String, string> _provinceDict = new Dictionary<String, string>();
	/// <summary>
	/// Start positions per insect type for the left side, keyed by type; built in
	/// InitializeWarInsectVector.
	/// </summary>
	public static Dictionary<WarInsectType, Vector3> LeftWarInsectDefaultVector;
	public static Dictionary<WarInsectType, Vector3> RightWarInsectDefaultVector;
	/// <summary>
	/// Two-level table: the outer key is the type of the insect on this side and the inner key is
	/// the opponent's type, giving a target position for that pairing.
	/// </summary>
	public static Dictionary<WarInsectType, Dictionary<WarInsectType, Vector3>> LeftWarInsectTargetVector;
	public static Dictionary<WarInsectType, Dictionary<WarInsectType, Vector3>> RightWarInsectTargettVector;
    /// <summary>
    /// Effect offsets per insect type and action, relative to that insect's base position; built in
    /// InitializeInsectWarEffectsVector.
    /// </summary>
    public static Dictionary<WarInsectType, Dictionary<WarInsect.WarInsectAction, Vector3>> InsectWarEffectsVector;
	/// <summary>
	/// Effect timing values per insect type and action; built in InitializeInsectWarEffectsTime.
	/// </summary>
	public static Dictionary<WarInsectType, Dictionary<WarInsect.WarInsectAction, float>> InsectWarEffectsTime;
    public static string version = "1.0.3";
    public static GameInfo Instance;
	public static List<Texture> MapOATextures = new List<Texture>();
    public static bool FirstRun = true;
    public static bool GameTest = false;
    public static int LoadLevel;
    public static int BuyType = 0;
    public static bool isStart = false;
    public static bool IsDestroy = false;
	public static GameInfoSettings Settings;
	/// <summary>
	/// Null until InitializePlayer runs, so LevelExperienceDict returns null before then.
	/// </summary>
	private static Dictionary<int, long> _levelExperienceDict;
	bool MessageShow = false;
	Rect MessageWindow;
	string MessageText = "Network Connected!";
	public Material LOADINGMATERIAL;
	/// <summary>
	/// The single request shared by all four request coroutines; only one request is in flight at a
	/// time, and each handler disposes it and sets it to null before starting the next one.
	/// </summary>
	public WWW _www;
	/// <summary>
	/// Incremented by each request coroutine before it waits, and reset to 0 after a successful
	/// step; the Update handlers compare it with 3 to decide between retrying and stopping.
	/// </summary>
	int _connectTimes = 0;
	/// <summary>
	/// Set to true by a request coroutine once its request finishes; Update only reads _www while
	/// this is true and clears it before the next request starts.
	/// </summary>
	bool _isDown = false;
	float _gameTime = 0f;
    int connectTimes = 0;
    float checkTime = 0;
	/// <summary>
	/// Time the game was last left, worked out in the GetServerTime step from the stored exit and
	/// home times.
	/// </summary>
	public DateTime game_exit_time;
	/// <summary>
	/// Set when the Windows settings file has Delete equal to 1; it makes InitializePlayer call
	/// ClearData.
	/// </summary>
	bool DeleteAll = false;
	/// <summary>
	/// Starts as Initialize, the enum's first value, so the first guarded Update call runs
	/// InitializePlayer.
	/// </summary>
	GE GIState;
	void Awake(){
		// Set before anything else so other code can reach this component through
		// GameInfo.Instance.
		Instance = this;
		// Hands the loading material to TexturesManagerAdvance before any scene switch needs it.
		TexturesManagerAdvance.LoadAsset(LOADINGMATERIAL);
		// Example: on a 1136x640 screen the ratio is 1.775, and 1.775 / 1.5 gives about 1.183,
		// which stretches the Plane horizontally; a 960x640 screen gives exactly 1.
		aspect = ((float)Screen.width / Screen.height) / 1.5f;
		// Throws if the scene has no object named Plane, because Find returns null.
		GameObject.Find("Plane").transform.localScale = new Vector3(aspect, 1f, 1f);
		// Keeps this object, and so the Update state machine and quit handling, alive when
		// LoadLevelAsync switches scenes.
		DontDestroyOnLoad (this.gameObject);
	}
    
	// Use this for initialization
	void Start () {
		// Only on a device that has never stored FirstLogin are all PlayerPrefs wiped; the key is
		// then written, so the wipe happens once per install.
		if (!PlayerPrefs.HasKey("FirstLogin"))
		{
			Debug.Log("DELETE");
			PlayerPrefs.DeleteAll();
            PlayerPrefs.SetString("FirstLogin", "1");
		}
		
		// The plugin is initialised here, before Flurry starts and before any notice is scheduled
		// or cancelled in the pause handler.
		MyPlugins.InitPlugin();
		MyPlugins.StartFlurry();
		// The no-network panel created by the Update handlers is given this camera.
		LOADING.CurrentSceneCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
	}
    
	/// <summary>
	/// Removes the per-account keys for the current UcID: server choice, run flag, timestamps, the
	/// world id and both saved player text slots. The UDX keys carry UcID as a prefix rather than a
	/// suffix.
	/// </summary>
	private  void ClearData()
	{
		PlayerPrefs.DeleteKey("ServerID" + UcID);
		PlayerPrefs.DeleteKey("ServerUrl" + UcID);		 
		PlayerPrefs.DeleteKey("first_run" + UcID);
		PlayerPrefs.DeleteKey("cp_update_time" + UcID );
		PlayerPrefs.DeleteKey("game_exit_time" + UcID);
		PlayerPrefs.DeleteKey("WorldInfoID" + UcID);
		PlayerPrefs.DeleteKey(UcID + "UDX01");
		PlayerPrefs.DeleteKey(UcID + "UDX02");
	}

	/// <summary>
	/// Runs once, from Update in the Initialize state. It loads settings, builds the static tables,
	/// then chooses between resuming saved player data (going straight to server time) and the full
	/// server chain (default server, then connect, then data, then time).
	/// </summary>
	void InitializePlayer ()
	{
        // On Windows the settings come from a fixed file; StreamReader throws if the file is
        // missing, and the exception escapes Update, so GIState stays Initialize and the load is
        // attempted again on the next frame.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            StreamReader myReader = new StreamReader("C:/InsectsWarGame.txt");
            // The file content is trimmed and mapped by LitJson onto GameInfoSettings.
            Settings = JsonMapper.ToObject<GameInfoSettings>(myReader.ReadToEnd().Trim());
            myReader.Dispose();
            // Delete equal to 1 schedules a ClearData below.
            if (Settings.Delete == 1)
            {
                DeleteAll = true;
            }
            // Test equal to 1 turns on GameTest.
            if(Settings.Test == 1)
            {
                GameTest = true;
            }
        }
        else
        {
            // Other platforms get a default settings object, so the Delete and Test switches never
            // apply there.
            Settings = new GameInfoSettings();
        }
		// Clearing happens before the saved slots are read, so a Delete setting forces the server
		// path below.
		if(DeleteAll)
		{
			ClearData();
		}

		// These tables are rebuilt on every call; the dictionaries are new objects, so the Add
		// calls inside cannot hit duplicate keys.
		InitializeProvince();
		InitializeWarInsectVector();
		InitializeInsectWarEffectsVector();
		InitializeInsectWarEffectsTime();
		//--经验字典初始化----//
		_levelExperienceDict = new Dictionary<int, long>();
		// Experience for levels 1 to 100 is 5*i*i + i + 200; for example, level 1 needs 206, level
		// 10 needs 710 and level 100 needs 50300.
		for (int i = 1; i <= 100; i++) 
			_levelExperienceDict.Add(i, (long)(5 * Math.Pow(i, 2) + i +200));
		
		// The first slot is preferred, and the second is tried only when the first is missing or
		// empty; GetString returns an empty string for a missing key.
		String udxStr1 = PlayerPrefs.GetString(UcID + "UDX01");
		if(string.IsNullOrEmpty(udxStr1))
			udxStr1 = PlayerPrefs.GetString(UcID + "UDX02");
		// Saved data exists, so the player is rebuilt locally and only the server time is
		// requested.
		if(udxStr1 != null && udxStr1.Length > 0)
		{
			// The player is rebuilt by DBCenterHandler.Home from the stored text.
			localPlayer = DBCenterHandler.Home.LoadPlayerTextData(udxStr1);		
			
			// GIState is set before the coroutine starts, so the next Update frames poll the right
			// handler.
			GIState = GameInfo.GE.GetServerTime;
			StartCoroutine("RequestServerTime");
		}
		else
        {
			// With no saved data, the per-account keys are removed so that no stale server choice
			// or timestamp is mixed with the new account data.
			ClearData();
			_gameTime = 0f;
			GIState = GameInfo.GE.GetDefaultServer;
			StartCoroutine("GetDefaultServer");
			// With this flag set, GetServerData encrypts level and experience for every insect,
			// not only the active one.
			APlayer.isSaveMDNum = true;
        }
	}
	
	/// <summary>
	/// Left defaults are shifted by (20, vectorOffsetY, 0). For example, Alternatus at (-110, -64,
	/// -8) ends at (-90, -44, -8) when vectorOffsetY is 20.
	/// </summary>
	void InitializeWarInsectVector ()
	{
		LeftWarInsectDefaultVector = new Dictionary<WarInsectType, Vector3> ();
		// vectorOffsetY is an instance field with an initializer, so it already holds 20 when this
		// runs.
		Vector3 offset = new Vector3(20, vectorOffsetY, 0);
		LeftWarInsectDefaultVector.Add (WarInsectType.Alternatus, new Vector3 (-110f, -64f, -8f) + offset);
		LeftWarInsectDefaultVector.Add (WarInsectType.Locust, new Vector3 (-110f, -55f, -8f) + offset);
		LeftWarInsectDefaultVector.Add (WarInsectType.Mantis, new Vector3 (-100f, -75f, -8f) + offset);
		LeftWarInsectDefaultVector.Add (WarInsectType.Scorpion, new Vector3 (-90f, -75f, -8f) + offset);
		LeftWarInsectDefaultVector.Add (WarInsectType.Wasp, new Vector3 (-100f, -70f, -8f) + offset);
		LeftWarInsectDefaultVector.Add (WarInsectType.Butterfly, new Vector3 (-110f, -55f, -8f) + offset);

		RightWarInsectDefaultVector = new Dictionary<WarInsectType, Vector3> ();
		// Right defaults mirror the left ones in x, and the x shift is mirrored too (-20 instead
		// of 20); Alternatus ends at (90, -44, -8).
		Vector3 offset1 = new Vector3(-20, vectorOffsetY, 0);
		RightWarInsectDefaultVector.Add (WarInsectType.Alternatus, new Vector3 (110f, -64f, -8f) + offset1);
		RightWarInsectDefaultVector.Add (WarInsectType.Locust, new Vector3 (110f, -55f, -8f) + offset1);
		RightWarInsectDefaultVector.Add (WarInsectType.Mantis, new Vector3 (100f, -75f, -8f) + offset1);
		RightWarInsectDefaultVector.Add (WarInsectType.Scorpion, new Vector3 (90f, -75f, -8f) + offset1);
		RightWarInsectDefaultVector.Add (WarInsectType.Wasp, new Vector3 (100f, -70f, -8f) + offset1);
		RightWarInsectDefaultVector.Add (WarInsectType.Butterfly, new Vector3 (110f, -55f, -8f) + offset1);

		// Each inner dictionary is filled completely before it is added to the outer table. Left
		// targets use positive x with a -20 x shift, so for Alternatus against Locust the target
		// is (70 - 20, -50 + 20, -8) = (50, -30, -8).
		LeftWarInsectTargetVector = new Dictionary<WarInsectType, Dictionary<WarInsectType, Vector3>>();
		Vector3 offset2 = new Vector3(-20, vectorOffsetY, 0);
		Dictionary<WarInsectType, Vector3> AlternatusTargetVectorDic = new Dictionary<WarInsectType, Vector3>();
		AlternatusTargetVectorDic.Add(WarInsectType.Alternatus , new Vector3(51f, -50f, -8f) + offset2); 
		AlternatusTargetVectorDic.Add(WarInsectType.Locust , new Vector3(70f, -50f, -8f) + offset2);
		AlternatusTargetVectorDic.Add(WarInsectType.Mantis , new Vector3(51f, -50f, -8f) + offset2);
		AlternatusTargetVectorDic.Add(WarInsectType.Scorpion , new Vector3(54f, -50f, -8f) + offset2);
		AlternatusTargetVectorDic.Add(WarInsectType.Wasp , new Vector3(52f, -50f, -8f) + offset2);
		AlternatusTargetVectorDic.Add(WarInsectType.Butterfly , new Vector3(52f, -50f, -8f) + offset2);
		LeftWarInsectTargetVector.Add(WarInsectType.Alternatus,  AlternatusTargetVectorDic);
		
		Dictionary<WarInsectType, Vector3> LocustTargetVectorDic = new Dictionary<WarInsectType, Vector3>();
		LocustTargetVectorDic.Add(WarInsectType.Alternatus , new Vector3(68f, -52f, -8f) + offset2); 
		LocustTargetVectorDic.Add(WarInsectType.Locust , new Vector3(72f, -52f, -8f) + offset2);
		LocustTargetVectorDic.Add(WarInsectType.Mantis , new Vector3(42f, -52f, -8f) + offset2);
		LocustTargetVectorDic.Add(WarInsectType.Scorpion , new Vector3(60f, -52f, -8f) + offset2);
		LocustTargetVectorDic.Add(WarInsectType.Wasp , new Vector3(52f, -52f, -8f) + offset2);
		LocustTargetVectorDic.Add(WarInsectType.Butterfly , new Vector3(52f, -52f, -8f) + offset2);
		LeftWarInsectTargetVector.Add(WarInsectType.Locust,  LocustTargetVectorDic);
		
		Dictionary<WarInsectType, Vector3> MantisTargetVectorDic = new Dictionary<WarInsectType, Vector3>();
		MantisTargetVectorDic.Add(WarInsectType.Alternatus , new Vector3(40f, -68f, -8f) + offset2); 
		MantisTargetVectorDic.Add(WarInsectType.Locust , new Vector3(45f, -68f, -8f) + offset2);
		MantisTargetVectorDic.Add(WarInsectType.Mantis , new Vector3(30f, -68f, -8f) + offset2);
		MantisTargetVectorDic.Add(WarInsectType.Scorpion , new Vector3(45f, -68f, -8f) + offset2);
		MantisTargetVectorDic.Add(WarInsectType.Wasp , new Vector3(35f, -68f, -8f) + offset2);
		MantisTargetVectorDic.Add(WarInsectType.Butterfly , new Vector3(35f, -68f, -8f) + offset2);
		LeftWarInsectTargetVector.Add(WarInsectType.Mantis,  MantisTargetVectorDic);
		
		Dictionary<WarInsectType, Vector3> ScorpionTargetVectorDic = new Dictionary<WarInsectType, Vector3>();
		ScorpionTargetVectorDic.Add(WarInsectType.Alternatus , new Vector3(44f, -54f, -8f) + offset2); 
		ScorpionTargetVectorDic.Add(WarInsectType.Locust , new Vector3(49f, -54f, -8f) + offset2);
		ScorpionTargetVectorDic.Add(WarInsectType.Mantis , new Vector3(25f, -54f, -8f) + offset2);
		ScorpionTargetVectorDic.Add(WarInsectType.Scorpion , new Vector3(44f, -54f, -8f) + offset2);
		ScorpionTargetVectorDic.Add(WarInsectType.Wasp , new Vector3(52f, -54f, -8f) + offset2);
		ScorpionTargetVectorDic.Add(WarInsectType.Butterfly , new Vector3(52f, -54f, -8f) + offset2);
		LeftWarInsectTargetVector.Add(WarInsectType.Scorpion,  ScorpionTargetVectorDic);
		
		Dictionary<WarInsectType, Vector3> WaspTargetVectorDic = new Dictionary<WarInsectType, Vector3>();
		WaspTargetVectorDic.Add(WarInsectType.Alternatus , new Vector3(42f, -64f, -8f) + offset2); 
		WaspTargetVectorDic.Add(WarInsectType.Locust , new Vector3(45f, -64f, -8f) + offset2);
		WaspTargetVectorDic.Add(WarInsectType.Mantis , new Vector3(60f, -64f, -8f) + offset2);
		WaspTargetVectorDic.Add(WarInsectType.Scorpion , new Vector3(60f, -64f, -8f) + offset2);
		WaspTargetVectorDic.Add(WarInsectType.Wasp , new Vector3(65f, -64f, -8f) + offset2);
		WaspTargetVectorDic.Add(WarInsectType.Butterfly , new Vector3(60f, -64f, -8f) + offset2);
		LeftWarInsectTargetVector.Add(WarInsectType.Wasp,  WaspTargetVectorDic);

		Dictionary<WarInsectType, Vector3> ButterflyTargetVectorDic = new Dictionary<WarInsectType, Vector3>();
		ButterflyTargetVectorDic.Add(WarInsectType.Alternatus , new Vector3(42f, -64f, -8f) + offset2); 
		ButterflyTargetVectorDic.Add(WarInsectType.Locust , new Vector3(45f, -64f, -8f) + offset2);
		ButterflyTargetVectorDic.Add(WarInsectType.Mantis , new Vector3(60f, -64f, -8f) + offset2);
		ButterflyTargetVectorDic.Add(WarInsectType.Scorpion , new Vector3(60f, -64f, -8f) + offset2);
		ButterflyTargetVectorDic.Add(WarInsectType.Wasp , new Vector3(65f, -64f, -8f) + offset2);
		ButterflyTargetVectorDic.Add(WarInsectType.Butterfly , new Vector3(60f, -64f, -8f) + offset2);
		LeftWarInsectTargetVector.Add(WarInsectType.Butterfly,  ButterflyTargetVectorDic);
		
		
		
		
		
		RightWarInsectTargettVector = new Dictionary<WarInsectType, Dictionary<WarInsectType, Vector3>>();
		// Right targets mirror the left targets in x, with a +20 x shift; for Alternatus against
		// Locust the target is (-50, -30, -8).
		Vector3 offset3 = new Vector3(20, vectorOffsetY, 0);
		Dictionary<WarInsectType, Vector3> RightAlternatusTargetVectorDic = new Dictionary<WarInsectType, Vector3>();
		RightAlternatusTargetVectorDic.Add(WarInsectType.Alternatus , new Vector3(-51f, -50f, -8f) + offset3); 
		RightAlternatusTargetVectorDic.Add(WarInsectType.Locust , new Vector3(-70f, -50f, -8f) + offset3);
		RightAlternatusTargetVectorDic.Add(WarInsectType.Mantis , new Vector3(-51f, -50f, -8f) + offset3);
		RightAlternatusTargetVectorDic.Add(WarInsectType.Scorpion , new Vector3(-54f, -50f, -8f) + offset3);
		RightAlternatusTargetVectorDic.Add(WarInsectType.Wasp , new Vector3(-52f, -50f, -8f) + offset3);
		RightAlternatusTargetVectorDic.Add(WarInsectType.Butterfly , new Vector3(-52f, -50f, -8f) + offset3);
		RightWarInsectTargettVector.Add(WarInsectType.Alternatus,  RightAlternatusTargetVectorDic);
		
		Dictionary<WarInsectType, Vector3> RightLocustTargetVectorDic = new Dictionary<WarInsectType, Vector3>();
		RightLocustTargetVectorDic.Add(WarInsectType.Alternatus , new Vector3(-68f, -52f, -8f) + offset3); 
		RightLocustTargetVectorDic.Add(WarInsectType.Locust , new Vector3(-72f, -52f, -8f) + offset3);
		RightLocustTargetVectorDic.Add(WarInsectType.Mantis , new Vector3(-42f, -52f, -8f) + offset3);
		RightLocustTargetVectorDic.Add(WarInsectType.Scorpion , new Vector3(-60f, -52f, -8f) + offset3);
		RightLocustTargetVectorDic.Add(WarInsectType.Wasp , new Vector3(-52f, -52f, -8f) + offset3);
		RightLocustTargetVectorDic.Add(WarInsectType.Butterfly , new Vector3(-52f, -52f, -8f) + offset3);
		RightWarInsectTargettVector.Add(WarInsectType.Locust,  RightLocustTargetVectorDic);
		
		Dictionary<WarInsectType, Vector3> RightMantisTargetVectorDic = new Dictionary<WarInsectType, Vector3>();
		RightMantisTargetVectorDic.Add(WarInsectType.Alternatus , new Vector3(-40f, -68f, -8f) + offset3); 
		RightMantisTargetVectorDic.Add(WarInsectType.Locust , new Vector3(-45f, -68f, -8f) + offset3);
		RightMantisTargetVectorDic.Add(WarInsectType.Mantis , new Vector3(-30f, -68f, -8f) + offset3);
		RightMantisTargetVectorDic.Add(WarInsectType.Scorpion , new Vector3(-45f, -68f, -8f) + offset3);
		RightMantisTargetVectorDic.Add(WarInsectType.Wasp , new Vector3(-35f, -68f, -8f) + offset3);
		RightMantisTargetVectorDic.Add(WarInsectType.Butterfly , new Vector3(-35f, -68f, -8f) + offset3);
		RightWarInsectTargettVector.Add(WarInsectType.Mantis,  RightMantisTargetVectorDic);
		
		Dictionary<WarInsectType, Vector3> RightScorpionTargetVectorDic = new Dictionary<WarInsectType, Vector3>();
		RightScorpionTargetVectorDic.Add(WarInsectType.Alternatus , new Vector3(-44f, -54f, -8f) + offset3); 
		RightScorpionTargetVectorDic.Add(WarInsectType.Locust , new Vector3(-49f, -54f, -8f) + offset3);
		RightScorpionTargetVectorDic.Add(WarInsectType.Mantis , new Vector3(-25f, -54f, -8f) + offset3);
		RightScorpionTargetVectorDic.Add(WarInsectType.Scorpion , new Vector3(-44f, -54f, -8f) + offset3);
		RightScorpionTargetVectorDic.Add(WarInsectType.Wasp , new Vector3(-52f, -54f, -8f) + offset3);
		RightScorpionTargetVectorDic.Add(WarInsectType.Butterfly , new Vector3(-52f, -54f, -8f) + offset3);
		RightWarInsectTargettVector.Add(WarInsectType.Scorpion,  RightScorpionTargetVectorDic);
		
		Dictionary<WarInsectType, Vector3> RightWaspTargetVectorDic = new Dictionary<WarInsectType, Vector3>();
		RightWaspTargetVectorDic.Add(WarInsectType.Alternatus , new Vector3(-42f, -64f, -8f) + offset3); 
		RightWaspTargetVectorDic.Add(WarInsectType.Locust , new Vector3(-45f, -64f, -8f) + offset3);
		RightWaspTargetVectorDic.Add(WarInsectType.Mantis , new Vector3(-60f, -64f, -8f) + offset3);
		RightWaspTargetVectorDic.Add(WarInsectType.Scorpion , new Vector3(-60f, -64f, -8f) + offset3);
		RightWaspTargetVectorDic.Add(WarInsectType.Wasp , new Vector3(-65f, -64f, -8f) + offset3);
		RightWaspTargetVectorDic.Add(WarInsectType.Butterfly , new Vector3(-60f, -64f, -8f) + offset3);
		RightWarInsectTargettVector.Add(WarInsectType.Wasp,  RightWaspTargetVectorDic);
		
		Dictionary<WarInsectType, Vector3> RightButterflyTargetVectorDic = new Dictionary<WarInsectType, Vector3>();
		RightButterflyTargetVectorDic.Add(WarInsectType.Alternatus , new Vector3(-42f, -64f, -8f) + offset3); 
		RightButterflyTargetVectorDic.Add(WarInsectType.Locust , new Vector3(-45f, -64f, -8f) + offset3);
		RightButterflyTargetVectorDic.Add(WarInsectType.Mantis , new Vector3(-60f, -64f, -8f) + offset3);
		RightButterflyTargetVectorDic.Add(WarInsectType.Scorpion , new Vector3(-60f, -64f, -8f) + offset3);
		RightButterflyTargetVectorDic.Add(WarInsectType.Wasp , new Vector3(-65f, -64f, -8f) + offset3);
		RightButterflyTargetVectorDic.Add(WarInsectType.Butterfly , new Vector3(-60f, -64f, -8f) + offset3);
		RightWarInsectTargettVector.Add(WarInsectType.Butterfly,  RightButterflyTargetVectorDic);
	}
	
	/// <summary>
	/// Every entry is the effect point minus a per-type base point, plus a shared vertical offset,
	/// so the stored values are relative offsets rather than positions.
	/// </summary>
	void InitializeInsectWarEffectsVector ()
	{
		// With vectorOffsetY at 20 this offset is (0, -5, 0).
		Vector3 offset = new Vector3(0, -vectorOffsetY/4, 0);
		InsectWarEffectsVector = new Dictionary<WarInsectType, Dictionary<WarInsect.WarInsectAction, Vector3>>();


        Dictionary<WarInsect.WarInsectAction, Vector3> AlternatusEffectsDic = new Dictionary<WarInsect.WarInsectAction, Vector3>();
        // Example: (-50, -65, 0) minus (-91.5, -64, 0) plus (0, -5, 0) gives (41.5, -6, 0) for the
        // Alternatus Batter effect.
        AlternatusEffectsDic.Add(WarInsect.WarInsectAction.Batter, new Vector3(-50, -65, 0) - new Vector3(-91.5f, -64, 0) + offset);
		AlternatusEffectsDic.Add(WarInsect.WarInsectAction.Blow, new Vector3(-45, -80, 0) - new Vector3(-91.5f, -64, 0) + offset);
		AlternatusEffectsDic.Add(WarInsect.WarInsectAction.CommonAttacks, new Vector3(-52, -90, 0) - new Vector3(-91.5f, -64, 0) + offset);
		AlternatusEffectsDic.Add(WarInsect.WarInsectAction.Nirvana, new Vector3(-28, -69, 0) - new Vector3(-91.5f, -64, 0) + offset);
		InsectWarEffectsVector.Add(WarInsectType.Alternatus, AlternatusEffectsDic);

		Dictionary<WarInsect.WarInsectAction, Vector3> ButterflyEffectsDic = new Dictionary<WarInsect.WarInsectAction, Vector3>();
        // The Butterfly base point (-110, -62) is not the same as the Butterfly entry in the
        // default position table.
        ButterflyEffectsDic.Add(WarInsect.WarInsectAction.Batter, new Vector3(-95, -85, 0) - new Vector3(-110f, -62f, 0) + offset);
		ButterflyEffectsDic.Add(WarInsect.WarInsectAction.Blow, new Vector3(-75, -85, 0) - new Vector3(-110f, -62f, 0) + offset);
		ButterflyEffectsDic.Add(WarInsect.WarInsectAction.CommonAttacks, new Vector3(-95, -75, 0) - new Vector3(-110f, -62f, 0) + offset);
		ButterflyEffectsDic.Add(WarInsect.WarInsectAction.Nirvana, new Vector3(-65, -80, 0) - new Vector3(-110f, -62f, 0) + offset);
		InsectWarEffectsVector.Add(WarInsectType.Butterfly, ButterflyEffectsDic);

		Dictionary<WarInsect.WarInsectAction, Vector3> LocustEffectsDic = new Dictionary<WarInsect.WarInsectAction, Vector3>();
        LocustEffectsDic.Add(WarInsect.WarInsectAction.Batter, new Vector3(-70, -70, 0) - new Vector3(-110f, -55f, 0) + offset);
		LocustEffectsDic.Add(WarInsect.WarInsectAction.Blow, new Vector3(-40, -75, 0) - new Vector3(-110f, -55f, 0) + offset);
		LocustEffectsDic.Add(WarInsect.WarInsectAction.CommonAttacks, new Vector3(-70, -70, 0) - new Vector3(-110f, -55f, 0) + offset);
		LocustEffectsDic.Add(WarInsect.WarInsectAction.Nirvana, new Vector3(-65, -85, 0) - new Vector3(-110f, -55f, 0) + offset);
		InsectWarEffectsVector.Add(WarInsectType.Locust, LocustEffectsDic);

		Dictionary<WarInsect.WarInsectAction, Vector3> MantisEffectsDic = new Dictionary<WarInsect.WarInsectAction, Vector3>();
        MantisEffectsDic.Add(WarInsect.WarInsectAction.Batter, new Vector3(-100, -75, 0) - new Vector3(-110f, -75f, 0) + offset);
		MantisEffectsDic.Add(WarInsect.WarInsectAction.Blow, new Vector3(-30, -75, 0) - new Vector3(-110f, -75f, 0) + offset);
		MantisEffectsDic.Add(WarInsect.WarInsectAction.CommonAttacks, new Vector3(-64, -75, 0) - new Vector3(-110f, -75f, 0) + offset);
		MantisEffectsDic.Add(WarInsect.WarInsectAction.Nirvana, new Vector3(-95, -80, 0) - new Vector3(-110f, -75f, 0) + offset);
		InsectWarEffectsVector.Add(WarInsectType.Mantis, MantisEffectsDic);

		Dictionary<WarInsect.WarInsectAction, Vector3> ScorpionEffectsDic = new Dictionary<WarInsect.WarInsectAction, Vector3>();
        ScorpionEffectsDic.Add(WarInsect.WarInsectAction.Batter, new Vector3(-50, -85, 0) - new Vector3(-85f, -75f, 0) + offset);
		ScorpionEffectsDic.Add(WarInsect.WarInsectAction.Blow, new Vector3(-60, -75, 0) - new Vector3(-85f, -75f, 0) + offset);
		ScorpionEffectsDic.Add(WarInsect.WarInsectAction.CommonAttacks, new Vector3(-60, -85, 0) - new Vector3(-85f, -75f, 0) + offset);
		ScorpionEffectsDic.Add(WarInsect.WarInsectAction.Nirvana, new Vector3(-40, -85, 0) - new Vector3(-85f, -75f, 0) + offset);
		InsectWarEffectsVector.Add(WarInsectType.Scorpion, ScorpionEffectsDic);

		Dictionary<WarInsect.WarInsectAction, Vector3> WaspEffectsDic = new Dictionary<WarInsect.WarInsectAction, Vector3>();
        WaspEffectsDic.Add(WarInsect.WarInsectAction.Batter, new Vector3(-74, -75, 0) - new Vector3(-100f, -64f, 0) + offset);
		WaspEffectsDic.Add(WarInsect.WarInsectAction.Blow, new Vector3(-65, -75, 0) - new Vector3(-100f, -64f, 0) + offset);
		WaspEffectsDic.Add(WarInsect.WarInsectAction.CommonAttacks, new Vector3(-85, -90, 0) - new Vector3(-100f, -64f, 0) + offset);
		WaspEffectsDic.Add(WarInsect.WarInsectAction.Nirvana, new Vector3(-85, -80, 0) - new Vector3(-100f, -64f, 0) + offset);
		InsectWarEffectsVector.Add(WarInsectType.Wasp, WaspEffectsDic);
	}

	/// <summary>
	/// Holds one value per insect type for each of the four actions; all six types have all four
	/// actions.
	/// </summary>
	void InitializeInsectWarEffectsTime ()
	{
		InsectWarEffectsTime = new Dictionary<WarInsectType, Dictionary<WarInsect.WarInsectAction, float>>();
		Dictionary<WarInsect.WarInsectAction, float> AlternatusDic = new Dictionary<WarInsect.WarInsectAction, float>();
		AlternatusDic.Add(WarInsect.WarInsectAction.Batter, 0.1f);
		AlternatusDic.Add(WarInsect.WarInsectAction.Blow, 0.5f);
		AlternatusDic.Add(WarInsect.WarInsectAction.CommonAttacks, 0.5f);
		AlternatusDic.Add(WarInsect.WarInsectAction.Nirvana, 0.6f);
		InsectWarEffectsTime.Add(WarInsectType.Alternatus, AlternatusDic);

		Dictionary<WarInsect.WarInsectAction, float> ButterflyDic = new Dictionary<WarInsect.WarInsectAction, float>();
		ButterflyDic.Add(WarInsect.WarInsectAction.Batter, 0.5f);
		ButterflyDic.Add(WarInsect.WarInsectAction.Blow, 0.5f);
		ButterflyDic.Add(WarInsect.WarInsectAction.CommonAttacks, 0.5f);
		ButterflyDic.Add(WarInsect.WarInsectAction.Nirvana, 0.2f);
		InsectWarEffectsTime.Add(WarInsectType.Butterfly, ButterflyDic);

		Dictionary<WarInsect.WarInsectAction, float> LocustDic = new Dictionary<WarInsect.WarInsectAction, float>();
		LocustDic.Add(WarInsect.WarInsectAction.Batter, 0.5f);
		LocustDic.Add(WarInsect.WarInsectAction.Blow, 0.5f);
		LocustDic.Add(WarInsect.WarInsectAction.CommonAttacks, 0.4f);
		LocustDic.Add(WarInsect.WarInsectAction.Nirvana, 0.5f);
		InsectWarEffectsTime.Add(WarInsectType.Locust, LocustDic);

		Dictionary<WarInsect.WarInsectAction, float> MantisDic = new Dictionary<WarInsect.WarInsectAction, float>();
		MantisDic.Add(WarInsect.WarInsectAction.Batter, 0.5f);
		MantisDic.Add(WarInsect.WarInsectAction.Blow, 0.5f);
		MantisDic.Add(WarInsect.WarInsectAction.CommonAttacks, 0.5f);
		MantisDic.Add(WarInsect.WarInsectAction.Nirvana, 0.5f);
		InsectWarEffectsTime.Add(WarInsectType.Mantis, MantisDic);

		Dictionary<WarInsect.WarInsectAction, float> ScorpionDic = new Dictionary<WarInsect.WarInsectAction, float>();
		ScorpionDic.Add(WarInsect.WarInsectAction.Batter, 0.5f);
		ScorpionDic.Add(WarInsect.WarInsectAction.Blow, 0.5f);
		ScorpionDic.Add(WarInsect.WarInsectAction.CommonAttacks, 0.5f);
		ScorpionDic.Add(WarInsect.WarInsectAction.Nirvana, 0.3f);
		InsectWarEffectsTime.Add(WarInsectType.Scorpion, ScorpionDic);

		Dictionary<WarInsect.WarInsectAction, float> WaspDic = new Dictionary<WarInsect.WarInsectAction, float>();
		WaspDic.Add(WarInsect.WarInsectAction.Batter, 0.2f);
		WaspDic.Add(WarInsect.WarInsectAction.Blow, 0.5f);
		WaspDic.Add(WarInsect.WarInsectAction.CommonAttacks, 0.1f);
		WaspDic.Add(WarInsect.WarInsectAction.Nirvana, 0.3f);
		InsectWarEffectsTime.Add(WarInsectType.Wasp, WaspDic);

	}
	/// <summary>
	/// 解析Json数据
	/// </summary>
	/// <returns>返回解析后的json数据</returns>
	/// <param name="jsonData">未解析的Json数据</param>	
	public Dictionary<string, string> AnalyzeJsonData(string jsonData)
	{
		// Expects a flat object text. The first and last characters are cut off, then the text is
		// split on commas; each part is split on colons, and both ends of the key are trimmed.
		// Example: {"Id":5,"Hp":9} gives keys Id and Hp with values 5 and 9.
		string jsonDatatmp = jsonData.Remove(0, 1);
		jsonDatatmp = jsonDatatmp.Remove(jsonDatatmp.Length - 1, 1);
		string[] curValuePair = jsonDatatmp.Split (',');
		Dictionary<string, string> dics = new Dictionary<string, string> ();
		string[] tmp;
		for (int i = 0; i < curValuePair.Length; i++) {
			// Only the first two colon parts are used, so the value is whatever lies between the
			// first and second colon; a part without a colon throws IndexOutOfRangeException.
			tmp = curValuePair[i].Split(':');
			
			
			string key = tmp[0].Remove(0, 1);
			key = key.Remove(key.Length - 1, 1);
			
			// The value keeps any quotes it had; callers pass numeric values straight to
			// int.Parse, or compare against "0".
			string value = tmp[1];
			// A repeated key throws ArgumentException.
			dics.Add (key, value);
		}
		return dics;
	}
	
	/// <summary>
	/// 等级与经验对应表
	/// </summary>
	/// <value>相应得等级与经验数据字典,Key等级Value经验</value>
	public static Dictionary<int, long> LevelExperienceDict
	{
		// Level is the key and the experience for that level is the value.
		get
		{
			return _levelExperienceDict;
		}
	}
	
	
	/// <summary>
	/// 初始化省份字典
	/// </summary>
	public void InitializeProvince()
	{
		// The dictionary is replaced, so a second call starts empty instead of throwing on
		// duplicate keys.
		_provinceDict = new Dictionary<string, string>();
		_provinceDict.Add("BJ", "BeiJing");
		_provinceDict.Add("SH", "ShangHai");
		_provinceDict.Add("TJ", "TianJin");
		_provinceDict.Add("CQ", "ChongQing");
		
		_provinceDict.Add("HE", "HeBei");
		_provinceDict.Add("SX", "ShanXi2");
		_provinceDict.Add("NM", "NeiMengGu");
		_provinceDict.Add("LN", "LiaoNing");
		_provinceDict.Add("JL", "JiLin");
		_provinceDict.Add("HL", "HeiLongJiang");
		_provinceDict.Add("JS", "JiangSu");
		_provinceDict.Add("AH", "AnHui");
		_provinceDict.Add("FJ", "FuJian");
		_provinceDict.Add("JX", "JiangXi");
		_provinceDict.Add("SD", "ShanDong");
		_provinceDict.Add("HA", "HeNan");
		_provinceDict.Add("HB", "HuBei");
		_provinceDict.Add("HN", "HuNan");
		_provinceDict.Add("GD", "GuangDong");
		_provinceDict.Add("GX", "GuangXi");
		_provinceDict.Add("HI", "HaiNan");
		_provinceDict.Add("SC", "SiChuan");
		_provinceDict.Add("GZ", "GuiZhou");
		_provinceDict.Add("YN", "YunNan");
		_provinceDict.Add("XZ", "XiZang");
		_provinceDict.Add("SN", "ShanXi1");
		_provinceDict.Add("GS", "GanSu");
		_provinceDict.Add("GH", "QingHai");
		_provinceDict.Add("NX", "NingXia");
		_provinceDict.Add("XJ", "XinJiang");
		_provinceDict.Add("TW", "TaiWan");
		_provinceDict.Add("HK", "GangAo");
		_provinceDict.Add("ZJ", "ZheJiang");
	}
	/// <summary>
	/// 获取省份字典
	/// </summary>
	public static Dictionary<String, string> ProvinceDict
	{
		// Returns the current dictionary object, which is empty until InitializeProvince runs.
		get
		{
			return _provinceDict;
		}
	}
	
	/// <summary>
	/// Draws the message window, centred through ConvertRect, only while MessageShow is true.
	/// </summary>
	void OnGUI ()
	{
		if(MessageShow)
			MessageWindow = GUI.Window (0, ConvertRect(new Rect(0, 0, 300, 150)), CreatWondow, "Message");
	}
	
	
	#region Gui图形层
	/// <summary>
	/// 转换坐标系
	/// </summary>
	/// <returns>The rect.</returns>
	/// <param name="rect">Rect.</param>
	private Rect ConvertRect(Rect rect)
	{
		// Places the rect so its centre sits at the screen centre minus (rect.x, rect.y). Example:
		// on a 960x640 screen, a rect at (0, 0) of size 300x150 starts at (330, 245).
		float width = Screen.width;
		int height = Screen.height;
		Vector2 center = new Vector2(width / 2, height / 2);
		Vector2 coordinates = center - new Vector2(rect.x, rect.y); 
		Vector2 pointCenter = new Vector2(coordinates.x - rect.width / 2, coordinates.y - rect.height / 2); 
		
		Rect returnRect = new Rect(pointCenter.x, pointCenter.y, rect.width, rect.height);
		return returnRect;
	}
	
	/// <summary>
	/// 创建窗体事件.
	/// </summary>
	/// <param name="windowID">Window I.</param>
	private void CreatWondow (int windowID)
	{
		// The Close button hides the window and quits the application.
		if (GUI.Button (new Rect (105, 110, 90, 30), "Close")) {
			MessageShow = false;
			Application.Quit();
		}
		
		// Shows MessageText below the button row inside the window.
		GUI.Label(new Rect(2, 60, 300, 30), MessageText);
	}
	#endregion
	
	#region 事件处理
	/// <summary>
	/// True while the quit confirmation prefab is on screen; it stops Escape from opening a second
	/// dialog.
	/// </summary>
	private bool isShowQuitItem = false;
	/// <summary>
	/// Called through the Yes button of the quit dialog, which Update wires up by method name.
	/// </summary>
	void MakesureQuit ()
	{
		Application.Quit ();
	}

	/// <summary>
	/// The No button path: resumes game time, which Update may have frozen, and destroys the dialog
	/// by its clone name.
	/// </summary>
	void CancelQuit ()
	{
		isShowQuitItem = false;
		Time.timeScale = 1;
		GameObject.Destroy (GameObject.Find ("AppQuitItem(Clone)"));
	}
	
	/// <summary>
	/// Filled from bbs when the server asks for an update.
	/// </summary>
	private string DownloadUrl;
	/// <summary>
	/// Called through the Yes button of the update dialog: opens the download link, then quits.
	/// </summary>
	void UpdateVersion ()
	{
		GameObject.Destroy(GameObject.Find("VersionUpdateItem(Clone)"));
		Application.OpenURL(DownloadUrl);
		Application.Quit();
	}
	#endregion
	

    /// <summary>
    /// Vertical shift used by the position and effect tables; it must be set before
    /// InitializePlayer runs them, which the field initializer guarantees.
    /// </summary>
    private int vectorOffsetY = 20;
    
	/// <summary>
	/// Each value is assigned to itself with APlayer.isEncrypt set to true just before, so every
	/// setter runs with the flag on regardless of what the previous setter did with it. It needs
	/// localPlayer and its ActiveInsect to be non-null.
	/// </summary>
	public static void CheckData()
    {
        APlayer.isEncrypt = true;
        localPlayer.Coin = localPlayer.Coin;
        APlayer.isEncrypt = true;
        localPlayer.Diamond = localPlayer.Diamond;
        APlayer.isEncrypt = true;
        localPlayer.Power = localPlayer.Power;
        APlayer.isEncrypt = true;
        localPlayer.ActiveInsect.Level = localPlayer.ActiveInsect.Level;
        APlayer.isEncrypt = true;
        localPlayer.ActiveInsect.Experience = localPlayer.ActiveInsect.Experience;
    }
	/// <summary>
	/// Runs every frame: the quit check, the Escape dialog, then the loading state machine, which
	/// only steps while the SDK flags show the game started and logged in.
	/// </summary>
	void Update ()
	{
        // The application is closed as soon as APlayer.isEx becomes true.
        if(APlayer.isEx)
        {
            Application.Quit();
        }
        // If the quit dialog was destroyed by other code, the flag and the time scale are restored
        // here so that Escape works again.
        if (isShowQuitItem && GameObject.Find ("AppQuitItem(Clone)") == null) {
			isShowQuitItem = false;
			Time.timeScale = 1;
		}
		// GetKeyUp fires once per release, and the flag check blocks a second dialog.
		if (Input.GetKeyUp (KeyCode.Escape) && !isShowQuitItem) {
			isShowQuitItem = true;
			UnityEngine.Object itemObj = Resources.Load ("Adventure/AppQuitItem", typeof(GameObject));
			// The dialog is placed 3 units in front of NullObj in z; the scene must contain
			// NullObj.
			float z = GameObject.Find ("NullObj").transform.position.z;
			GameObject mItem = (GameObject)Instantiate (itemObj, new Vector3 (0, 0, z + 3), new Quaternion (0, 0, 0, 1));
			// When NullObj is deeper than -11, the dialog is moved 20 units down and game time is
			// frozen until CancelQuit or the check above restores it.
			if (z < -11) {
				mItem.transform.position -= new Vector3 (0, 20, 0);
				Time.timeScale = 0;
			}
			UIButton mYBtn = mItem.transform.FindChild ("Btn_Y").GetComponent<UIButton> ();
			UIButton mNBtn = mItem.transform.FindChild ("Btn_N").GetComponent<UIButton> ();
			// UIButton calls the method by name on this component, so renaming MakesureQuit or
			// CancelQuit breaks the buttons.
			mYBtn.scriptWithMethodToInvoke = this;
			mYBtn.methodToInvoke = "MakesureQuit";
			mNBtn.scriptWithMethodToInvoke = this;
			mNBtn.methodToInvoke = "CancelQuit";
		}
        if(UcInit.isStart_Game && UCConfig.logined)
        {
		// Each request state waits for _isDown. On success it stores results, resets the counter,
		// moves GIState and starts the next coroutine; on failure it retries the same step or
		// stops.
		switch (GIState) {
		case GE.Initialize:
			InitializePlayer ();
			break;
		// Steady state after loading: notices, home data and countdowns are updated every frame.
		case GE.Update:
 			Notice.Update ();
             DBCenterHandler.Home.Update();
			CountdownController.CutDownUpdate ();
			break;
		// Expects a reply of the form url|id. An empty reply or an error counts as a failed
		// attempt.
		case GE.GetDefaultServer:
			if (_isDown) {
				if (string.IsNullOrEmpty (_www.error)) {
					if(!string.IsNullOrEmpty(_www.text))
					{
						_connectTimes = 0;
						String url = _www.text;
						// A reply without a bar makes urls[1] throw, and this step has no try
						// around it.
						String[] urls = url.Split('|');
						FirstSelectUrl = urls[0];
						FirstSelectID = int.Parse(urls[1]);
						GIState = GE.ConnectServer;
					    _www.Dispose();           
					    _www = null;
					    _isDown = false;
						
						StartCoroutine("ConnectServer");
					}
					else
                    {
                        // The counter is incremented before each request, and this step stops only
                        // when it is above 3. So the panel appears after the fourth failed
                        // attempt, while the other steps stop after the third.
                        if (_connectTimes > 3)
                        {
                            GIState = GE.Stop;
                            // GIState is set to Stop first, so Update does nothing more until
                            // something changes the state.
                            GameObject NoNetworkItem = LOADING.GetNoNetworkObject();
                            NoNetworkItem.GetComponent<NoNetwork>().TCamera = LOADING.CurrentSceneCamera;
                            NoNetworkItem.GetComponent<NoNetwork>().ShowType = NoNetwork.Type.ORDINARY;
                        }
                        else
                        {
                            _www.Dispose();
                            _www = null;
                            _isDown = false;
                            StartCoroutine("GetDefaultServer");
                        }
                        
					}
				} else {
                    if (_connectTimes > 3)
                    {
                        GIState = GE.Stop;
                        GameObject NoNetworkItem = LOADING.GetNoNetworkObject();
                        NoNetworkItem.GetComponent<NoNetwork>().TCamera = LOADING.CurrentSceneCamera;
                        NoNetworkItem.GetComponent<NoNetwork>().ShowType = NoNetwork.Type.ORDINARY;
                    }
                    else
                    {
                        _www.Dispose();
                        _www = null;
                        _isDown = false;
                        StartCoroutine("GetDefaultServer");
                    }
				}
			}
			break;
		// Reached from a two-part ConnectServer reply. It parses the player data fetched by ucid,
		// saves it, and then requests the server time.
		case GE.GetServerData:
			if (_isDown) {
				if (string.IsNullOrEmpty (_www.error)) {
                    
					Debug.Log(_www.text);
					try
					{
                        // Any parse failure inside GetServerData or Save falls into the catch
                        // below and counts as a failed attempt.
                        GetServerData(_www.text);
						localPlayer.Save(UcID, serverUrl);
						GIState = GE.GetServerTime;
					    _www.Dispose();           
					    _www = null;
					    _isDown = false;
						_connectTimes = 0;
						StartCoroutine("RequestServerTime");
					}
					catch
					{
						// The counter is at least 1 here, so with >= 3 this step gives up after
						// its third failed attempt.
						if (_connectTimes >= 3) {
							GIState = GE.Stop;
							GameObject NoNetworkItem = LOADING.GetNoNetworkObject ();				
							NoNetworkItem.GetComponent<NoNetwork> ().TCamera = LOADING.CurrentSceneCamera;
							NoNetworkItem.GetComponent<NoNetwork> ().ShowType = NoNetwork.Type.ORDINARY;			
						} else {
							_gameTime = 0f;
							_www.Dispose ();
							_www = null;
							_isDown = false;
							// The retry repeats the ucid request, not the connect request.
							StartCoroutine ("GetServerDataFromUcID");
						}
					}
				} else {
					if (_connectTimes >= 3) {
						GIState = GE.Stop;
						GameObject NoNetworkItem = LOADING.GetNoNetworkObject ();				
						NoNetworkItem.GetComponent<NoNetwork> ().TCamera = LOADING.CurrentSceneCamera;
						NoNetworkItem.GetComponent<NoNetwork> ().ShowType = NoNetwork.Type.ORDINARY;
					} else {
						_gameTime = 0f;
						_www.Dispose ();
						_www = null;
						_isDown = false;
						StartCoroutine ("GetServerDataFromUcID");
					}
				}
			}
			break;
		// The reply either has two bar-separated parts, whose first part describes the server to
		// use, or is itself the encrypted player data.
		case GE.ConnectServer:
			if (_isDown)
				{
				Debug.Log ("www is down! loading data......");
                
				if (string.IsNullOrEmpty (_www.error)) 
				{
					Debug.Log (_www.text);
								
					try
					{
              
						// Any exception inside this try, including a parse failure, is caught and
						// treated as a failed attempt.
						string[] args = _www.text.Split('|');              
                 
						if(args.Length == 2)
						{
                            // The first part supplies the server id, name and URL; later requests
                            // go to the new serverUrl.
                            serverID = int.Parse(Json_Self.GetVal(args[0], "ServerID"));
                            ServerName = Json_Self.GetVal(args[0], "ServerName");
                            serverUrl = Json_Self.GetVal(args[0], "ServerUrl");
							GIState = GE.GetServerData;
							_www.Dispose();           
							_www = null;
							_isDown = false;
							_connectTimes = 0;
							StartCoroutine("GetServerDataFromUcID");
						}
						else
					{
                            // A reply that is not two parts is parsed as player data directly,
                            // saved under UcID and serverUrl, and the chain skips to the
                            // server-time request.
                            GetServerData(_www.text);
							localPlayer.Save(UcID, serverUrl);
							GIState = GE.GetServerTime;
							_www.Dispose();           
							_www = null;
							_isDown = false;
							_connectTimes = 0;
							StartCoroutine("RequestServerTime");
						}
					}
					catch
					{
						if (_connectTimes >= 3)
						{
							GIState = GE.Stop;
							GameObject NoNetworkItem = LOADING.GetNoNetworkObject ();				
							NoNetworkItem.GetComponent<NoNetwork>().TCamera = LOADING.CurrentSceneCamera;
							NoNetworkItem.GetComponent<NoNetwork>().ShowType = NoNetwork.Type.ORDINARY;
						}
						else 
						{
							_gameTime = 0f;
							_www.Dispose();           
							_www = null;
							_isDown = false;
							StartCoroutine("ConnectServer");
						}
					}
				} 
				else 
				{
					if (_connectTimes >= 3)
					{
						GIState = GE.Stop;
						GameObject NoNetworkItem = LOADING.GetNoNetworkObject ();				
						NoNetworkItem.GetComponent<NoNetwork>().TCamera = LOADING.CurrentSceneCamera;
						NoNetworkItem.GetComponent<NoNetwork>().ShowType = NoNetwork.Type.ORDINARY;
					}
					else 
					{
						_gameTime = 0f;
						_www.Dispose();           
						_www = null;
						_isDown = false;
						StartCoroutine("ConnectServer");
					}
				}
			}
			break;
		// Expects time|bbs, where time is a DateTime in binary form as a long, or the word update.
		case GE.GetServerTime:
			if (_isDown) {
                DateTime currentTime = new DateTime();
				if (string.IsNullOrEmpty (_www.error))
				{					
					String returnString = _www.text;
					// strs[1] is read outside the try below, so a reply without a bar throws from
					// Update.
					String[] strs = returnString.Split('|');
					returnString = strs[0];
					bbs = strs[1];
					
					// An update reply shows the update dialog and stops the state machine; return
					// leaves Update for this frame.
					if (returnString.Equals("update")) 
					{
						GIState = GE.Stop;
						
						DownloadUrl = bbs;
						UnityEngine.Object itemObj = Resources.Load ("Adventure/VersionUpdateItem", typeof(GameObject));
						GameObject mUpdateItem = (GameObject)Instantiate (itemObj, 
						                                new Vector3(0, 0, -5),
						                                new Quaternion(0, 0, 0, 1));
						UIButton mYBtn = mUpdateItem.transform.FindChild("Btn_Y").GetComponent<UIButton>();
						mYBtn.scriptWithMethodToInvoke = this;
						mYBtn.methodToInvoke = "UpdateVersion";
						return;
					}
					else{
						try
						{
							// A non-numeric time throws and is handled by the catch further down
							// as a failed attempt.
							currentTime = DateTime.FromBinary(long.Parse(returnString));
							// GIState becomes Update before the later steps, so the next frame
							// runs the steady-state branch.
							GIState = GE.Update;
							SceneInfo.ServerTime = currentTime;
							Debug.Log( "ServerTime:" + currentTime.ToString());
							try
							{
								// Any exception while reading the stored times is swallowed by the
								// empty catch, so game_exit_time may remain at its previous value.
								if(PlayerPrefs.HasKey("game_exit_time" + UcID))
								{
									DateTime tempETime = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("game_exit_time" + UcID))) ;
									Debug.Log( "ExitTime:" + tempETime.ToString());
									//玩家突然拔掉电源的情况
									if(PlayerPrefs.HasKey("game_home_time" + UcID))
									{
										DateTime tempHomeTime = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("game_home_time" + UcID))) ;
										Debug.Log( "HomeTime:" + tempHomeTime.ToString());
										// The later of the exit time and the home time wins. The
										// home time is written on pause, which covers a session
										// that ended without a normal quit.
										if(DateTime.Compare(tempETime, tempHomeTime) > 0)
											game_exit_time = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("game_exit_time" + UcID)));
										else
											game_exit_time = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("game_home_time" + UcID)));
									}
									else
										game_exit_time = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("game_exit_time" + UcID)));
								 
									Debug.Log( "game_exit_time:" + game_exit_time.ToString());
				                               
								}
				                else
				                {
				                    // With no stored exit time, the server time is used and
				                    // stored, so the next launch has a baseline.
				                    game_exit_time = currentTime;
				                    PlayerPrefs.SetString("game_exit_time" + UcID ,game_exit_time.ToBinary().ToString());
				                }
				                // The first launch for this account stores "false" and leaves
				                // FirstRun at its default true; later launches read it back, and
				                // any value other than "false" keeps it true.
				                if (!PlayerPrefs.HasKey("first_run" + UcID))
				                {
				                    PlayerPrefs.SetString("first_run" + UcID, "false");
				                }
				                else
				                {
				                    FirstRun = PlayerPrefs.GetString("first_run" + UcID)== "false" ? false : true;
				                }
							}
							catch{}
							
							// Countdowns start only after game_exit_time has been resolved above.
							CountdownController.StartCutDown();
							// A server choice saved for this account overrides the one from the
							// connect step.
							if (PlayerPrefs.HasKey ("ServerUrl" + UcID)) 
							{
								serverID = PlayerPrefs.GetInt("ServerID" + UcID);
								serverUrl = PlayerPrefs.GetString("ServerUrl" + UcID);
							}
							
							DateTime now = currentTime;
							// A player with no recorded logins starts at one; otherwise the streak
							// depends on the gap in calendar days.
							if (localPlayer.LoginTimes == 0)
								localPlayer.LoginTimes ++;
							else
							{
								// Only dates are compared, so a login at 23:59 and another at
								// 00:01 the next day count as a one-day gap.
								int dayGap = (now.Date - localPlayer.LastLoginTime.Date).Days;
								{
									if (dayGap >= 1)
									{
										// Consecutive day: for example, with LoginTimes at 2 and
										// the last login yesterday, it becomes 3 and marks 0, 1
										// and 2 are reset; mark 3 resets only once the streak
										// reaches 7. A same-day login (gap 0) changes nothing, and
										// a gap of two or more days sets the streak to 0.
										if (dayGap == 1)
										{
											localPlayer.LoginTimes ++;
											localPlayer.DailyPrizeMark[0] = 0;
											if (localPlayer.LoginTimes >= 2 )
											{
												localPlayer.DailyPrizeMark[1] = 0;
											}
											if (localPlayer.LoginTimes >= 3)
											{
												localPlayer.DailyPrizeMark[2] = 0;
											}
											
											if (localPlayer.LoginTimes >= 7)
											{
												localPlayer.DailyPrizeMark[3] = 0;
											}
										}	
										else if (dayGap > 1)
											localPlayer.LoginTimes = 0;
									}
									
								}
							}
							// Recorded after the streak check so that the next launch compares
							// against today.
							localPlayer.LastLoginTime = now;

                            UnityEngine.Resources.UnloadUnusedAssets();
                            // Frees unused assets and then loads the scene with build index 1
                            // asynchronously; this object survives the switch.
                            Application.LoadLevelAsync(1);
						}
						catch
						{
							// A parse failure here stops after three failed attempts; otherwise
							// the time request is retried.
							if (_connectTimes >= 3)
							{
								GIState = GE.Stop;
								GameObject NoNetworkItem = LOADING.GetNoNetworkObject ();				
								NoNetworkItem.GetComponent<NoNetwork>().TCamera = LOADING.CurrentSceneCamera;
								NoNetworkItem.GetComponent<NoNetwork>().ShowType = NoNetwork.Type.ORDINARY;
							}
							else 
							{
								_www.Dispose();           
								_www = null;
								_isDown = false;
								StartCoroutine("RequestServerTime");
							}
						}
						
					}
				} 
				else 
				{
					if (_connectTimes >= 3)
					{
						GIState = GE.Stop;
						GameObject NoNetworkItem = LOADING.GetNoNetworkObject ();				
						NoNetworkItem.GetComponent<NoNetwork>().TCamera = LOADING.CurrentSceneCamera;
						NoNetworkItem.GetComponent<NoNetwork>().ShowType = NoNetwork.Type.ORDINARY;
					}
					else 
					{
						_www.Dispose();           
						_www = null;
						_isDown = false;
						StartCoroutine("RequestServerTime");
					}
				}
			}
			break;
		case GE.Stop:
			break;
		}
	}
	}

	/// <summary>
	/// 通过下级返回的数据获取当前拥有的虫空数据
	/// </summary>
	/// <param name="data">数据串</param>
    public void GetServerData (string data)
	{
		// Replaces localPlayer with a new player built from the server reply. The reply is
		// decrypted, then split into four named sections: main info, insects, achievements, and
		// the data handed to GetMacheteMonsterDataEx.
		localPlayer = new Assets.InsectsWarGame.Entity.Player ();
		PlayerInfoPersistence playerPersistence = new PlayerInfoPersistence ();
		string szReturn = data;
		// The reply is decrypted before any field is read; the values are taken from the decrypted
		// text.
		szReturn = MySecurity.KeyPwd.Instance.Decrypto (szReturn);
       

		string[] strs = new string[4];
		// Each section is pulled from the decrypted text by name with Json_Self.GetVal.
		strs[0] = Json_Self.GetVal(szReturn, "MainInfo");
		strs[1] = Json_Self.GetVal(szReturn, "WarInsectInfo");
		strs[2] = Json_Self.GetVal(szReturn, "Achievement");
        strs[3] = Json_Self.GetVal(szReturn, "MacheteMonster");
		
		szReturn = strs[0];
		playerPersistence.Player = szReturn;

		//获取玩家基本信息数据
		localPlayer.Id = long.Parse(Json_Self.GetVal(szReturn, "Id"));
		localPlayer.Name = Json_Self.GetVal(szReturn, "Name");
		localPlayer.Designation = Json_Self.GetVal(szReturn, "Designation");
		localPlayer.Password = Json_Self.GetVal(szReturn, "Password");
		localPlayer.UniqueNumber = Json_Self.GetVal(szReturn, "UniqueNumber");
        // For coin, diamond and power, APlayer.Encrypt is called with the parsed value and its ID
        // before the matching property is set.
        APlayer.Encrypt(int.Parse(Json_Self.GetVal(szReturn, "Coin")), APlayer.COIN_ID);
		localPlayer.Coin = int.Parse(Json_Self.GetVal(szReturn, "Coin"));
        APlayer.Encrypt(int.Parse(Json_Self.GetVal(szReturn, "Diamond")), APlayer.DIAMOND_ID);
		localPlayer.Diamond = int.Parse(Json_Self.GetVal(szReturn, "Diamond"));
        APlayer.Encrypt(int.Parse(Json_Self.GetVal(szReturn, "Power")), APlayer.POWER_ID);
		localPlayer.Power = int.Parse(Json_Self.GetVal(szReturn, "Power"));       
		localPlayer.Ip = Json_Self.GetVal(szReturn, "Ip");
		localPlayer.Province = Json_Self.GetVal(szReturn, "Province");
		localPlayer.Address = Json_Self.GetVal(szReturn, "Address");
		localPlayer.UserAvatarID = int.Parse(Json_Self.GetVal(szReturn, "UserAvatarID"));
		localPlayer.Sex = int.Parse(Json_Self.GetVal(szReturn, "Sex"));
		localPlayer.Summary = Json_Self.GetVal(szReturn, "Summary");
		localPlayer.Integration = int.Parse(Json_Self.GetVal(szReturn, "Integration"));
		localPlayer.WinCount = int.Parse(Json_Self.GetVal(szReturn, "WinCount"));
		localPlayer.LoseCount = int.Parse(Json_Self.GetVal(szReturn, "LoseCount"));
		localPlayer.AthleticsRank = int.Parse(Json_Self.GetVal(szReturn, "AthleticsRank"));
		localPlayer.AutoComputerUser = int.Parse(Json_Self.GetVal(szReturn, "AutoComputerUser"));
		localPlayer.Id = int.Parse(Json_Self.GetVal(szReturn, "Id"));
			
		szReturn = strs[1];
		playerPersistence.WarInsects = szReturn;

		//获取玩家虫群信息
		string[] warInsectsInfos = szReturn.Split('|');
		List<WarInsect> insectList = new List<WarInsect> ();
		// Insect records are separated by bars; empty records, for example from a trailing bar,
		// are skipped.
		for (int index = 0; index < warInsectsInfos.Length; index++) {
			if (string.IsNullOrEmpty (warInsectsInfos [index]))
				continue;
			// Each record goes through AnalyzeJsonData, so every key read below must be present,
			// or the dictionary lookup throws KeyNotFoundException.
			Dictionary<string, string> dics = AnalyzeJsonData (warInsectsInfos [index]);
			WarInsect warInsect = new WarInsect ();
			
			warInsect.Id = int.Parse (dics ["Id"]);
			warInsect.Hp = int.Parse (dics ["Hp"]);
			warInsect.Active = dics ["Active"].ToString () == "0" ? false : true;
			// Level and experience are encrypted for the active insect, or for every insect when
			// isSaveMDNum is set.
			if(warInsect.Active || APlayer.isSaveMDNum)
			{
	            APlayer.Encrypt(int.Parse(dics["Level"]), APlayer.LEVEL_ID);
	            APlayer.Encrypt(int.Parse(dics["Experience"]), APlayer.EXP_ID);
			}
			warInsect.Level = int.Parse (dics ["Level"]);
			warInsect.Type = int.Parse (dics ["Type"]);
			warInsect.AttackForce = int.Parse (dics ["AttackForce"]);
			warInsect.Defense = int.Parse (dics ["Defense"]);
			warInsect.Wisdom = int.Parse (dics ["Wisdom"]);
			warInsect.Power = int.Parse (dics ["Power"]);
			warInsect.Speed = int.Parse (dics ["Speed"]);
			warInsect.Locked = dics ["Locked"].ToString () == "0" ? false : true;
			warInsect.Experience = int.Parse (dics ["Experience"]);
			warInsect.UpgradeID = int.Parse (dics ["UpgradeID"]);
			warInsect.PlayerID = int.Parse (dics ["PlayerID"]);
			warInsect.UpgradedVersion = int.Parse (dics ["UpgradedVersion"]);
			// Every insect takes its Designation from the main info section rather than from its
			// own record.
			warInsect.Designation = Json_Self.GetVal(strs[0], "Designation");
			warInsect.SoulShard = int.Parse (dics ["SoulShard"]);
			// The trial marks come from defaults rather than from the reply.
			warInsect.InsectsTrialsModeMark = DBCenterHandler.DefaultPlayerTrialsModeMark ();
			warInsect.InitializeData ();
			insectList.Add (warInsect);
		}

		//获取玩家个人资料配置模块信息
		szReturn = strs[2];
		// The achievement section is a single flat object, parsed the same way as an insect
		// record.
		Dictionary<string, string> dicsAchievement = AnalyzeJsonData (szReturn);
		Assets.InsectsWarGame.Achievement achievement = new Assets.InsectsWarGame.Achievement ();

		achievement.PlayerID = int.Parse(dicsAchievement["PlayerID"]);
		achievement.StartWar = int.Parse(dicsAchievement["StartWar"]);
		achievement.Initialforay = int.Parse(dicsAchievement["Initialforay"]);
		achievement.AbilityUpgrade = int.Parse(dicsAchievement["AbilityUpgrade"]);
		achievement.FriendsAccompanied = int.Parse(dicsAchievement["FriendsAccompanied"]);
		achievement.SecondLogined = int.Parse(dicsAchievement["SecondLogined"]);
		achievement.ReceiveAwards = int.Parse(dicsAchievement["ReceiveAwards"]);
		achievement.UpTheVictory = int.Parse(dicsAchievement["UpTheVictory"]);
		achievement.SetOfPersonalData = int.Parse(dicsAchievement["SetOfPersonalData"]);
		achievement.UnityAndCourage = int.Parse(dicsAchievement["UnityAndCourage"]);
		achievement.TestTask = int.Parse(dicsAchievement["TestTask"]);
		achievement.EnhancedEsoteric = int.Parse(dicsAchievement["EnhancedEsoteric"]);
		achievement.LevelReached = int.Parse(dicsAchievement["LevelReached"]);
		achievement.MagicStart = int.Parse(dicsAchievement["MagicStart"]);
		achievement.SoulShard = int.Parse(dicsAchievement["SoulShard"]);
		achievement.FriendsOfThanks = int.Parse(dicsAchievement["FriendsOfThanks"]);
		achievement.FindSecretary = int.Parse(dicsAchievement["FindSecretary"]);
		achievement.AthleticHotshots = int.Parse(dicsAchievement["AthleticHotshots"]);
		achievement.SoulEvolution = int.Parse(dicsAchievement["SoulEvolution"]);
		achievement.ExtremeDesignation = int.Parse(dicsAchievement["ExtremeDesignation"]);		
		achievement.IndianaJones = int.Parse(dicsAchievement["IndianaJones"]);		
		


        localPlayer.PlayerAchievement = achievement;

		localPlayer.PlayerWarInsects = insectList;
		// Designations, suit unlocks and challenger marks are set to defaults rather than read
		// from the reply.
		localPlayer.PlayerDesignations = DesignationsHandler.DefaultDesignations();
		localPlayer.PlayerSuitUnlockIdentification = DBCenterHandler.PlayerSuitUnlockIdentification ();
		localPlayer.PlayerChallengerPushInformationMark = DBCenterHandler.DefaultChallengerPushInformationMark ();


        // The fourth section is handed as-is to DBCenterHandler.Home for parsing.
        localPlayer.MacheteMonster = DBCenterHandler.Home.GetMacheteMonsterDataEx(strs[3]);


		// Adds eight secret skills with ids 0 to 7, each cast to its SecretAbilityType, all
		// unfitted and with no stars; they are appended to the new player's existing list.
		for (int sk=0; sk<8; sk++)
		{
			Assets.InsectsWarGame.Entity.SecrectSkills mss = new Assets.InsectsWarGame.Entity.SecrectSkills();
			mss.Id = sk;
			mss.SecrectSkillType = (SecretAbility.SecretAbilityType)sk;
			mss.Name = SecretAbility.GetSecretAbilityIcon(sk);
			mss.Fitted = 0;
			mss.StarCount = 0;
			localPlayer.SecrectSkills.Add(mss);
		}
	}

	
	
	/// <summary>
	/// 获取第1选择的默认服务器
	/// </summary>
	/// <returns>The default server.</returns>
	IEnumerator GetDefaultServer () {
        // Every request coroutine follows the same pattern: create _www, count the attempt, wait
        // for completion, then raise _isDown for Update to handle.
        _www = new WWW(serverUrl+ "GameServerHandler.ashx?mode=4");
		_connectTimes ++;
		yield return _www;
		_isDown = true;
	}
	
	/// <summary>
	/// 进行一次连接,获取服务器地址及房间ID
	/// </summary>
	IEnumerator ConnectServer () {		
        print("ConnectServer Get Player......");
		// Sends the account id, a fixed server name and the current serverID.
		_www = new WWW(serverUrl+ "CreateGamePlayer.ashx?ucId="+ UcID + "&serverName="+ ("第1大陆") +"&serverId="+serverID);
		print(UcID);
		_connectTimes ++;
		yield return _www;
		_isDown = true;
	}
	
	/// <summary>
	/// 获取服务器端当前时间
	/// </summary>
	IEnumerator RequestServerTime ()
	{
       
	    Debug.Log ("ConnectServer Get Time......");
        // Needs localPlayer to be set, because its Id is sent; the version lets the server reply
        // with update.
        _www = new WWW(serverUrl + "GameServerHandler.ashx?mode=0&pid="+ localPlayer.Id + "&version=" + version + "&bbs=1" );
        print(localPlayer.Id);
	    _connectTimes ++;
	    yield return _www;
	    _isDown = true;
	}
	
	/// <summary>
	/// 通过服务器端当前地服务器ucid返回玩家资料
	/// </summary>
	IEnumerator GetServerDataFromUcID ()
	{		
		Debug.Log ("ConnectServer Get Time......");	
        // Asks for the player data stored under UcID; the reply is parsed in the GetServerData
        // state.
        _www = new WWW(serverUrl+ "GameServerHandler.ashx?mode=2&ucid=" + UcID);
		_connectTimes ++;
		yield return _www;
		_isDown = true;
	}
    /// <summary>
    /// Alternates on each pause callback: the first call saves, the next one is treated as a
    /// resume.
    /// </summary>
    bool Paused = false;
    /// <summary>
    /// Declared without the bool parameter, so the code cannot tell a pause from a resume and
    /// relies on Paused alternating.
    /// </summary>
    void OnApplicationPause() 
    {
        if (!Paused)
        {
            // Nothing is saved, and no notice is scheduled, while SceneInfo.CanSaveLoc is false,
            // but Paused still flips.
            if (SceneInfo.CanSaveLoc)
            {
                if (localPlayer != null)
                {
                    localPlayer.SaveHere(UcID);
                    CountdownController.ApplicationQuitSeconds();
                    // The home time written here is compared with the exit time in the
                    // GetServerTime step on the next launch.
                    PlayerPrefs.SetString("game_home_time" + UcID, DateTime.Now.ToBinary().ToString());
                }
                PlayerPrefs.Save();
                SendNotification();
            }
            Paused = true;
        }
        else
        {
            // On resume, any scheduled notice is cancelled.
            MyPlugins.CancleNotice();
            Paused = false;
        }
    }
	/// <summary>
	/// Saves the open store's group, then countdowns, player data and notices, unloads textures,
	/// and asks the server for a time to store as both exit and home time.
	/// </summary>
	void OnApplicationQuit () 
	{
        // The flags are checked in this order and only the first store found open is saved; each
        // path needs its UI objects present under OtherUI.
        if (SceneInfo.EnterPropsStore)
        {
            GameObject.Find("OtherUI").transform.Find("PropsStore_UI").transform.Find("PropsStoreController").GetComponent<PropsStoreController>().SavePrGroup();
        }
        else if (SceneInfo.EnterEquipmentStore)
        {
            GameObject.Find("OtherUI").transform.Find("EquipmentStore_UI").transform.Find("EquipmentStoreUIController").GetComponent<EquipmentStoreUIController>().SaveEqGroup();
        }
        else if (SceneInfo.EnterSkillStore)
        {
            GameObject.Find("OtherUI").transform.Find("SkillStore_UI").transform.Find("SkillStoreUIController").GetComponent<SkillStoreController>().SaveSkGroup();
        }

        CountdownController.ApplicationQuitSeconds ();
		// Player data is not saved once APlayer.isEx is set.
		if(localPlayer != null && SceneInfo.CanSaveLoc && !APlayer.isEx)
		{
        	localPlayer.SaveHere(UcID);
		}
		
		Notice.SaveNoticesContent ();
		
		TexturesManager.UnloadAssets ();
		TexturesManagerAdvance.UnloadAssets ();
		
		if (!NoNetWork && SceneInfo.CanSaveLoc) 
		{
			WWW _www = new WWW (serverUrl + "GameServerHandler.ashx?mode=0&version=" + version);
			while (!_www.isDone)
				new WaitForSeconds(0.5f);
			
			// The raw reply text is stored unparsed under both keys; the next launch reads these
			// with long.Parse.
			if (string.IsNullOrEmpty (_www.error)) {
				String ret = _www.text;
				PlayerPrefs.SetString ("game_exit_time" + UcID, ret);
	            PlayerPrefs.SetString("game_home_time" + UcID, ret);
				Debug.Log("game_exit_time:" + ret);
			}
		}
        // The SDK exit is called last, after all saving.
        UCGameSdk.exitSDK();
	}
    
    public void AddYoumiPoints(string str)
    {
        // int.Parse throws on non-numeric text, and the diamond count is unchanged in that case.
        int s = int.Parse(str);
        localPlayer.Diamond += s;
    }

    /// <summary>
    /// Schedules a notice from the current local time. For example, at 22:15 h becomes 1 and m
    /// becomes 45, so the value passed is 1*60 + 45 + 1200 = 1305.
    /// </summary>
    void SendNotification()
    {   
        TimeSpan ts = new TimeSpan(DateTime.Now.Ticks);
        int h = DateTime.Now.Hour;
        int m = DateTime.Now.Minute;
        if(h != 24)
            {
                h = (23 - DateTime.Now.Hour);
                m = 60 - DateTime.Now.Minute;
            }
        else
            {
                h = 24 - DateTime.Now.Hour;
                m = 0;
            }
        m = h*60 + m + 1200;
        MyPlugins.ScheduleNotice(m.ToString());
    }
	/// <summary>
	/// States of the loading machine in Update. The numeric order does not match the order the
	/// steps run in: Initialize, then GetDefaultServer or GetServerTime, then onward to Update or
	/// Stop.
	/// </summary>
	public enum GE
	{
		/// <summary>
		/// The default value, so a new GameInfo starts here and runs InitializePlayer once.
		/// </summary>
		Initialize,
		/// <summary>
		/// Steady state after loading; notices, home data and countdowns update every frame.
		/// </summary>
		Update,
		GetDefaultServer,
		ConnectServer,
		GetServerTime,
		GetServerData,
		/// <summary>
		/// Terminal state after a network give-up or an update prompt; Update does nothing in it.
		/// </summary>
		Stop
	}
}

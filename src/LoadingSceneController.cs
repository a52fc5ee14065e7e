/*
 * Runs the loading scene: it fits the background to the screen aspect, spawns a row of animation
 * objects, frees unused assets and memory, then either opens GameInfo.LoadLevel at once or first
 * fetches data for the boss, arena or dating screen. Start sends keyed requests as coroutines on
 * GameInfo.Instance; Update polls DBCenterHandler.Home.JwwwRequests by the same keys, stores each
 * finished result in SceneInfo, and loads the target level when every piece is present. Past
 * MAXTIMEOUT seconds it shows the no-network object and stops polling for good.
 */
using UnityEngine;
using System;

public class LoadingSceneController : MonoBehaviour
{
	/// <summary>
	/// Seconds, counted from the end of Start by adding Time.deltaTime in Update.
	/// </summary>
	const float MAXTIMEOUT = 13.0f;
	public GameObject bg;
	public GameObject anim;
	private Vector3 vec;
	private float space;
	/// <summary>
	/// Set once the rank reply has been read; that data is not kept in SceneInfo, so this flag
	/// takes the place of a null check.
	/// </summary>
	private bool request_user_rank_info;
	private float time_out;
	/// <summary>
	/// Once true, Update returns at once on every later frame.
	/// </summary>
	private bool connected_error;

	// Use this for initialization
	void Start ()
	{
		float w = Camera.main.GetScreenWidth();
		float h = Camera.main.GetScreenHeight();
		// Width scale relative to a 3:2 screen: 3:2 gives 1, 16:9 gives about 1.185.
		space = (w / h) / 1.5f;
		bg.transform.localScale = new Vector3 (space, 1, 1);
		// Spawn positions start at -50.8 * space and step 30 * space per call; on 3:2 that is
		// -50.8, -20.8, 9.2, 39.2, 69.2.
		vec = new Vector3 (-50.8f * space, -66f, 0);
		// One immediate call plus four delayed ones 0.4 s apart gives five instances.
		InitAnim ();
		Invoke ("InitAnim", 0.4f);
		Invoke ("InitAnim", 0.8f);
		Invoke ("InitAnim", 1.2f);
		Invoke ("InitAnim", 1.6f);

		// Both texture managers unload first, then Unity drops unreferenced assets and the GC
		// collects and waits for finalizers.
		Assets.OO.Script_OO.Culture.TexturesManager.UnloadAssets();
		InsectsWarGame.Alt.TexturesManagerAdvance.UnloadAssets();

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		GC.WaitForPendingFinalizers();

		// Each branch nulls the SceneInfo fields it will fill, since Update treats null as not yet
		// received.
		if(Assets.OO.Script_OO.Culture.SceneInfo.EnterBossUI)
		{
			Assets.OO.Script_OO.Culture.SceneInfo.Monster = null;
			Assets.OO.Script_OO.Culture.SceneInfo.FateFriends = null;
			GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestMacheteMonsterInformation("Boss"));//RequestMacheteMonsterInformation
			GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestMacheteMonsterFateFriends("FateFriends"));
		}
		else if(Assets.OO.Script_OO.Culture.SceneInfo.EnterArenaUI)
		{
			Assets.OO.Script_OO.Culture.SceneInfo.BattleRecord = null;
			Assets.OO.Script_OO.Culture.SceneInfo.TodayBattleRecord = null;

			// Challenger data is cached per UcID: the key holds the next refresh time as
			// DateTime.ToBinary text. With no key, or once server time reaches it, the data is
			// fetched; otherwise the saved copy loads and no RC request is made.
			if(!PlayerPrefs.HasKey("cp_update_time" + GameInfo.UcID)) {
				Assets.OO.Script_OO.Culture.SceneInfo.rcp = null;
				GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestChallengerPushInformation("RC", GameInfo.localPlayer.ActiveInsect.Level));//RequestChallengerPushInformation
			} else {
				DateTime server_dt = Assets.OO.Script_OO.Culture.SceneInfo.ServerTime;
				DateTime cp_update_time = DateTime.FromBinary(Int64.Parse(PlayerPrefs.GetString("cp_update_time" + GameInfo.UcID)));

				if(server_dt >= cp_update_time)
				{
					print("load server_cpData...");
					print("server_dt" + server_dt.ToString());
					print("cp_update_time" + cp_update_time.ToString());
					Assets.OO.Script_OO.Culture.SceneInfo.rcp = null;
					GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestChallengerPushInformation("RC", GameInfo.localPlayer.ActiveInsect.Level));//RequestChallengerPushInformation
				}
				else{
					print("load cpData...");
					Assets.OO.Script_OO.Culture.SceneInfo.rcp = DBCenterHandler.Home.LoadChallengerPushInformationData();
				}
			}

			request_user_rank_info = false;
			GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestBattleRecord("BattleRecord"));//RequestBattleRecord
			GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestTodayBattleRecord("TodayBattleRecord"));//RequestTodayBattleRecord
			GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestUserRankInfo("RequestUserRankInfo"));//RequestUserRankInfo

		}
		else if(Assets.OO.Script_OO.Culture.SceneInfo.EnterDatingUI) {
			Assets.OO.Script_OO.Culture.SceneInfo.FsRequests = null;
			GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestFriendsInvitelist("Invitelist"));
		} else {
			// With no data screen flagged, the target level loads asynchronously at once and
			// Update has nothing to poll.
			Application.LoadLevelAsync(GameInfo.LoadLevel);
		}
		time_out = 0.0f;
		// Kept so the no-network object can be bound to this camera on timeout.
		LOADING.CurrentSceneCamera = UnityEngine.GameObject.Find("Main Camera").GetComponent<Camera>();
	}

	private void InitAnim()
	{
		GameObject go = Instantiate (anim) as GameObject;
		go.transform.position = vec;
		vec.x += 30f * space;
	}

	void Update()
	{
		if(connected_error)
		{
			return;
		}

		time_out += Time.deltaTime;
		if(Assets.OO.Script_OO.Culture.SceneInfo.EnterBossUI)
		{
			// The null check lets each reply be read only once, although isDone stays true on
			// later frames.
			if(DBCenterHandler.Home.JwwwRequests.ContainsKey("Boss") && DBCenterHandler.Home.JwwwRequests["Boss"].isDone && Assets.OO.Script_OO.Culture.SceneInfo.Monster == null)
			{
				Assets.OO.Script_OO.Culture.SceneInfo.Monster = DBCenterHandler.Home.GetMacheteMonsterData("Boss");
				GameInfo.localPlayer.MacheteMonster = Assets.OO.Script_OO.Culture.SceneInfo.Monster;
			}

			if(DBCenterHandler.Home.JwwwRequests.ContainsKey("FateFriends") && DBCenterHandler.Home.JwwwRequests["FateFriends"].isDone && Assets.OO.Script_OO.Culture.SceneInfo.FateFriends == null)
			{
				Assets.OO.Script_OO.Culture.SceneInfo.FateFriends = DBCenterHandler.Home.GetMacheteMonsterFateFriendsData("FateFriends");
			}

			if(Assets.OO.Script_OO.Culture.SceneInfo.Monster != null && Assets.OO.Script_OO.Culture.SceneInfo.FateFriends != null)
			{
				Application.LoadLevel(GameInfo.LoadLevel);
			}
			else if(time_out > MAXTIMEOUT)
			{
				// The timeout is checked only while data is still missing; reaching it sets
				// connected_error and shows the no-network object in ORDINARY mode.
				print("MAXTIMEOUT");
				connected_error = true;
				GameObject go = LOADING.GetNoNetworkObject();
				go.GetComponent<NoNetwork>().TCamera = LOADING.CurrentSceneCamera;
				go.GetComponent<NoNetwork>().ShowType = NoNetwork.Type.ORDINARY;
			}
		}

		if(Assets.OO.Script_OO.Culture.SceneInfo.EnterArenaUI)
		{
			if(DBCenterHandler.Home.JwwwRequests.ContainsKey("RC") && DBCenterHandler.Home.JwwwRequests["RC"].isDone && Assets.OO.Script_OO.Culture.SceneInfo.rcp == null)
			{
				Assets.OO.Script_OO.Culture.SceneInfo.rcp = DBCenterHandler.Home.GetChallengerPushInformationData("RC");
				// The fresh data is saved so the cache path in Start can reuse it until the next
				// refresh time.
				DBCenterHandler.Home.SaveChallengerPushInformationData(Assets.OO.Script_OO.Culture.SceneInfo.rcp);
				GameInfo.localPlayer.PlayerChallengerPushInformationMark = DBCenterHandler.DefaultChallengerPushInformationMark();

				DateTime server_dt = Assets.OO.Script_OO.Culture.SceneInfo.ServerTime;
				DateTime cp_update_time = new DateTime(server_dt.Year, server_dt.Month, server_dt.Day, 21, 0, 0);
				TimeSpan ts = server_dt - cp_update_time;

				// Before 21:00 keeps today's 21:00, and anything at or after 21:00 moves to
				// tomorrow's 21:00, on the first fetch as on later ones. E.g. 22:00 gives ts = 1 h,
				// so the next refresh is 21:00 the next day; 08:00 gives ts = -13 h, which keeps
				// today's 21:00.
				if(ts.TotalSeconds < 0) {
					cp_update_time = new DateTime(server_dt.Year, server_dt.Month, server_dt.Day, 21, 0, 0);
				} else {
					cp_update_time = new DateTime(server_dt.Year, server_dt.Month, server_dt.Day, 21, 0, 0).AddDays(1);
				}

				// Stored per UcID; Start compares it with the server time on the next arena visit.
				PlayerPrefs.SetString("cp_update_time" + GameInfo.UcID, cp_update_time.ToBinary().ToString());
			}

			if(DBCenterHandler.Home.JwwwRequests.ContainsKey("BattleRecord") && DBCenterHandler.Home.JwwwRequests["BattleRecord"].isDone && Assets.OO.Script_OO.Culture.SceneInfo.BattleRecord == null)
			{
				Assets.OO.Script_OO.Culture.SceneInfo.BattleRecord = DBCenterHandler.Home.GetBattleRecordData("BattleRecord");
			}

			if(DBCenterHandler.Home.JwwwRequests.ContainsKey("TodayBattleRecord") && DBCenterHandler.Home.JwwwRequests["TodayBattleRecord"].isDone && Assets.OO.Script_OO.Culture.SceneInfo.TodayBattleRecord == null)
			{
				Assets.OO.Script_OO.Culture.SceneInfo.TodayBattleRecord = DBCenterHandler.Home.GetBattleRecordData("TodayBattleRecord");
			}

			if(DBCenterHandler.Home.JwwwRequests.ContainsKey("RequestUserRankInfo") && DBCenterHandler.Home.JwwwRequests["RequestUserRankInfo"].isDone && !request_user_rank_info)
			{
				// The result is not stored here; only the flag records completion.
				DBCenterHandler.Home.GetUserRankInfoData("RequestUserRankInfo");
				request_user_rank_info = true;
			}

			if(Assets.OO.Script_OO.Culture.SceneInfo.rcp != null && Assets.OO.Script_OO.Culture.SceneInfo.BattleRecord != null && Assets.OO.Script_OO.Culture.SceneInfo.TodayBattleRecord != null && request_user_rank_info) {
				request_user_rank_info = false;
				Application.LoadLevel(GameInfo.LoadLevel);
			}else if(time_out > MAXTIMEOUT)
			{
				connected_error = true;
				GameObject go = LOADING.GetNoNetworkObject();
				go.GetComponent<NoNetwork>().TCamera = LOADING.CurrentSceneCamera;
				go.GetComponent<NoNetwork>().ShowType = NoNetwork.Type.ORDINARY;
			}
		}

		// The dating path loads on the first frame Invitelist reports done, with no null check on
		// the result; the timeout is tested only while that key is present.
		if(Assets.OO.Script_OO.Culture.SceneInfo.EnterDatingUI) {
			if(DBCenterHandler.Home.JwwwRequests.ContainsKey("Invitelist")) {
				if(DBCenterHandler.Home.JwwwRequests["Invitelist"].isDone) {
					Assets.OO.Script_OO.Culture.SceneInfo.FsRequests = DBCenterHandler.Home.GetFriendsInvitelistData("Invitelist");
					Application.LoadLevel(GameInfo.LoadLevel);
				}else if(time_out > MAXTIMEOUT)
				{
					connected_error = true;
					GameObject go = LOADING.GetNoNetworkObject();
					go.GetComponent<NoNetwork>().TCamera = LOADING.CurrentSceneCamera;
					go.GetComponent<NoNetwork>().ShowType = NoNetwork.Type.ORDINARY;
				}
			}
		}
	}
}

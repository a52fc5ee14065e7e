/*
 * Runs the main menu scene: Awake and Start load textures and player data, then show the Begin
 * panel with the player's roles, or fetch the server list if no insect is unlocked. Button
 * handlers switch panels through the UIPanelManager fields, usually unloading textures and loading
 * the target panel's material first. Handlers that change scene set SceneInfo flags and
 * GameInfo.LoadLevel and then load scene index 4 asynchronously. FixedUpdate polls the named
 * requests in DBCenterHandler.Home to consume notice and rank replies and start new ones on
 * timers. The server-list, save and create-player coroutines share connectTimes as both retry
 * counter and in-flight guard.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using Assets.OO.Script_OO.Culture;
using Assets.InsectsWarGame.Entity;
using SharpUnit;
using InsectsWarGame.Alt;
using Assets.InsectsWarGame.Interface;
using InsectsWarGame.Scripts.DataItem.Administrator;
using Assets.OO.Script_IW;
using Assets.InsectsWarGame;

public class MainUIController : MonoBehaviour
{
    /// <summary>
    /// mainUI switches Begin_UI, AdventureUI and Character_UI; OtherUI switches ServerSelect_UI,
    /// Chest_UI, AchievementUI and PersonalSettingsUI, and is used while mainUI is dismissed; Chest
    /// switches the sub-panels inside Chest_UI.
    /// </summary>
    public UIPanelManager mainUI;
    public UIPanelManager SysInfo;
    public UIPanelManager Chest;
    public UIPanelManager OtherUI;

    public UIPanelTab DailyAward;
    public UIPanelTab TaskReward;

    public Material ObjOOAtlas1;
    public Material ObjOOAtlas2;
    public Material Objlighting;
    public Material ObjFailure;

    /// <summary>
    /// Each M_ material is passed to TexturesManager.LoadTex just before its panel is shown,
    /// usually right after TexturesManager.UnloadAssets drops the previous panel's textures.
    /// </summary>
    public Material M_Begin;
    public Material M_Adventure;
    public Material M_PersonalSettings;
    public Material M_Achievement;
    public Material M_Character;
    public Material M_Chest;
    public Material M_Pay;
    public Material M_SysInfo;
    public Material M_ServerSelect;

    /// <summary>
    /// Counts attempts of the current request chain and goes back to 0 on success or after giving
    /// up. Retries continue while it is at most 3, so four attempts in all: the fourth failure sees
    /// 4 and stops. While it is non-zero, ClickStartGame and GoToServerSelect do nothing.
    /// </summary>
    private int connectTimes = 0;

    public GameObject loading;
    
    //Initial
    GameObject beginBt;
    GameObject helpBt;
    GameObject line;
    GameObject hand;
    /// <summary>
    /// Seconds since the last notice request; FixedUpdate starts a new one once this passes 10.
    /// </summary>
    float notice_time_space;
    private float timeSpace = 10f;

    /// <summary>
    /// Starts at 20 so the first FixedUpdate already reaches the 20-second threshold and requests
    /// ranks at once.
    /// </summary>
    float update_user_rank_time = 20f;


    #region  Main UI
    /// <summary>
    /// Static so other components can read them; StoreGoToPay sets Open_Equipment when payment is
    /// opened from the equipment store panel.
    /// </summary>
    public static bool Open_Equipment = false;
    public static bool Open_Props = false;
    public static bool Open_Skill = false;

    /// <summary>
    /// Replaced by FixedUpdate with the parsed result each time a player_notices request has
    /// finished.
    /// </summary>
    public static IList<Notice> notices = new List<Notice>();
    IList<Notice> Notices = new List<Notice>();

    private float _tip_wait_time = 0;
    #endregion

    private bool isGuide = false;
    private List<UserInfo> FsRequests = new List<UserInfo>();

    public SpriteText F_Diamond;
    public SpriteText F_Gold;
    public SpriteText F_Hp;

    public GameObject Sys;              //系统消息
    public GameObject NunInfo;
    public SpriteText InfoCount;

    public GameObject AchievementUI;
    public GameObject Button_Achievement;


    /// <summary>
    /// Keeps GoToPay from opening a second pay notice until CloseCantPay destroys the first.
    /// </summary>
    private bool isClickPay = false;

    void Awake()
    {
        // Location saving stays off until Start_start finds an unlocked insect.
        SceneInfo.CanSaveLoc = false;
        TexturesManager.LoadTex(M_Character);
        PlayerDataController.InitialAllInfo();
        TexturesManagerAdvance.UnloadAssets();
    }

    void Start()
    {
        SceneInfo.EnterMainScene = true;

        if (GameInfo.localPlayer.ActiveInsect != null)
        {
            DialogsController.activeInsectLevel = GameInfo.localPlayer.ActiveInsect.Level;
        }

        Start_start();
        // Guide runs only if at least one of these materials holds a texture after Start_start has
        // run.
        if (M_Character.mainTexture != null || M_Begin.mainTexture != null)
        {
            Guide();
        }
    }

    //用于back到UI
    public void Start_Awake()
    {
        TexturesManager.UnloadAssets();
        TexturesManager.LoadTex(M_Character);
        OtherUI.Dismiss();
        mainUI.BringIn("Character_UI");

        PlayerDataController.InitialAllInfo();
        TexturesManagerAdvance.UnloadAssets();
    }
    public void Start_start()
    {
        // A non-empty unlocked-insect list means the player already has data, so the role list is
        // built; otherwise the server list is fetched so an account can be created.
        if (PlayerDataController.UnLockInsect.Count > 0)
        {
            SceneInfo.CanSaveLoc = true;

            SceneInfo.EnterMainScene = true;

            TexturesManager.UnloadAssets();
            TexturesManager.LoadTex(M_Begin);

            SetMoney();
            mainUI.BringIn("Begin_UI");
            // Stops only coroutines started on this component, such as pending server retries;
            // requests started on GameInfo.Instance keep running.
            StopAllCoroutines();
            // NeedSave is true only for the CreateRole call and is cleared again right after it.
            SceneInfo.NeedSave = true;
            GameObject.Find("MainUIController").transform.Find("Main_UI_Panel").transform.Find("Begin_UI").transform.Find("BeginUIController").GetComponent<BeginUIController>().CreateRole();
            SceneInfo.NeedSave = false;

            // A flag set by GoToAdventureUI and the scene-changing handlers, so returning to this
            // scene reopens the Adventure panel with money refreshed.
            if (SceneInfo.EnterAdventureUI)
            {
                TexturesManager.LoadTex(M_Adventure);
                mainUI.BringIn("AdventureUI");
                GameObject.Find("MainUIController").transform.Find("Main_UI_Panel").transform.Find("AdventureUI").transform.Find("AdventureUIController").GetComponent<AdventureUIController>().Initial();
                GameObject.Find("MainUIController").transform.Find("Main_UI_Panel").transform.Find("AdventureUI").transform.Find("AdventureUIController").GetComponent<AdventureUIController>().SetMoney();
            }
        }
        else
        {
            StartCoroutine(GetServerList());
        }
        // Hides the notice badge; FixedUpdate shows it again when notices arrive.
        GetSysMessage();
    }



    void Guide()
    {

        // The tutorial overlay is shown only while the StartWar achievement count is zero or
        // below. The help object is scaled to 1 and the start button is moved 3 units down in z;
        // GoToAdventureUI reverses both changes.
        if (GameInfo.localPlayer != null && GameInfo.localPlayer.PlayerAchievement.StartWar <= 0)
        {
            beginBt = GameObject.Find("MainUIController").transform.Find("Main_UI_Panel").transform.Find("Begin_UI").transform.Find("Begin_Button").transform.Find("Button_Start").gameObject;
            helpBt = GameObject.Find("MainUIController").transform.Find("Main_UI_Panel").transform.Find("Begin_UI").transform.Find("Begin_Help").gameObject;
            line = helpBt.transform.Find("Line").gameObject;
            hand = helpBt.transform.Find("Hand").gameObject;
            helpBt.transform.localScale = new Vector3(1, 1, 1);
            beginBt.transform.localPosition = new Vector3(beginBt.transform.localPosition.x, beginBt.transform.localPosition.y, beginBt.transform.localPosition.z - 3);
            MoveIn();
            SacleOut();
        }

    }

    void MoveIn()
    {
        // Loops the hand back and forth between its position and (3, -100, -8), 0.2 s per leg
        // after a 0.2 s delay.
        iTween.MoveTo(hand, iTween.Hash(
            "position", new Vector3(3, -100, -8),
            "time", 0.2f,
            "delay", 0.2f,
            "easetype", iTween.EaseType.linear,
            "loopType", iTween.LoopType.pingPong
            ));
    }

    void SacleOut()
    {
        // Each of the line's first three children loops through a 1.5 s fade and shrink after a
        // 0.3 s delay, with alpha 0.2/0.4/0.5 and scale 0.1/0.08/0.06 for children 0/1/2. The line
        // object needs at least three children.
        iTween.FadeTo(line.transform.GetChild(0).gameObject, iTween.Hash(
          "alpha", 0.2f,
          "time", 1.5f,
          "delay", 0.3f,
          "loopType", iTween.LoopType.loop
          ));
        iTween.ScaleTo(line.transform.GetChild(0).gameObject, iTween.Hash(
        "scale", new Vector3(0.1f, 0.1f, 1),
        "time", 1.5f,
        "delay", 0.3f,
        "easetype", iTween.EaseType.linear,
        "loopType", iTween.LoopType.loop
        ));

        iTween.FadeTo(line.transform.GetChild(1).gameObject, iTween.Hash(
          "alpha", 0.4f,
          "time", 1.5f,
          "delay", 0.3f,
          "loopType", iTween.LoopType.loop
          ));
        iTween.ScaleTo(line.transform.GetChild(1).gameObject, iTween.Hash(
        "scale", new Vector3(0.08f, 0.08f, 1),
        "delay", 0.3f,
        "time", 1.5f,
        "easetype", iTween.EaseType.linear,
        "loopType", iTween.LoopType.loop
        ));

        iTween.FadeTo(line.transform.GetChild(2).gameObject, iTween.Hash(
          "alpha", 0.5f,
          "time", 1.5f,
          "delay", 0.3f,
          "loopType", iTween.LoopType.loop
          ));
        iTween.ScaleTo(line.transform.GetChild(2).gameObject, iTween.Hash(
        "scale", new Vector3(0.06f, 0.06f, 1),
        "delay", 0.3f,
        "time", 1.5f,
        "easetype", iTween.EaseType.linear,
        "loopType", iTween.LoopType.loop
        ));

    }


    void FixedUpdate()
    {
        // A finished notice request is parsed into the static list; the badge is shown with the
        // count only when at least one notice came back.
        if (DBCenterHandler.Home.JwwwRequests.ContainsKey("player_notices") && DBCenterHandler.Home.JwwwRequests["player_notices"].isDone)
        {
            notices = DBCenterHandler.Home.GetNotices("player_notices");
            if (notices.Count > 0)
            {
                NunInfo.transform.localScale = new Vector3(1, 1, 1);
                InfoCount.Text = notices.Count.ToString();
            }
        }

        notice_time_space += Time.deltaTime;
        // A new notice request starts only when more than 10 seconds have passed and no entry
        // keyed player_notices is present in JwwwRequests.
        if (notice_time_space > 10 && !DBCenterHandler.Home.JwwwRequests.ContainsKey("player_notices"))
        {
            notice_time_space = 0;
            GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestNotices("player_notices"));
        }

        if (DBCenterHandler.Home.JwwwRequests.ContainsKey("request_user_athletics_rank") && DBCenterHandler.Home.JwwwRequests["request_user_athletics_rank"].isDone)
        {
            DBCenterHandler.Home.UserAthleticsRank("request_user_athletics_rank");
        }

        update_user_rank_time += Time.deltaTime;
        // Every 20 seconds the user rank and the province rank are requested, each only if no
        // request under its key is pending. Both run on GameInfo.Instance, so StopAllCoroutines
        // here does not cancel them.
        if (update_user_rank_time >= 20)
        {
            update_user_rank_time = 0;
            if (!DBCenterHandler.Home.JwwwRequests.ContainsKey("request_user_athletics_rank"))
            {
                GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestUserAthleticsRank());
            }

            if (!DBCenterHandler.Home.JwwwRequests.ContainsKey("request_province_rank"))
            {
                GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestProvinceRanking("request_province_rank",
                    System.Convert.ToInt32(GameInfo.localPlayer.Id), GameInfo.localPlayer.Province));
            }
        }


    }

    void ReturnBegin()
    {
        mainUI.BringIn("Begin_UI");
    }

    void ClickStartGame()
    {

        // Ignored while a network chain is running.
        if (connectTimes == 0)
        {
            StopAllCoroutines();
            // A server other than the default one needs the SaveUser then CreatePlayer chain. On
            // the default server the choice is stored locally and the selected character is
            // unlocked at once.
            if (GameInfo.serverUrl != GameInfo.defaultUrl)
            {
                loading.SetActiveRecursively(true);
                StartCoroutine(SaveUser());
            }
            else
            {
                // PlayerPrefs keys end in UcID so each account remembers its own server.
                PlayerPrefs.SetInt("ServerID" + GameInfo.UcID, GameInfo.serverID);
                PlayerPrefs.SetString("ServerUrl" + GameInfo.UcID, GameInfo.serverUrl);
                for (int i = 0; i < GameInfo.localPlayer.PlayerWarInsects.Count; i++)
                {
                    // Only war insects whose type equals the static CharacterController.type are
                    // unlocked and activated before the save.
                    if (GameInfo.localPlayer.PlayerWarInsects[i].WarInsectType == CharacterController.type)
                    {
                        GameInfo.localPlayer.PlayerWarInsects[i].Locked = false;
                        GameInfo.localPlayer.PlayerWarInsects[i].Active = true;
                    }
                }
                GameInfo.localPlayer.Save(GameInfo.UcID, GameInfo.serverUrl);
                TexturesManager.UnloadAssets();
                TexturesManager.LoadTex(M_Begin);
                PlayerDataController.InitialAllInfo();
                mainUI.BringIn("Begin_UI");
                SetMoney();
                GameObject.Find("MainUIController").transform.Find("Main_UI_Panel").transform.Find("Begin_UI").transform.Find("BeginUIController").GetComponent<BeginUIController>().CreateRole();
                Guide();
            }

        }
    }

    /// <summary>
    /// GameInfo.localPlayer must already be loaded; the three counters show diamonds, coins and
    /// power.
    /// </summary>
    public void SetMoney()
    {
        F_Diamond.Text = GameInfo.localPlayer.Diamond.ToString();
        F_Gold.Text = GameInfo.localPlayer.Coin.ToString();
        F_Hp.Text = GameInfo.localPlayer.Power.ToString();

    }
    //消息
    private void GetSysMessage()
    {
        NunInfo.transform.localScale = new Vector3(0, 0, 0);
    }

    void GoToSysInfo_UI()
    {
        //动态加载贴图
        GameInfo.CheckData();
        TexturesManager.LoadTex(M_SysInfo);
        // Messages are created before the panel is brought in, so it opens already filled.
        GameObject.Find("SysInfo").transform.Find("SysInfo_UI").transform.Find("SysInfoController").GetComponent<SysInfoController>().CreateMessage();
        SysInfo.BringIn("SysInfo_UI");
    }

    void DismissSysInfo_UI()
    {
        TexturesManager.UnloadAssets();
        TexturesManager.LoadTex(M_Begin);
        SetMoney();
        NunInfo.transform.localScale = new Vector3(0, 0, 0);
        SysInfo.Dismiss();
        mainUI.BringIn("Begin_UI");
    }

    void GoToSet()
    {

    }

    //切换服务器
    void GoToServerSelect()
    {
        // Switching servers is blocked while a request is in flight, for the same reason as in
        // ClickStartGame.
        if (connectTimes == 0)
        {
            TexturesManager.UnloadAssets();
            TexturesManager.LoadTex(M_ServerSelect);
            mainUI.Dismiss();
            OtherUI.BringIn("ServerSelect_UI");
            OtherUI.transform.Find("ServerSelect_UI/SelectServerUI").GetComponent<ServerUIControl>().LoadServerList();
        }

    }


    void GoToBBS()
    {
        Application.OpenURL(GameInfo.bbs);
    }



    //福利 chest
    void GoToChest()
    {
        TexturesManager.UnloadAssets();
        TexturesManager.LoadTex(M_Chest);
        mainUI.Dismiss();
        OtherUI.BringIn("Chest_UI");
        Chest.BringIn("DailyAward_UI");
        // State 0 selects the first tab, the daily award view, in the tab group.
        DailyAward.SetState(0); //每日签到
    }

    void GoToAchievement()
    {

        // Toggles on the panel's exact y position: 202 means closed, so the handler opens it,
        // raises the button to z -9 and requests achievements. Any other y closes it and puts the
        // button back at z -1.
        if (AchievementUI.transform.localPosition.y == 202)
        {
            TexturesManager.LoadTex(M_Achievement);
            Button_Achievement.transform.localPosition = new Vector3(0, 89.5f, -9);
            OtherUI.BringIn("AchievementUI");
            GameObject.Find("Parent").transform.Find("OtherUI").transform.Find("AchievementUI").transform.Find("AchievementUIController").GetComponent<AchievementUIController>().GetAchievement();
        }
        else
        {
            OtherUI.Dismiss();
            Button_Achievement.transform.localPosition = new Vector3(0, 89.5f, -1);
            TexturesManager.LoadTex(M_Begin);
        }
    }

    void GoToPersonalSettings()
    {
        GameInfo.CheckData();
        GameInfo.CheckData();
        TexturesManager.UnloadAssets();
        TexturesManager.LoadTex(M_PersonalSettings);
        GameObject.Find("Parent").transform.Find("OtherUI").transform.Find("PersonalSettingsUI").transform.Find("PersonalSettingsUIController").GetComponent<PersonalSettingsUIController>().Initial();
        OtherUI.BringIn("PersonalSettingsUI");
        mainUI.Dismiss();
    }

    void GoToPay()
    {
        GameInfo.CheckData();
        // The notice prefab is loaded from Resources and its Btn_Y is bound by method name to
        // CloseCantPay on this component, so renaming that method breaks the button.
        if (!isClickPay)
        {
            isClickPay = true;
            GameObject payNoticeC = (GameObject)Resources.Load("Adventure/PayNotice", typeof(GameObject));
            GameObject payNotice = (GameObject)Instantiate(payNoticeC, new Vector3(0, 0, -7), new Quaternion(0, 0, 0, 1f));

            UIButton btnY = (UIButton)payNotice.transform.FindChild("Btn_Y").GetComponent<UIButton>();
            btnY.scriptWithMethodToInvoke = this;
            btnY.methodToInvoke = "CloseCantPay";
        }




    }
    void CloseCantPay()
    {
        // Finds the instance by the "(Clone)" suffix Unity adds to instantiated names, then
        // re-enables GoToPay.
        Destroy(GameObject.Find("PayNotice(Clone)"));
        isClickPay = false;
    }

    void StoreGoToPay()
    {
        // mainUI.CurrentPanel must not be null here.
        if (mainUI.CurrentPanel.name == "EquipmentStore_UI")
        {
            Open_Equipment = true;
        }
        GoToPay();
    }

    void GoToFavorable()
    {
        Application.OpenURL("https://itunes.apple.com/cn/app/qie-qie-da-zuo-zhan/id626111838?mt=8");
    }

    void GoToFeedback()
    {
        GameInfo.CheckData();


        MyPlugins.ShowFeedBackView();
    }

    void GoToAdventureUI()
    {
        //新手引导有东西的话
        if (GameInfo.localPlayer.PlayerAchievement.StartWar <= 0)
        {
            if (helpBt != null && beginBt != null)
            {
                helpBt.transform.localScale = new Vector3(0, 0, 0);
                beginBt.transform.localPosition = new Vector3(beginBt.transform.localPosition.x, beginBt.transform.localPosition.y, beginBt.transform.localPosition.z + 3);
            }
        }
        GameInfo.CheckData();
        // Nothing happens while APlayer.isEx is set.
        if (!APlayer.isEx)
        {
            TexturesManager.UnloadAssets();
            TexturesManager.LoadTex(M_Adventure);
            // The role shown at BeginUIController.ScrollItem is read through its Parent child's
            // BeginRole component to set the current insect, and the index is copied for later
            // use.
            IUIListObject item = GameObject.Find("MainUIController").transform.Find("Main_UI_Panel")
                .transform.Find("Begin_UI").transform.Find("BeginUIController").GetComponent<BeginUIController>()
                .Begin_ScrollList.GetItem( BeginUIController.ScrollItem );
            SceneInfo.EnterAdventureUI = true;
			SceneInfo.CurrentInsect = ((IUIObject)item).transform.Find("Parent")
						.GetComponent<BeginRole>().insect;
            PlayerDataController.ScrollItem = BeginUIController.ScrollItem;
            mainUI.BringIn("AdventureUI");
            GameObject.Find("MainUIController").transform.Find("Main_UI_Panel").transform.Find("AdventureUI").transform.Find("AdventureUIController").GetComponent<AdventureUIController>().Initial();
            GameInfo.localPlayer.Save(GameInfo.UcID, GameInfo.serverUrl);
        }
    }
    //跳转到游戏场景
    void GoToBattleScene()
    {
        // Every scene change loads scene index 4; the handlers differ only in GameInfo.LoadLevel
        // and the SceneInfo flags they set, which are read after the load.
        InsectsWarDataInterface.Instance.InitializeBattleScene();

        SceneInfo.EnterMainScene = false;
        GameInfo.LoadLevel = 2;
        Application.LoadLevelAsync(4);
    }

    void GoToDating()
    {
        GameInfo.CheckData();
        SceneInfo.EnterMainScene = false;
        SceneInfo.EnterDatingUI = true;
        SceneInfo.EnterAdventureUI = true;
        // TargetRoleUI 1 is used here, while GoToCultureUI and GoToShop use 2, and the shop also
        // sets EnterEquipmentStore.
        SceneInfo.TargetRoleUI = 1;
        GameInfo.LoadLevel = 6;
        Application.LoadLevelAsync(4);
    }

    public void GoToCultureUI()
    {
        GameInfo.CheckData();
        SceneInfo.EnterMainScene = false;
        SceneInfo.EnterAdventureUI = true;
        SceneInfo.TargetRoleUI = 2;
        GameInfo.LoadLevel = 6;
        Application.LoadLevelAsync(4);
    }

    void GoToShop()
    {
        SceneInfo.EnterMainScene = false;
        SceneInfo.EnterAdventureUI = true;
        SceneInfo.EnterEquipmentStore = true;
        SceneInfo.TargetRoleUI = 2;
        GameInfo.LoadLevel = 6;
        Application.LoadLevelAsync(4);
    }

    IEnumerator GetServerList()
    {
        // Each attempt increments connectTimes before waiting on the request.
        WWW www = new WWW(GameInfo.serverUrl + "GetServerListHandler.ashx");
        connectTimes++;
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            string data = www.text;
            // The reply is a '|'-separated list of records; empty pieces, such as one after a
            // trailing '|', are skipped. Each record's ServerID, ServerName and ServerUrl are read
            // with Json_Self.GetVal, and int.Parse throws if the ID is not an integer.
            string[] dataArr = data.Split('|');
            connectTimes = 0;
            foreach (string row in dataArr)
            {
                if (!string.IsNullOrEmpty(row))
                {
                    ServerInfo si = new ServerInfo();
                    si.serverID = int.Parse(Json_Self.GetVal(row, "ServerID"));
                    si.serverName = Json_Self.GetVal(row, "ServerName");
                    si.serverUrl = Json_Self.GetVal(row, "ServerUrl");
                    // Servers are appended to SceneInfo.listServer; the list is not cleared first.
                    SceneInfo.listServer.Add(si);
                }
            }
            //选择第一个服务器
            GameInfo.serverUrl = GameInfo.FirstSelectUrl;
            GameInfo.serverID = GameInfo.FirstSelectID;
        }
        else
        {
            // Failures retry until four attempts have been made, then the counter resets without
            // any message.
            if (connectTimes <= 3)
            {
                StartCoroutine(GetServerList());
            }
            else
            {
                connectTimes = 0;
            }
        }
    }

    //创建账号
    IEnumerator CreatePlayer(int serverID, string serverName, int UcID)
    {
        // Parameters are appended to the query string as given.
        WWW _www = new WWW(GameInfo.serverUrl + "CreateGamePlayer.ashx?serverId=" + serverID + "&ucId=" + UcID + "&serverName=" + serverName);
        connectTimes++;
        yield return _www;

        if (string.IsNullOrEmpty(_www.error))
        {

            // A reply with no error but an empty body counts as a failure and follows the same
            // retry rule.
            if (!string.IsNullOrEmpty(_www.text))
            {
                string data = _www.text;

                SceneInfo.isLoad = false;
                // The player is cleared before GetServerData builds it from the reply. The unlock
                // loop below depends on that call setting GameInfo.localPlayer.
                GameInfo.localPlayer = null;
                PlayerPrefs.SetInt("ServerID" + UcID, serverID);
                PlayerPrefs.SetString("ServerUrl" + UcID, GameInfo.serverUrl);
                // The reply text has already been copied into data, so the request can be released
                // early.
                _www.Dispose();
                _www = null;
                GameInfo.Instance.GetServerData(data);
                for (int i = 0; i < GameInfo.localPlayer.PlayerWarInsects.Count; i++)
                {
                    if (GameInfo.localPlayer.PlayerWarInsects[i].WarInsectType == CharacterController.type)
                    {
                        GameInfo.localPlayer.PlayerWarInsects[i].Locked = false;
                        GameInfo.localPlayer.PlayerWarInsects[i].Active = true;
                    }
                }
                loading.SetActiveRecursively(false);
                GameInfo.localPlayer.Save(GameInfo.UcID, GameInfo.serverUrl);
                TexturesManager.UnloadAssets();
                TexturesManager.LoadTex(M_Begin);
                PlayerDataController.InitialAllInfo();
                mainUI.BringIn("Begin_UI");
                GameObject.Find("MainUIController").transform.Find("Main_UI_Panel").transform.Find("Begin_UI").transform.Find("BeginUIController").GetComponent<BeginUIController>().CreateRole();
                SetMoney();
                connectTimes = 0;
            }
            else
            {
                if (connectTimes <= 3)
                {
                    StartCoroutine(CreatePlayer(serverID, serverName, UcID));
                }
                else
                {
                    // After four failed attempts a message is written to the loading text and
                    // DestroyLoad hides it 3 seconds later; isLoad is cleared so loading can be
                    // tried again.
                    loading.transform.FindChild("text").GetComponent<SpriteText>().Text = "连接失败!";
                    Invoke("DestroyLoad", 3f);
                    connectTimes = 0;
                    SceneInfo.isLoad = false;
                }
            }

        }
        else
        {
            if (connectTimes <= 3)
            {
                StartCoroutine(CreatePlayer(serverID, serverName, UcID));
            }
            else
            {
                Invoke("DestroyLoad", 3f);
                loading.transform.FindChild("text").GetComponent<SpriteText>().Text = "连接失败!";
                connectTimes = 0;
                SceneInfo.isLoad = false;
            }
        }
    }
    /// <summary>
    /// Called through Invoke 3 seconds after a failure message; clears the text and hides the
    /// loading object.
    /// </summary>
    void DestroyLoad()
    {
        loading.transform.FindChild("text").GetComponent<SpriteText>().Text = string.Empty;
        loading.SetActiveRecursively(false);
    }


    IEnumerator SaveUser()
    {
        // Always sent to the default server, whatever server is selected, with the account id and
        // the chosen server's name and id.
        WWW www = new WWW(GameInfo.defaultUrl + "SaveUcHandler.ashx?ucId=" + GameInfo.UcID + "&serverName=" + GameInfo.ServerName + "&serverId=" + GameInfo.serverID);
        connectTimes++;
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            // Only the exact reply OK continues the chain; any other text is retried like a
            // network error.
            if (www.text == "OK")
            {
                // The counter is reset before CreatePlayer starts, so player creation gets its own
                // four attempts.
                connectTimes = 0;
                www.Dispose();
                www = null;
                StartCoroutine(CreatePlayer(GameInfo.serverID, GameInfo.ServerName, GameInfo.UcID));
            }
            else
            {
                if (connectTimes <= 3)
                {
                    // Each failed request is disposed before the next attempt starts.
                    www.Dispose();
                    www = null;
                    StartCoroutine(SaveUser());
                }
                else
                {
                    www.Dispose();
                    www = null;
                    Invoke("DestroyLoad", 3f);
                    loading.transform.FindChild("text").GetComponent<SpriteText>().Text = "连接失败!";
                    connectTimes = 0;


                }
            }
        }
        else
        {
            if (connectTimes <= 3)
            {
                www.Dispose();
                www = null;
                StartCoroutine(SaveUser());
            }
            else
            {
                www.Dispose();
                www = null;
                Invoke("DestroyLoad", 3f);
                loading.transform.FindChild("text").GetComponent<SpriteText>().Text = "连接失败!";
                connectTimes = 0;
            }
        }
    }
}

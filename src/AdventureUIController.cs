/*
 * Runs the adventure screen. It reveals stage buttons from the highest level among unlocked war
 * insects, and it sends stage buttons either to a cost-checked dialog or to an asynchronous load
 * of scene 4 with a target UI number. It also builds the task list from the player's achievement
 * flags. Each frame, Update steps a small state machine that animates stamina being claimed,
 * refreshes the claim countdown shared through CountdownController.Adv, and starts the
 * world-message feed when needed. The feed is a coroutine: it fetches messages newer than an ID
 * kept in PlayerPrefs, fills the shared SceneInfo.ListWI, lays them out between blank rows and
 * scrolls through them every ten seconds before fetching again.
 */
using UnityEngine;
using System.Collections;
using System.Timers;
using System;
using System.Collections.Generic;
using Assets.InsectsWarGame.Entity;
using Assets.OO.Script_OO.Culture;
using Assets.InsectsWarGame;



public class AdventureUIController : MonoBehaviour
{
	#region 要用到的常量
    /// <summary>
    /// Brings in the dialogs named in the shown calls: GambleDialog, MatchDialog and
    /// LackOfCoinDialog.
    /// </summary>
    public UIPanelManager DialogsUI;
    /// <summary>
    /// Stage buttons are shown by setting their scale to 1 (B_Lv50 uses 1.1) and stay hidden at
    /// scale 0; SetLv20 to SetLv50 and ShowAllLevelButton do the scaling.
    /// </summary>
    public UIButton B_Lv5;//第五关按钮
    public UIButton B_Lv10;//第十关按钮
    public UIButton B_Lv20;//第二十关按钮
    public UIButton B_Lv30;//第三十关按钮
    public UIButton B_Lv40;//四十关按钮
    public UIButton B_Lv50;//第五十关按钮
    /// <summary>
    /// When a stage opens, SetLv20 to SetLv50 hide the matching Lv20 to Lv50 bar by scaling it to
    /// zero.
    /// </summary>
    public GameObject Lv5;//第五关按钮栏杆
    public GameObject Lv10;
    public GameObject Lv20;//第二十关按钮栏杆
    public GameObject Lv30;//第三十关按钮栏杆
    public GameObject Lv40;//第四十关按钮栏杆
    public GameObject Lv50;//第五十关按钮栏杆
    /// <summary>
    /// SetLv20 to SetLv50 reveal the matching route arrow; Route51 gets a y scale of -1, which
    /// mirrors it vertically.
    /// </summary>
    public GameObject Route11;//箭头
    public GameObject Route21;
    public GameObject Route31;
    public GameObject Route41;
    public GameObject Route51;
    /// <summary>
    /// Each cloud carries a CloudMove component, and SetCloudMove restarts it on every devil
    /// animation cycle.
    /// </summary>
    public GameObject Cloud1;//云
    public GameObject Cloud2;

    private System.DateTime ServerTime;
    /// <summary>
    /// Passed to TexturesManager.LoadTex before the gamble or match dialog is shown.
    /// </summary>
    public Material M_MainUI_Dialogs;//材质(击败恶魔(冒险))
    /// <summary>
    /// Highest level among unlocked insects. GetPlayerLevel sets it, and because it is a field that
    /// is never reset, it only grows while this component lives.
    /// </summary>
    private int level = 0;

	#endregion

    #region 要使用的对象
    /// <summary>
    /// Holds one row per world message plus a blank row at each end. LoadWorldList rebuilds it and
    /// MoveWorldInfo steps through it.
    /// </summary>
    public UIScrollList WorldInfoList;
    public UIListItemContainer WorldInfoItem;
    /// <summary>
    /// Scaled in to show the purchase-failed panel when a match costs more diamonds than the player
    /// has, then scaled out by HideBuyTip.
    /// </summary>
    public GameObject Store_Dialog;
    /// <summary>
    /// Index of the world-message row scrolled to last; MoveWorldInfo resets it to 0 when it
    /// reaches the row count.
    /// </summary>
    private int ShowItemIndex;
    /// <summary>
    /// Counts consecutive failed fetches. Failures one to three each start a new fetch; the fourth
    /// resets the count and sets isError.
    /// </summary>
    private int ConnectTimes;
    /// <summary>
    /// When set, Update counts wait_time down from 180 seconds and then raises reConnect, so a new
    /// fetch starts about three minutes after the last failure.
    /// </summary>
    private bool isError;
    private float wait_time;
    private bool reConnect;

    /// <summary>
    /// Start finds the guide objects only when StartWar is at most zero. GoToLv10 touches helpBt
    /// under the same condition, so they are never read while null.
    /// </summary>
    private GameObject helpBt;
    private GameObject line;
    private GameObject hand;

    //引导相关的
    private GameObject firstAnim;
    /// <summary>
    /// Start moves firstAnim and devil 2 units along z in guide mode; GoToLv10 later sets them to
    /// fixed depths of -5 and -4.
    /// </summary>
    private GameObject devil;


    /// <summary>
    /// Currency and stamina labels; SetMoney fills them from GameInfo.localPlayer.
    /// </summary>
    public SpriteText F_Diamond;
    public SpriteText F_Gold;
    public SpriteText F_Hp; //体力
    /// <summary>
    /// Starts at the player's Power in SetMoney. During a claim, SetHp raises it by one per frame
    /// so the label counts up.
    /// </summary>
    private int hpSum; //总体力
    #endregion

    #region 此脚本中的方法
    /// <summary>
    /// StartWar at zero or below means the first battle has not happened, so the guide layers are
    /// set up; otherwise the intro sprite is hidden and the front layer is pushed away.
    /// </summary>
    void Start()
    {
        // Seconds to wait before retrying the feed after four failed fetches in a row; Update
        // resets it to the same value after each wait.
        wait_time = 180;

        if (GameInfo.localPlayer.PlayerAchievement.StartWar <= 0)
        {
            // Front_TM is brought to z -3.5 for the guide; the else branch puts it at z 1000
            // instead.
            transform.parent.FindChild("Front_TM").transform.localPosition = new Vector3(0, 0, -3.5f);
            // Each Transform.Find returns null when a child name is missing, and reading
            // .transform on that null throws NullReferenceException, so the hierarchy names must
            // match the scene.
            helpBt = GameObject.Find("MainUIController").transform.Find("Main_UI_Panel").transform.Find("AdventureUI").transform.Find("Begin_Help").gameObject;
            line = helpBt.transform.Find("LineHalo").gameObject;
            hand = helpBt.transform.Find("Hand").gameObject;

            // The stage-10 button gets a fixed depth of -6 while the guide layers are moved
            // relative to their own depth; GoToLv10 later sets it to -4.
            B_Lv10.transform.localPosition = new Vector3(B_Lv10.transform.localPosition.x, B_Lv10.transform.localPosition.y, -6);
            firstAnim = GameObject.Find("AdventureUI/FirstAnim").gameObject;
            firstAnim.transform.localPosition = new Vector3(firstAnim.transform.localPosition.x, firstAnim.transform.localPosition.y, firstAnim.transform.localPosition.z - 2);
            devil = GameObject.Find("AdventureUI/Devil").gameObject;
            devil.transform.localPosition = new Vector3(devil.transform.localPosition.x, devil.transform.localPosition.y, devil.transform.localPosition.z - 2);

            // Shows the help overlay; GoToLv10 hides it again by scaling it to zero.
            helpBt.transform.localScale = new Vector3(1, 1, 1);

            // The hand moves 1 unit right and 3 down over 0.2 s after a 0.2 s delay, and pingPong
            // loops it back and forth until something stops it.
            iTween.MoveTo(hand, iTween.Hash("position", new Vector3(hand.transform.localPosition.x + 1, hand.transform.localPosition.y - 3, hand.transform.localPosition.z), "time", 0.2f, "delay", 0.2f, "easetype", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong));              
        }
        else
        {
            // For returning players the intro sprite is paused and hidden, but only if it is
            // currently visible.
            PackedSprite packed_firstAnim = transform.parent.FindChild("FirstAnim").GetComponent<PackedSprite>();
            if (!packed_firstAnim.IsHidden())
            {
                packed_firstAnim.PauseAnim();
                packed_firstAnim.Hide(true);
            }
            transform.parent.FindChild("Front_TM").transform.localPosition = new Vector3(0, 0, 1000);
        }
    }

    /// <summary>
    /// Static, so it is shared by all instances and survives scene loads. Once it is true, Update
    /// restarts the feed only through reConnect, and MoveWorldInfo keeps its own refetch cycle.
    /// </summary>
    public static bool NotEntryFirst = false;

    /// <summary>
    /// Also sets hpSum to Power, which is the value SetHp counts up from during the next claim
    /// animation.
    /// </summary>
    public void SetMoney()
    {
        F_Diamond.Text = GameInfo.localPlayer.Diamond.ToString();
        F_Gold.Text = GameInfo.localPlayer.Coin.ToString();
        hpSum = GameInfo.localPlayer.Power;
        F_Hp.Text = hpSum.ToString();
    }

    /// <summary>
    /// Plays the devil animation once. Its completion callback, Waitting, schedules this method
    /// again after 3 s, so the devil loops with a pause between runs and the clouds restart each
    /// time.
    /// </summary>
    public void PlayDevil()
    {
        //添加恶魔的动画
        Devil.PlayAnim("Devil", 0);
        Devil.SetAnimCompleteDelegate(Waitting);

        //添加云彩运动
        SetCloudMove();
    }

    private void Waitting(SpriteBase sprite)
    {
        // Invoke looks the method up by its string name, so renaming PlayDevil would silently
        // break the loop.
        Invoke("PlayDevil", 3);
    }

    private void SetCloudMove()
    {
        Cloud1.GetComponent<CloudMove>().MoveTo();
        Cloud2.GetComponent<CloudMove>().MoveTo();
    }
		
    /// <summary>
    /// Reveals the stage buttons, starts the devil loop, rebuilds the task list, refreshes the
    /// money labels and places the task panel collapsed or expanded.
    /// </summary>
    public void Initial()
    {
        // In test mode every stage button is shown and the level check is skipped.
        if (!GameInfo.GameTest)
        {
            GetPlayerLevel();//取得最大等级        	
        }
        else
        {
            ShowAllLevelButton();
        }
        
        PlayDevil();
      GetOngoingTask();//任务
       SetMoney();//钱

        //按钮
        B_Expansion.transform.localScale = new Vector3(1, 1, 1);        
        B_Shrink.transform.localScale = new Vector3(0, 0, 0);

		float screen_width = Camera.main.GetScreenWidth();
		float screen_height = Camera.main.GetScreenHeight();
		// Aspect ratio relative to 1.5. At 1920x1080 this is 1.778 / 1.5 ≈ 1.185, so the collapsed
		// x here is -173 × 1.185 ≈ -205, and SetExpansion's x is -136 × 1.185 ≈ -161.
		float ScaleProportion = (screen_width/screen_height)/1.5f; 
		
        // A time of 0 makes the move effectively immediate.
        iTween.MoveTo(AchGroup, iTween.Hash("position", new Vector3(-173 * ScaleProportion, 10, -1), "time", 0.0f, "easetype", iTween.EaseType.linear));
        // If any task row reports IsReceive, the panel is expanded once and the search stops at
        // that first match.
        for (int i = 0; i < ScrollList.Count; i++)
        {
            if (ScrollList.GetItem(i).transform.Find("AchItem").GetComponent<AchItem>().IsReceive)
            {
                SetExpansion();
                break;
            }
        }
    }      

    /// <summary>
    /// Sets the static GameCost from both the trials level and the active insect's level, then
    /// opens the gamble dialog if Power covers the cost.
    /// </summary>
    private void GoToLv5()
    {
        GameInfo.CheckData();

        TexturesManager.LoadTex(M_MainUI_Dialogs);

        int trialsLevel = AVGManager.GetTrialsLevel();
        print("level" + trialsLevel);
        // Branches are tested in order, and each needs both its trials-level floor and its
        // insect-level ceiling. For example, trials 15 with insect level 8 takes the first branch
        // (cost 2). Trials 15 with insect level 30 matches none, so GameCost keeps the value it
        // already held, which is 0 before any assignment.
        if (trialsLevel >= 1 && GameInfo.localPlayer.ActiveInsect.Level <= 10)
        {
            GameCost = 2;
        }
        else if (trialsLevel >= 11 && GameInfo.localPlayer.ActiveInsect.Level <= 20)
        {
            GameCost = 4;
        }
        else if (trialsLevel >= 21 && GameInfo.localPlayer.ActiveInsect.Level <= 40)
        {
            GameCost = 8;
        }
        else if (trialsLevel >= 41 && GameInfo.localPlayer.ActiveInsect.Level <= 60)
        {
            GameCost = 12;
        }
        else if (trialsLevel >= 61)
        {
            GameCost = 16;
        }
        print("GameCost" + GameCost);

        // The check uses the player's Power. The cost is handed to DialogsController so the gamble
        // dialog can show or charge it.
        if (GameInfo.localPlayer.Power >= GameCost)
        {
            DialogsUI.BringIn("GambleDialog");

            GameObject.Find("Parent").transform.Find("Dialogs").transform.Find("DialogsController").GetComponent<DialogsController>().SetGambleDialogs(GameCost);
        }
        else
        {
            DialogsUI.BringIn("LackOfCoinDialog");
        }
    }

    /// <summary>
    /// Diamond cost by insect level: 1–10 costs 1, 11–20 costs 2, 21–40 costs 4, 41–60 costs 8, and
    /// 61 or more costs 16. A level below 1 leaves the cost at 0.
    /// </summary>
    private void GoToMatch()
    {
        int diamond_sum = 0;
        if (GameInfo.localPlayer.ActiveInsect.Level >= 1 && GameInfo.localPlayer.ActiveInsect.Level <= 10)
        {
            diamond_sum = 1;
        }
        else if (GameInfo.localPlayer.ActiveInsect.Level >= 11 && GameInfo.localPlayer.ActiveInsect.Level <= 20)
        {
            diamond_sum = 2;
        }
        else if (GameInfo.localPlayer.ActiveInsect.Level >= 21 && GameInfo.localPlayer.ActiveInsect.Level <= 40)
        {
            diamond_sum = 4;
        }
        else if (GameInfo.localPlayer.ActiveInsect.Level >= 41 && GameInfo.localPlayer.ActiveInsect.Level <= 60)
        {
            diamond_sum = 8;
        }
        else if (GameInfo.localPlayer.ActiveInsect.Level >= 61)
        {
            diamond_sum = 16;
        }
       
        // CheckData and the texture load run after the cost is worked out and before it is
        // compared with the player's diamonds.
        GameInfo.CheckData();
        TexturesManager.LoadTex(M_MainUI_Dialogs);
        if (GameInfo.localPlayer.Diamond >= diamond_sum)
        {
            DialogsUI.BringIn("MatchDialog");

            GameObject.Find("Parent").transform.Find("Dialogs").transform.Find("DialogsController").GetComponent<DialogsController>().SetMatchDialogs(diamond_sum);
        }
        else
        {
            // The store dialog scales in over 0.5 s with only the failed panel visible. HideBuyTip
            // runs after 1 s and scales it out again over another 0.5 s.
            Invoke("HideBuyTip", 1);
            iTween.ScaleTo(Store_Dialog, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
            Store_Dialog.transform.FindChild("PurchaseSuccess").transform.localScale = new Vector3(0, 0, 0);
           Store_Dialog.transform.FindChild("PurchaseFailed").transform.localScale = new Vector3(1, 1, 1);
        }
    }

    private void HideBuyTip()
    {
        iTween.ScaleTo(Store_Dialog, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
    }

    /// <summary>
    /// In guide mode this first hides the help overlay and restacks the guide layers. Like the
    /// other stage entries, it then starts an async load of scene 4 with LoadLevel 5 and records
    /// its own TargetUI value.
    /// </summary>
    private void GoToLv10()
    {
        if (GameInfo.localPlayer.PlayerAchievement.StartWar <= 0)
        {
            helpBt.transform.localScale = new Vector3(0, 0, 0);

            firstAnim.transform.localPosition = new Vector3(firstAnim.transform.localPosition.x, firstAnim.transform.localPosition.y, -5);
            // The devil takes firstAnim's new x and y, with its own z set to -4.
            devil.transform.localPosition = new Vector3(firstAnim.transform.localPosition.x, firstAnim.transform.localPosition.y, -4);

            B_Lv10.transform.localPosition = new Vector3(B_Lv10.transform.localPosition.x, B_Lv10.transform.localPosition.y, -4);
        }

        GameInfo.CheckData();

        SceneInfo.EnterMainScene = false;
        GameInfo.LoadLevel = 5;
        // The async load finishes in a later frame, so TargetUI is assigned before the new scene
        // is in place.
        Application.LoadLevelAsync(4);
        SceneInfo.TargetUI = 10;
    }         

    private void GoToLv20()
    {
        GameInfo.CheckData();
        
        SceneInfo.EnterMainScene = false;       
        // Of the stage entries, only stage 20 sets EnterBossUI and only stage 40 sets
        // EnterArenaUI; stages 10, 30 and 50 set neither.
        SceneInfo.EnterBossUI = true;
        GameInfo.LoadLevel = 5;
        Application.LoadLevelAsync(4);
        SceneInfo.TargetUI = 20;
    }

    private void GoToLv30()
    {
        GameInfo.CheckData();

        SceneInfo.EnterMainScene = false;
        GameInfo.LoadLevel = 5;
        Application.LoadLevelAsync(4);
        SceneInfo.TargetUI = 30;
    }

    private void GoToLv40()
    {
        GameInfo.CheckData();

        SceneInfo.EnterMainScene = false;
        SceneInfo.EnterArenaUI = true;
        GameInfo.LoadLevel = 5;
        Application.LoadLevelAsync(4);
        SceneInfo.TargetUI = 40;
    }

    private void GoToLv50()
    {
        GameInfo.CheckData();

        SceneInfo.EnterMainScene = false;
        GameInfo.LoadLevel = 5;
        Application.LoadLevelAsync(4);
        SceneInfo.TargetUI = 50;
    }

    //世界信息面板
    private void ShowAllLevelButton()
    {     
        B_Lv5.transform.localScale = new Vector3(1, 1, 1);
        B_Lv10.transform.localScale = new Vector3(1, 1, 1);
        B_Lv20.transform.localScale = new Vector3(1, 1, 1);
        B_Lv30.transform.localScale = new Vector3(1, 1, 1);
        B_Lv40.transform.localScale = new Vector3(1, 1, 1);
        B_Lv50.transform.localScale = new Vector3(1.1f, 1.1f, 1);
    }
		
    //等级开启
    private void GetPlayerLevel()
    {
        // If no insect is unlocked, FindAll returns an empty list, level stays where it was (0 at
        // first) and no stage opens.
        List<WarInsect> warInsects = InsectsWarDataInterface.Instance.LocalPlayerInfo.PlayerWarInsects.FindAll(f => !(f.Locked == true));
        for (int i = 0; i < warInsects.Count; i++)
        {
            if (warInsects[i].Level > level)
            {
                level = warInsects[i].Level;
            }
        }

        if (level >= 20)
            SetLv20();
        if (level >= 30)
            SetLv30();
        if (level >= 40)
            SetLv40();
        if (level >= 50)
            SetLv50();
    }
	
    private void SetLv20()
    {
        B_Lv20.transform.localScale = new Vector3(1, 1, 1);
        Lv20.transform.localScale = new Vector3(0, 0, 0);
        Route21.transform.localScale = new Vector3(1, 1, 1);
    }
    private void SetLv30()
    {
        B_Lv30.transform.localScale = new Vector3(1, 1, 1);
        Lv30.transform.localScale = new Vector3(0, 0, 0);
        Route31.transform.localScale = new Vector3(1, 1, 1);
    }
    private void SetLv40()
    {
        B_Lv40.transform.localScale = new Vector3(1, 1, 1);
        Lv40.transform.localScale = new Vector3(0, 0, 0);
        Route41.transform.localScale = new Vector3(1, 1, 1);
    }
    private void SetLv50()
    {
        B_Lv50.transform.localScale = new Vector3(1.1f, 1.1f, 1);
        Lv50.transform.localScale = new Vector3(0, 0, 0);
        Route51.transform.localScale = new Vector3(1, -1, 1);
    }
        
    /// <summary>
    /// Each frame it steps the stamina count-up, handles the short pause after a claim, refreshes
    /// the countdown, and decides whether to start or retry the world-message fetch.
    /// </summary>
    private void Update()
    {
        SetHp();

        //留意各种间隔
        if (IsNotFirst == 2)
        {
            waitTime -= Time.deltaTime;
            if (waitTime < 0)
            {
                IsNotFirst = 0;
                waitTime = 0.5f;
            }
        }
        Countdown();

        // After repeated failures the fetch is retried once the 180-second wait runs out.
        if (isError)
        {
            wait_time -= Time.deltaTime;
            if (wait_time < 0)
            {
                isError = false;
                wait_time = 180;
                reConnect = true;
            }
        }

        // && binds tighter than ||, so this reads (active and not yet started) or reConnect. A
        // pending reconnect therefore starts a fetch even when the object is inactive.
        if (gameObject.active && !NotEntryFirst || reConnect)
        {
            reConnect = false;
            // Both the shared message list and the UI list are emptied before a new fetch, so
            // entries from earlier batches are not shown twice.
            Assets.OO.Script_OO.Culture.SceneInfo.ListWI.Clear();
            WorldInfoList.ClearList(true);
            NotEntryFirst = true;
            StartCoroutine(GetWorldInfo());
        }
    }

	#region 任务
    //按钮
    public GameObject B_Expansion;//任务面板弹出按钮
    /// <summary>
    /// SetExpansion and SetShrink swap these two buttons by scale, so after either call only one of
    /// them is visible.
    /// </summary>
    public GameObject B_Shrink;//任务面板收缩按钮

    //任务
    public GameObject AchGroup;//任务列表
    /// <summary>
    /// Each row is an instance of Prefabs_Selection with an AchItem child, created through
    /// CreateItem in GetOngoingTask.
    /// </summary>
    public UIScrollList ScrollList;
    public GameObject Prefabs_Selection;

    /// <summary>
    /// Slides the task panel to x = -136 × the aspect factor over 0.3 s and swaps the buttons;
    /// SetShrink does the reverse with -173.
    /// </summary>
    private void SetExpansion()
    {
        float screen_width = Camera.main.GetScreenWidth();
        float screen_height = Camera.main.GetScreenHeight();
        float ScaleProportion = (screen_width / screen_height) / 1.5f;

        iTween.MoveTo(AchGroup, iTween.Hash("position", new Vector3(-136 * ScaleProportion, 10, -1), "time", 0.3f, "easetype", iTween.EaseType.linear));
        B_Shrink.transform.localScale = new Vector3(1, 1, 1);
        B_Expansion.transform.localScale = new Vector3(0, 0, 0);
    }

    private void SetShrink()
    {
        float screen_width = Camera.main.GetScreenWidth();
        float screen_height = Camera.main.GetScreenHeight();
        float ScaleProportion = (screen_width / screen_height) / 1.5f;

        iTween.MoveTo(AchGroup, iTween.Hash("position", new Vector3(-173 * ScaleProportion, 10, -1), "time", 0.3f, "easetype", iTween.EaseType.linear));
        B_Expansion.transform.localScale = new Vector3(1, 1, 1);
        B_Shrink.transform.localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Rebuilds the task list in two passes. The flag checks set OngoingTask to the highest stage
    /// (1–11) with any nonzero flag. Next, every flag equal to 1 becomes a row with the final
    /// argument true. Last, the switch adds rows, with the final argument false, for zero flags of
    /// the stage after OngoingTask.
    /// </summary>
    public void GetOngoingTask()
    {
        //清列表
        ScrollList.ClearList(true);

        //先判断有无任务未完成状态
        int OngoingTask = 0;
        
        //摇一摇开始对战
        int StartWar = GameInfo.localPlayer.PlayerAchievement.StartWar;
        // Later checks overwrite OngoingTask, so the result is the highest matching stage. For
        // example, StartWar = 2 and Initialforay = 1 with all else 0 gives 2.
        if (StartWar != 0)
        {
            OngoingTask = 1;
        }        

        //进入征途        
        int Initialforay = GameInfo.localPlayer.PlayerAchievement.Initialforay;       
        if (Initialforay != 0)
        {
            OngoingTask = 2;
        }

		//进入培养        
		int AbilityUpgrade = GameInfo.localPlayer.PlayerAchievement.AbilityUpgrade;
		if (AbilityUpgrade != 0)
		{
            OngoingTask = 3;
		}
        //第二次登陆
        int SecondLogined = GameInfo.localPlayer.PlayerAchievement.SecondLogined;
        int ReceiveAwards = GameInfo.localPlayer.PlayerAchievement.ReceiveAwards;
        // A group counts as reached when any one of its flags is nonzero.
        if (SecondLogined != 0 || ReceiveAwards != 0)
        {
            OngoingTask = 4;
        }
        //好友赠送的荣耀；新手成就；增强铭文
		int UpTheVictory = GameInfo.localPlayer.PlayerAchievement.UpTheVictory;
		int SetOfPersonalData = GameInfo.localPlayer.PlayerAchievement.SetOfPersonalData;     
		int EnhancedEsoteric = GameInfo.localPlayer.PlayerAchievement.EnhancedEsoteric;
		if (UpTheVictory != 0 || SetOfPersonalData != 0 || EnhancedEsoteric != 0)
		{
            OngoingTask = 5;
		}
        //提升至10级
        int LevelReached = GameInfo.localPlayer.PlayerAchievement.LevelReached;
		if (LevelReached != 0)
		{
            OngoingTask = 6;
		}
        //试炼；灵魂碎片；找到铭文；进入冒险；
		int TestTask = GameInfo.localPlayer.PlayerAchievement.TestTask;
		int SoulShard = GameInfo.localPlayer.PlayerAchievement.SoulShard;
		int FindSecretary = GameInfo.localPlayer.PlayerAchievement.FindSecretary;
		if (TestTask != 0 || SoulShard != 0 || FindSecretary != 0)
		{
            OngoingTask = 7;
		}
        //友军的信使；团结就是力量；感谢你的帮助；
		int FriendsAccompanied = GameInfo.localPlayer.PlayerAchievement.FriendsAccompanied;
		int UnityAndCourage = GameInfo.localPlayer.PlayerAchievement.UnityAndCourage;
		int FriendsOfThanks = GameInfo.localPlayer.PlayerAchievement.FriendsOfThanks;
		if (FriendsAccompanied != 0 || UnityAndCourage != 0 || FriendsOfThanks != 0)
		{
            OngoingTask = 8;
		}            
        //装备成就
		int MagicStart = GameInfo.localPlayer.PlayerAchievement.MagicStart;
		if (MagicStart != 0)
		{
            OngoingTask = 9;
		}
        //竞技场，铭文成就
		int AthleticHotshots = GameInfo.localPlayer.PlayerAchievement.AthleticHotshots;
		int SoulEvolution = GameInfo.localPlayer.PlayerAchievement.SoulEvolution;
		int IndianaJones = GameInfo.localPlayer.PlayerAchievement.IndianaJones;
		if (AthleticHotshots != 0 || SoulEvolution != 0 || IndianaJones != 0)
		{
            OngoingTask = 10;
		}            
        //称号
		int ExtremeDesignation = GameInfo.localPlayer.PlayerAchievement.ExtremeDesignation;
        if (ExtremeDesignation != 0)
        {
            OngoingTask = 11;
        }

        //进行中的任务
        if (StartWar == 1)
        {
            if (OngoingTask >= 1)
            {
                UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                // Item is given its own container, so the AchItem holds a reference to the row it
                // lives in.
                item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("StartWar", "摇一摇，开始对战；与人斗，其乐无穷", true, true);
                item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
            }
        }
        if (Initialforay == 1)
		{
            if (OngoingTask >= 2)
			{
				UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("Initialforay", "战胜对手是证明自己最好的方式", true, true);
				item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
			}
		}
		if (AbilityUpgrade == 1)
		{
            if (OngoingTask >= 3)
			{
				UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("AbilityUpgrade", "进入培养，购买并使用装备", true, true);
				item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
			}
		}
        if(FriendsAccompanied == 1)
		{
			if (OngoingTask >= 8)
			{
				UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("FriendsAccompanied", "朋友是实力的基础", true, true);
				item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
			}
		}
		if (SecondLogined == 1)
		{
            if (OngoingTask >= 4)
			{
				UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("SecondLogined", "再次回到游戏中", false, true);
				item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
			}
		}
        if (ReceiveAwards == 1)
        {
            if (OngoingTask >= 4)
            {
                UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("ReceiveAwards", "使用奖励系统，获得收益", true, true);
                item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
            }
        }
        if (UpTheVictory == 1)
        {
            if (OngoingTask >= 5)
            {
                UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("UpTheVictory", "连续击败两个对手", true, true);
                item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
            }
        }
		if (SetOfPersonalData == 1)
		{
			if (OngoingTask >= 5)
			{
				UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("SetOfPersonalData", "与人交流的基础，是个人的资料完整", true, true);
				item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
			}
		}
		if (UnityAndCourage == 1)
		{
			if (OngoingTask >= 8)
			{
				UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("UnityAndCourage", "进入冒险，挑战大怪", false, true);
				item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
			}
		}

		if (TestTask == 1)
		{
			if (OngoingTask >= 7)
			{
				UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("TestTask", "使用试炼系统", false, true);
				item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
			}
		}
        if (EnhancedEsoteric == 1)
        {
            if (OngoingTask >= 5)
            {
                UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("EnhancedEsoteric", "对装备进行强化，提升装备的属性", false, true);
                item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
            }
        }
        if (LevelReached == 1)
        {
            if (OngoingTask >= 6)
            {
                UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("LevelReached", "提升等级到10级", true, true);
                item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
            }
        }
        if (MagicStart == 1)
        {
            if (OngoingTask >= 9)
            {
                UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("MagicStart", "成功购买一件精良的装备", true, true);
                item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
            }
        }
        if (SoulShard == 1)
        {
            if (OngoingTask >= 7)
            {
                UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("SoulShard", "成功收获一份灵魂碎片", true, true);
                item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
            }
        }
        if (FriendsOfThanks == 1)
        {
            if (OngoingTask >= 8)
            {
                UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("FriendsOfThanks", "给予好友一份感谢礼物", true, true);
                item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
            }
        }
        if (FindSecretary == 1)
        {
            if (OngoingTask >= 7)
            {
                UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("FindSecretary", "收集一份秘能碎片", true, true);
                item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
            }
        }
        if (AthleticHotshots == 1)
        {
            if (OngoingTask >= 10)
            {
                UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("AthleticHotshots", "100%战胜竞技场的对手", true, true);
                item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
            }
        }
        if (SoulEvolution == 1)
        {
            if (OngoingTask >= 10)
            {
                UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("SoulEvolution", "完成灵魂碎片的收集，成功进化成为高级形态", true, true);
                item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
            }
        }
        if (ExtremeDesignation == 1)
        {
            if (OngoingTask >= 11)
            {
                UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("ExtremeDesignation", "获得称号：龟忍者", true, true);
                item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
            }
        }
        if (IndianaJones == 1)
        {
            if (OngoingTask >= 10)
            {
                UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("IndianaJones", "收获一套完整的套装", true, true);
                item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
            }
        }

        //有当前任务
        switch (OngoingTask)
        {
            // Case n lists the zero flags of stage n + 1. For example, OngoingTask 6 lists
            // TestTask, SoulShard and FindSecretary if they are still 0. Stage 11 has no next
            // stage, so it adds nothing.
            case 0:
                if (StartWar == 0)
                {
                    UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                    item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("StartWar", "摇一摇，开始对战；与人斗，其乐无穷", true, false);
                }
                break;
            case 1:
                if (Initialforay == 0)
                {
                    UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                    item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("Initialforay", "战胜对手是证明自己最好的方式", true, false);
                    item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
                }
                break;
            case 2:
                if (AbilityUpgrade == 0)
                {
                    UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                    item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("AbilityUpgrade", "进入培养，购买并使用装备", true, false);
                    item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
                    
                }
                break;
            case 3:
                if (SecondLogined == 0)
                {
                    UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                    item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("SecondLogined", "再次回到游戏中", false, false);
                    item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
                }
                if (ReceiveAwards == 0)
                {
                    UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                    item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("ReceiveAwards", "使用奖励系统，获得收益", true, false);
                    item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
                }
                break;
            case 4:
                if (UpTheVictory == 0)
                {
                    UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                    item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("UpTheVictory", "连续击败两个对手", true, false);
                    item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
                }
                if (SetOfPersonalData == 0)
                {
                    UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                    item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("SetOfPersonalData", "与人交流的基础，是个人的资料完整", true, false);
                    item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
                }
                if (EnhancedEsoteric == 0)
                {
                    UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                    item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("EnhancedEsoteric", "对装备进行强化，提升装备的属性", false, false);
                    item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
                }
                break;
            case 5:                
                if (LevelReached == 0)
                {
                    UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                    item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("LevelReached", "提升等级到10级", true, false);
                    item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
                }
                break;
            case 6:
                if (TestTask == 0)
                {
                    UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                    item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("TestTask", "使用试炼系统", false, false);
                    item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
                }
                if (SoulShard == 0)
                {
                    UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                    item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("SoulShard", "成功收获一份灵魂碎片", true, false);
                    item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
                }
                if (FindSecretary == 0)
                {
                    UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                    item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("FindSecretary", "收集一份秘能碎片", true, false);
                    item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
                }
                break;
            case 7:
                if (FriendsAccompanied == 0)
                {
                    UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                    item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("FriendsAccompanied", "朋友是实力的基础", true, false);
                    item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
                }
                if (UnityAndCourage == 0)
                {
                    UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                    item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("UnityAndCourage", "进入冒险，挑战大怪", false, false);
                    item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
                }
                if (FriendsOfThanks == 0)
                {
                    UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                    item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("FriendsOfThanks", "给予好友一份感谢礼物", true, false);
                    item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
                }
                break;
            case 8:
                if (MagicStart == 0)
                {
                    UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                    item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("MagicStart", "成功购买一件精良的装备", true, false);
                    item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
                }
                break;
            case 9:
                if (AthleticHotshots == 0)
                {
                    UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                    item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("AthleticHotshots", "100%战胜竞技场的对手", true, false);
                    item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
                }
                if (SoulEvolution == 0)
                {
                    UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                    item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("SoulEvolution", "完成灵魂碎片的收集，成功进化成为高级形态", true, false);
                    item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
                }
                if ( IndianaJones == 0)
                {
                    UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                    item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("IndianaJones", "收获一套完整的套装", true, false);
                    item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
                }
                break;
            case 10:
                if (ExtremeDesignation == 0)
                {
                    UIListItemContainer item = (UIListItemContainer)ScrollList.CreateItem(Prefabs_Selection);
                    item.transform.Find("AchItem").GetComponent<AchItem>().SetAchItemInfo("ExtremeDesignation", "获得称号：XXX", true, false);
                    item.transform.Find("AchItem").GetComponent<AchItem>().Item = item;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Removes the given row from the task list.
    /// </summary>
    public void RemoveTask(UIListItemContainer Item)
    {
        ScrollList.RemoveItem(Item, true);
    }
	#endregion

    #region 体力值 time, receivehp
    //领取体力
    private void ReceiveHP()
    {
        // Runs only while a claim is available (IsButtonDown). For a player who has claimed
        // before, it adds one stamina per elapsed IntervalSeconds and clamps the total to 1–144.
        if (IsButtonDown)
        {
            if (GameInfo.localPlayer.AdvReceive)
            {
                TimeSpan ts = new TimeSpan();
                int second = 0;
                //若是跨天登陆
                if (CountdownController.Adv.curDay != DateTime.Now.Day)
                {
                    TimeSpan temp = new TimeSpan(1, 0, 0, 0, 0);
                    temp -= CountdownController.Adv.StartTime;
                    // Example: a start at 22:00 and a claim at 01:30 give 2 h + 1.5 h = 12600 s;
                    // with an IntervalSeconds of 3600, that adds 3.
                    ts = temp + DateTime.Now.TimeOfDay;
                    second = (int)ts.TotalSeconds;
                }
                else
                {
                    // A current time at or before the start time gives no elapsed seconds, so no
                    // stamina is added.
                    if (DateTime.Now.TimeOfDay.CompareTo(CountdownController.Adv.StartTime) <= 0)
                    {
                        second = 0;
                    }
                    else
                    {
                        ts = DateTime.Now.TimeOfDay - CountdownController.Adv.StartTime;
                        second = ts.Hours * 3600 + ts.Minutes * 60 + ts.Seconds;
                    }
                }

                // Integer division drops partial intervals. The clamp keeps the claim between 1
                // and 144 whatever was elapsed or preset.
                int temp_hp = second / CountdownController.Adv.IntervalSeconds;
                hp += temp_hp;
                if (hp > 144)
                {
                    hp = 144;
                }
                else if (hp < 1)
                {
                    hp = 1;
                }
            }

            // IsNotFirst = 1 stops Countdown from showing the button again or resetting hp while
            // the claim animation runs.
            IsNotFirst = 1;
            IsButtonDown = false;
            B_ReceiveHP.transform.localScale = new Vector3(0, 0, 0);
            HP_Animation.transform.localScale = new Vector3(1, 1, 1);
            HP_Animation.PlayAnim(0, 0);
            // When the claim animation ends, FadeOut fades the bottle object.
            HP_Animation.SetAnimCompleteDelegate(FadeOut);

            //吸出体力瓶
            FlashGroup.GetComponent<FlashGroup>().Start(hp);

            // The countdown labels are zeroed at once; Countdown refreshes them only after
            // IsNotFirst returns to 0.
            F_Hours.Text = "00";
            F_Minute.Text = "00";
            F_Seconds.Text = "00";
        }
    }

    /// <summary>
    /// Fades GHP_Animation, not the sprite that triggered it, to alpha 0 over 0.3 s.
    /// </summary>
    public void FadeOut(SpriteBase sprite)
    {
        iTween.FadeTo(GHP_Animation.gameObject, iTween.Hash("alpha", 0f, "time", 0.3f, "easetype", iTween.EaseType.easeInBack));
    }

    //按钮
    public GameObject B_ReceiveHP;//领取体力按钮

    //领取体力倒计时    
    public SpriteText F_Hours;
    public SpriteText F_Minute;
    public SpriteText F_Seconds;
    

    //倒计时
    private void Countdown()
    {
        //若是第一次登陆
        if (!GameInfo.localPlayer.AdvReceive && IsNotFirst == 0)
        {
            IsButtonDown = true;
            hp = 1;
            B_ReceiveHP.transform.localScale = new Vector3(1, 1, 1);
        }
        //若是跨天登陆
        else if (!CountdownController.Adv.IsRefreshTime && IsNotFirst == 0)
        {
            IsButtonDown = true;
            B_ReceiveHP.transform.localScale = new Vector3(1, 1, 1);

            if (CountdownController.Adv.SleepHour > 0)
            {
                // SleepHour is applied only when positive and is then cleared, so later frames
                // keep hp instead of taking it again.
                hp = CountdownController.Adv.SleepHour;
            }
            
            CountdownController.Adv.SleepHour = 0;
        }
        else
        {
            // While a claim is animating, IsNotFirst is nonzero, so the labels keep their zeroed
            // text.
            if (CountdownController.Adv.TotalSeconds >= 0)
            {
                B_ReceiveHP.transform.localScale = new Vector3(0, 0, 0);
                if (IsNotFirst == 0)
                {
                    // Example: 7385 s splits into 2 h, 185 s / 60 = 3 min and 5 s, shown as 02, 03
                    // and 05.
                    int hours = CountdownController.Adv.TotalSeconds / 3600;
                    int minute = (CountdownController.Adv.TotalSeconds % 3600) / 60;
                    int seconds = CountdownController.Adv.TotalSeconds % 60;

                    if (hours > 0)
                    {
                        // Hours get a single leading 0 when positive, and zero hours are shown as
                        // 00.
                        F_Hours.Text = "0" + hours.ToString();
                    }
                    else
                    {
                        F_Hours.Text = "00";
                    }
                    if (minute < 10)
                    {
                        F_Minute.Text = "0" + minute.ToString();
                    }
                    else
                    {
                        F_Minute.Text = minute.ToString();
                    }
                    if (seconds < 10)
                    {
                        F_Seconds.Text = "0" + seconds.ToString();
                    }
                    else
                    {
                        F_Seconds.Text = seconds.ToString();
                    }
                }      
            }
        }
    }

    //增长体力计算
    private enum RunState { Normal, Step1, Step2 }

    /// <summary>
    /// Starts the count-up; the next SetHp call in Update picks up Step1.
    /// </summary>
    public void StartRun()
    {
        _state = RunState.Step1;
    }

    /// <summary>
    /// Called from Update every frame. Step1 enlarges the stamina label and resets the counter.
    /// Step2 adds 1 to the shown stamina each frame until hp has been added, then commits the claim
    /// and resets the countdown anchors.
    /// </summary>
    private void SetHp()
    {
        switch (_state)
        {
            case RunState.Normal:
                break;
            case RunState.Step1:
                F_Hp.transform.localScale = new Vector3(1.7f, 1.7f, 1.7f);
                F_Hp.transform.localPosition = new Vector3(3, 0, -2);
                count = 0;
                _state = RunState.Step2;
                break;
            case RunState.Step2:
                // With Power 10 and hp 4, the label shows 11, 12, 13 and 14 over four frames
                // before the commit.
                if (count < hp)
                {
                    hpSum++;
                    F_Hp.Text = hpSum.ToString();
                    count++;
                }
                else
                {
				GameInfo.localPlayer.Power = GameInfo.localPlayer.Power;                        
					// Encrypt is given the new total, Power + hp, before the Power field itself is
					// raised on the next line.
					APlayer.Encrypt(GameInfo.localPlayer.Power + hp, APlayer.POWER_ID);

                    GameInfo.localPlayer.Power += hp;
                    F_Hp.transform.localScale = new Vector3(1f, 1f, 1f);
                    F_Hp.transform.localPosition = new Vector3(3, 0, 0);
                    Flash.GetComponent<FlashScale>().StopScale();

                    if (!GameInfo.localPlayer.AdvReceive)
                    {
                        GameInfo.localPlayer.AdvReceive = true;
                    }

                    // Timing for the next claim starts now, so ReceiveHP measures the next elapsed
                    // interval from this moment and this day.
                    CountdownController.Adv.StartTime = DateTime.Now.TimeOfDay;
                    CountdownController.Adv.curDay = DateTime.Now.Day;
                    CountdownController.Adv.IsRefreshTime = true;
                    CountdownController.Adv.SleepSeconds = 0;
                    // Starts the 0.5-second pause in Update before the countdown labels refresh
                    // again.
                    IsNotFirst = 2;
                    _state = RunState.Normal;
                }
                break;
        }
    }

    #endregion

    public PackedSprite Devil;
    /// <summary>
    /// Static, so the last cost chosen by GoToLv5 is shared by all instances and stays until it is
    /// set again.
    /// </summary>
    public static int GameCost;

    //募兵体力瓶
    public GameObject FlashGroup;
    /// <summary>
    /// Shown and played when stamina is claimed; its completion callback is FadeOut.
    /// </summary>
    public PackedSprite HP_Animation;//体力动画
    public GameObject GHP_Animation;//体力瓶

    /// <summary>
    /// Its FlashScale component is stopped once the count-up finishes.
    /// </summary>
    public GameObject Flash;//体力瓶爆开

	#region  世界信息

    /// <summary>
    /// 0 means idle; 1 means a claim has started; 2 means a claim finished and the 0.5 s pause is
    /// running.
    /// </summary>
    private int IsNotFirst = 0;//是！=0，非（=0）
    /// <summary>
    /// Length of the pause after a claim, in seconds, before the countdown labels refresh.
    /// </summary>
    private float waitTime = 0.5f;
    private RunState _state;
    private int count;

    /// <summary>
    /// Stamina to add on the current claim. Countdown and ReceiveHP set it, and SetHp adds it to
    /// Power.
    /// </summary>
    private int hp; //体力
    /// <summary>
    /// Set by Countdown while a claim is available and cleared by ReceiveHP when the claim is
    /// handled.
    /// </summary>
    private bool IsButtonDown; //按钮是否按下


    /// <summary>
    /// Fetches messages newer than the last saved ID. It stores them in the shared list, saves the
    /// newest ID and lays out the list. On a network error it starts another fetch, up to three
    /// times in a row.
    /// </summary>
    private IEnumerator GetWorldInfo()
    {
        int ID = 0;
        //取出末尾消息ID
        if (PlayerPrefs.HasKey("WorldInfoID" + GameInfo.UcID))
        {
            ID = PlayerPrefs.GetInt("WorldInfoID" + GameInfo.UcID);
        }
        else
        {
            PlayerPrefs.SetInt("WorldInfoID" + GameInfo.UcID, 0);
        }
        WWW www = new WWW(GameInfo.serverUrl + "GetWorldInfoHandler.ashx?id=" + ID);

        // Waits for the request to finish before reading error or text.
        yield return www;
    try
    {
        if (string.IsNullOrEmpty(www.error))
        {
            // A reply of "NULL" or an empty body adds nothing, but it still counts as a success.
            if (www.text != "NULL" && !string.IsNullOrEmpty(www.text))
            {
                string data = www.text;

                string[] ListWIString = data.Split('|');

                    // The last piece of the split is skipped, so records are read as ending with
                    // '|'. For example, "a|b|" splits into three pieces and two records are read.
                    for (int i = 0; i < (ListWIString.Length - 1); i++)
                {
                    WorldInfo WI = new WorldInfo();
                    // long.Parse throws on a missing or malformed field. The empty catch below
                    // then ends this batch without a retry and leaves ConnectTimes unchanged.
                    WI.Id = long.Parse(Json_Self.GetVal(ListWIString[i], "Id"));
                    WI.Information = Json_Self.GetVal(ListWIString[i], "Information");
                    WI.Time = long.Parse(Json_Self.GetVal(ListWIString[i], "Time"));
                    WI.playerID = long.Parse(Json_Self.GetVal(ListWIString[i], "playerID"));

                    // Messages from the local player that contain the fixed marker text are
                    // skipped.
                    if (WI.playerID == GameInfo.localPlayer.Id && WI.Information.Contains("登陆切切"))
                    {
                        continue;
                    }
                    else
                    {
                        Assets.OO.Script_OO.Culture.SceneInfo.ListWI.Add(WI);
                    }
                }
                    // The last record kept becomes the new saved ID. It is cast to int because
                    // PlayerPrefs stores int values.
                    if (Assets.OO.Script_OO.Culture.SceneInfo.ListWI.Count > 0)
                    {
                        //记录末尾消息ID
                        PlayerPrefs.SetInt("WorldInfoID" + GameInfo.UcID, (int)Assets.OO.Script_OO.Culture.SceneInfo.ListWI[Assets.OO.Script_OO.Culture.SceneInfo.ListWI.Count - 1].Id);
                        LoadWorldList();
                    }
            }
            // Any successful reply resets the failure count. When nothing new arrives,
            // LoadWorldList is not called, so no scroll cycle is scheduled from here.
            ConnectTimes = 0;
        }
        else
        {
            // Each retry starts a new coroutine and does not wait, so consecutive failures chain
            // until the fourth one sets isError.
            ConnectTimes ++;
            if (ConnectTimes <= 3)
            {
                StartCoroutine(GetWorldInfo());
            }
            else
            {
                ConnectTimes = 0;
                isError = true;                
            }
        }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Advances one row every 10 s by re-invoking itself. When the index reaches the row count, it
    /// clears both lists and fetches again. With 3 messages there are 5 rows, so five steps (about
    /// 50 s) come before the refetch.
    /// </summary>
    public void MoveWorldInfo()
    {
        if (ShowItemIndex < WorldInfoList.Count)
        {
            ShowItemIndex++;
            // The same 10 s value is passed to ScrollToItem and used as the delay of the next
            // Invoke.
            WorldInfoList.ScrollToItem(ShowItemIndex, 10.0f);

            Invoke("MoveWorldInfo", 10.0f);
        }
        else
        {
            // If the object is inactive when the rows run out, no refetch starts and the cycle
            // stops.
            if (gameObject.active)
            {
                ShowItemIndex = 0;
                WorldInfoList.ClearList(true); 
                Assets.OO.Script_OO.Culture.SceneInfo.ListWI.Clear();
                StartCoroutine(GetWorldInfo());
            }            
        }
    }
    
    /// <summary>
    /// Builds Count + 2 rows: a blank row of spaces, one row per message in list order, and another
    /// blank row. Two messages give four rows.
    /// </summary>
    private void LoadWorldList()
    {
        if (WorldInfoList.Count > 0)
        {
            WorldInfoList.ClearList(true);
        }

        for (int i = 0; i < Assets.OO.Script_OO.Culture.SceneInfo.ListWI.Count + 2; i++)
        {
            // Each row is a fresh copy of the WorldInfoItem prefab, and its first child's
            // SpriteText receives the text.
            UIListItemContainer _item =
                Instantiate(WorldInfoItem) as UIListItemContainer;

            if (i == 0 || i == (Assets.OO.Script_OO.Culture.SceneInfo.ListWI.Count + 1))
            {
                _item.transform.GetChild(0).GetComponent<SpriteText>().Text = "                                         ";
            }
            else
            {
                // Row i shows message i - 1 because row 0 is the blank row.
                _item.transform.GetChild(0).GetComponent<SpriteText>().Text = Assets.OO.Script_OO.Culture.SceneInfo.ListWI[i - 1].Information;
            }
            
            WorldInfoList.AddItem(_item);
        }

        // Starts the scroll cycle, which goes on until the rows run out and the next fetch begins.
        MoveWorldInfo();
    }
         
	#endregion
    #endregion
}

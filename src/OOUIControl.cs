/*
 * Runs the battle-entry screens of the main UI through a per-frame state machine. A shake, or a
 * pick on the search screen, moves Normal to ClickDelay, and half a second later a target-player
 * request is sent while the state waits in GetTargetPlayer. On failure, or after 13 seconds, it
 * enters Error, which returns to Normal after 2 seconds. A good reply fills Battle2_UI with both
 * players' portraits, and a further shake or the start button spends one power and hands the
 * battle to ControlEngine. Static flags block entering these steps twice, and ShakeLocked mutes
 * shake input while other screens are open.
 */
using UnityEngine;

using SimBuild.Services;
using InsectsWarGame.ResEntity;
using InsectsWarGame.Entity;
using InsectsWarGame;

using Assets.InsectsWarGame.Common;
using Assets.InsectsWarGame.Entity;
using Assets.InsectsWarGame.Entity.ResEntity;
using LitJson;
using System;
using Assets.OO.Script_OO.Culture;
using Assets.InsectsWarGame.DataInterface;

public class OOUIControl : MonoBehaviour {
	public UIPanelManager MainUI;
	public UIPanelManager Battle;
	public static bool TurnOnFindUI;//是否打开战斗搜索界面
	/// <summary>
	/// Counts frames whose acceleration passed the shake threshold; calm frames do not lower it,
	/// only a trigger resets it.
	/// </summary>
	int count=0;
    /// <summary>
    /// Found on the object named "Camera" in Start; Update, the loading overlay and StartBattle all
    /// go through it.
    /// </summary>
    ControlEngine CE;
    public static bool TurnOnBattleMap = false;
    public static bool Battle2_UI_Show=false;
    /// <summary>
    /// True from the moment a target request is sent until the reply is shown or the Error pause
    /// ends; GoToBattle2_UI refuses to start while it is set.
    /// </summary>
    public static bool IsBeingConnected=false;
    /// <summary>
    /// Normal waits for input, ClickDelay waits before sending, GetTargetPlayer waits for the
    /// reply, Error holds the error text on screen, LoadingWar marks a started battle.
    /// </summary>
    public enum XCST
    {
        Normal,
        ClickDelay,
        GetTargetPlayer,
        Test,LoadingWar,Error
    }
    XCST _state = XCST.Normal;//状态
	/// <summary>
	/// Initial runs here, after CE is found.
	/// </summary>
	void Start () {
		CE=GameObject.Find("Camera").GetComponent<ControlEngine>();
        Initial();
	}
	public XCST State
    {
        get
        {
            return _state;
        }
        set
        {
            _state = value;
        }
    }
	/// <summary>
	/// waitTime counts toward reading the reply and the 2-second Error pause, OutTime toward the
	/// 13-second request timeout, DelayTime toward the 0.5-second ClickDelay.
	/// </summary>
	float waitTime=0;
	float OutTime=0;
	float DelayTime=0;

    bool ShakeLocked = false;//摇一摇锁定

    public static bool IsButtonDown = false;//作出战斗的按键

	// Update is called once per frame
	void Update () {
		// Test state freezes the whole machine.
		if(State!=XCST.Test){

			switch(_state){
			case XCST.Normal:
				if(ShakeLocked==false){
					// sqrMagnitude above 6 means a magnitude above about 2.45 in Unity's g units,
					// so only sharp jolts count.
					if(Input.acceleration.sqrMagnitude>6){
						count++;
					}
					// The fourth counted frame fires: with Battle2_UI hidden it starts the search,
					// with it showing it acts like the start-battle button.
					if(count>3){
						count=0;
						if(Battle2_UI_Show==false){
							GoToBattle2_UI();
						}else{
							B_StartBattle();
						}
					}
				}
				break;
			case XCST.ClickDelay:
                DelayTime += Time.deltaTime;
                if(DelayTime >= 0.5f)
                {
                    DelayTime = 0;
                    if (_state == XCST.GetTargetPlayer || IsBeingConnected)
                    {
                        break;
                    }

                    // The request is sent once, then the state leaves ClickDelay, so later frames
                    // do not resend it.
                    InsectsWarDataInterface.Instance.GetTargetPlayer();
                    _state = XCST.GetTargetPlayer;
                    CE.ShowLoading(true, string.Empty);
                    IsBeingConnected = true;
                }
				break;
			case XCST.GetTargetPlayer:
				OutTime+=Time.deltaTime;
				// At 13 seconds without a usable reply the loading text switches to a timeout
				// message and Error's 2-second pause begins.
				if(OutTime>=13){
					OutTime=0;
					waitTime=0;
                    _state = XCST.Error;
                    CE.loading.transform.FindChild("text").gameObject.GetComponent<SpriteText>().Text = "Connected OutTime!";
				}
				waitTime+=Time.deltaTime;
                // IswwwDone reports the finished request; GetServerData then decides whether the
                // reply can be used.
                if (InsectsWarDataInterface.IswwwDone && waitTime > 0)
                {
					waitTime=0;
	                _state = XCST.Normal;
	                if (InsectsWarDataInterface.Instance.GetServerData())
	                {
	                    GoToBattle2_UIHandle();
	                }
	                else
	                {
                        _state = XCST.Error;
                        CE.loading.transform.FindChild("text").gameObject.GetComponent<SpriteText>().Text = "Connected Error!";
	                }
				}
				break;
            case XCST.Error:
                // Keeps the error text visible for 2 seconds before hiding the overlay and
                // allowing a new request.
                waitTime += Time.deltaTime;
                if (waitTime >= 2)
                {
                    OutTime = 0;
                    _state = XCST.Normal;
                    CE.ShowLoading(false, string.Empty);
                    IsBeingConnected = false;
                }
                break;
			case XCST.Test:
				break;
			case XCST.LoadingWar:
                if (CE.State == ControlEngine.WarState.WarStart)
                {
                }
				break;
			}

		}
	}

	void GoToBattle2_UI(){
		// Only Normal with no pending request may move to ClickDelay, so a shake and a search pick
		// arriving together start a single request.
		if(_state==XCST.Normal&&IsBeingConnected==false){//防止并行进入
			_state=XCST.ClickDelay;
		}
    }

	/// <summary>
	/// Called once the reply is read: clears the connect flags, hides loading and shows Battle2_UI
	/// with the local insect on the left and the target on the right.
	/// </summary>
	void GoToBattle2_UIHandle(){
		OutTime=0;
		IsBeingConnected=false;
		CE.ShowLoading(false,string.Empty);
		MainUI.BringIn("Battle2_UI");
		Battle2_UI_Show=true;

		//我的头像
		InsectData InsectData1 = new InsectData();
        int TargetLevle = InsectsWarDataInterface.Instance.LocalPlayerInfo.ActiveInsect.Level;
        long TargetExperince = InsectsWarDataInterface.Instance.LocalPlayerInfo.ActiveInsect.Experience;
        long TargetAttackForce = InsectsWarDataInterface.Instance.LocalPlayerInfo.ActiveInsect.AttackForce;
        WarInsectType TargetType = InsectsWarDataInterface.Instance.LocalPlayerInfo.ActiveInsect.WarInsectType;
        long TargetCMLExperince = InsectsWarDataInterface.Instance.LocalPlayerInfo.ActiveInsect.CurrentLevelMaxExperience;
        long ID = InsectsWarDataInterface.Instance.LocalPlayerInfo.ActiveInsect.Id;
		InsectData1.Level=TargetLevle;
		InsectData1.Experience=TargetExperince;
		InsectData1.AttackForce=TargetAttackForce;
		InsectData1.Type=TargetType;
		InsectData1.ID=ID;
        InsectData1.CurrentLevelMaxExperience = TargetCMLExperince;
		InsectData1.Address=InsectsWarDataInterface.Instance.LocalPlayerInfo.Address;
		InsectData1.UpgradedVersion=InsectsWarDataInterface.Instance.LocalPlayerInfo.ActiveInsect.UpgradedVersion;
            // GetRoleImage fills both role images on InsectData1; UpgradedVersion 1 selects the
            // upgraded one, any other value the starting one.
            PlayerDataController.GetRoleImage(InsectData1.Type, InsectData1);
            Texture texture=null;
            if (InsectData1.UpgradedVersion == 1)
            {
                texture = InsectData1.Upgraded_RoleImage;
            }
            else
            {
                texture = InsectData1.Begin_RoleImage;
            }
            GameObject.Find("OOUI").transform.Find("Main_UI_Panel")
                        .transform.Find("Battle2_UI").transform
                        .Find("L").transform.Find("Role_L")
						.GetComponent <Battle2UIRole>().SetRoleInfo(texture, InsectData1.Level,PlayerDataController.PlayerID,InsectData1.Address);
            //我的血量
            GameObject.Find("OOUI").transform.Find("Main_UI_Panel")
                        .transform.Find("Battle2_UI").transform
                        .Find("L").transform.Find("Role_L")
                        .GetComponent<Battle2UIRole>().SetHp(InsectData1.Hp);

        //敌人头像
        InsectData InsectData2 = new InsectData();
    	TargetLevle=InsectsWarDataInterface.Instance.TargetPlayerInfo.ActiveInsect.Level;
    	TargetExperince=InsectsWarDataInterface.Instance.TargetPlayerInfo.ActiveInsect.Experience;
    	TargetAttackForce=InsectsWarDataInterface.Instance.TargetPlayerInfo.ActiveInsect.AttackForce;
    	TargetType=InsectsWarDataInterface.Instance.TargetPlayerInfo.ActiveInsect.WarInsectType;
   		TargetCMLExperince = InsectsWarDataInterface.Instance.TargetPlayerInfo.ActiveInsect.CurrentLevelMaxExperience;
    	ID=InsectsWarDataInterface.Instance.TargetPlayerInfo.ActiveInsect.Id;
		InsectData2.Level=TargetLevle;
		InsectData2.Experience=TargetExperince;
		InsectData2.AttackForce=TargetAttackForce;
		InsectData2.Type=TargetType;
		InsectData2.ID=ID;
        InsectData2.CurrentLevelMaxExperience = TargetCMLExperince;
		InsectData2.Address=InsectsWarDataInterface.Instance.TargetPlayerInfo.Address;
        Debug.Log("地址："+InsectData2.Address);
		PlayerDataController.GetRoleImage(InsectData2.Type,InsectData2);
    	// The target's data is kept in PlayerDataController.TargetInsect for later steps of the
    	// battle.
    	PlayerDataController.TargetInsect=InsectData2;
        Texture texture2 =null;
        if (InsectData2.UpgradedVersion == 1)
        {
            texture2 = InsectData2.Upgraded_RoleImage;
        }
        else
        {
            texture2 = InsectData2.Begin_RoleImage;
        }
    	GameObject.Find("OOUI").transform.Find("Main_UI_Panel")
    	          .transform.Find("Battle2_UI").transform
    	          .Find("R").transform.Find("Role_R")
				  .GetComponent <Battle2UIRole>().SetRoleInfo(texture2,InsectData2.Level,InsectsWarDataInterface.Instance.TargetPlayerInfo.Id,InsectData2.Address);
	}

	void ReturnBattle1_UI(){
		MainUI.BringIn("Battle_MapUI");
		int i =BeginUIController.ScrollItem;
	}

    /// <summary>
    /// 点击开始战斗的按键
    /// </summary>
    void B_StartBattle() {
        // Needs at least one power and one coin; IsButtonDown lets the flash animation start only
        // once.
        if(GameInfo.localPlayer.Power > 0 && GameInfo.localPlayer.Coin > 0)
        {
            if (IsButtonDown == false)
            {
                IsButtonDown = true;
                GameObject.Find("OOUI").transform.Find("Main_UI_Panel")
                        .transform.Find("Battle2_UI").transform.Find("Flash_Fly").GetComponent<FlashMove>().ScaleTo();
            }

        }else if(GameInfo.localPlayer.Power <= 0 && GameInfo.localPlayer.Coin > 0){
			// Dialogs are shown by scaling to 1 and hidden by scaling to 0.
			LackOfPowerDialog.transform.localScale=new Vector3(1,1,1);
		}else if(GameInfo.localPlayer.Coin <= 0 && GameInfo.localPlayer.Power > 0){
			LackOfCoinDialog.transform.localScale=new Vector3(1,1,1);
		}else if(GameInfo.localPlayer.Coin <= 0 && GameInfo.localPlayer.Power <= 0){
			// With both power and coin at zero, the power dialog is the one shown.
			LackOfPowerDialog.transform.localScale=new Vector3(1,1,1);
		}
    }
    public static bool IsEnter =false;
	public void StartBattle(){
		// IsEnter becomes true on the first call even when the state was already LoadingWar, so
		// later calls do nothing.
		if(IsEnter==false){
			if(State!=XCST.LoadingWar){//防止并进入
				GameInfo.localPlayer.Power=GameInfo.localPlayer.Power;//计算能量值
				// The encrypted store gets the decremented value before the field itself drops,
				// e.g. Power 5 sends 4 and then becomes 4.
				Assets.InsectsWarGame.APlayer.Encrypt(GameInfo.localPlayer.Power-1,Assets.InsectsWarGame.APlayer.POWER_ID);
				GameInfo.localPlayer.Power--;
				CE.StartBattle();
				if(GameInfo.localPlayer.PlayerAchievement.StartWar==0){
					GameInfo.localPlayer.PlayerAchievement.StartWar=1;
				}
				// LoadingWar both blocks a second entry here and keeps Update away from the
				// request states.
				_state=XCST.LoadingWar;
				Battle2_UI_Show=false;
			}
			IsEnter=true;
		}
    }

   
	void ResetFlash(){
		GameObject.Find("OOUI").transform.Find("Main_UI_Panel")
					.transform.Find("Battle2_UI").transform
				  .Find("Flash_Fly").GetComponent <FlashMove>().ResetFlash();
	}
	public void StartBattleBefore(){
		StartBattle();
		// ResetFlash runs 10 seconds later, once the screen change is under way.
		Invoke("ResetFlash",10);//防止重复按确认,切换到UI动画速度慢
	}

    //点击开始战斗使用说明
    void B_StartHelp() {
		BattleHelpUIController.isInit =true;
        MainUI.Dismiss();
        Battle.BringIn("BattleHelp_UI");
    }

	//newbie点击出发
	public static bool IsHelpButtonDown =false;
	void B_HelpStart(){
		if(GameInfo.localPlayer.Power > 0 && GameInfo.localPlayer.Coin > 0)
        {
            // The guided start skips the flash animation and calls StartBattle directly, once.
            if (IsHelpButtonDown == false)
            {
                IsHelpButtonDown = true;
                StartBattle();
            }
        }else if(GameInfo.localPlayer.Power <= 0 && GameInfo.localPlayer.Coin > 0){
			Help_LackOfPowerDialog.transform.localScale=new Vector3(1,1,1);
		}else if(GameInfo.localPlayer.Coin <= 0 && GameInfo.localPlayer.Power > 0){
			Help_LackOfCoinDialog.transform.localScale=new Vector3(1,1,1);
		}else if(GameInfo.localPlayer.Coin <= 0 && GameInfo.localPlayer.Power <= 0){
			Help_LackOfPowerDialog.transform.localScale=new Vector3(1,1,1);
		}

	}

	public GameObject LackOfCoinDialog;
	public GameObject LackOfPowerDialog;
	#region 新手引导UI
	public GameObject Help_LackOfCoinDialog; 
	public GameObject Help_LackOfPowerDialog;

	void CloseLackOfCoinDialog(){
		LackOfCoinDialog.transform.localScale=new Vector3(0,0,0);
	}
	void CloseLackOfPowerDialog(){
		LackOfPowerDialog.transform.localScale=new Vector3(0,0,0);
	}

	void Help_CloseLackOfCoinDialog(){
		Help_LackOfCoinDialog.transform.localScale=new Vector3(0,0,0);
	}
	void Help_CloseLackOfPowerDialog(){
		Help_LackOfPowerDialog.transform.localScale=new Vector3(0,0,0);
	}

	#endregion
    void Battle2UIReturn() {
        MainUI.BringIn("Battle_MapUI");
        Battle2_UI_Show=false;
    }
	void HelpUIReturn(){
		Battle.Dismiss();
		MainUI.BringIn("Battle_MapUI");
		Battle2_UI_Show=false;
	}

	/// <summary>
	/// Both setters run through Invoke with a one-second delay, so the flags stay true briefly
	/// after their screens close.
	/// </summary>
	void SetTurnOnBattleMap(){
		TurnOnBattleMap=false;
	}
	void SetTurnOnFindUI(){
		TurnOnFindUI=false;
	}
	/// <summary>
	/// B_S to fight搜索界面
	/// </summary>
	void  GoToBattle3_UI()
	{
		Battle.BringIn("FindPlayer_UI");
		GameObject.Find("Battle").transform.Find("FindPlayer_UI")
			.transform.Find("BattleFindController").gameObject.GetComponent<BattleFindController>()
				.SetSelectFirst();
		TurnOnFindUI=true;
		// Opening the search screen locks shake input until one of the DismissBattle3_UI methods
		// unlocks it.
		ShakeLocked=true;//锁定
	}
	void DismissBattle3_UI(){
		Battle.Dismiss();
		Invoke("SetTurnOnFindUI",1);
		ShakeLocked=false;//解锁
	}
	void DismissBattle3_UI2(){
		Battle.Dismiss();
		Invoke("SetTurnOnFindUI",1);
		ShakeLocked=false;//解锁
		// With a chosen ID the search result is copied into ControlEngine and
		// InsectsWarDataInterface, then the normal request path begins.
		if (!string.IsNullOrEmpty(BattleFindController.sID))
        {
            try
            {
				ControlEngine.OrdinaryGameType = BattleFindController.GT;
				InsectsWarDataInterface.MODE = 1;
				// Convert.ToInt32 throws on text that is not a number or does not fit an int; the
				// empty catch then skips GoToBattle2_UI, e.g. "12345" proceeds but "abc" leaves
				// the UI on the map.
				InsectsWarDataInterface.TargetPlayerID = Convert.ToInt32(BattleFindController.sID);
				GoToBattle2_UI();
            }catch{
            }
        }
	}
	/// <summary>
	/// B : to mail 队列界面
	/// </summary>
	void GoToMail_UI()
	{
		MainUI.Dismiss();
		Battle.BringIn("Mail_UI");
		ShakeLocked=true;//锁定
        TurnOnBattleMap=true;
	}
	/// <summary>
	/// Mail and ranking screens also lock shake input and raise TurnOnBattleMap.
	/// </summary>
	void GotoRanking_UI()
	{
		MainUI.BringIn("RankingUI");
		ShakeLocked=true;//锁定
        TurnOnBattleMap=true;
    }
	public void DismissMail_UI()
	{
		Battle.Dismiss();
		MainUI.BringIn("Battle_MapUI");
		ShakeLocked=false;//解锁
		// TurnOnBattleMap stays true for one more second after the map returns.
		Invoke("SetTurnOnBattleMap",1);//解决碰撞
	}
	void DismissRanking_UI()
	{
		MainUI.BringIn("Battle_MapUI");
		ShakeLocked=false;//解锁
	}
	/// <summary>
	/// Refreshes GameInfo, sets LoadLevel to 1 and loads scene index 4 in the background.
	/// </summary>
	void GoToOOSence(){
        GameInfo.CheckData();
        GameInfo.LoadLevel = 1 ;
        Application.LoadLevelAsync(4);
    }
	/// <summary>
	/// 初始化显示省份排名
	/// </summary>
	public void Initial()
	{
		string address;
		address =GameInfo.localPlayer.Address;
		// Addresses longer than 7 characters are cut to their first 6: a 10-character address
		// keeps 6, while one of exactly 7 stays whole.
		if(address.Length>7){
			address=address.Substring(0,6);
		}
		// The ranking and the trimmed address go to the map's MapController.
		GameObject.Find("OOUI").transform.Find("Main_UI_Panel")
			.transform.Find("Battle_MapUI").transform.Find("MapController")
				.gameObject.GetComponent<MapController>().SetRankingInfo(GameInfo.localPlayer.ProvinceRanking,address);
	}
    /// <summary>
    /// 关闭help界面
    /// </summary>
    public void DismissHelpUI()
    {
        Battle.Dismiss();
    }
}

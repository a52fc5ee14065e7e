/*
 * Runs the title screen. GetTittle paints the eighteen title entries from the player's unlock
 * table, and unlocking one title may open the next for challenge once the active insect reaches
 * the required level. A TitleItem sets CurLevel and opens the power dialog; B_Yes then checks
 * power and, for designations with a nonzero maximum count, sends a server check that Update
 * polls, while other designations skip it. Each path that starts a battle goes through
 * StartChallengeBefore, which takes 5 power, plays the flash group and loads the battle scene 0.8
 * seconds later.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TitleUIController : MonoBehaviour {

    /// <summary>
    /// Seconds the connection error text has been shown; Update clears the error once it reaches 1.
    /// </summary>
    private float showtime;
    /// <summary>
    /// True from sending the designation check until Update sees the request finish, so the result
    /// is handled once.
    /// </summary>
    private bool connected;
    /// <summary>
    /// Set by a Type 0 result to start the one-second error timer in Update.
    /// </summary>
    private bool showerror;
    /// <summary>
    /// Loading prefab shown while the check runs; destroyed when a Type 1 or 2 result arrives or
    /// when the error timer ends.
    /// </summary>
    private GameObject loadingObj;

    public UIPanelManager mainUI;

    /// <summary>
    /// Title0 to Title17 each hold a child named TitleItem; DesignationsType DT000 to DT017 map
    /// onto them by number in SetLock and SetUnlock.
    /// </summary>
    public GameObject Title0;
    public GameObject Title1;
    public GameObject Title2;
    public GameObject Title3;
    public GameObject Title4;
    public GameObject Title5;
    public GameObject Title6;
    public GameObject Title7;
    public GameObject Title8;
    public GameObject Title9;
    public GameObject Title10;
    public GameObject Title11;
    public GameObject Title12;
    public GameObject Title13;
    public GameObject Title14;
    public GameObject Title15;
    public GameObject Title16;
    public GameObject Title17;

    /// <summary>
    /// 当前设定等级
    /// </summary>
    public int CurLevel;

    /// <summary>
    /// Must carry a TittleFlashGroup component; StartChallengeBefore plays it just before the scene
    /// load.
    /// </summary>
    public GameObject FlashGroup;

    /// <summary>
    /// PowerDialog and LackOfPowerDialog are shown and hidden only by scale, 1 or 0.
    /// </summary>
    public GameObject PowerDialog;

    public GameObject LackOfPowerDialog;
    bool IsButtonDown;
	/// <summary>
	/// Guards B_Yes against repeat clicks; it is cleared again when a challenge attempt cannot
	/// start, so the player can retry.
	/// </summary>
	void Start () {
    
    }
	
	void Update () {
        // Polls the check started by B_Yes: the key must exist and its request be done before the
        // result is read, and connected is cleared first so later frames skip this block.
        if (connected)
        {
            if (DBCenterHandler.Home.JwwwRequests.ContainsKey("RequestDesignationCheck") && DBCenterHandler.Home.JwwwRequests["RequestDesignationCheck"].isDone)
            {
                print("RequestDesignationCheck Down!");
                connected = false;
                var result = DBCenterHandler.Home.GetDesignationCheckData("RequestDesignationCheck");

                // Type 0 is handled as a connection failure: the loading object stays up with the
                // error text, and the timer below removes it after one second and re-enables the
                // confirm button.
                if (result.Type == 0)
                {
                    showerror = true;
                    loadingObj.transform.FindChild("text").gameObject.GetComponent<SpriteText>().Text = "Connected Error！";
                }

                // Types 1 and 2 take the same steps and differ only in opponent data: Type 1 sets
                // the flag false and clears the user data, Type 2 sets it true and stores
                // result.Output.
                if (result.Type == 1)
                {
                    InsectsWarDataInterface.DesignationComputerOrUser = false;
                    InsectsWarDataInterface.DesignationUserData = string.Empty;

                    // The challenge is converted from the designation for CurLevel before the
                    // computer player is initialized from
                    // ControlEngine.TargetChallengeDesignationsType.
                    InsectsWarDataInterface.Instance.ControlEngineConvertChallenge(DesignationsHandler.CanGetWhatDesignation(CurLevel));

                    if (InsectsWarDataInterface.Instance.InitializeChallengeComputerPlayer(ControlEngine.TargetChallengeDesignationsType))
                    {
                        StartChallengeBefore();
                    }
                    else
                    {
                        // A failed initialization leaves the battle unstarted and lets the player
                        // press confirm again.
                        IsButtonDown = false;
                    }
                    // The loading object is removed on both outcomes, including when the challenge
                    // starts and its scene load is still pending.
                    if (loadingObj != null)
                    {
                        Destroy(loadingObj);
                    }
                }
                if (result.Type == 2)
                {
                   InsectsWarDataInterface.DesignationComputerOrUser = true;
                   InsectsWarDataInterface.DesignationUserData = result.Output;

                   InsectsWarDataInterface.Instance.ControlEngineConvertChallenge(DesignationsHandler.CanGetWhatDesignation(CurLevel));

                   if (InsectsWarDataInterface.Instance.InitializeChallengeComputerPlayer(ControlEngine.TargetChallengeDesignationsType))
                   {
                       StartChallengeBefore();
                   }
                   else
                   {
                       IsButtonDown = false;
                   }
                   if (loadingObj != null)
                   {
                       Destroy(loadingObj);
                   }
                }
            }
        }
        // Error timer: frame times are added until they reach one second, e.g. about 60 frames at
        // 60 frames per second, then the error, the button guard and the loading object are reset
        // for another try.
        if (showerror)
        {
            showtime += Time.deltaTime;
            if (showtime >= 1)
            {
                showtime = 0;
                showerror = false;
                IsButtonDown = false;
                if (loadingObj != null)
                {
                    Destroy(loadingObj);
                }
            }
        }
    }

    /// <summary>
    /// 返回冒险界面
    /// </summary>
    void TitleReturn()
    {
        // Hands control to the panel named AdventureUI through the panel manager.
        mainUI.BringIn("AdventureUI");
    }

    /// <summary>
    /// 获取称号解锁情况
    /// </summary>
    public void GetTittle()
    {
		//进入称号界面的时候，判断称号状态，然后调用对应的解锁函数
		Dictionary<DesignationsType, bool> dic = GameInfo.localPlayer.PlayerDesignations;
		// Every entry in the player's designation table is applied, false locking and true
		// unlocking; a designation missing from the table leaves its title entry as it is.
		foreach(var item in dic){
			if(item.Value == false){
				SetLock(item.Key);
			}
			else if(item.Value == true){
				SetUnlock(item.Key);
			}
		}
    }

    /// <summary>
    /// 称号状态设置
    /// </summary>
    /// <param name="type"></param>
    void SetLock(DesignationsType type)
    {
        // DT000 always locks its entry; every other entry locks only while its level is 0.
        // SetUnlock gives the next title a nonzero level when it opens it for challenge, so, with
        // levels starting at 0, a challenge state set earlier in the loop is not overwritten,
        // whatever order the dictionary yields.
        switch (type)
        {
            case DesignationsType.DT000:
                Title0.transform.Find("TitleItem").GetComponent<TitleItem>().SetLock();
                break;
            case DesignationsType.DT001:
                if (Title1.transform.Find("TitleItem").GetComponent<TitleItem>().level == 0)
                {
                    Title1.transform.Find("TitleItem").GetComponent<TitleItem>().SetLock();
                }
                break;
            case DesignationsType.DT002:
                if (Title2.transform.Find("TitleItem").GetComponent<TitleItem>().level == 0)
                {
                    Title2.transform.Find("TitleItem").GetComponent<TitleItem>().SetLock();
                }
                break;
            case DesignationsType.DT003:
                if (Title3.transform.Find("TitleItem").GetComponent<TitleItem>().level == 0)
                {
                    Title3.transform.Find("TitleItem").GetComponent<TitleItem>().SetLock();
                }
                break;
            case DesignationsType.DT004:
                if (Title4.transform.Find("TitleItem").GetComponent<TitleItem>().level == 0)
                {
                    Title4.transform.Find("TitleItem").GetComponent<TitleItem>().SetLock();
                }
                break;
            case DesignationsType.DT005:
                if (Title5.transform.Find("TitleItem").GetComponent<TitleItem>().level == 0)
                {
                    Title5.transform.Find("TitleItem").GetComponent<TitleItem>().SetLock();
                }
                break;
            case DesignationsType.DT006:
                if (Title6.transform.Find("TitleItem").GetComponent<TitleItem>().level == 0)
                {
                    Title6.transform.Find("TitleItem").GetComponent<TitleItem>().SetLock();
                }
                break;
            case DesignationsType.DT007:
                if (Title7.transform.Find("TitleItem").GetComponent<TitleItem>().level == 0)
                {
                    Title7.transform.Find("TitleItem").GetComponent<TitleItem>().SetLock();
                }
                break;
            case DesignationsType.DT008:
                if (Title8.transform.Find("TitleItem").GetComponent<TitleItem>().level == 0)
                {
                    Title8.transform.Find("TitleItem").GetComponent<TitleItem>().SetLock();
                }
                break;
            case DesignationsType.DT009:
                if (Title9.transform.Find("TitleItem").GetComponent<TitleItem>().level == 0)
                {
                    Title9.transform.Find("TitleItem").GetComponent<TitleItem>().SetLock();
                }
                break;
            case DesignationsType.DT010:
                if (Title10.transform.Find("TitleItem").GetComponent<TitleItem>().level == 0)
                {
                    Title10.transform.Find("TitleItem").GetComponent<TitleItem>().SetLock();
                }
                break;
            case DesignationsType.DT011:
                if (Title11.transform.Find("TitleItem").GetComponent<TitleItem>().level == 0)
                {
                    Title11.transform.Find("TitleItem").GetComponent<TitleItem>().SetLock();
                }
                break;
            case DesignationsType.DT012:
                if (Title12.transform.Find("TitleItem").GetComponent<TitleItem>().level == 0)
                {
                    Title12.transform.Find("TitleItem").GetComponent<TitleItem>().SetLock();
                }
                break;
            case DesignationsType.DT013:
                if (Title13.transform.Find("TitleItem").GetComponent<TitleItem>().level == 0)
                {
                    Title13.transform.Find("TitleItem").GetComponent<TitleItem>().SetLock();
                }
                break;
            case DesignationsType.DT014:
                if (Title14.transform.Find("TitleItem").GetComponent<TitleItem>().level == 0)
                {
                    Title14.transform.Find("TitleItem").GetComponent<TitleItem>().SetLock();
                }
                break;
            case DesignationsType.DT015:
                if (Title15.transform.Find("TitleItem").GetComponent<TitleItem>().level == 0)
                {
                    Title15.transform.Find("TitleItem").GetComponent<TitleItem>().SetLock();
                }
                break;
            case DesignationsType.DT016:
                if (Title16.transform.Find("TitleItem").GetComponent<TitleItem>().level == 0)
                {
                    Title16.transform.Find("TitleItem").GetComponent<TitleItem>().SetLock();
                }
                break;
            case DesignationsType.DT017:
                if (Title17.transform.Find("TitleItem").GetComponent<TitleItem>().level == 0)
                {
                    Title17.transform.Find("TitleItem").GetComponent<TitleItem>().SetLock();
                }
                break;
            default:
                break;
        }
    }

    void SetUnlock(DesignationsType type)
    {
        // Unlocking designation n marks its own entry unlocked and may open entry n+1 for
        // challenge. DT000 opens Title1 at level 50 with no check; from DT001 on, the required
        // insect level rises by 3 per step, e.g. DT003 opens Title4 only when the active insect is
        // level 59 or more, and 59 becomes Title4's level. DT017 opens nothing further.
        switch (type)
        {
            case DesignationsType.DT000:
                Title0.transform.Find("TitleItem").GetComponent<TitleItem>().SetUnlock();
                // Title1's level is written before SetChallenge, which also keeps a later SetLock
                // for DT001 from locking it.
                Title1.transform.Find("TitleItem").GetComponent<TitleItem>().level = 50;
                Title1.transform.Find("TitleItem").GetComponent<TitleItem>().SetChallenge();
                break;
            case DesignationsType.DT001:
                Title1.transform.Find("TitleItem").GetComponent<TitleItem>().SetUnlock();
                if (GameInfo.localPlayer.ActiveInsect.Level >= 53)
                {
                    // Only raises ExtremeDesignation from 0 to 1; any other value is left alone.
                    if (GameInfo.localPlayer.PlayerAchievement.ExtremeDesignation == 0)
                    {
                        GameInfo.localPlayer.PlayerAchievement.ExtremeDesignation = 1;
                    }
                    Title2.transform.Find("TitleItem").GetComponent<TitleItem>().level = 53;
                    Title2.transform.Find("TitleItem").GetComponent<TitleItem>().SetChallenge();
                }
                break;
            case DesignationsType.DT002:
                Title2.transform.Find("TitleItem").GetComponent<TitleItem>().SetUnlock();
                if (GameInfo.localPlayer.ActiveInsect.Level >= 56)
                {
                    Title3.transform.Find("TitleItem").GetComponent<TitleItem>().level = 56;
                    Title3.transform.Find("TitleItem").GetComponent<TitleItem>().SetChallenge();
				}
                break;
            case DesignationsType.DT003:
                Title3.transform.Find("TitleItem").GetComponent<TitleItem>().SetUnlock();
                if (GameInfo.localPlayer.ActiveInsect.Level >= 59)
                {
                    Title4.transform.Find("TitleItem").GetComponent<TitleItem>().level = 59;
                    Title4.transform.Find("TitleItem").GetComponent<TitleItem>().SetChallenge();
                }
                break;
            case DesignationsType.DT004:
                Title4.transform.Find("TitleItem").GetComponent<TitleItem>().SetUnlock();
                if (GameInfo.localPlayer.ActiveInsect.Level >= 62)
                {
                    Title5.transform.Find("TitleItem").GetComponent<TitleItem>().level = 62;
                    Title5.transform.Find("TitleItem").GetComponent<TitleItem>().SetChallenge();
                }
                break;
            case DesignationsType.DT005:
                Title5.transform.Find("TitleItem").GetComponent<TitleItem>().SetUnlock();
                if (GameInfo.localPlayer.ActiveInsect.Level >= 65)
                {
                    Title6.transform.Find("TitleItem").GetComponent<TitleItem>().level = 65;
                    Title6.transform.Find("TitleItem").GetComponent<TitleItem>().SetChallenge();
                }
                break;
            case DesignationsType.DT006:
                Title6.transform.Find("TitleItem").GetComponent<TitleItem>().SetUnlock();
                if (GameInfo.localPlayer.ActiveInsect.Level >= 68)
                {
                   Title7.transform.Find("TitleItem").GetComponent<TitleItem>().level = 68;
                   Title7.transform.Find("TitleItem").GetComponent<TitleItem>().SetChallenge();
                }
                break;
            case DesignationsType.DT007:
                Title7.transform.Find("TitleItem").GetComponent<TitleItem>().SetUnlock();
                if (GameInfo.localPlayer.ActiveInsect.Level >= 71)
                {
                    Title8.transform.Find("TitleItem").GetComponent<TitleItem>().level = 71;
                    Title8.transform.Find("TitleItem").GetComponent<TitleItem>().SetChallenge();
                }
                break;
            case DesignationsType.DT008:
                Title8.transform.Find("TitleItem").GetComponent<TitleItem>().SetUnlock();
                if (GameInfo.localPlayer.ActiveInsect.Level >= 74)
                {
                   Title9.transform.Find("TitleItem").GetComponent<TitleItem>().level = 74;
                   Title9.transform.Find("TitleItem").GetComponent<TitleItem>().SetChallenge();
                }
                break;
            case DesignationsType.DT009:
                Title9.transform.Find("TitleItem").GetComponent<TitleItem>().SetUnlock();
                if (GameInfo.localPlayer.ActiveInsect.Level >= 77)
                {
                   Title10.transform.Find("TitleItem").GetComponent<TitleItem>().level = 77;
                   Title10.transform.Find("TitleItem").GetComponent<TitleItem>().SetChallenge();
                }
                break;
            case DesignationsType.DT010:
                Title10.transform.Find("TitleItem").GetComponent<TitleItem>().SetUnlock();
                if (GameInfo.localPlayer.ActiveInsect.Level >= 80)
                {
                   Title11.transform.Find("TitleItem").GetComponent<TitleItem>().level = 80;
                   Title11.transform.Find("TitleItem").GetComponent<TitleItem>().SetChallenge();
                }
                break;
            case DesignationsType.DT011:
                Title11.transform.Find("TitleItem").GetComponent<TitleItem>().SetUnlock();
                if (GameInfo.localPlayer.ActiveInsect.Level >= 83)
                {
                   Title12.transform.Find("TitleItem").GetComponent<TitleItem>().level = 83;
                   Title12.transform.Find("TitleItem").GetComponent<TitleItem>().SetChallenge();
                }
                break;
            case DesignationsType.DT012:
                Title12.transform.Find("TitleItem").GetComponent<TitleItem>().SetUnlock();
                if (GameInfo.localPlayer.ActiveInsect.Level >= 86)
                {
                   Title13.transform.Find("TitleItem").GetComponent<TitleItem>().level = 86;
                   Title13.transform.Find("TitleItem").GetComponent<TitleItem>().SetChallenge();
                }
                break;
            case DesignationsType.DT013:
                Title13.transform.Find("TitleItem").GetComponent<TitleItem>().SetUnlock();
                if (GameInfo.localPlayer.ActiveInsect.Level >= 89)
                {
                   Title14.transform.Find("TitleItem").GetComponent<TitleItem>().level = 89;
                   Title14.transform.Find("TitleItem").GetComponent<TitleItem>().SetChallenge();
                }
                break;
            case DesignationsType.DT014:
                Title14.transform.Find("TitleItem").GetComponent<TitleItem>().SetUnlock();
                if (GameInfo.localPlayer.ActiveInsect.Level >= 92)
                {
                   Title15.transform.Find("TitleItem").GetComponent<TitleItem>().level = 92;
                   Title15.transform.Find("TitleItem").GetComponent<TitleItem>().SetChallenge();
                }
                break;
            case DesignationsType.DT015:
                Title15.transform.Find("TitleItem").GetComponent<TitleItem>().SetUnlock();
                if (GameInfo.localPlayer.ActiveInsect.Level >= 95)
                {
                   Title16.transform.Find("TitleItem").GetComponent<TitleItem>().level = 95;
                   Title16.transform.Find("TitleItem").GetComponent<TitleItem>().SetChallenge();
                }
                break;
            case DesignationsType.DT016:
                Title16.transform.Find("TitleItem").GetComponent<TitleItem>().SetUnlock();
                if (GameInfo.localPlayer.ActiveInsect.Level >= 98)
                {
                    Title17.transform.Find("TitleItem").GetComponent<TitleItem>().level = 98;
                    Title17.transform.Find("TitleItem").GetComponent<TitleItem>().SetChallenge();
                }
                break;
            case DesignationsType.DT017:
                Title17.transform.Find("TitleItem").GetComponent<TitleItem>().SetUnlock();
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// 挑战设定
    /// </summary>
    void B_Yes()
    {

        // Set before any check, and cleared again on any path where the challenge cannot start.
        if (!IsButtonDown)
        {
            IsButtonDown = true;

            // Five power is the cost of a challenge, taken in StartChallengeBefore; with less, the
            // power dialog is swapped for the lack-of-power dialog and the button is re-enabled.
            if (GameInfo.localPlayer.Power >= 5)
            {
                // The maximum count and, below, the English designation name are both looked up by
                // the integer value of the designation that CurLevel maps to.
                var count = DesignationsHandler.designations_maxcount[(int)DesignationsHandler.CanGetWhatDesignation(CurLevel)];
                // A nonzero count needs the server check, whose result Update handles; a count of
                // 0 starts the challenge directly, without setting the opponent flag or user data.
                if (count != 0)
                {
                    connected = true;
                    // Instantiated without a parent, so this local position is also its world
                    // position.
                    loadingObj = Instantiate(Resources.Load("Prefabs/UI/loading")) as GameObject;
                    loadingObj.transform.localPosition = new Vector3(0, 0, -5);

                    // The coroutine runs on GameInfo.Instance rather than on this component and is
                    // given the same key that Update polls.
                    GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestDesignationCheck("RequestDesignationCheck", DesignationsHandler.designations_en[(int)DesignationsHandler.CanGetWhatDesignation(CurLevel)], count));
                }
                else
                {
                    InsectsWarDataInterface.Instance.ControlEngineConvertChallenge(DesignationsHandler.CanGetWhatDesignation(CurLevel));

                    if (InsectsWarDataInterface.Instance.InitializeChallengeComputerPlayer(ControlEngine.TargetChallengeDesignationsType))
                    {
                        StartChallengeBefore();
                    }
                    else
                    {
                        IsButtonDown = false;
                    }
                }
            }
            else
            {
                PowerDialog.transform.localScale = new Vector3(0, 0, 0);
                LackOfPowerDialog.transform.localScale = new Vector3(1, 1, 1);
                IsButtonDown = false;
            }
        }
    }

    void StartChallengeBefore()
    {
        GameInfo.localPlayer.Power = GameInfo.localPlayer.Power;
        // Encrypt receives power minus 5, taken before the next statement lowers the field by 5,
        // so both use the same post-cost number; e.g. 12 power gives 7 to both.
        Assets.InsectsWarGame.APlayer.Encrypt(GameInfo.localPlayer.Power - 5,Assets.InsectsWarGame.APlayer.POWER_ID);
        GameInfo.localPlayer.Power -= 5;
        // The flash effect plays during the 0.8-second wait before StartChallenge loads the scene.
        FlashGroup.GetComponent<TittleFlashGroup>().StartState();
        Invoke("StartChallenge", 0.8f);
    }

    /// <summary>
    /// Closes the notice that B_Yes shows when power is below 5.
    /// </summary>
    void CloseLackOfPowerDialog()
    {
        LackOfPowerDialog.transform.localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// GameInfo.LoadLevel is set before the asynchronous load of scene index 4 begins, so it is
    /// already in place when that scene starts.
    /// </summary>
    void StartChallenge()
    {
        GameInfo.LoadLevel = 2;
        Application.LoadLevelAsync(4);
    }

    /// <summary>
    /// Closes the power dialog without spending power; CurLevel keeps the value the title entry
    /// set.
    /// </summary>
    void B_No()
    {
        PowerDialog.transform.localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Called by TitleItem after it sets CurLevel; B_Yes and B_No then act on the dialog it shows.
    /// </summary>
    public void ShowPowerDialog()
    {
        PowerDialog.transform.localScale = new Vector3(1, 1, 1);
    }
}

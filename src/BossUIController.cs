/*
 * Drives the boss challenge screen. It shows the boss's gold, experience and power rewards, its
 * life bar, a refresh countdown and a challenge cooldown, plus a fate-friends panel for asking
 * help and sending thank-you gifts. Button handlers only start server coroutines through
 * DBCenterHandler.Home or set a state field. Update polls the JwwwRequests entries under fixed
 * string keys each frame and, when one is done, reads its result and changes the screen. Reward
 * collection and gift sending are small state machines that go request, confirm, end, and go back
 * to request when a confirm fails. SetBossInfo must run before Initial and before the first
 * Update, since both read the Monster field.
 */
using System;
using System.Collections.Generic;
using Assets;
using Assets.InsectsWarGame;
using Assets.InsectsWarGame.Entity;
using Assets.OO.Script_OO.Culture;
using UnityEngine;

public class BossUIController : MonoBehaviour
{
    public UIPanelManager mainUI;
    /// <summary>
    /// Name slots for fate friends. Index i here shows SceneInfo.FateFriends[i], so the list must
    /// hold at least as many entries as there are fate friends.
    /// </summary>
    public List<GameObject> HelperGroup = new List<GameObject>();
    /// <summary>
    /// Its local x scale is set to the boss's life ratio, from 0 to 1, by SetLifeProgress.
    /// </summary>
    public GameObject LifeProgressTiao;
    public GameObject B_Challenge;
    public GameObject B_SeekHelp;
    public GameObject B_ThankFriends;
    public GameObject B_ReceiveAwards;
    public GameObject G_ThankFriends;
    public GameObject G_SeekHelp;
    public GameObject Mail;
    public SpriteText F_CT_Minute;
    public SpriteText F_CT_Seconds;
    public SpriteText F_RT_Hour;
    public SpriteText F_RT_Minute;
    public SpriteText F_RT_Seconds;
    public SpriteText F_FriendsList;
    public SpriteText F_AttacksCount;
    public SpriteText F_Coin;
    public SpriteText F_Experience;
    public SpriteText F_Hp;
    public SpriteText F_FemainingProportion;
    public GameObject Logo_Gold;
    public GameObject Logo_Exp;
    public GameObject Logo_Hp;
    public GameObject Obj_ThankFriends;
    public GameObject FriendsGiftsDialog;
    public GameObject CoolingTime;
    public GameObject Logo_CanThank;
    public GameObject Logo_HasBeenRequested;
    public GameObject Logo_HaveToThank;
    public GameObject Logo_MayRequest;

    /// <summary>
    /// Local time of day when the component started. Both countdowns subtract it from the current
    /// time of day to get the seconds that have passed since the screen opened.
    /// </summary>
    private TimeSpan StartTime;
    /// <summary>
    /// Server time handed to Initial. Subtracted from the boss's RefreshTime and CoolingTime, it
    /// gives how long each countdown had left when the screen opened.
    /// </summary>
    private DateTime ServerTime;
    /// <summary>
    /// Boss whose numbers are on screen. SetBossInfo sets it, and SetRefreshTime compares it with
    /// SceneInfo.Monster to tell when a different boss has arrived.
    /// </summary>
    private MacheteMonster Monster;
    /// <summary>
    /// Set by the first SeekHelp call and not cleared in this class, so the invite request goes out
    /// at most once per instance.
    /// </summary>
    private bool InviteFriendsToHelp;
    /// <summary>
    /// While true, Update runs SetCoolingTime every frame. Initial sets it from the player's
    /// Cooling flag, and the "Cooling" reply sets it from the server result.
    /// </summary>
    private bool StartCoolingTime;
    /// <summary>
    /// Hp, Exp and Coin start as the boss's reward values and are counted down to zero by the score
    /// animation in Update. After that, the reward handler in Update adds whatever they hold to the
    /// player.
    /// </summary>
    private int Hp;
    private int Exp;
    private int Coin;
    /// <summary>
    /// Time since the last count-down step. It starts at its own threshold, so the first step can
    /// run on the first frame the count runs.
    /// </summary>
    private float timeSpace = 0.00001f;
    /// <summary>
    /// Time since the last flying icon was spawned. Icons appear at most once every 0.1 seconds
    /// while a count is running.
    /// </summary>
    private float CreatTimeSpace = 0.1f;
    /// <summary>
    /// Which reward count is running. GoToState sets it, and it falls back to Normal when a count
    /// reaches zero.
    /// </summary>
    private ScoreState _state = ScoreState.Normal;
    /// <summary>
    /// Reward claim machine: Request starts the server call, Comfirm waits for the reply, End
    /// applies the result, then it returns to Normal.
    /// </summary>
    private BossReceiveState _BossReceive = BossReceiveState.Normal;
    /// <summary>
    /// Gift sending machine, with the same steps as the reward claim machine, driven by the
    /// GiftPacks button.
    /// </summary>
    private GiftPacksState _GiftPacks = GiftPacksState.Normal;

    /// <summary>
    /// True while a count step has just run, which allows icon spawning. A count reaching zero
    /// clears it.
    /// </summary>
    private bool isCreat;
    /// <summary>
    /// Loading overlay created by ReceiveAwards or GiftPacks. It is destroyed when either machine
    /// reaches End.
    /// </summary>
    private GameObject loadingObj;
    public GameObject HarvestSpree;
    public GameObject LoveSpree;
    public GameObject WealthSpree;
    /// <summary>
    /// Chosen gift pack: 1 from Love, 2 from Wealth, 3 from Harvest, and 0 once ThankFriends or
    /// Reset has run.
    /// </summary>
    private int SelectID;

    private enum ScoreState
    {
        Normal,
        Coin,
        Exp,
        Hp,
        End
    }

    private enum BossReceiveState
    {
        Normal,
        Request,
        Comfirm,
        End
    }

    private enum GiftPacksState
    {
        Normal,
        Request,
        Comfirm,
        End
    }

    private void Start()
    {
        // Both countdowns measure from here, so this must run before the first Update frame. Unity
        // calls Start first.
        StartTime = DateTime.Now.TimeOfDay;
    }

    private void Update()
    {
        //刷新时间
        SetRefreshTime();

        //是否邀请好友助战
        if (DBCenterHandler.Home.JwwwRequests.ContainsKey("ITH") && DBCenterHandler.Home.JwwwRequests["ITH"].isDone)
        {
            // The "ITH" entry is checked every frame once it is done, so this success branch can
            // run again on later frames.
            if (DBCenterHandler.Home.InviteFriendsToHelpSucceed("ITH"))
            {
                B_SeekHelp.transform.localPosition = new Vector3(-183, -82, -1);
                Mail.GetComponent<MailMove>().MailFly();
            }
        }

        //判断冷却时间
        if (StartCoolingTime)
        {
            SetCoolingTime();
        }
        //挑战冷却请求
        if (DBCenterHandler.Home.JwwwRequests.ContainsKey("Cooling") && DBCenterHandler.Home.JwwwRequests["Cooling"].isDone)
        {
            // Success both starts the cooldown display and leaves this scene. It marks the boss
            // screen as left, switches the control mode to the boss fight, sets up the fight data
            // and loads scene 4 asynchronously.
            StartCoolingTime = DBCenterHandler.Home.CoolDowmPlayerMacheteMonsterSucceed("Cooling");
            if (StartCoolingTime)
            {
                SceneInfo.EnterBossUI = false;
                ControlEngine.Mode = InsectsWarMode.MacheteMonster;
                InsectsWarDataInterface.Instance.InitializeMacheteMonster();
                GameInfo.LoadLevel = 2;
                Application.LoadLevelAsync(4);
            }
        }
        //取消冷却请求
        if (DBCenterHandler.Home.JwwwRequests.ContainsKey("UnCooling") && DBCenterHandler.Home.JwwwRequests["UnCooling"].isDone)
        {
            // When the server confirms the cooldown is cleared, fresh boss data is requested under
            // "Boss". The block below then redraws the screen from it.
            if (DBCenterHandler.Home.UnCoolDowmPlayerMacheteMonsterSucceed("UnCooling"))
            {
                GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestMacheteMonsterInformation("Boss"));
            }
        }
        if (DBCenterHandler.Home.JwwwRequests.ContainsKey("Boss") && DBCenterHandler.Home.JwwwRequests["Boss"].isDone)
        {
            // A null result leaves the screen as it was. Otherwise the player's stored boss is
            // replaced and every label is rebuilt through SetBossInfo.
            MacheteMonster mmg = DBCenterHandler.Home.GetMacheteMonsterData("Boss");
            if (mmg != null)
            {
                //刷新数据
                GameInfo.localPlayer.MacheteMonster = mmg;
                MacheteMonster monster = GameInfo.localPlayer.MacheteMonster;
                DateTime servertime = SceneInfo.ServerTime;
                //刷新界面
                SetBossInfo(monster);
            }
        }

        //计分
        timeSpace += Time.deltaTime;
        CreatTimeSpace += Time.deltaTime;
        // Count-down animation. Each frame takes one step off the active value, and the step size
        // depends on how large the value still is: 1000 from 10000 up, 100 from 1000, 10 from 10,
        // and 1 below 10. For example, 12345 goes 11345, 10345, 9345 and on by hundreds to 945, by
        // tens to 5, then by ones to 0.
        switch (_state)
        {
            case ScoreState.Normal:
                break;
            case ScoreState.Coin:
                // Because the threshold matches the starting value and is reset to 0, a step runs
                // on almost every frame. The speed therefore depends on frame rate.
                if (timeSpace > 0.00001f && Coin > 0)
                {
                    timeSpace = 0;
                    if (Coin >= 10000)
                    {
                        Coin -= 1000;
                    }
                    else if (Coin >= 1000 && Coin < 10000)
                    {
                        Coin -= 100;
                    }
                    else if (Coin >= 10 && Coin < 1000)
                    {
                        Coin -= 10;
                    }
                    else if (Coin >= 0 && Coin < 10)
                    {
                        Coin -= 1;
                    }
                    F_Coin.Text = "金币："+Coin.ToString();
                    isCreat = true;
                }
                else if (Coin == 0)
                {
                    isCreat = false;
                    _state = ScoreState.Normal;
                    Logo_Gold.GetComponent<LogoScale>().StopScale();
                    Logo_Exp.GetComponent<LogoScale>().StartScale();
                }
                if (CreatTimeSpace > 0.1f && isCreat)
                {
                    CreatTimeSpace = 0;
                    // Each fly prefab is created at the position stored in the prefab, with no
                    // parent set here.
                    var Obj_Fly_Gold = Instantiate(Resources.Load("Prefab/Fly_Gold")) as GameObject;
                }
                break;
            case ScoreState.Exp:
                if (timeSpace > 0.00001f && Exp > 0)
                {
                    timeSpace = 0;
                    if (Exp >= 10000)
                    {
                        Exp -= 1000;
                    }
                    else if (Exp >= 1000 && Exp < 10000)
                    {
                        Exp -= 100;
                    }
                    else if (Exp >= 10 && Exp < 1000)
                    {
                        Exp -= 10;
                    }
                    else if (Exp >= 0 && Exp < 10)
                    {
                        Exp -= 1;
                    }
                    F_Experience.Text = "经验："+Exp.ToString();
                    isCreat = true;
                }
                else if (Exp == 0)
                {
                    isCreat = false;
                    _state = ScoreState.Normal;
                    Logo_Exp.GetComponent<LogoScale>().StopScale();
                    Logo_Hp.GetComponent<LogoScale>().StartScale();
                }
                if (CreatTimeSpace > 0.1f && isCreat)
                {
                    CreatTimeSpace = 0;
                    var Obj_Fly_Exp = Instantiate(Resources.Load("Prefab/Fly_Exp")) as GameObject;
                }
                break;
            case ScoreState.Hp:
                if (timeSpace > 0.00001f && Hp > 0)
                {
                    timeSpace = 0;
                    if (Hp >= 10000)
                    {
                        Hp -= 1000;
                    }
                    else if (Hp >= 1000 && Hp < 10000)
                    {
                        Hp -= 100;
                    }
                    else if (Hp >= 10 && Hp < 1000)
                    {
                        Hp -= 10;
                    }
                    else if (Hp >= 0 && Hp < 10)
                    {
                        Hp -= 1;
                    }
                    F_Hp.Text = "体力："+Hp.ToString();
                    isCreat = true;
                }
                else if (Hp == 0)
                {
                    isCreat = false;
                    Logo_Hp.GetComponent<LogoScale>().StopScale();
                    _state = ScoreState.End;
                }
                if (CreatTimeSpace > 0.1f && isCreat)
                {
                    CreatTimeSpace = 0;
                    var Obj_Fly_Hp = Instantiate(Resources.Load("Prefab/Fly_Hp")) as GameObject;
                }
                break;
            case ScoreState.End:
                // Shrinks the receive-awards button to zero scale over 0.3 seconds after a 0.5
                // second delay, then drops back to Normal so this runs only once.
                iTween.ScaleTo(B_ReceiveAwards, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.3f, "easetype", iTween.EaseType.linear, "delay", 0.5f));
                _state = ScoreState.Normal;
                break;
            default:
                break;
        }

        //对应处理
        switch (_BossReceive)
        {
            //闲置状态
            case BossReceiveState.Normal:
                break;
            //申请状态
            case BossReceiveState.Request:
                // A request already pending under "BossReceive" is not started twice. Either way,
                // the machine moves on to wait for a reply.
                if (!DBCenterHandler.Home.JwwwRequests.ContainsKey("BossReceive"))
                {
                    GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestMacheteMonsterAward("BossReceive"));
                }
                _BossReceive = BossReceiveState.Comfirm;
                break;
            //确认状态
            case BossReceiveState.Comfirm:
                // Nothing changes until the reply is done. A failed confirm goes back to Request,
                // which sends a new request only if the old entry is gone.
                if (DBCenterHandler.Home.JwwwRequests.ContainsKey("BossReceive") && DBCenterHandler.Home.JwwwRequests["BossReceive"].isDone)
                {
                    var receive = DBCenterHandler.Home.ComfirmMacheteMonsterAward("BossReceive");
                    if (receive)
                    {
                        _BossReceive = BossReceiveState.End;
                        //更新数据
                        APlayer.Encrypt(GameInfo.localPlayer.Coin + Coin, APlayer.COIN_ID);
                        GameInfo.localPlayer.Coin += Coin;
                        GameInfo.localPlayer.Power = GameInfo.localPlayer.Power;
                        APlayer.Encrypt(GameInfo.localPlayer.Power + Hp, APlayer.POWER_ID);
                        GameInfo.localPlayer.Power += Hp;
                        // The experience reward goes through the insect level call instead of
                        // being added to a player field.
                        ControlEngine.SetPlayerWarInsectLevel(Exp);
                    }
                    else
                    {
                        _BossReceive = BossReceiveState.Request;
                    }
                }
                break;
            //完成状态
            case BossReceiveState.End:
                // Marks the reward as taken on both the player's boss copy and the scene's boss
                // copy, then restarts the gold logo effect that leads the count-down chain.
                Destroy(loadingObj);
                Logo_Gold.GetComponent<LogoScale>().StartScale();
                GameInfo.localPlayer.MacheteMonster.Awarded = 1;
                SceneInfo.Monster.Awarded = 1;
                _BossReceive = BossReceiveState.Normal;
                break;
            default:
                break;
        }

        switch (_GiftPacks)
        {
            //闲置状态
            case GiftPacksState.Normal:
                break;
            //申请状态
            case GiftPacksState.Request:
                // Gift roll. The number from Next(0, 100) lies between 0 and 99, so the first
                // branch of each pack wins on 31 of 100 values. Gift type 0 pays 20% of Gold, type
                // 1 pays 20% of Experience and type 2 pays 20% of Power, truncated. For example,
                // Power 250 gives 50.
                var r = new System.Random();
                var dRt1 = r.NextDouble();
                var nRt2 = r.Next(0, 100);
                int iAwardType = 0, iGiftType = 0, iCount = 0;
                // Love sends award type 1, Wealth sends 0 and Harvest sends 2, each with its own
                // pair of gift types. With SelectID 0, the request goes out with all three values
                // at zero.
                if (SelectID == 1)
                {
                    iAwardType = 1;
                    if (nRt2 <= 30)
                    {
                        iGiftType = 1;
                        iCount = (int)(Monster.Experience * 0.2);
                    }
                    else
                    {
                        iGiftType = 2;
                        iCount = (int)(Monster.Power * 0.2);
                    }
                }
                else if (SelectID == 2)
                {
                    iAwardType = 0;
                    if (nRt2 <= 30)
                    {
                        iGiftType = 2;
                        iCount = (int)(Monster.Power * 0.2);
                    }
                    else
                    {
                        iGiftType = 0;
                        iCount = (int)(Monster.Gold * 0.2);
                    }
                }
                else if (SelectID == 3)
                {
                    iAwardType = 2;
                    if (nRt2 <= 30)
                    {
                        iGiftType = 0;
                        iCount = (int)(Monster.Gold * 0.2);
                    }
                    else
                    {
                        iGiftType = 1;
                        iCount = (int)(Monster.Experience * 0.2);
                    }
                }
                // A new roll is made every time this state runs, including retries after a failed
                // confirm. Only a call that actually starts a request sends its numbers.
                if (!DBCenterHandler.Home.JwwwRequests.ContainsKey("GiftPacks"))
                {
                    GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestSendFriendHelpersGift("GiftPacks", iAwardType, iGiftType, iCount));
                }
                _GiftPacks = GiftPacksState.Comfirm;
                break;
            //确认状态
            case GiftPacksState.Comfirm:
                if (DBCenterHandler.Home.JwwwRequests.ContainsKey("GiftPacks") && DBCenterHandler.Home.JwwwRequests["GiftPacks"].isDone)
                {
                    var receive = DBCenterHandler.Home.ComfirmSendFriendHelpersGift("GiftPacks");
                    if (receive)
                    {
                        _GiftPacks = GiftPacksState.End;
                    }
                    else
                    {
                        _GiftPacks = GiftPacksState.Request;
                    }
                }
                break;
            //完成状态
            case GiftPacksState.End:
                Destroy(loadingObj);
                // Plays the chosen pack's selected effect and stops its scaling. Reset then runs
                // 1.3 seconds later to close the panels.
                if (SelectID == 1)
                {
                    LoveSpree.GetComponent<SpreeSelected>().StartState();
                    LoveSpree.GetComponent<SpreeScale>().StopScale();
                }
                else if (SelectID == 2)
                {
                    WealthSpree.GetComponent<SpreeSelected>().StartState();
                    WealthSpree.GetComponent<SpreeScale>().StopScale();
                }
                else if (SelectID == 3)
                {
                    HarvestSpree.GetComponent<SpreeSelected>().StartState();
                    HarvestSpree.GetComponent<SpreeScale>().StopScale();
                }
                // Invoke calls Reset by name, so renaming that method would silently stop the
                // reset.
                Invoke("Reset", 1.3f);
                _GiftPacks = GiftPacksState.Normal;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Starts the "ITH" invite request and swaps the seek-help buttons at once, without waiting for
    /// the reply. Update reacts to the reply with the mail animation.
    /// </summary>
    private void SeekHelp()
    {
        if (InviteFriendsToHelp == false)
        {
            InviteFriendsToHelp = true;
            GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.InviteFriendsToHelp("ITH"));
            G_SeekHelp.transform.localPosition = new Vector3(-70, -82, -1);
            B_SeekHelp.transform.localPosition = new Vector3(-183, -82, -1);
            G_ThankFriends.transform.localPosition = new Vector3(-183, -82, -1);
            B_ThankFriends.transform.localPosition = new Vector3(-183, -82, -1);
        }
    }

    /// <summary>
    /// Sets the achievement flag only the first time, then asks the server to start the cooldown.
    /// Update loads the fight scene once the "Cooling" reply succeeds.
    /// </summary>
    private void Challenge()
    {
        //鼓舞勇气
        if (GameInfo.localPlayer.PlayerAchievement.UnityAndCourage == 0)
        {
            GameInfo.localPlayer.PlayerAchievement.UnityAndCourage = 1;
        }
        //请求开始冷却
        GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.CoolDowmPlayerMacheteMonster("Cooling"));
        // Moves the challenge button to x 177, the position it also takes while cooling or after
        // the boss is dead, so it cannot be pressed twice while the request is pending.
        B_Challenge.transform.localPosition = new Vector3(177, -78, -2);
    }

    /// <summary>
    /// Kicks off the reward claim machine in Update and shows a loading overlay above the UI. The
    /// overlay is destroyed when the machine reaches End.
    /// </summary>
    private void ReceiveAwards()
    {
        //开始领取奖励
        _BossReceive = BossReceiveState.Request;
        loadingObj = Instantiate(Resources.Load("Prefabs/UI/loading")) as GameObject;
        loadingObj.transform.localPosition = new Vector3(0, 0, -5);
    }

    /// <summary>
    /// Clears any earlier pack choice and slides the thank-friends panel to the centre over 0.2
    /// seconds. Reset later moves it back to y 202.
    /// </summary>
    private void ThankFriends()
    {
        //感谢好友
        if (GameInfo.localPlayer.PlayerAchievement.FriendsOfThanks == 0)
        {
            GameInfo.localPlayer.PlayerAchievement.FriendsOfThanks = 1;
        }
        SelectID = 0; 
        iTween.MoveTo(Obj_ThankFriends, iTween.Hash("position", new Vector3(0, 0, -4), "time", 0.2f, "easetype", iTween.EaseType.linear));
    }

    /// <summary>
    /// Starts the gift machine with whatever SelectID holds at the time, so a pack should be picked
    /// first through Love, Wealth or Harvest.
    /// </summary>
    private void GiftPacks()
    {
        //感谢好友
        _GiftPacks = GiftPacksState.Request;
        loadingObj = Instantiate(Resources.Load("Prefabs/UI/loading")) as GameObject;
        loadingObj.transform.localPosition = new Vector3(0, 0, -5);
    }
    
    /// <summary>
    /// Love, Harvest and Wealth each record their pack id and make only that pack's icon scale.
    /// </summary>
    private void Love()
    {
        SelectID = 1;
        LoveSpree.GetComponent<SpreeScale>().StartScale();
        HarvestSpree.GetComponent<SpreeScale>().StopScale();
        WealthSpree.GetComponent<SpreeScale>().StopScale();
    }

    private void Harvest()
    {
        SelectID = 3;
        HarvestSpree.GetComponent<SpreeScale>().StartScale();
        WealthSpree.GetComponent<SpreeScale>().StopScale();
        LoveSpree.GetComponent<SpreeScale>().StopScale();
    }

    private void Wealth()
    {
        SelectID = 2;
        WealthSpree.GetComponent<SpreeScale>().StartScale();
        LoveSpree.GetComponent<SpreeScale>().StopScale();
        HarvestSpree.GetComponent<SpreeScale>().StopScale();
    }

    /// <summary>
    /// Closes the thank-friends flow. Both dialogs shrink over 0.3 seconds, then after 0.4 seconds
    /// the panel jumps back to y 202 at full scale, ready for ThankFriends to slide it in again.
    /// </summary>
    private void Reset()
    {
        SelectID = 0;
        //重置按钮
        G_ThankFriends.transform.localPosition = new Vector3(-70, -82, -1);
        B_ThankFriends.transform.localPosition = new Vector3(-183, -82, -1);
        B_SeekHelp.transform.localPosition = new Vector3(-183, -82, -1);
        G_SeekHelp.transform.localPosition = new Vector3(-183, -82, -1);
        //缩放好友面板
        iTween.ScaleTo(FriendsGiftsDialog, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(Obj_ThankFriends, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.3f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(Obj_ThankFriends, iTween.Hash("position", new Vector3(0, 202, -4), "time", 0f, "easetype", iTween.EaseType.linear, "delay", 0.4f));
        iTween.ScaleTo(Obj_ThankFriends, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0, "easetype", iTween.EaseType.linear, "delay", 0.4f));
    }

    /// <summary>
    /// Loads a boss into the screen. It resets the three count-down values to the boss's full
    /// rewards and rewrites their labels, the attack count and the life bar. Any count animation
    /// still running carries on from the new values.
    /// </summary>
    public void SetBossInfo(MacheteMonster monster)
    {
        Monster = monster;
        Coin = Monster.Gold;
        Exp = Monster.Experience;
        Hp = Monster.Power;

        F_Coin.Text = "金币："+Coin.ToString();
        F_Experience.Text = "经验："+Exp.ToString();
        F_Hp.Text = "体力："+Hp.ToString();

        F_AttacksCount.Text = Monster.DayAttacked.ToString();
        //进度条设置
        SetLifeProgress(Monster.CurrentLife, Monster.MaxLife);
        //领取奖励状态
        if (Monster.CurrentLife == 0 && Monster.Awarded == 0)
        {
            B_ReceiveAwards.transform.localPosition = new Vector3(110, -78, -2);
            B_Challenge.transform.localPosition = new Vector3(177, -78, -2);
        }
        else
        {
            B_ReceiveAwards.transform.localPosition = new Vector3(177, -78, -2);
        }
    }

    /// <summary>
    /// Sets the bar's x scale to current life over max life, and the label to that ratio as a
    /// truncated percent. For example, 750 of 1000 gives scale 0.75 and "75%". At zero or less life
    /// the bar is forced to 0.
    /// </summary>
    private void SetLifeProgress(float num, long CurrentLevelMaxExperience)
    {
        //进度条比例
        var radio = num / CurrentLevelMaxExperience;
        if (num <= 0)
        {
            LifeProgressTiao.transform.localScale = new Vector3(0, 1, 1);
        }
        else
        {
            LifeProgressTiao.transform.localScale = new Vector3(radio, 1, 1);
        }
        F_FemainingProportion.Text = "剩余比例  " + (int)(radio * 100) + "%";
    }

    /// <summary>
    /// Chooses the friend list and the one visible status logo from the boss's SendGift value: 0
    /// lists friends who can be asked, 1 lists friends already asked, and 2 lists friends already
    /// thanked. Each case puts exactly one of the four help and thank buttons at x -70 and the rest
    /// at -183.
    /// </summary>
    private void GetFateFriendsState()
    {
        if (SceneInfo.FateFriends.Count == 0)
        {
            //缘分好友读取为空
            F_FriendsList.Text = "添加缘分好友，可请求帮助";
        }
        else
        {
            //设置后台数据
            if (Monster.SendGift == 0)
            {
                SetMayRequestList();
                Logo_MayRequest.transform.localScale = new Vector3(1, 1, 1);
                Logo_CanThank.transform.localScale = new Vector3(0, 0, 0);
                Logo_HasBeenRequested.transform.localScale = new Vector3(0, 0, 0);
                Logo_HaveToThank.transform.localScale = new Vector3(0, 0, 0);
                B_SeekHelp.transform.localPosition = new Vector3(-70, -82, -1);
                B_ThankFriends.transform.localPosition = new Vector3(-183, -82, -1);
                G_ThankFriends.transform.localPosition = new Vector3(-183, -82, -1);
                G_SeekHelp.transform.localPosition = new Vector3(-183, -82, -1);
            }
            else if (Monster.SendGift == 1)
            {
                SetHasBeenRequestedList();
                Logo_HasBeenRequested.transform.localScale = new Vector3(1, 1, 1);
                Logo_CanThank.transform.localScale = new Vector3(0, 0, 0);
                Logo_MayRequest.transform.localScale = new Vector3(0, 0, 0);
                Logo_HaveToThank.transform.localScale = new Vector3(0, 0, 0);
                G_SeekHelp.transform.localPosition = new Vector3(-70, -82, -1);
                B_SeekHelp.transform.localPosition = new Vector3(-183, -82, -1);
                G_ThankFriends.transform.localPosition = new Vector3(-183, -82, -1);
                B_ThankFriends.transform.localPosition = new Vector3(-183, -82, -1);
            }
            else if (Monster.SendGift == 2)
            {
                SetHaveToThankList();
                Logo_CanThank.transform.localScale = new Vector3(1, 1, 1);
                Logo_HaveToThank.transform.localScale = new Vector3(0, 0, 0);
                Logo_MayRequest.transform.localScale = new Vector3(0, 0, 0);
                Logo_HasBeenRequested.transform.localScale = new Vector3(0, 0, 0);
                G_ThankFriends.transform.localPosition = new Vector3(-70, -82, -1);
                B_ThankFriends.transform.localPosition = new Vector3(-183, -82, -1);
                B_SeekHelp.transform.localPosition = new Vector3(-183, -82, -1);
                G_SeekHelp.transform.localPosition = new Vector3(-183, -82, -1);

            }
            // Checked after the SendGift cases, so a dead boss with SendGift 1 overrides that
            // case's result and shows the list of friends who can be thanked, with the thank
            // button at -70.
            if (Monster.CurrentLife == 0 && Monster.SendGift == 1)
            {
                SetCanThankList();
                Logo_HaveToThank.transform.localScale = new Vector3(1, 1, 1);
                Logo_CanThank.transform.localScale = new Vector3(0, 0, 0);
                Logo_MayRequest.transform.localScale = new Vector3(0, 0, 0);
                Logo_HasBeenRequested.transform.localScale = new Vector3(0, 0, 0);
                B_ThankFriends.transform.localPosition = new Vector3(-70, -82, -1);
                B_SeekHelp.transform.localPosition = new Vector3(-183, -82, -1);
                G_ThankFriends.transform.localPosition = new Vector3(-183, -82, -1);
                G_SeekHelp.transform.localPosition = new Vector3(-183, -82, -1);
            }
        }
    }

    /// <summary>
    /// The four list builders share one shape. Each clears every slot, then fills slot i for each
    /// friend whose HelpOrAssistance matches the list: 0 can ask, 1 asked, 2 can thank, 3 thanked.
    /// Non-matching friends leave their slot empty rather than closing gaps.
    /// </summary>
    private void SetMayRequestList()
    {
        F_FriendsList.Text = "缘分好友（可请求）";
        for (int i = 0; i < HelperGroup.Count; i++)
        {
            HelperGroup[i].GetComponent<HelperName>().ClearInfo();
        }
        for (int i = 0; i < SceneInfo.FateFriends.Count; i++)
        {
            if (SceneInfo.FateFriends[i].HelpOrAssistance == 0)
            {
                HelperGroup[i].GetComponent<HelperName>().
                SetHelperInfo(SceneInfo.FateFriends[i].FirendName.ToString(), SceneInfo.FateFriends[i].HelpOrAssistance);
            }
        }
    }

    private void SetHasBeenRequestedList()
    {
        F_FriendsList.Text = "缘分好友（已请求）";
        for (int i = 0; i < HelperGroup.Count; i++)
        {
            HelperGroup[i].GetComponent<HelperName>().ClearInfo();
        }
        for (int i = 0; i < SceneInfo.FateFriends.Count; i++)
        {
            if (SceneInfo.FateFriends[i].HelpOrAssistance == 1)
            {
                HelperGroup[i].GetComponent<HelperName>().
                SetHelperInfo(SceneInfo.FateFriends[i].FirendName.ToString(), SceneInfo.FateFriends[i].HelpOrAssistance);
            }
        }
    }

    private void SetCanThankList()
    {
        F_FriendsList.Text = "缘分好友（可感谢）";
        for (int i = 0; i < HelperGroup.Count; i++)
        {
            HelperGroup[i].GetComponent<HelperName>().ClearInfo();
        }
        for (int i = 0; i < SceneInfo.FateFriends.Count; i++)
        {
            if (SceneInfo.FateFriends[i].HelpOrAssistance == 2)
            {
                HelperGroup[i].GetComponent<HelperName>().
                SetHelperInfo(SceneInfo.FateFriends[i].FirendName.ToString(), SceneInfo.FateFriends[i].HelpOrAssistance);
            }
        }
    }

    private void SetHaveToThankList()
    {
        F_FriendsList.Text = "缘分好友（已感谢）";
        for (int i = 0; i < HelperGroup.Count; i++)
        {
            HelperGroup[i].GetComponent<HelperName>().ClearInfo();
        }
        for (int i = 0; i < SceneInfo.FateFriends.Count; i++)
        {
            if (SceneInfo.FateFriends[i].HelpOrAssistance == 3)
            {
                HelperGroup[i].GetComponent<HelperName>().
                SetHelperInfo(SceneInfo.FateFriends[i].FirendName.ToString(), SceneInfo.FateFriends[i].HelpOrAssistance);
            }
        }
    }
    
    /// <summary>
    /// Called with 1, 2 or 3 to start the coin, experience or power count. Any other id leaves the
    /// current count running.
    /// </summary>
    public void GoToState(int id)
    {
        switch (id)
        {
            case 1:
                _state = ScoreState.Coin;
                break;
            case 2:
                _state = ScoreState.Exp;
                break;
            case 3:
                _state = ScoreState.Hp;
                break;
            default:
                break;
        }
    }
   
    /// <summary>
    /// Must run after SetBossInfo, since it reads Monster. A living boss whose player copy has
    /// Cooling 1 starts the cooldown display with the challenge button at 177. A living boss
    /// without cooldown gets the button at 110 with the timer hidden. A dead boss keeps the button
    /// at 177 with the timer hidden.
    /// </summary>
    public void Initial(DateTime serverTime)
    {
        ServerTime = serverTime;
        //初始挑战按钮位置
        if (Monster.CurrentLife > 0)
        {
            if (GameInfo.localPlayer.MacheteMonster.Cooling == 1)
            {
                //开始冷却
                StartCoolingTime = true;
                B_Challenge.transform.localPosition = new Vector3(177, -78, -2);
                CoolingTime.transform.localScale = new Vector3(1, 1, 1);
                F_CT_Minute.transform.localScale = new Vector3(1, 1, 1);
                F_CT_Seconds.transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                B_Challenge.transform.localPosition = new Vector3(110, -78, -2);
                CoolingTime.transform.localScale = new Vector3(0, 0, 0);
                F_CT_Minute.transform.localScale = new Vector3(0, 0, 0);
                F_CT_Seconds.transform.localScale = new Vector3(0, 0, 0);
            }
        }
        else
        {
            B_Challenge.transform.localPosition = new Vector3(177, -78, -2);
            CoolingTime.transform.localScale = new Vector3(0, 0, 0);
            F_CT_Minute.transform.localScale = new Vector3(0, 0, 0);
            F_CT_Seconds.transform.localScale = new Vector3(0, 0, 0);
        }
        GetFateFriendsState();
    }
    
    /// <summary>
    /// Runs every frame from Update. Time left is the server-side gap between the refresh time and
    /// the server time, minus the local seconds since Start. Only the hour, minute and second parts
    /// of each span are counted, so whole days are left out.
    /// </summary>
    public void SetRefreshTime()
    {
        //服务器刷新时间
        TimeSpan deadLine = Monster.RefreshTime - ServerTime;
        //本地时间
        var now = DateTime.Now.TimeOfDay;
        //初始本地时间
        TimeSpan timeSpan = now - StartTime;

        int nowSeconds = timeSpan.Hours * 3600 + timeSpan.Minutes * 60 + timeSpan.Seconds;
        int endTime = deadLine.Hours * 3600 + deadLine.Minutes * 60 + deadLine.Seconds;

        //重置剩余时间
        if (nowSeconds < endTime)
        {
            // Splits the remaining seconds into two-digit fields. For example, a gap of 1 h 30 min
            // with 100 s passed gives 5300 s, shown as 01, 28 and 20.
            int intervalSeconds = endTime - nowSeconds;
            int hours = intervalSeconds / 60 / 60;
            int minute = intervalSeconds % 3600 / 60;
            int second = intervalSeconds % 3600 % 60;
            if (hours < 10)
            {
                F_RT_Hour.Text = "0" + hours;
            }
            else
            {
                F_RT_Hour.Text = "" + hours;
            }
            if (minute < 10)
            {
                F_RT_Minute.Text = "0" + minute;
            }
            else
            {
                F_RT_Minute.Text = "" + minute; ;
            }
            if (second < 10)
            {
                F_RT_Seconds.Text = "0" + second;
            }
            else
            {
                F_RT_Seconds.Text = "" + second;
            }
        }
        else
        {
            // When the time has run out, the screen is redrawn from SceneInfo.Monster once each
            // time it holds a different boss than the one shown.
            var Boss = SceneInfo.Monster;
            if (Boss != Monster)
            {
                SetBossInfo(Boss);
            }
        }
    }
    
    /// <summary>
    /// Same countdown method as SetRefreshTime, but only minutes and seconds are counted. For
    /// example, a 5-minute gap with 75 s passed leaves 225 s, shown as 03 and 45.
    /// </summary>
    private void SetCoolingTime()
    {
        //服务器冷却时间
        TimeSpan deadLine = Monster.CoolingTime - ServerTime;
        //本地时间
        var now = DateTime.Now.TimeOfDay;
        //初始本地时间
        TimeSpan timeSpan = now - StartTime;

        int nowSeconds = timeSpan.Minutes * 60 + timeSpan.Seconds;
        int endTime = deadLine.Minutes * 60 + deadLine.Seconds;

        //重置剩余时间
        if (nowSeconds < endTime)
        {
            int intervalSeconds = endTime - nowSeconds;
            int minute = intervalSeconds / 60;
            int second = intervalSeconds % 60;
            if (minute < 10)
            {
                F_CT_Minute.Text = "0" + minute;
            }
            else
            {
                F_CT_Minute.Text = "" + minute; ;
            }
            if (second < 10)
            {
                F_CT_Seconds.Text = "0" + second;
            }
            else
            {
                F_CT_Seconds.Text = "" + second;
            }
        }
        else
        {
            //开始结束冷却
            StartCoolingTime = false;
            B_Challenge.transform.localPosition = new Vector3(110, -78, -2);
            //开始取消冷却
            GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.UnCoolDowmPlayerMacheteMonster("UnCooling"));
            CoolingTime.transform.localScale = new Vector3(0, 0, 0);
            F_CT_Minute.transform.localScale = new Vector3(0, 0, 0);
            F_CT_Seconds.transform.localScale = new Vector3(0, 0, 0);
        }
    }
}

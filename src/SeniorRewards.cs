/*
 * Runs a pick-a-card reward screen as a per-frame state machine. Update switches on _state; each
 * branch waits on a timer or on card states, then moves to the next state, and the Upgrade state
 * runs a second machine over _upgradeState. DownStart starts a round by setting Shuffle. Shuffle
 * deals three cards with random experience values, ClickCheck records the picked card, and
 * ResultWait then either ends with buttons or, when the pending experience would pass the level
 * threshold, goes through Result2, CreatExpCard and CreatCard into Upgrade, which grants coins,
 * power and, in the final round, diamonds. Picked experience collects in _sum_exp_value until an
 * exit point passes it to ControlEngine.SetPlayerWarInsectLevel and zeroes it. Afterwards
 * ShowANTip chains the XX1 to XX3 animations, and Next, Again and Challenge start another trials
 * stage, with ChallengeUpdate polling each frame for the server reply before loading scene index
 * 4.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.OO.Script_OO.Culture;

//大奖
public class SeniorRewards : MonoBehaviour
{
#region 0123456789
#region 状态定义
    /// <summary>
    /// Sub-steps of the Upgrade state, walked by the inner switch in Update in the order Wait,
    /// CardMove, ShowTip, ShowDataPanel, ShowButton. Each step moves on once _time_space passes its
    /// delay.
    /// </summary>
    public enum UpgradeState
    {
        Wait = 0,       //等待
        CardMove,       //卡片闪动
        ShowTip,        //提升层数
        ShowDataPanel,  //提升属性数值面板
        ShowButton,     //刷新按钮
        Over,
    }
    /// <summary>
    /// Top-level states driven by Update. Start and Over do nothing per frame, and Start is left
    /// only when DownStart or the State setter assigns another state.
    /// </summary>
    public enum SeniorRewardsState
    {
        Start = 0,          //开始 
        Shuffle,            //洗牌 
        CheckClick,         //检查点击 
        CheckClickWait,     //检查点击等待 
        ResultWait,         //结果要点后面的 的等待
        CreatCard,          //创建卡片
        Result0,            //结果 
        Result1,        
        Result2,        
        Upgrade,            //升级 
        ButtonClick,        //按钮点击 
        ButtonClickWait,    //按钮点击等待
        Over,               //结束 
    }

    #endregion

    #region inspector
    /// <summary>
    /// BOX0 to BOX2 supply the three slot positions that Shuffle copies into _card_ve_arr. CARDSBOX
    /// becomes the parent of every card instantiated here.
    /// </summary>
    public GameObject BOX0, BOX1, BOX2, CARDSBOX;
    /// <summary>
    /// In the ButtonClick state these buttons are matched against the raycast hit object. BUTTON0
    /// buys another deal for one diamond, while BUTTON1 and BUTTON2 both apply the pending
    /// experience and end the screen. loading is shown and hidden by scaling it between 1 and 0.
    /// </summary>
    public GameObject BUTTON0, BUTTON1, BUTTON2, EXPRESULT, TIP0, UPGRADETIP, UPGRADEDATAPANEL, UL, loading;
    public GameObject PowerDialog;
    public SpriteText F_DialogDescription;
    public Material Trials;

    public GameObject XX1, XX2, XX3, R3, R4, NextBt, AgainBt;
    public GameObject FlashGroup;
    public GameObject LackOfPowerDialog;
    #endregion

    #region static
    /// <summary>
    /// Copied from the active insect's level and experience in Start, before this screen applies
    /// any experience.
    /// </summary>
    public static int current_level = 0;
    public static long current_exp = 0;
    public static int[] RoundGameTimes = new int[]{ 2,2,2,2,2,2,2,3,3,3,3,3,
    4,4,4,4,5,5,5,6,6,6,6,7,7,7,8,8,8,8,9,9,9,10,10,10,11,11,11,11,12,12,12,13,13,13,
    14,14,14,14,15,15,15,16,16,16,17,17,17,18,18,18,18,19,19,19,20,20,20,21,21,21,22,
    22,22,22,23,23,23,24,24,24,25,25,25,26,26,26,27,27,27,27,28,28,28,29,29,29,30,30 };
    #endregion
    
    //属性 升级状态 get set
    private UpgradeState _upgradeState = UpgradeState.Wait;
    /// <summary>
    /// Exposes the Upgrade sub-state; the setter writes the field with no side effects.
    /// </summary>
    public SeniorRewards.UpgradeState _UpgradeState
    {
        get { return _upgradeState; }
        set { _upgradeState = value; }
    }

    /// <summary>
    /// Lets other components read or force the top-level state. Assigning Shuffle here deals cards
    /// but skips the mask and music that DownStart adds.
    /// </summary>
    public SeniorRewards.SeniorRewardsState State
    {
        get { return _state; }
        set { _state = value; }
    }

    //成员变量
    public int exp = 100;
    /// <summary>
    /// Filled from BOX0 to BOX2 in Shuffle. Slot 0 is where the cards gather after a pick, and slot
    /// 1 is where the result card moves during the upgrade.
    /// </summary>
    private Vector3[] _card_ve_arr = new Vector3[3];        //获得的卡片固定位置
    /// <summary>
    /// The three cards of the current deal, destroyed and replaced by each Shuffle. CheckClickWait,
    /// ClickCheck and the result and upgrade branches index all three, so they must be filled once
    /// a deal has happened.
    /// </summary>
    private GameObject[] _card_object_arr = new GameObject[3];//获得的卡片游戏物体
    /// <summary>
    /// Counts deals, including the first one from DownStart. A value of 1 is the free deal, so
    /// BUTTON0 is offered. A value of 2 or more switches ResultWait, Result1, CardMove and
    /// ShowDataPanel to their final-round branches.
    /// </summary>
    public int _sum_shuffle_count = 0;                      //摇卡片总的次数
    /// <summary>
    /// The card whose outcome is awaited. ClickCheck sets it to the picked card, and CreatExpCard
    /// replaces it with the summary card.
    /// </summary>
    private GameObject _target_card;                        //特定的要目标卡片
    private GameObject _diamond_reduce;                     //钻石减少的动画提示
    private SeniorRewardsState _state = SeniorRewardsState.Start;   //表示状态
    private float result0_wait_time=0;                      //结果层  0 钻石用完等待等于2秒OVER
    private float result1_wait_time=0;                      //结果层  1 直接显示结果 显示结果等待2秒 
    private float _click_wait_time = 0;                     //按钮点击等待
    private float _tip_wait_time = 0;                       //显示提示时间
    /// <summary>
    /// Experience picked but not yet applied. It grows by each picked card's ExpValue in
    /// ResultWait, so picks from two deals add up (50 and 150 give 200). It is applied and zeroed
    /// in CreatExpCard, on BUTTON1 and BUTTON2 clicks, and in Challenge.
    /// </summary>
    private int _sum_exp_value = 0;                         //总合的经验值
    /// <summary>
    /// Passed to the data panel as the old attributes only when _sum_shuffle_count is negative in
    /// ShowTip; otherwise _old_data is used.
    /// </summary>
    public int[] _old_data1 = new int[2];                   //修改玩家经验 时旧属性显示
    /// <summary>
    /// Max HP and attack captured in Start, before any experience from this screen is applied, so
    /// the data panel can set them against _new_data.
    /// </summary>
    private int[] _old_data = new int[2];
    /// <summary>
    /// Max HP and attack read in CardMove, after CreatExpCard has applied the experience.
    /// </summary>
    private int[] _new_data = new int[2];
    /// <summary>
    /// Created by DownStart and destroyed when the screen is left through BUTTON1, through BUTTON2,
    /// or through a Challenge whose stage is not a multiple of ten.
    /// </summary>
    private GameObject _mask;                               //遮罩

    //升级
    public int level;                                       //玩家等级
    /// <summary>
    /// One timer shared by CreatCard, Result2 and every Upgrade step. Each branch zeroes it when it
    /// advances, so only one of them may run at a time.
    /// </summary>
    private float _time_space = 0;                          //层级递增时间间隔
    /// <summary>
    /// Throttles the level label refresh in Update to once every 0.2 seconds.
    /// </summary>
    private float _update_insect_time_space = 0;            //更新经验显示加速
    /// <summary>
    /// Set by a left click during CreatCard or while _upgradeState is Wait or CardMove.
    /// _upgradeState stays Wait until the Upgrade phase, so clicks in earlier phases set it too.
    /// When set, the Upgrade steps snap objects to their final positions and scales instead of
    /// tweening. ShowButton clears it.
    /// </summary>
    private bool isSkip = false;                             //跳过标志
    /// <summary>
    /// Mark value for the current trials mode. ShowANTip fills it, and ShowXX1 to ShowXX3 compare
    /// it with 1, 2 and 3.
    /// </summary>
    private int starCount = 0;                              //保存当前挑战星星数
    //----------------------------------------------------------------------------------//
    private int type=0;//1表示下一关，0表示再次挑战
    /// <summary>
    /// Set by B_Yes so that Challenge ignores further presses while a start is under way.
    /// CloseLackOfPowerDialog clears it.
    /// </summary>
    private bool IsButtonDown = false;
    /// <summary>
    /// Guard that makes StartChallenge send one request; ChallengeUpdate clears it once the reply
    /// is handled.
    /// </summary>
    private bool _jump = false;
    /// <summary>
    /// Stage the pending challenge will enter: TMode for Again, TMode + 1 for Next. StartChallenge
    /// writes it into TMode, and ChallengeUpdate proceeds only while the two match.
    /// </summary>
    private int CurType = 0;


    /// <summary>
    /// Deals a fresh round of three cards and destroys any old ones. Each card gets a tier of 1, 2
    /// or 3 from a generator seeded by StarControl.GetRandomSeed. The tier fixes both its Bat index
    /// and its experience value. The card is then placed off to the side with a random path of slot
    /// positions that ends at its own slot.
    /// </summary>
    private void Shuffle()
    {
        // Counted before dealing, so the first deal leaves the count at 1 and the paid second deal
        // leaves it at 2.
        _sum_shuffle_count++;

        //销毁卡片
        for (int i = 0; i < _card_object_arr.Length; i++)
        {
            // Slots are empty on the first deal; later deals find the previous cards here.
            if (_card_object_arr[i] != null)
            {
                UnityEngine.Object.Destroy(_card_object_arr[i]);
                _card_object_arr[i] = null;
            }
        }

        //获得随机种子
        System.Random myRandomEngine = new System.Random(StarControl.GetRandomSeed());

        //生成三张卡片
        int[] random_value = new int[3];   //随机类型值数组
        int[] random_value2 = new int[3];  //随机经验值数组
        string[] card_object_name = new string[3];    //要生成卡片的名称

        for (int i = 0; i < 3; i++)
        {
            int bat=0;
            // Next(0, 3) returns 0, 1 or 2 with equal chance, mapped below to tier 1, 2 or 3.
            int tem=myRandomEngine.Next(0,3);
            if(tem==0)
            {
                bat=1;
            }else if(tem==1)
            {
                bat=2;
            }else if(tem==2)
            {
                bat=3;
            }
            
            // The Bat index is the zero-based tier, 0 to 2.
            random_value2[i]=bat-1;

            // Experience per tier with the default exp of 100: tier 1 gives (int)(100 * 0.5) = 50,
            // tier 2 gives 100 and tier 3 gives (int)(100 * 1.5) = 150. The casts truncate, so an
            // exp of 101 gives 50 and 151. Every tier uses the CARD1 prefab.
            switch (bat)
            {
                case 1:
                    random_value[i] = (int)(exp*0.5f);
                    card_object_name[i] = "CARD1";
                    break;
                case 2:
                    random_value[i] = exp;
                    card_object_name[i] = "CARD1";
                    break;
                case 3:
                    random_value[i] = (int)(exp*1.5f);
					int power_num = myRandomEngine.Next(0, 100);
					card_object_name[i] = "CARD1";
                    break;
            }
        }

        // Slot positions are read again on each deal, so moving the BOX objects between deals
        // moves where the cards land.
        _card_ve_arr[0] = BOX0.transform.position;
        _card_ve_arr[1] = BOX1.transform.position;
        _card_ve_arr[2] = BOX2.transform.position;

        for (int i = 0; i < _card_ve_arr.Length; i++)
        {
            // Loads the named prefab from Resources/Prefabs/SeniorRewards/, so a prefab named
            // CARD1 must exist there.
            GameObject card_object = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/SeniorRewards/" + card_object_name[i])) as GameObject;
    
            // Dealt cards show their tier marker; the summary card from CreatExpCard turns it off.
            card_object.GetComponent<SeniorRewardsCard>().ShowBat=true;
            card_object.GetComponent<SeniorRewardsCard>().Bat = random_value2[i];

            card_object.transform.parent = CARDSBOX.transform;
            card_object.transform.localScale = new Vector3(1, 1, 1);
            card_object.transform.position = _card_ve_arr[i];

            _card_object_arr[i] = card_object;
            // Each card starts 300 units left of its slot, and the MovePoints set below lead it
            // back there.
            _card_object_arr[i].transform.position += new Vector3(-300, 0, 0);
            _card_object_arr[i].GetComponent<SeniorRewardsCard>().ExpValue = random_value[i];
        }
        //运动的坐标 最后一个坐标是卡片最后要停最后要停的的位置
        for (int i = 0; i < 3; i++)
        {
            // Four positions are drawn from the three slots, with repeats allowed, and the last is
            // replaced by the card's own slot. Every path therefore ends where the later branches
            // expect the card. Example: draws 2, 0, 2, 1 for card 0 become slot 2, slot 0, slot 2,
            // slot 0.
            List<Vector3> tem_v = new List<Vector3>();
            for (int j = 0; j < 4; j++)
            {
                tem_v.Add(_card_ve_arr[myRandomEngine.Next(0, 3)]);
            }
            tem_v[3] = _card_ve_arr[i];
            _card_object_arr[i].GetComponent<SeniorRewardsCard>().MovePoints = tem_v;
        }
    }
    /// <summary>
    /// Invoked 0.5 seconds after BUTTON0 appears in the first-round branches, so the two buttons
    /// appear one after the other. BUTTON1 shrinks from 1.5 to 1 over 0.08 seconds.
    /// </summary>
    private void ShowButton2()//显示按钮2
    {
        BUTTON1.SetActiveRecursively(true);
        BUTTON1.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        iTween.ScaleTo(BUTTON1, iTween.Hash("scale", new Vector3(1, 1, 1), "time", .08f, "easetype", iTween.EaseType.linear, "oncomplete", "Shake"));

    }

    /// <summary>
    /// Invoked 0.2 seconds after Result2 starts fading the dealt cards. It shows the summed
    /// experience, spawns a flopped summary card at slot 0 that becomes _target_card, applies the
    /// experience through ControlEngine.SetPlayerWarInsectLevel, and zeroes the sum.
    /// </summary>
    private void CreatExpCard()//创建经验卡片
    {
        TIP0.SetActiveRecursively(true);
        TIP0.transform.localScale = new Vector3(1.5f, 1.5f, 1f);

        EXPRESULT.SetActiveRecursively(true);
        EXPRESULT.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        // Reads the sum before it is zeroed further down.
        EXPRESULT.transform.FindChild("ER1").GetComponent<SpriteText>().Text = "+" + _sum_exp_value + "经验";

        // Result2 faded both objects to 0, so full opacity is restored at once before they scale
        // back in.
        iTween.FadeTo(TIP0, 1f, 0);
        iTween.FadeTo(EXPRESULT, 1f, 0);
        iTween.ScaleTo(TIP0, iTween.Hash("scale", new Vector3(1, 1, 1), "delay", 0.1f, "time", .20f, "easetype", iTween.EaseType.easeInOutQuad, "oncomplete", "Shake"));
        iTween.ScaleTo(EXPRESULT, iTween.Hash("scale", new Vector3(1, 1, 1), "delay", 0.12f, "time", .20f, "easetype", iTween.EaseType.easeInOutQuad, "oncomplete", "Shake"));

        GameObject card_object = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/SeniorRewards/CARD1")) as GameObject;
        card_object.transform.parent = CARDSBOX.transform;
        card_object.transform.localScale = new Vector3(1, 1, 1);
        card_object.transform.position = _card_ve_arr[0];

        // The summary card is set flopped and Sleep, carries the total in ExpValue, has DontPlus
        // set and has the tier marker hidden.
        card_object.GetComponent<SeniorRewardsCard>().Flop = true;
        card_object.GetComponent<SeniorRewardsCard>().State = SeniorRewardsCard.CardState.Sleep;
        card_object.GetComponent<SeniorRewardsCard>().ExpValue = _sum_exp_value;
        card_object.GetComponent<SeniorRewardsCard>().DontPlus = true;
        card_object.GetComponent<SeniorRewardsCard>().ShowBat = false;

        _target_card = card_object;

        // Restarts the two-second CreatCard timer from the moment this card exists, because
        // Result2 already switched to CreatCard 0.2 seconds earlier.
        _time_space = 0;

        // From here on the active insect holds the new experience, which CardMove relies on when
        // it reads _new_data and the level used for rewards.
        ControlEngine.SetPlayerWarInsectLevel(_sum_exp_value);
        _sum_exp_value = 0;
        _state = SeniorRewardsState.CreatCard;
    }

    /// <summary>
    /// Invoked one second after a diamond is spent, matching the one-second fade and rise of the B4
    /// effect. It also hides BUTTON0 and BUTTON1 so the new deal starts without them.
    /// </summary>
    private void DestroyDiamondReduce()//销毁钻石减少动画（）
    {
        UnityEngine.Object.Destroy(_diamond_reduce);
        BUTTON0.SetActiveRecursively(false);
        BUTTON1.SetActiveRecursively(false);
    }
#endregion

#region MonoBehaviour
    // Use this for initialization
	void Start () 
    {
        //初始化
        BUTTON0.transform.localScale = BUTTON0.transform.localScale + new Vector3(0.8f, 0.8f, 0);
        // Start puts the screen in its idle layout. The three buttons grow by 0.8 on x and y and
        // are hidden, and the XX objects, tips, panels and the CARD0 and CARD1 children of
        // CARDSBOX are hidden too. The active insect's experience, attributes and level are then
        // read into labels and fields. _state stays Start until DownStart runs.
        BUTTON0.SetActiveRecursively(false);
        BUTTON1.transform.localScale = BUTTON1.transform.localScale + new Vector3(0.8f, 0.8f, 0);
        BUTTON1.SetActiveRecursively(false);
        BUTTON2.transform.localScale = BUTTON2.transform.localScale + new Vector3(0.8f, 0.8f, 0);
        BUTTON2.SetActiveRecursively(false);
        XX1.SetActiveRecursively(false);
        XX2.SetActiveRecursively(false);
        XX3.SetActiveRecursively(false);
        R3.SetActiveRecursively(true);
        R4.SetActiveRecursively(true);
        FlashGroup.SetActiveRecursively(false);
        TIP0.SetActiveRecursively(false);
        EXPRESULT.SetActiveRecursively(false);
        UPGRADETIP.SetActiveRecursively(false);
        UPGRADEDATAPANEL.SetActiveRecursively(false);
        CARDSBOX.transform.FindChild("CARD0").gameObject.SetActiveRecursively(false);
        CARDSBOX.transform.FindChild("CARD1").gameObject.SetActiveRecursively(false);

        // Shown as current experience over the threshold for the current level, for example
        // "80/100".
        string expString = GameInfo.localPlayer.ActiveInsect.Experience + "/" + GameInfo.LevelExperienceDict[GameInfo.localPlayer.ActiveInsect.Level];
        GameObject.Find("SeniorRewards(Clone)").transform.FindChild("EXPNUMBER").GetComponent<SpriteText>().Text = expString;

        _old_data[0]= GameInfo.localPlayer.ActiveInsect.MaxHp;
        // Attack is read through int.Parse of its string form, so it must print as a plain
        // integer.
        _old_data[1]= int.Parse(GameInfo.localPlayer.ActiveInsect.AttackForce.ToString());
        print("st[0]" + _old_data[0] + "st[1]" + _old_data[1]);

        // level feeds the UL text, which Update rewrites every 0.2 seconds.
        level = GameInfo.localPlayer.ActiveInsect.Level;
        UL.GetComponent<SpriteText>().Text = level.ToString();
        current_level = GameInfo.localPlayer.ActiveInsect.Level;
        current_exp = GameInfo.localPlayer.ActiveInsect.Experience;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Polls every frame for the server reply of a pending challenge, before the reward state
        // machine runs.
        ChallengeUpdate();
        //鼠标左键点击（跳过）
        if (_state == SeniorRewardsState.CreatCard || _upgradeState == UpgradeState.Wait || _upgradeState == UpgradeState.CardMove)
        {
            // Only the frame of the press counts; holding the button does not set isSkip again.
            if (Input.GetMouseButtonDown(0))
            {
                isSkip = true;
            }
        }
        // Diamond and power counts are rewritten every frame, so spending a diamond or gaining
        // rewards shows at once.
        if (R3 != null && R4 != null)
        {
            R3.transform.Find("A1").GetComponent<SpriteText>().Text = GameInfo.localPlayer.Diamond.ToString();
            R4.transform.Find("C1").GetComponent<SpriteText>().Text = GameInfo.localPlayer.Power.ToString();
        }
        //昆虫升级
        _update_insect_time_space += Time.deltaTime;
        if (_update_insect_time_space >= 0.2f)
        {
            _update_insect_time_space = 0;
            UL.GetComponent<SpriteText>().Text = level.ToString();
        }

        // Each case makes at most one transition per frame. States that wait on a timer add
        // Time.deltaTime and compare it with a fixed delay.
        switch (_state)
        {
            case SeniorRewardsState.Start:
                break;
            // Deals once and moves on at once, so Shuffle never runs on two frames in a row.
            case SeniorRewardsState.Shuffle:
                Shuffle();
                _state = SeniorRewardsState.CheckClickWait;
                break;
            case SeniorRewardsState.CheckClick:
                ClickCheck();
                break;
            // Accepts clicks only after every card reports WaitToFlop. All three cards are
            // dereferenced here, so Shuffle must have filled the array.
            case SeniorRewardsState.CheckClickWait:
                int over_count = 0;
                for (int i = 0; i < _card_object_arr.Length; i++)
                {
                    if (_card_object_arr[i].GetComponent<SeniorRewardsCard>().State == SeniorRewardsCard.CardState.WaitToFlop)
                    {
                        over_count++;
                    }
                }
                if (over_count >= 3)
                {
                    _state = SeniorRewardsState.CheckClick;
                }
                break;
            // Waits for the picked card to reach Over, then branches on src.Exp. A card without
            // experience leads to buttons, or to Result2 when earlier experience already passes
            // the threshold. A card with experience adds its value and leads to Result1 or
            // Result2.
            case SeniorRewardsState.ResultWait:
                if (_target_card != null)
                {
                    SeniorRewardsCard src = _target_card.GetComponent<SeniorRewardsCard>();
                    if (src.State == SeniorRewardsCard.CardState.Over)
                    {
                        if (!src.Exp)
                        {
                            // Two or more deals means the extra deal has been used, so only
                            // finishing is offered.
                            if (_sum_shuffle_count >= 2)
                            {
                                BUTTON0.SetActiveRecursively(false);
                                BUTTON1.SetActiveRecursively(false);
                                //玩家升级，播放层级提升动画
                                if ((GameInfo.localPlayer.ActiveInsect.Experience + _sum_exp_value) > GameInfo.LevelExperienceDict[GameInfo.localPlayer.ActiveInsect.Level])
                                {
                                    // Experience kept from an earlier pick already passes the
                                    // threshold, so the other cards gather at slot 0 and the
                                    // picked card moves just in front of them (z - 0.5) before
                                    // Result2.
                                    for (int i = 0; i < _card_object_arr.Length; i++)
                                    {
                                        if (_card_object_arr[i] != _target_card)
                                        {
                                            iTween.MoveTo(_card_object_arr[i], _card_ve_arr[0], 0.8f);
                                        }
                                    }
                                    iTween.MoveTo(_target_card, _card_ve_arr[0] + new Vector3(0, 0, -0.5f), 0.8f);
                                    _time_space = 0;
                                    _state = SeniorRewardsState.Result2;
                                }
                                else
                                {
                                    // Otherwise BUTTON2 is shown alone, centred, and
                                    // ButtonClickWait holds off clicks for two seconds.
                                    BUTTON2.SetActiveRecursively(true);
                                    BUTTON2.transform.localPosition = new Vector3(0, -94, -1.2f);
                                    BUTTON2.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                                    iTween.ScaleTo(BUTTON2, iTween.Hash("scale", new Vector3(0.9f, 0.9f, 1), "delay", 0.1f, "time", .05f, "easetype", iTween.EaseType.linear, "oncomplete", "Shake"));
                                    _state = SeniorRewardsState.ButtonClickWait;
                                }
                            }
                            else
                            {
                                // First deal with no experience: another deal is offered through
                                // BUTTON0, and BUTTON1 follows after 0.5 seconds through
                                // ShowButton2.
                                TIP0.SetActiveRecursively(false);
                                EXPRESULT.SetActiveRecursively(false);
                                BUTTON0.SetActiveRecursively(true);
                                BUTTON0.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
								BUTTON0.transform.FindChild("B3").gameObject.SetActiveRecursively(false);
                                iTween.ScaleTo(BUTTON0, iTween.Hash("scale", new Vector3(0.9f, 0.9f, 1), "delay", 0.1f, "time", .08f, "easetype", iTween.EaseType.linear, "oncomplete", "Shake"));
                                Invoke("ShowButton2", 0.5f);
                                _state = SeniorRewardsState.ButtonClickWait;
                            }
                        }
                        else//经验更新
                        {
                            // Restarts the timer that Result1 counts against.
                            result1_wait_time = 0;
                            BUTTON0.SetActiveRecursively(false);
                            BUTTON1.SetActiveRecursively(false);

                            TIP0.SetActiveRecursively(true);
                            TIP0.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                            
                            EXPRESULT.SetActiveRecursively(true);
                            EXPRESULT.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                            EXPRESULT.transform.FindChild("ER1").GetComponent<SpriteText>().Text = "+" + src.ExpValue + "经验";

                            iTween.ScaleTo(TIP0, iTween.Hash("scale", new Vector3(1, 1, 1), "delay", 0.1f, "time", .20f, "easetype", iTween.EaseType.easeInOutQuad, "oncomplete", "Shake"));
                            iTween.ScaleTo(EXPRESULT, iTween.Hash("scale", new Vector3(1, 1, 1), "delay", 0.12f, "time", .20f, "easetype", iTween.EaseType.easeInOutQuad, "oncomplete", "Shake"));

                            for (int i = 0; i < _card_object_arr.Length; i++)
                            {
                                if (_card_object_arr[i] != _target_card)
                                {
                                    iTween.MoveTo(_card_object_arr[i], _card_ve_arr[0], 0.8f);
                                }
                            }
                            iTween.MoveTo(_target_card, _card_ve_arr[0] + new Vector3(0, 0, -0.5f), 0.8f);

                            int card_exp_value = _target_card.GetComponent<SeniorRewardsCard>().ExpValue;
                            // Experience adds up across deals. With 30/100, a 50 pick makes the
                            // sum 50, and 30 + 50 = 80 does not exceed 100, so Result1 runs. A 50
                            // pick on the next deal makes the sum 100, and 30 + 100 = 130 exceeds
                            // 100, so Result2 runs.
                            _sum_exp_value += card_exp_value;

                            // The comparison is strict: with 50/100 and a 50 pick, 100 is not
                            // above 100, so Result1 is chosen.
                            if ((GameInfo.localPlayer.ActiveInsect.Experience + _sum_exp_value) > GameInfo.LevelExperienceDict[GameInfo.localPlayer.ActiveInsect.Level])
                            {
                                _time_space = 0;
                                _state = SeniorRewardsState.Result2;
                            }
                            else
                            {
                                _state = SeniorRewardsState.Result1;
                            }
                        }
                    }
                }
                break;
            // Checks a click once per frame and compares the raycast hit with the three buttons.
            // Inactive buttons have their colliders disabled, so only the buttons on show can be
            // hit.
            case SeniorRewardsState.ButtonClick:
                if (Input.GetMouseButtonDown(0))
                {
                    Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit))
                    {
                        // Another deal needs at least one diamond; with none the click is ignored.
                        if (hit.transform.gameObject == BUTTON0 && GameInfo.localPlayer.Diamond > 0)
                        {
                            GameInfo.CheckData();
                            if (GameObject.Find("CARD1(Clone)") != null)
                            {
                                UnityEngine.Object.Destroy(GameObject.Find("CARD1(Clone)"));
                            }

                            if (TIP0 != null)
                            {
                                TIP0.SetActiveRecursively(false);
                            }
                            if (BUTTON2 != null)
                            {
                                BUTTON2.SetActiveRecursively(false);
                            }
                            if (EXPRESULT != null)
                            {
                                EXPRESULT.SetActiveRecursively(false);
                            }
                            if (UPGRADETIP != null)
                            {
                                UPGRADETIP.SetActiveRecursively(false);
                            }
                            if (UPGRADEDATAPANEL != null)
                            {
                                UPGRADEDATAPANEL.SetActiveRecursively(false);
                            }
                            // The encrypted store receives the reduced count before the Diamond
                            // field itself is decremented.
                            Assets.InsectsWarGame.APlayer.Encrypt(GameInfo.localPlayer.Diamond - 1, Assets.InsectsWarGame.APlayer.DIAMOND_ID);
                            GameInfo.localPlayer.Diamond = GameInfo.localPlayer.Diamond - 1;
                            // The next frame deals again, raising _sum_shuffle_count to 2, so the
                            // following result takes the final-round branches.
                            _state = SeniorRewardsState.Shuffle;

                            if (BUTTON0 != null)
                            {
                                if (BUTTON0.transform.FindChild("B1") != null)
                                {
                                    BUTTON0.transform.FindChild("B1").gameObject.SetActiveRecursively(false);
                                }
                                if (BUTTON0.transform.FindChild("B3") != null)
                                {
                                    BUTTON0.transform.FindChild("B3").gameObject.SetActiveRecursively(true);
                                }
                                BUTTON0.GetComponent<ObjectShake>().Shake();

                                // Spawns the B4 effect under BUTTON0. It fades to half opacity
                                // while rising 30 units over one second, and DestroyDiamondReduce
                                // removes it afterwards.
                                _diamond_reduce = Instantiate(Resources.Load("Prefabs/SeniorRewards/B4")) as GameObject;
                                _diamond_reduce.transform.parent = BUTTON0.transform;
                                _diamond_reduce.transform.localPosition = new Vector3(-38f, 2.4f, -0.22f);
                                iTween.FadeTo(_diamond_reduce, 0.5f, 1f);
                                iTween.MoveTo(_diamond_reduce, _diamond_reduce.transform.position + new Vector3(0, 30, 0), 1f);
                            }
                            Invoke("DestroyDiamondReduce", 1f);
                        }
                        // BUTTON1 and BUTTON2 act the same way: they apply the pending experience,
                        // remove the mask and end in Over, after which Update does nothing further
                        // for this screen.
                        if (hit.transform.gameObject == BUTTON1)//下一关或者再次挑战按钮 前层和继续升级同时存在
                        {
                            GameInfo.CheckData();

                            UnityEngine.Object.Destroy(_mask);
                            ControlEngine.SetPlayerWarInsectLevel(_sum_exp_value);
                            _sum_exp_value = 0;
                            _state = SeniorRewardsState.Over;
                        }
                        if (hit.transform.gameObject == BUTTON2)
                        {
                            GameInfo.CheckData();

                            UnityEngine.Object.Destroy(_mask);

                            ControlEngine.SetPlayerWarInsectLevel(_sum_exp_value);
                            _sum_exp_value = 0;
                            _state = SeniorRewardsState.Over;
                        }
                    }
                }
                break;
            // Holds for two seconds before clicks are accepted. _click_wait_time is zeroed only in
            // the Result1 branches, so other entries continue from the value it already holds.
            case SeniorRewardsState.ButtonClickWait:
                _click_wait_time += Time.deltaTime;
                if (_click_wait_time >= 2f)
                {
                    _state = SeniorRewardsState.ButtonClick;
                }
                break;
            // Entered twice on the upgrade path, first from Result2 and then from CreatExpCard,
            // which zeroes _time_space. The two seconds therefore run from the summary card's
            // creation. After them the card moves in front of slot 0, the Upgrade steps start at
            // Wait and the fireworks play.
            case SeniorRewardsState.CreatCard:
                _time_space += Time.deltaTime;
                if (_time_space >= 2f)
                {
                    iTween.MoveTo(_target_card, _card_ve_arr[0] + new Vector3(0, 0, -0.5f), 0.8f);
                    _state = SeniorRewardsState.Upgrade;
                    _time_space = 0;
                    _upgradeState = UpgradeState.Wait;
                    Fireworks();
                }
                break;
            case SeniorRewardsState.Result0:
                break;
            // Shows the experience result for two seconds. It then offers finishing through
            // BUTTON1 on the second deal, or another deal through BUTTON0 followed by BUTTON1 on
            // the first, along with the ShowANTip sequence.
            case SeniorRewardsState.Result1:
                result1_wait_time += Time.deltaTime;
                if (result1_wait_time >= 2f)
                {
                    if (_sum_shuffle_count >= 2)
                    {
                        _click_wait_time = 0;
                        TIP0.SetActiveRecursively(false);
                        EXPRESULT.SetActiveRecursively(false);
                        BUTTON1.SetActiveRecursively(true);
                        BUTTON1.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                        BUTTON1.transform.localPosition = new Vector3(0, -94, -1.2f);
                        iTween.ScaleTo(BUTTON1, iTween.Hash("scale", new Vector3(1, 1, 1), "delay", 0.1f, "time", .08f, "easetype", iTween.EaseType.linear, "oncomplete", "Shake"));
                        _state = SeniorRewardsState.ButtonClickWait;
                    }
                    else
                    {
                        _click_wait_time = 0;
                        TIP0.SetActiveRecursively(false);
                        EXPRESULT.SetActiveRecursively(false);
                        BUTTON0.SetActiveRecursively(true);
                        BUTTON0.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
						BUTTON0.transform.FindChild("B3").gameObject.SetActiveRecursively(false);
                        iTween.ScaleTo(BUTTON0, iTween.Hash("scale", new Vector3(0.9f, 0.9f, 1), "delay", 0.1f, "time", .08f, "easetype", iTween.EaseType.linear, "oncomplete", "Shake"));
                        Invoke("ShowButton2", 0.5f);//显示前层按钮

                        print("!!!&&");

                        ShowANTip();

                        _state = SeniorRewardsState.ButtonClickWait;

                    }
                }
                break;
            // After two seconds, fades the dealt cards and tips over 0.2 seconds and schedules
            // CreatExpCard for when the fade ends.
            case SeniorRewardsState.Result2:
                _time_space += Time.deltaTime;
                if (_time_space >= 2f)
                {
                    foreach (var x in _card_object_arr)
                    {
                        iTween.FadeTo(x, 0, 0.2f);
                    }
                    iTween.FadeTo(TIP0, 0, 0.2f);
                    iTween.FadeTo(EXPRESULT, 0, 0.2f);
                    Invoke("CreatExpCard", 0.2f);
                    _time_space = 0;
                    // CreatExpCard enters this state again and restarts the timer itself.
                    _state = SeniorRewardsState.CreatCard;
                }
                break;
            // Runs one Upgrade step per frame. Each step waits on _time_space, zeroes it and moves
            // on to the next.
            case SeniorRewardsState.Upgrade:
                switch(_upgradeState)
                {
                    case UpgradeState.Wait:
                    _time_space += Time.deltaTime;
                    if (_time_space >= 2f)
                    {
                        _time_space = 0;
                        // Hides each dealt card that is not _target_card. CreatExpCard made the
                        // summary card the target, so all three dealt cards are hidden here.
                        for (int i = 0; i < _card_object_arr.Length; i++)
                        {
                            if (_card_object_arr[i] != _target_card)
                            {
                                _card_object_arr[i].SetActiveRecursively(false);
                            }
                        }
                        iTween.MoveTo(_target_card, _card_ve_arr[1], 0.8f);
                        // With isSkip set, the tips jump to slot 1's x at once instead of moving
                        // there over 0.8 seconds.
                        if(isSkip)
                        {
                            TIP0.transform.localPosition = new Vector3(_card_ve_arr[1].x, TIP0.transform.position.y, TIP0.transform.position.z);
                            EXPRESULT.transform.localPosition = new Vector3(_card_ve_arr[1].x, EXPRESULT.transform.position.y, EXPRESULT.transform.position.z);
                        }
                        else
                        {
                            iTween.MoveTo(TIP0, new Vector3(_card_ve_arr[1].x, TIP0.transform.position.y, TIP0.transform.position.z), 0.8f);
                            iTween.MoveTo(EXPRESULT, new Vector3(_card_ve_arr[1].x, EXPRESULT.transform.position.y, EXPRESULT.transform.position.z), 0.8f);
                        }
                        _upgradeState = UpgradeState.CardMove;
                    }
                    break;
                    case UpgradeState.CardMove:
                    _time_space += Time.deltaTime;
                    if (_time_space >= 1f)
                    {
                        _time_space = 0;
                        _upgradeState = UpgradeState.ShowTip;
                        // Read after CreatExpCard applied the experience, so these are the
                        // post-upgrade values.
                        _new_data[0]= GameInfo.localPlayer.ActiveInsect.MaxHp;
                        _new_data[1] = int.Parse(GameInfo.localPlayer.ActiveInsect.AttackForce.ToString());
                        //increase
                        int increase_diamond = 0;
                        int increase_gold = 0;
                        int increase_power = 0;
                        // Final-round rewards use the new level. At level 12 that gives diamonds 2
                        // + 12 / 5 = 4 (integer division) and gold 120 + 12 * 7 = 204. Power comes
                        // from Random.Range(1, 5), which for ints returns 1 to 4.
                        if (_sum_shuffle_count >= 2)
                        {
                            increase_diamond = 2 + GameInfo.localPlayer.ActiveInsect.Level / 5;
                            increase_gold = 120 + GameInfo.localPlayer.ActiveInsect.Level * 7;
                            increase_power = UnityEngine.Random.Range(1, 5);
                            UPGRADEDATAPANEL.GetComponent<UpgradeDataControl>().Diamond = increase_diamond;
                            // Same order as the diamond purchase: the encrypted new total is
                            // stored first, then the field is updated.
                            Assets.InsectsWarGame.APlayer.Encrypt(GameInfo.localPlayer.Diamond + increase_diamond, Assets.InsectsWarGame.APlayer.DIAMOND_ID);
                            GameInfo.localPlayer.Diamond += increase_diamond;
                            
                            UPGRADEDATAPANEL.GetComponent<UpgradeDataControl>().Gold = increase_gold;
                            UPGRADEDATAPANEL.GetComponent<UpgradeDataControl>().Power = increase_power;
                            Assets.InsectsWarGame.APlayer.Encrypt(GameInfo.localPlayer.Coin + increase_gold, Assets.InsectsWarGame.APlayer.COIN_ID);
                            GameInfo.localPlayer.Coin += increase_gold;

                            GameInfo.localPlayer.Power = GameInfo.localPlayer.Power;
                            Assets.InsectsWarGame.APlayer.Encrypt(GameInfo.localPlayer.Power + increase_power, Assets.InsectsWarGame.APlayer.POWER_ID);
                            GameInfo.localPlayer.Power += increase_power;

                            UPGRADEDATAPANEL.GetComponent<UpgradeDataControl>().UpdateData();
                        }
                        else if(_sum_shuffle_count < 2)
                        {
                            // First-round rewards give no diamonds. At level 12 they give gold 60
                            // + 12 * 3 = 96, and power from Random.Range(1, 3), which returns 1 or
                            // 2.
                            increase_gold = 60 + GameInfo.localPlayer.ActiveInsect.Level * 3;
                            increase_power = UnityEngine.Random.Range(1, 3);
                            UPGRADEDATAPANEL.GetComponent<UpgradeDataControl>().Gold = increase_gold;
                            UPGRADEDATAPANEL.GetComponent<UpgradeDataControl>().Power = increase_power;

                            Assets.InsectsWarGame.APlayer.Encrypt(GameInfo.localPlayer.Coin + increase_gold, Assets.InsectsWarGame.APlayer.COIN_ID);
                            GameInfo.localPlayer.Coin += increase_gold;
                            GameInfo.localPlayer.Power = GameInfo.localPlayer.Power;
                            Assets.InsectsWarGame.APlayer.Encrypt(GameInfo.localPlayer.Power + increase_power, Assets.InsectsWarGame.APlayer.POWER_ID);
                            GameInfo.localPlayer.Power += increase_power;
                        }
                        
                        // Shows the new level. The tip is enlarged by 1.2 on x and y, then snaps
                        // to scale 1 when skipping or shrinks to it otherwise.
                        UPGRADETIP.SetActiveRecursively(true);
                        UPGRADETIP.transform.FindChild("UT1").GetComponent<SpriteText>().Text = GameInfo.localPlayer.ActiveInsect.Level.ToString();
                        UPGRADETIP.transform.localScale += new Vector3(1.2f, 1.2f, 0);
                        if(isSkip)
                        {
                            UPGRADETIP.transform.localScale = new Vector3(1,1,1);
                        }
                        else
                        {
                            iTween.ScaleTo(UPGRADETIP, iTween.Hash("scale", new Vector3(1, 1, 1), "delay", 0.2f, "time", .05f, "easetype", iTween.EaseType.linear, "oncomplete", "Shake"));
                        }
                    }
                    break;
                    // After one second, shows the data panel and gives it the old and new
                    // attributes.
                    case UpgradeState.ShowTip:
                    _time_space += Time.deltaTime;
                    if (_time_space >= 1f)
                    {
                        _time_space = 0;
                        UPGRADEDATAPANEL.SetActiveRecursively(true);

                        // The _old_data1 branch is taken only when the deal count is negative; the
                        // normal path passes _old_data from Start.
                        if (_sum_shuffle_count < 0)
                        {
                            UPGRADEDATAPANEL.GetComponent<UpgradeDataControl>().Old_warInsect_attribute = _old_data1;
                        }
                        else
                        {
                            UPGRADEDATAPANEL.GetComponent<UpgradeDataControl>().Old_warInsect_attribute = _old_data;
                        }
                        UPGRADEDATAPANEL.GetComponent<UpgradeDataControl>().New_warInsect_attribute = _new_data;
                        _upgradeState = UpgradeState.ShowDataPanel;
                    }
                    break;
                    // After one second, shows the exit buttons. The final round shows BUTTON2
                    // alone at (33, -100). The first round shows BUTTON0, with B1 shown and B3
                    // hidden, at (5, -97), next to BUTTON2 at (104, -100).
                    case UpgradeState.ShowDataPanel:
                    _time_space += Time.deltaTime;
                    if (_time_space >= 1f)
                    {
                        _time_space = 0;
                        if (_sum_shuffle_count >= 2 || _sum_shuffle_count < 0)
                        {
                            BUTTON2.SetActiveRecursively(true);
                            BUTTON2.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                            BUTTON2.transform.localPosition = new Vector3(33, -100, -1.2f);

                            if(isSkip)
                            {
                                BUTTON2.transform.localScale = new Vector3(1f,1f,1);
                            }
                            else
                            {
                                iTween.ScaleTo(BUTTON2, iTween.Hash("scale", new Vector3(1, 1, 1), "delay", 0.1f, "time", .05f, "easetype", iTween.EaseType.linear, "oncomplete", "Shake"));
                            }
                            _upgradeState = UpgradeState.ShowButton;
                        }
                        else
                        {
                            BUTTON0.SetActiveRecursively(true);
                            BUTTON0.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
							BUTTON0.transform.FindChild("B3").gameObject.SetActiveRecursively(false);
							BUTTON0.transform.FindChild("B1").gameObject.SetActiveRecursively(true);
                            BUTTON0.transform.localPosition = new Vector3(5, -97, -1.2f);

                            if(isSkip)
                            {
                                BUTTON0.transform.localScale = new Vector3(0.9f, 0.9f, 1);
                            }
                            else
                            {
                                iTween.ScaleTo(BUTTON0, iTween.Hash("scale", new Vector3(0.9f, 0.9f, 1), "delay", 0.1f, "time", .08f, "easetype", iTween.EaseType.linear, "oncomplete", "Shake"));
                            }

                            BUTTON2.SetActiveRecursively(true);
                            BUTTON2.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                            BUTTON2.transform.localPosition = new Vector3(104, -100, -1.2f);
                            if(isSkip)
                            {
                                BUTTON2.transform.localScale = new Vector3(0.9f, 0.85f, 1);
                            }
                            else
                            {
                                iTween.ScaleTo(BUTTON2, iTween.Hash("scale", new Vector3(0.9f, 0.85f, 1), "delay", 0.1f, "time", .05f, "easetype", iTween.EaseType.linear, "oncomplete", "Shake"));
                            }
                            
                            _upgradeState = UpgradeState.ShowButton;
                        }

                        // The ShowANTip sequence runs once at least one deal has happened.
                        if (_sum_shuffle_count > 0)
                        {
                            ShowANTip();
                        }
                    }
                    break;
                    // isSkip is cleared on entry so it cannot carry into a later round; after one
                    // second ButtonClick starts taking clicks.
                    case UpgradeState.ShowButton:
                        isSkip = false;
                    _time_space += Time.deltaTime;
                    if (_time_space >= 1f)
                    {
                        _time_space = 0;
                        _state = SeniorRewardsState.ButtonClick;
                    }
                    break;
                    case UpgradeState.Over:
                    break;
                }
                break;
            case SeniorRewardsState.Over:
                break;
        }
	}

    //point
    private void ClickCheck()//点击检查
    {
        // On a left click, casts a ray from the main camera. If the ray hits a dealt card that is
        // not already Over, it flops that card, marks the other two Over and hands control to
        // ResultWait. The state change stops this method from being called again for the round.
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                for (int i = 0; i < _card_object_arr.Length; i++)
                {
                    if (_card_object_arr[i] == hit.collider.gameObject)
                    {
                        // The flop sound plays for any dealt card that is hit, even one already
                        // Over.
                        Sound.Instance.PlayOneShot("Sounds/War/Flop");

                        SeniorRewardsCard src = _card_object_arr[i].GetComponent<SeniorRewardsCard>();
                        if (src.State != SeniorRewardsCard.CardState.Over)
                        {
                            src.Flop = true;

                            src.State = SeniorRewardsCard.CardState.Sleep;

                            // Cards are compared by reference, so exactly the two other cards are
                            // marked Over.
                            for (int j = 0; j < _card_object_arr.Length; j++)
                            {
                                if (_card_object_arr[j] != _card_object_arr[i])
                                {
                                    _card_object_arr[j].GetComponent<SeniorRewardsCard>().State = SeniorRewardsCard.CardState.Over;
                                }
                            }

                            _target_card = _card_object_arr[i];

                            _state = SeniorRewardsState.ResultWait;
                        }
                        // Stops scanning after the first matching card.
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Begins the screen; the next Update deals the first round. The mask is placed at z -11.98.
    /// </summary>
    private void DownStart()//开始加载其他内容
    {
        _state = SeniorRewardsState.Shuffle;

        _mask = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/BG/Mask")) as GameObject;
        _mask.transform.position = new Vector3(0, 0, -11.98f);

        Sound.Instance.PlayOneShot("Sounds/War/SeniorRewardsBGMusic");
    }

    //烟花
    private void Fireworks()
    {
        Vector3[] t = new Vector3[3];
        for (int i = 0; i < t.Length; i++)
        {
            // Each firework is placed at the FV0, FV1 or FV2 child of the SeniorRewards(Clone)
            // object and parented to it, so that object and those children must be in the scene.
            t[i] = GameObject.Find("SeniorRewards(Clone)").transform.FindChild("FV" + i).transform.position;
            GameObject fcg = Instantiate(Resources.Load("Prefabs/SeniorRewards/SeniorRewardsFireworks")) as GameObject;
            fcg.transform.parent = GameObject.Find("SeniorRewards(Clone)").transform;
            fcg.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            fcg.transform.position = t[i];
        }
    }

    //显示提示
    private void ShowANTip()
    {
        // Starts the XX sequence. It hides the Next button on every tenth stage, stores the mark
        // for the current mode, and moves the root object to (-30, -15), with ShowXX1 set as the
        // tween's oncomplete.
        GameObject go = GameObject.Find("SeniorRewards(Clone)");

        //特判 
        if (TrialsUIController.TMode % 10 == 0 && TrialsUIController.TMode > 0)
        {
            // Hides Next by scaling it to zero on modes that are positive multiples of ten.
            // Example: TMode 20 hides it, while 0 and 21 do not.
            GameObject.Find("SeniorRewards(Clone)/RightBt/Next").transform.localScale = new Vector3(0f, 0f, 0f);
        }
        // The mode indexes InsectsTrialsModeMark directly, so TMode must be a valid key or index
        // there.
        starCount = GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark[TrialsUIController.TMode];

        iTween.MoveTo(go, iTween.Hash("position", new Vector3(-30f, -15f, go.transform.position.z),
                                            "time", .1f,
                                            "delay", 0.1f,
                                            "easetype", iTween.EaseType.linear,
                                            "oncomplete", "ShowXX1"));
    }
    /// <summary>
    /// Each ShowXX step activates one XX object, shrinks it from scale 2 to its rest scale, shakes
    /// it and chains the next step through oncomplete on this component. Child 1 is set to scale 1
    /// only when starCount reaches that step's number. Example: a starCount of 2 sets it on XX1 and
    /// XX2 but not on XX3.
    /// </summary>
    private void ShowXX1()//xx
    {
        XX1.gameObject.SetActiveRecursively(true);

        if (starCount >= 1)
        {
            XX1.transform.GetChild(1).transform.localScale = new Vector3(1f, 1f, 1f);
        }

        XX1.transform.localScale = new Vector3(2f, 2f, 1f);
        iTween.ScaleTo(XX1, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", .07f, "delay", .4f,  "easetype", iTween.EaseType.linear, "oncomplete", "ShowXX2","oncompletetarget",gameObject));
        XX1.GetComponent<ObjectShake>().Shake();
    }

    /// <summary>
    /// XX2 comes to rest at scale 1.2, where XX1 and XX3 rest at 1.
    /// </summary>
    private void ShowXX2()//xx
    {
        XX2.SetActiveRecursively(true);

        if (starCount >= 2)
        {
            XX2.transform.GetChild(1).transform.localScale = new Vector3(1f, 1f, 1f);
        }

        XX2.transform.localScale = new Vector3(2f, 2f, 1f);
        iTween.ScaleTo(XX2, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1f), "time", .07f, "delay", .1f, "easetype", iTween.EaseType.linear, "oncomplete", "ShowXX3", "oncompletetarget", gameObject));
        XX2.GetComponent<ObjectShake>().Shake();
    }

    private void ShowXX3()//xx
    {
        XX3.SetActiveRecursively(true);

        if (starCount >= 3)
        {
            XX3.transform.GetChild(1).transform.localScale = new Vector3(1f, 1f, 1f);
        }

        XX3.transform.localScale = new Vector3(2f, 2f, 1f);
        iTween.ScaleTo(XX3, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", .07f, "delay", .1f, "easetype", iTween.EaseType.linear, "oncomplete", "ShowANBt", "oncompletetarget", gameObject));
        XX3.GetComponent<ObjectShake>().Shake();
        // When UPGRADEDATAPANEL is active, its children at indices 13 and 14 also shake, with the
        // argument 36000.
        if (GameObject.Find("SeniorRewards(Clone)").transform.Find("UPGRADEDATAPANEL").gameObject.active)
        {
            GameObject.Find("SeniorRewards(Clone)").transform.Find("UPGRADEDATAPANEL").GetChild(13).GetComponent<ObjectShake>().Shake(36000);
            GameObject.Find("SeniorRewards(Clone)").transform.Find("UPGRADEDATAPANEL").GetChild(14).GetComponent<ObjectShake>().Shake(36000);
        }
    }

    /// <summary>
    /// Last step of the chain: springs the RightBt group to x = 115 over one second.
    /// </summary>
    private void ShowANBt()//NextBt
    {
        GameObject go = GameObject.Find("SeniorRewards(Clone)/RightBt");
        iTween.MoveTo(go, iTween.Hash("x", 115, "time", 1f, "easetype", iTween.EaseType.spring));
    }	

    //按钮点击-----------------------------------------------------------------------------------------------------
    //下一关
    private void Next()
    {
        // Next moves the flash group to the upper position (y 43) and Again to the lower one (y
        // -16) before Challenge runs.
        FlashGroup.SetActiveRecursively(true);
        FlashGroup.transform.localPosition = new Vector3(256f, 43f, -2f);
        type = 1;
        Challenge(type);
    }
    //挑战
    private void Again()
    {
        FlashGroup.SetActiveRecursively(true);
        FlashGroup.transform.localPosition = new Vector3(256f, -16f, -2f);
        type = 0;
        Challenge(type);
    }

    /// <summary>
    /// Starts another trials stage. Below 5 power only the lack-of-power dialog opens. Otherwise,
    /// unless a start is already under way, the pending experience is applied and CurType is
    /// chosen. Every tenth stage then asks for confirmation through the power dialog, and other
    /// stages go straight to B_Yes.
    /// </summary>
    private void Challenge(int type)//挑战
    {
        // The power check comes before the IsButtonDown check, so the lack-of-power dialog can
        // open even while a start is pending.
        if(GameInfo.localPlayer.Power<5)//能量限制
        {
            FlashGroup.SetActiveRecursively(false);

            iTween.ScaleTo(LackOfPowerDialog, iTween.Hash("scale", new Vector3(1f, 1f, 1f),
                                                         "time", .5f,
                                                         "easetype", iTween.EaseType.easeInOutQuad));
        }
        else if (IsButtonDown == false)
        {
            // Applying experience here covers leaving the screen through Next or Again instead of
            // BUTTON1 or BUTTON2.
            ControlEngine.SetPlayerWarInsectLevel(_sum_exp_value);
            _sum_exp_value = 0;

            TexturesManager.LoadTex(Trials);

            if (type == 0)//挑战
            {
                CurType = TrialsUIController.TMode;
            }
            else if (type == 1)//下一关
            {
                CurType = TrialsUIController.TMode+1;
            }
            // Example: Next from TMode 9 gives 10, which opens the power dialog, while Again on 9
            // gives 9 and starts directly. The mask stays in place while the dialog is open.
            if (CurType % 10 == 0 && CurType > 0)//需要消耗能量
            {
                FlashGroup.transform.localPosition = new Vector3(20f, 43f, -2f);
                FlashGroup.SetActiveRecursively(false);
                ShowPowerDialog();
            }
            else
            {
                UnityEngine.Object.Destroy(_mask);
                //直接进到对应的模式
                B_Yes();
            }
        }
    }


    //
    // 关闭能量限制提示 *********************************lack of power
    //
    private void CloseLackOfPowerDialog()
    {
        // Clearing IsButtonDown lets Challenge run again after this dialog closes.
        IsButtonDown = false;
        iTween.ScaleTo(LackOfPowerDialog, iTween.Hash("scale", new Vector3(0,0,0), "time", .5f, "easetype", iTween.EaseType.easeInOutQuad));
    }

    //
    //点击是否进行挑战 挑战指定层数 主要用于爬塔挑战 *********************Power Dialog
    //
    private void B_No()//每十层吃体力 点击是会出现
    {
        // Closes the power dialog by scaling it to zero and undoes nothing else, so the mask and
        // IsButtonDown stay as they were.
        PowerDialog.transform.localScale = new Vector3(0f, 0f, 0f);
    }
    /// <summary>
    /// Confirms the challenge. It sets TestTask to 1 when it is still 0, sends the title flash
    /// toward a point offset by (6, 40) from the flash group, and schedules the data request after
    /// 0.8 seconds. It also blocks further Challenge calls.
    /// </summary>
    private void B_Yes()//
    {
		//检查是否为第一次爬塔
		if(GameInfo.localPlayer.PlayerAchievement.TestTask == 0)
		{
			GameInfo.localPlayer.PlayerAchievement.TestTask = 1;
		}

        FlashGroup.SetActiveRecursively(true);
        TittleFlashGroup tit=FlashGroup.GetComponent<TittleFlashGroup>();
        tit.EndPosition = new Vector3(FlashGroup.transform.position.x + 6f, FlashGroup.transform.position.y + 40f, -17f);
        tit.StartState();
        Start_Challenge(0.8f);
        IsButtonDown = true;

    }

    //
    //开始挑战
    public void Start_Challenge(float time)
    {
        // Shows the loading object and sets InsectsWarDataInterface.MODE to 2 at once; only the
        // request itself waits for the delay through Invoke.
        print("Start_Challenge");
        loading.transform.localScale = new Vector3(1f, 1f, 1f);
        Invoke("StartChallenge", time);
		InsectsWarDataInterface.MODE = 2;
    }

    /// <summary>
    /// Writes CurType into TrialsUIController.TMode and asks for the target player data. _jump
    /// stops repeated calls from sending a second request until ChallengeUpdate resets it.
    /// </summary>
    public void StartChallenge()//正准备请求数据
    {
        if (_jump == false)
        {
            print("CurType" + CurType);
            _jump = true;
            TrialsUIController.TMode = CurType;
			InsectsWarDataInterface.Instance.GetTargetPlayer();
        }
    }

    private void ChallengeUpdate()
    {
        // Proceeds only when the request is done and TMode equals CurType. GetServerData is then
        // called, and only on those frames, because && short-circuits. On success it converts the
        // data for the mode, sets GameInfo.LoadLevel to 2, hides the loading object and loads
        // scene index 4 asynchronously.
        if (InsectsWarDataInterface.IswwwDone && TrialsUIController.TMode == CurType && InsectsWarDataInterface.Instance.GetServerData() )
        {
            _jump = false;
            InsectsWarDataInterface.Instance.ControlEngineConvertTrialsMode(CurType);
            GameInfo.LoadLevel = 2;
            loading.transform.localScale = new Vector3(0f, 0f, 0f);
            Application.LoadLevelAsync(4);
        }
    }

    //
    //显示能量提示界面*****************************************Power Dialog
    //
    private void ShowPowerDialog()//当达到层数时会弹出 吃体力提示
    {
        // Shows the dialog at scale 1.4 and picks a description for CurType. Multiples of ten from
        // 10 to 200 each have their own text; any other value gets the default.
        PowerDialog.transform.localScale = new Vector3(1.4f, 1.4f, 1f);
        switch (CurType)
        {
            case 10: F_DialogDescription.Text = "对手必然出爆杀 4回合生存"; break;
            case 20: F_DialogDescription.Text = "对手必然出连击 4回合生存"; break;
            case 30: F_DialogDescription.Text = "进入后生命值只有原来的1/3 10回合生存"; break;
            case 40: F_DialogDescription.Text = "对手每次攻击都是吸血攻击 10回合生存"; break;
            case 50: F_DialogDescription.Text = "我方的技能无效 10回合生存"; break;
            case 60: F_DialogDescription.Text = "我方的爆杀无效 10回合生存"; break;
            case 70: F_DialogDescription.Text = "我方的连击无效 10回合生存"; break;
            case 80: F_DialogDescription.Text = "对手每次使用技能（技能随机出现）10回合生存"; break;
            case 90: F_DialogDescription.Text = "对手一出手就使用技能：超必杀 4回合生存"; break;
            case 100: F_DialogDescription.Text = "对手必然出爆杀"; break;
            case 110: F_DialogDescription.Text = "对手必然出连击"; break;
            case 120: F_DialogDescription.Text = "对手每次攻击都是吸血攻击"; break;
            case 130: F_DialogDescription.Text = "对手生命值翻倍"; break;
            case 140: F_DialogDescription.Text = "每次对手必然先出招"; break;
            case 150: F_DialogDescription.Text = "我方的技能无效"; break;
            case 160: F_DialogDescription.Text = "我方的爆杀无效"; break;
            case 170: F_DialogDescription.Text = "我方的连击无效"; break;
            case 180: F_DialogDescription.Text = "对手每当生命值过低时必然使用愈合"; break;
            case 190: F_DialogDescription.Text = "对手每次使用技能（技能随机出现）"; break;
            case 200: F_DialogDescription.Text = "对手一出手就使用技能：超必杀"; break;
            default:F_DialogDescription.Text = "无";break;
        }
    }
#endregion
}

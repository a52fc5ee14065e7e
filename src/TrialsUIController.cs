/*
 * Runs the trials screen of the insect game. SetConditions reads the per-floor marks to unlock
 * floor items and scroll the strip, and FixedUpdate then spins that floor's marker and pulses
 * three rings around it until UpConditionItem.isDown turns true. SetTrialsBar, Upgrade and the
 * dialog handlers show the two currency counts and move the active insect to its upgraded version.
 * B_Yes checks power and either flashes and calls Start_Challenge or opens the help screen.
 * Start_Challenge requests an opponent after a delay, and Update polls ChallengeUpdate until the
 * reply for the sent CurType arrives, then loads scene 4.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.InsectsWarGame.Controller;
using Assets.OO.Script;
using Assets.OO.Script_OO.Culture;
using Assets.InsectsWarGame.Entity;
using InsectsWarGame.Alt;

/// <summary>
/// None of the public fields is null-checked before use, so each one the called methods touch has
/// to be assigned before they run.
/// </summary>
public class TrialsUIController : MonoBehaviour
{
    /// <summary>
    /// Loaded through TexturesManagerAdvance.LoadAsset right after TexturesManager.UnloadAssets, in
    /// both B_Yes and ShowHelp, before BattleHelp_UI is brought in.
    /// </summary>
    public Material M_OA;
    /// <summary>
    /// Passed to TexturesManager.LoadTex in Upgrade before the UpgradeUI panel is brought in.
    /// </summary>
    public Material M_Upgrade;

    /// <summary>
    /// mainUI switches whole screens (AdventureUI, BattleHelp_UI). OtherUIManager hosts the pop-ups
    /// and UpgradeUI, and DialogUIDisimiss dismisses whatever it is showing.
    /// </summary>
    public UIPanelManager mainUI;
    public UIPanelManager OtherUIManager;
    public UIScrollList ScrollList;

    public GameObject Point_Max;
    public SpriteText F_PeruCanShard;
    public SpriteText F_SoulShard;
    public SimpleSprite SoulShardIcon;
    /// <summary>
    /// B_SoulShardRC and B_Upgrade are shown and hidden as a pair by scale, so at any time one is
    /// at scale 1 and the other at 0.
    /// </summary>
    public GameObject B_SoulShardRC;
    public GameObject B_Upgrade;
    public GameObject B_CloseHelp;

    /// <summary>
    /// Filled only by SetPeruCanDialogUI, with the star total in F_Cur and SecrectChip in F_Sum.
    /// </summary>
    public SpriteText F_Cur;
    public SpriteText F_Sum;

    /// <summary>
    /// Holds a TittleFlashGroup component. B_Yes moves it to z -7 to show it and to z -100 to hide
    /// it.
    /// </summary>
    public GameObject FlashGroup;
    public GameObject PowerDialog;
    public GameObject LackOfPowerDialog;
    public SpriteText F_DialogDescription;

    public GameObject loading;

    /// <summary>
    /// SetConditions uses indices 0 to 19, one item per floor, and each item's child 1 is the
    /// marker that becomes curCondition.
    /// </summary>
    public List<GameObject> ConditionsGroup = new List<GameObject>();
    /// <summary>
    /// AdvancedInsectGroup and InsectGroup are indexed in parallel from 0 to 5 by insect type.
    /// SoulShardReceive walks both using AdvancedInsectGroup.Count, so InsectGroup needs at least
    /// as many entries.
    /// </summary>
    public List<GameObject> AdvancedInsectGroup = new List<GameObject>();
    public List<GameObject> InsectGroup = new List<GameObject>();
    /// <summary>
    /// SetSoulShardDialogUI indexes up to 5, so at least six captions are needed.
    /// </summary>
    public List<GameObject> FontGroup = new List<GameObject>();
    /// <summary>
    /// Marker rotated by RotateIn. Its parent's child 0 is curLine, whose first three children are
    /// the pulsing rings.
    /// </summary>
    public GameObject curCondition;
    public GameObject curLine;
    /// <summary>
    /// Set once the ring tweens have started, so FadeIn runs only once for each period in which
    /// isDown stays false.
    /// </summary>
    bool isStart;

    /// <summary>
    /// Accumulated marker angle in degrees, kept between 0 and 360.
    /// </summary>
    float rotate;

    /// <summary>
    /// Cached children of curLine. They stay set after the first start, which lets the reset branch
    /// in FixedUpdate stop their tweens.
    /// </summary>
    GameObject curLine1;
    GameObject curLine2;
    GameObject curLine3;

    void Start()
    {
    }

	void Update ()
	{
        // Polls for the server reply each frame, because StartChallenge only sends the request and
        // does not wait for it.
        ChallengeUpdate();
	}

    /// <summary>
    /// Moves Back sideways by the world x of Up_Btn_index. Since that button sits under Back, it
    /// ends up at world x 0. For example, if Up_Btn_3 is at x 2.5, Back moves 2.5 to the left.
    /// </summary>
    void SetPos( int index  ) 
    {
        // The button name is built from the floor number, so children Up_Btn_1 to Up_Btn_20 have
        // to exist for the floors SetConditions may pass.
        float distance = base.transform.parent.Find( "Back/Button/Up_Btn_" + index ).position.x ;
        base.transform.parent.FindChild( "Back" ).position = base.transform.parent.FindChild( "Back" ).position - new Vector3( distance, 0, 0 );
    }
    #region 试练选择升段动画
    /// <summary>
    /// Runs at the fixed timestep. While isDown is false it starts the rings once and spins the
    /// marker every tick, and once isDown is true it stops and hides everything.
    /// </summary>
    void FixedUpdate()
    {
        if ( UpConditionItem.isDown == false )  
        {
            // Nothing is animated until SetConditions has picked a marker.
            if ( curCondition == null )  return;
            // Looked up again on every tick, so a marker changed by a later SetConditions call is
            // followed.
            curLine = curCondition.transform.parent.GetChild( 0 ).gameObject;
            if ( curLine != null && isStart == false )
            {
                isStart = true;
                curLine1 = curLine.transform.GetChild(0).gameObject;
                curLine2 = curLine.transform.GetChild( 1 ).gameObject;
                curLine3 = curLine.transform.GetChild( 2 ).gameObject;
                FadeIn();
            }

            if ( curCondition != null )
            {
                RotateIn();
            }
        }
        else
        {
            // Returns if the rings were never started, because there is nothing to stop yet.
            if ( curLine1 == null || curLine2 == null || curLine3 == null ) return;
            // Clearing the flag lets FadeIn start the rings again the next time isDown goes false.
            isStart = false;

            // The looping tweens are stopped first, or their ping-pong would scale the rings back
            // up after they are zeroed below.
            iTween.Stop( curLine1 );
            iTween.Stop( curLine2 );
            iTween.Stop( curLine3 );

            // A time of 0 snaps the marker straight back to no rotation.
            iTween.RotateTo( curCondition, new Vector3( 0f, 0f, 0f ), 0f );
            // A zero scale hides the rings without deactivating them.
            curLine1.transform.localScale = new Vector3( 0, 0, 0 );
            curLine2.transform.localScale = new Vector3( 0, 0, 0 );		
            curLine3.transform.localScale = new Vector3( 0, 0, 0 );
        }
    }

    void RotateIn()
    {
        // Adds 180 degrees per second. With a 0.02 s fixed step that is 3.6 degrees a tick, one
        // full turn every 2 s. On reaching 360 the angle restarts at 0.
        rotate = rotate + Time.deltaTime * 180;
        if ( rotate >= 360 ) rotate = 0f;
        // The angle is negated so the marker turns in the direction of falling z rotation. A time
        // of 0 applies each step at once instead of easing.
        iTween.RotateTo( curCondition, iTween.Hash( "rotation", new Vector3( 0f, 0f, - rotate ),"easetype", iTween.EaseType.easeInOutQuad,"time", 0f ) );
    }

    /// <summary>
    /// All three rings share the same 1.8 s ping-pong period but have different target scales
    /// (0.06, 0.05, 0.04) and alphas (0.3, 0.5, 0.7), so they pulse together as nested rings. The
    /// loops run until FixedUpdate stops them.
    /// </summary>
    void FadeIn()
    {
        if ( curLine1 != null )
        {
            iTween.ScaleTo(curLine1, iTween.Hash("scale", new Vector3(.06f, .06f, 1f), "time", 1.8f, "delay", 0f, "easetype", iTween.EaseType.easeInOutQuad, "loopType", iTween.LoopType.pingPong));
            iTween.FadeTo(curLine1, iTween.Hash("alpha", .3f, "delay", 0f, "time", 1.8f, "loopType", iTween.LoopType.pingPong));
        }
        if ( curLine2 != null )
        {
            iTween.ScaleTo(curLine2, iTween.Hash("scale", new Vector3(.05f, .05f, 1f), "time", 1.8f, "delay", 0f, "easetype", iTween.EaseType.easeInOutQuad, "loopType", iTween.LoopType.pingPong));
            iTween.FadeTo(curLine2, iTween.Hash("alpha", .5f, "delay", 0f, "time", 1.8f, "loopType", iTween.LoopType.pingPong));
        }
        if ( curLine3 != null )
        {
            iTween.ScaleTo(curLine3, iTween.Hash("scale", new Vector3(.04f, .04f, 1f), "time", 1.8f, "delay", 0f, "easetype", iTween.EaseType.easeInOutQuad, "loopType", iTween.LoopType.pingPong));
            iTween.FadeTo(curLine3, iTween.Hash("alpha", .7f, "delay", 0f, "time", 1.8f, "loopType", iTween.LoopType.pingPong));
        }
    }
    #endregion

    /// <summary>
    /// Floor 1 is always unlocked. For each floor n from 1 to 19, a positive mark at key n*10
    /// unlocks item n and moves the marker there. The first zero mark ends the walk and scrolls the
    /// strip, to TrialFloor if EnterNextTrial is set, otherwise to n+1. For example, dic[10]=3 and
    /// dic[20]=0 without EnterNextTrial unlocks items 0 and 1, puts the marker on item 1 and calls
    /// SetPos(2).
    /// </summary>
    public void SetConditions() //进入界面时卡片状态的设置
    {
        // The indexer is used directly, so every key up to the first zero mark must be present, or
        // a KeyNotFoundException is thrown.
        Dictionary<int, int> dic = GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark;

        // The first item is unlocked unconditionally and carries the marker until a positive mark
        // moves it on.
        ConditionsGroup[0].GetComponent<UpConditionItem>().SetUnLock();
        curCondition = ConditionsGroup[0].transform.GetChild( 1 ).gameObject;

        if (dic[10]  > 0 )
        {
            ConditionsGroup[1].GetComponent<UpConditionItem>().SetUnLock();
            curCondition = ConditionsGroup[1].transform.GetChild(1).gameObject;
        }
        else
        {
            // When coming from a cleared trial, the item for TrialFloor gets SetNextFloor instead,
            // and the strip scrolls to that floor rather than the first locked one. TrialFloor has
            // to be between 1 and 20 to index ConditionsGroup.
            if ( SceneInfo.EnterNextTrial )
            {
                ConditionsGroup[SceneInfo.TrialFloor - 1 ].GetComponent<UpConditionItem>().SetNextFloor();
                SetPos( SceneInfo.TrialFloor );
                return;
            }
            SetPos( 1 );
            return;
        }

        // Every later block repeats this pattern: the key is ten times the floor number, and the
        // item index equals the floor number.
        if (dic[20] > 0 )
        {
            ConditionsGroup[2].GetComponent<UpConditionItem>().SetUnLock();
            curCondition = ConditionsGroup[2].transform.GetChild(1).gameObject;
        }
        else 
        { 
            if ( SceneInfo.EnterNextTrial )
            {
                ConditionsGroup[SceneInfo.TrialFloor - 1 ].GetComponent<UpConditionItem>().SetNextFloor();
                SetPos( SceneInfo.TrialFloor );
                return;
            }
            SetPos( 2 );
            return;
        }

        if (dic[30] > 0 )
        {
            ConditionsGroup[3].GetComponent<UpConditionItem>().SetUnLock();
            curCondition = ConditionsGroup[3].transform.GetChild(1).gameObject;
        }
        else 
        { 
            if ( SceneInfo.EnterNextTrial )
            {
                ConditionsGroup[SceneInfo.TrialFloor - 1 ].GetComponent<UpConditionItem>().SetNextFloor();
                SetPos( SceneInfo.TrialFloor );
                return;
            }
            SetPos( 3 );
            return;
        }

        if (dic[40] > 0 )
        {
            ConditionsGroup[4].GetComponent<UpConditionItem>().SetUnLock();
            curCondition = ConditionsGroup[4].transform.GetChild(1).gameObject;
        }
        else 
        { 
            if ( SceneInfo.EnterNextTrial )
            {
                ConditionsGroup[SceneInfo.TrialFloor - 1 ].GetComponent<UpConditionItem>().SetNextFloor();
                SetPos( SceneInfo.TrialFloor );
                return;
            }
            SetPos( 4 );
            return;
        }

        if (dic[50] > 0 )
        {
            ConditionsGroup[5].GetComponent<UpConditionItem>().SetUnLock();
            curCondition = ConditionsGroup[5].transform.GetChild(1).gameObject;
        }
        else 
        { 
            if ( SceneInfo.EnterNextTrial )
            {
                ConditionsGroup[SceneInfo.TrialFloor - 1 ].GetComponent<UpConditionItem>().SetNextFloor();
                SetPos( SceneInfo.TrialFloor );
                return;
            }
            SetPos( 5 );
            return;
        }

        if (dic[60] > 0 )
        {
            ConditionsGroup[6].GetComponent<UpConditionItem>().SetUnLock();
            curCondition = ConditionsGroup[6].transform.GetChild(1).gameObject;
        }
        else 
        { 
            if ( SceneInfo.EnterNextTrial )
            {
                ConditionsGroup[SceneInfo.TrialFloor - 1 ].GetComponent<UpConditionItem>().SetNextFloor();
                SetPos( SceneInfo.TrialFloor );
                return;
            }
            SetPos( 6 );
            return;
        }

        if (dic[70] > 0 )
        {
            ConditionsGroup[7].GetComponent<UpConditionItem>().SetUnLock();
            curCondition = ConditionsGroup[7].transform.GetChild(1).gameObject;
        }
        else 
        { 
            if ( SceneInfo.EnterNextTrial )
            {
                ConditionsGroup[SceneInfo.TrialFloor - 1 ].GetComponent<UpConditionItem>().SetNextFloor();
                SetPos( SceneInfo.TrialFloor );
                return;
            }
            SetPos( 7 );
            return;
        }

        if (dic[80] > 0 )
        {
            ConditionsGroup[8].GetComponent<UpConditionItem>().SetUnLock();
            curCondition = ConditionsGroup[8].transform.GetChild(1).gameObject;
        }
        else 
        { 
            if ( SceneInfo.EnterNextTrial )
            {
                ConditionsGroup[SceneInfo.TrialFloor - 1 ].GetComponent<UpConditionItem>().SetNextFloor();
                SetPos( SceneInfo.TrialFloor );
                return;
            }
            SetPos( 8 );
            return;
        }

        if (dic[90] > 0 )
        {
            ConditionsGroup[9].GetComponent<UpConditionItem>().SetUnLock();
            curCondition = ConditionsGroup[9].transform.GetChild(1).gameObject;
        }
        else 
        { 
            if ( SceneInfo.EnterNextTrial )
            {
                ConditionsGroup[SceneInfo.TrialFloor - 1 ].GetComponent<UpConditionItem>().SetNextFloor();
                SetPos( SceneInfo.TrialFloor );
                return;
            }
            SetPos( 9 );
            return;
        }

        if (dic[100] > 0 )
        {
            ConditionsGroup[10].GetComponent<UpConditionItem>().SetUnLock();
            curCondition = ConditionsGroup[10].transform.GetChild(1).gameObject;
        }
        else 
        { 
            if ( SceneInfo.EnterNextTrial )
            {
                ConditionsGroup[SceneInfo.TrialFloor - 1 ].GetComponent<UpConditionItem>().SetNextFloor();
                SetPos( SceneInfo.TrialFloor );
                return;
            }
            SetPos( 10 );
            return;
        }

        if (dic[110] > 0 )
        {
            ConditionsGroup[11].GetComponent<UpConditionItem>().SetUnLock();
            curCondition = ConditionsGroup[11].transform.GetChild(1).gameObject;
        }
        else 
        { 
            if ( SceneInfo.EnterNextTrial )
            {
                ConditionsGroup[SceneInfo.TrialFloor - 1 ].GetComponent<UpConditionItem>().SetNextFloor();
                SetPos( SceneInfo.TrialFloor ); 
                return;
            }
            SetPos( 11 );
            return;
        }

        if (dic[120] > 0 )
        {
            ConditionsGroup[12].GetComponent<UpConditionItem>().SetUnLock();
            curCondition = ConditionsGroup[12].transform.GetChild(1).gameObject;
        }
        else 
        { 
            if ( SceneInfo.EnterNextTrial )
            {
                ConditionsGroup[SceneInfo.TrialFloor - 1 ].GetComponent<UpConditionItem>().SetNextFloor();
                SetPos( SceneInfo.TrialFloor );
                return;
            }
            SetPos( 12 );
            return;
        }

        if (dic[130] > 0 )
        {
            ConditionsGroup[13].GetComponent<UpConditionItem>().SetUnLock();
            curCondition = ConditionsGroup[13].transform.GetChild(1).gameObject;
        }
        else 
        { 
            if ( SceneInfo.EnterNextTrial )
            {
                ConditionsGroup[SceneInfo.TrialFloor - 1 ].GetComponent<UpConditionItem>().SetNextFloor();
                SetPos( SceneInfo.TrialFloor );
                return;
            }
            SetPos( 13 );
            return;
        }

        if (dic[140] > 0 )
        {
            ConditionsGroup[14].GetComponent<UpConditionItem>().SetUnLock();
            curCondition = ConditionsGroup[14].transform.GetChild(1).gameObject;
        }
        else 
        { 
            if ( SceneInfo.EnterNextTrial )
            {
                ConditionsGroup[SceneInfo.TrialFloor - 1 ].GetComponent<UpConditionItem>().SetNextFloor();
                SetPos( SceneInfo.TrialFloor );
                return;
            }
            SetPos( 14 );
            return;
        }

        if (dic[150] > 0 )
        {
            ConditionsGroup[15].GetComponent<UpConditionItem>().SetUnLock();
            curCondition = ConditionsGroup[15].transform.GetChild(1).gameObject;
        }
        else 
        { 
            if ( SceneInfo.EnterNextTrial )
            {
                ConditionsGroup[SceneInfo.TrialFloor - 1 ].GetComponent<UpConditionItem>().SetNextFloor();
                SetPos( SceneInfo.TrialFloor );
                return;
            }
            SetPos( 15 );
            return;
        }

        if (dic[160] > 0 )
        {
            ConditionsGroup[16].GetComponent<UpConditionItem>().SetUnLock();
            curCondition = ConditionsGroup[16].transform.GetChild(1).gameObject;
        }
        else 
        { 
            if ( SceneInfo.EnterNextTrial )
            {
                ConditionsGroup[SceneInfo.TrialFloor - 1 ].GetComponent<UpConditionItem>().SetNextFloor();
                SetPos( SceneInfo.TrialFloor );
                return;
            }
            SetPos( 16 );
            return;
        }

        if (dic[170] > 0 )
        {
            ConditionsGroup[17].GetComponent<UpConditionItem>().SetUnLock();
            curCondition = ConditionsGroup[17].transform.GetChild(1).gameObject;
        }
        else 
        { 
            if ( SceneInfo.EnterNextTrial )
            {
                ConditionsGroup[SceneInfo.TrialFloor - 1 ].GetComponent<UpConditionItem>().SetNextFloor();
                SetPos( SceneInfo.TrialFloor );
                return;
            }
            SetPos( 17 );
            return;
        }

        if (dic[180] > 0 )
        {
            ConditionsGroup[18].GetComponent<UpConditionItem>().SetUnLock();
            curCondition = ConditionsGroup[18].transform.GetChild(1).gameObject;
        }
        else 
        { 
            if ( SceneInfo.EnterNextTrial )
            {
                ConditionsGroup[SceneInfo.TrialFloor - 1 ].GetComponent<UpConditionItem>().SetNextFloor();
                SetPos( SceneInfo.TrialFloor );
                return;
            }
            SetPos( 18 );
            return;
        }

        // This is the last mark checked. When it is positive, all twenty items are unlocked, the
        // marker ends on item 19 and SetPos is not called.
        if (dic[190] > 0 )
        {
            ConditionsGroup[19].GetComponent<UpConditionItem>().SetUnLock();
            curCondition = ConditionsGroup[19].transform.GetChild(1).gameObject;
        }
        else 
        { 
            if ( SceneInfo.EnterNextTrial )
            {
                ConditionsGroup[SceneInfo.TrialFloor - 1 ].GetComponent<UpConditionItem>().SetNextFloor();
                SetPos( SceneInfo.TrialFloor );
                return;
            }
            SetPos( 19 );
            return;
        }
    }

    #region 魂晶界面的一些建立

    /// <summary>
    /// Shows the star total across SecrectSkills (0 for an empty list) and the insect's SoulShard.
    /// It then picks between the upgrade and recharge buttons.
    /// </summary>
    public void SetTrialsBar()
    {
        int PercanNum = 0;  //天秘口游戏币数量
        for (int i = 0; i < GameInfo.localPlayer.SecrectSkills.Count; i++)
        {
            PercanNum = PercanNum + GameInfo.localPlayer.SecrectSkills[i].StarCount;
        }

        int SoulShard = GameInfo.localPlayer.ActiveInsect.SoulShard; //魂晶数

        F_SoulShard.Text = SoulShard.ToString();
        F_PeruCanShard.Text = PercanNum.ToString();

        // Uses the same threshold of 20 that Upgrade deducts. For example, 25 shards at version 0
        // shows Upgrade, while 25 shards at version 1 or 19 shards at version 0 shows recharge.
        if (SoulShard >= 20 && GameInfo.localPlayer.ActiveInsect.UpgradedVersion == 0 )
        {
            this.B_Upgrade.transform.localScale = new Vector3( 1, 1, 1 ); //升级按钮显示
            this.B_SoulShardRC.transform.localScale = new Vector3( 0, 0, 0 ); //充值按钮隐藏
        }
        else
        {
            this.B_SoulShardRC.transform.localScale = new Vector3( 1, 1, 1 );
            this.B_Upgrade.transform.localScale = new Vector3( 0, 0, 0 );
        }
    }

    /// <summary>
    /// Recomputes the same star total as SetTrialsBar so the dialog shows it against SecrectChip.
    /// </summary>
    void Inquiry() //点击天秘口币,介绍天秘口币的获取规则（弹出查询框）
    {
        #region 获取天秘口币
        int PercanNum = 0; 
        for (int i = 0; i < GameInfo.localPlayer.SecrectSkills.Count; i++)
        {
            PercanNum = PercanNum + GameInfo.localPlayer.SecrectSkills[i].StarCount;
        }
        #endregion

        SetPeruCanDialogUI( PercanNum, GameInfo.localPlayer.SecrectChip );
        this.OtherUIManager.BringIn( "PeruCanDialogUI" );
        // Dragging stays blocked until DialogUIDisimiss clears the flag.
        SceneInfo.CantDrag = true;  //禁止滑动选择经典版和魂晶版
    }

    /// <summary>
    /// Does nothing once the insect is at UpgradedVersion 1.
    /// </summary>
    void SoulShardReceive() //点击获取魂晶（弹出查询框）
    {
        if ( GameInfo.localPlayer.ActiveInsect.UpgradedVersion != 1 )
        {
            // Everything is hidden first, so SetSoulShardDialogUI only has to reveal the one
            // insect pair and caption for the current type.
            for (int i = 0; i < FontGroup.Count; i++ )
            {
                FontGroup[ i ].transform.localScale = new Vector3( 0, 0, 0 );
            }
            for (int i = 0; i < AdvancedInsectGroup.Count; i++ )
            {
                AdvancedInsectGroup[ i ].transform.localScale = new Vector3( 0, 0, 0 );
                InsectGroup[ i ].transform.localScale = new Vector3( 0, 0, 0 );
            }

            this.OtherUIManager.BringIn( "SoulShardDialogUI" );
            SetSoulShardDialogUI( GameInfo.localPlayer.ActiveInsect.WarInsectType );
            SceneInfo.CantDrag = true;  //禁止滑动选择经典版和魂晶版
        }
    }

    /// <summary>
    /// Deducts the same 20 shards that SetTrialsBar requires before showing this button. It then
    /// marks the insect as upgraded in both GameInfo and SceneInfo, plays the upgrade panel and
    /// creates the insect's upgraded skill.
    /// </summary>
    void Upgrade() //点击升级经典版为魂晶版
    {
        GameInfo.localPlayer.ActiveInsect.SoulShard = GameInfo.localPlayer.ActiveInsect.SoulShard - 20;
        int SoulShard = GameInfo.localPlayer.ActiveInsect.SoulShard; //魂晶数
        this.F_SoulShard.Text = SoulShard.ToString();

        GameInfo.localPlayer.ActiveInsect.UpgradedVersion = 1; //升级为魂晶版
        // SceneInfo.CurrentInsect is kept in step with the player's active insect.
        SceneInfo.CurrentInsect.UpgradedVersion = 1;
        TexturesManager.LoadTex( M_Upgrade );
        this.OtherUIManager.BringIn( "UpgradeUI" ); 
        // Found by full hierarchy path each time, so renaming any of Parent, OtherUIManager,
        // UpgradeUI or UpgradeUIController breaks this lookup. StartPlay runs after BringIn has
        // shown the panel.
        GameObject.Find( "Parent" ).transform.Find("OtherUIManager").transform.Find( "UpgradeUI" ).transform.Find( "UpgradeUIController" ).GetComponent<UpgradeUIController>( ).StartPlay( );

        #region 设置魂晶版加载的技能
        string skillName = null;
        // Uses the same type-to-skill mapping as SetSoulShardDialogUI. A type outside the six
        // cases leaves skillName null.
        switch( GameInfo.localPlayer.ActiveInsect.WarInsectType )
        {
            case WarInsectType.Mantis: //螳螂
                skillName = "XuanFengZhan";
                break;
            case WarInsectType.Scorpion: //蝎子
                skillName = "MoGuanSha";
                break;
            case WarInsectType.Locust://蝗虫
                skillName = "ShengLongBa";
                break;
            case WarInsectType.Butterfly: //蝴蝶
                skillName = "LvSenHuo";
                break;
            case WarInsectType.Alternatus: //天牛
                skillName = "JuLiJi";
                break;
            case WarInsectType.Wasp: //寄生蜂
                skillName = "MiHuaCi";
                break;
            default:
                break;
        }
        // The new instance is replaced by whatever GetSkillInfo returns for the name, and that
        // result goes to CreateSkill.
        SkillTable advancedInsect = new SkillTable();
        advancedInsect = SkillTable.GetSkillInfo( skillName );
        SkillTable.CreateSkill( advancedInsect );
        #endregion

        // The version is now 1, so the buttons are swapped the way SetTrialsBar would swap them.
        this.B_SoulShardRC.transform.localScale = new Vector3( 1, 1, 1 ); //充值按钮显示
        this.B_Upgrade.transform.localScale = new Vector3( 0, 0, 0 ); //升级按钮隐藏

    }

    void TrialsReturn()
    {
        this.mainUI.BringIn( "AdventureUI" );
    }

    /// <summary>
    /// Reveals one advanced and one normal insect sprite plus one caption for the type and sets the
    /// skill icon. The advanced sprite uses x scale -1 to mirror it. Indices by type: Mantis 0 with
    /// caption 5, Scorpion 1 with 3, Locust 2 with 4, Butterfly 3 with 2, Alternatus 4 with 0, Wasp
    /// 5 with 2.
    /// </summary>
    void SetSoulShardDialogUI( WarInsectType type )
    {
        for (int i = 0; i < FontGroup.Count; i++ )
        {
            FontGroup[ i ].transform.localScale = new Vector3( 0, 0, 0 );
        }

        string skillName = null;
        switch( type )
        {
            case WarInsectType.Mantis: //螳螂
                AdvancedInsectGroup[ 0 ].transform.localScale = new Vector3( -1, 1, 1 );
                InsectGroup[ 0 ].transform.localScale = new Vector3( 1, 1, 1 );
                FontGroup[ 5 ].transform.localScale = new Vector3( 1, 1, 1 );
                skillName = "XuanFengZhan";
                break;
            case WarInsectType.Scorpion: //蝎子
                AdvancedInsectGroup[ 1 ].transform.localScale = new Vector3( -1, 1, 1 );
                InsectGroup[ 1 ].transform.localScale = new Vector3( 1, 1, 1 );
                FontGroup[ 3 ].transform.localScale = new Vector3( 1, 1, 1 );
                skillName = "MoGuanSha";
                break;
            case WarInsectType.Locust://蝗虫
                AdvancedInsectGroup[ 2 ].transform.localScale = new Vector3( -1, 1, 1 );
                InsectGroup[ 2 ].transform.localScale = new Vector3( 1, 1, 1 );
                FontGroup[ 4 ].transform.localScale = new Vector3( 1, 1, 1 );
                skillName = "ShengLongBa";
                break;
            case WarInsectType.Butterfly: //蝴蝶
                AdvancedInsectGroup[ 3 ].transform.localScale = new Vector3( -1, 1, 1 );
                InsectGroup[ 3 ].transform.localScale = new Vector3( 1, 1, 1 );
                FontGroup[ 2 ].transform.localScale = new Vector3( 1, 1, 1 );
                skillName = "LvSenHuo";
                break;
            case WarInsectType.Alternatus: //天牛
                AdvancedInsectGroup[ 4 ].transform.localScale = new Vector3( -1, 1, 1 );
                InsectGroup[ 4 ].transform.localScale = new Vector3( 1, 1, 1 );
                FontGroup[ 0 ].transform.localScale = new Vector3( 1, 1, 1 );
                skillName = "JuLiJi";
                break;
            case WarInsectType.Wasp: //寄生蜂
                AdvancedInsectGroup[ 5 ].transform.localScale = new Vector3( -1, 1, 1 );
                InsectGroup[ 5 ].transform.localScale = new Vector3( 1, 1, 1 );
                FontGroup[ 2 ].transform.localScale = new Vector3( 1, 1, 1 );
                skillName = "MiHuaCi";
                break;
            default:
                break;
        }

        // The icon texture is looked up by the same skill name and written into the sprite
        // material's _MainTex.
        Texture tex =  SkillTable.GetSkillIconTex( skillName );
        this.SoulShardIcon.renderer.material.SetTexture(  "_MainTex" , tex );

    }

    void SetPeruCanDialogUI( int cur, int sum )
    {
        this.F_Cur.Text = cur.ToString();
        this.F_Sum.Text = sum.ToString();
    }

    /// <summary>
    /// Pairs with Inquiry and SoulShardReceive, undoing the CantDrag they set.
    /// </summary>
    void DialogUIDisimiss()
    {
        //关闭弹出框
        this.OtherUIManager.Dismiss();
        SceneInfo.CantDrag = false;
    }
    #endregion

    #region 点击是否开始试练的事件
    /// <summary>
    /// Once set, this blocks further B_Yes handling until CloseLackOfPowerDialog resets it. Any
    /// other later taps do nothing.
    /// </summary>
    bool IsButtonDown = false; //是否可以点击
    /// <summary>
    /// Needs at least 5 Power, and no Power is deducted here. If StartWar is positive, the flash
    /// plays and the challenge starts after 0.8 s. Otherwise the help screen opens instead of the
    /// battle.
    /// </summary>
    public void B_Yes()
    {
        if ( IsButtonDown == false )
        {
            if ( GameInfo.localPlayer.Power >= 5 )
            {
                // TestTask moves from 0 to 1 the first time a trial is confirmed with enough
                // power, and is left alone after that.
                if ( GameInfo.localPlayer.PlayerAchievement.TestTask == 0 )
                {
                    GameInfo.localPlayer.PlayerAchievement.TestTask = 1;
                }

                #region 奥义发动话题验证
                TittleFlashGroup TittleFlashGroup = FlashGroup.GetComponent<TittleFlashGroup>();
                if ( GameInfo.localPlayer.PlayerAchievement.StartWar > 0 )  
                {
                    // z -7 brings the flash group in front, and its end position is 40 units above
                    // its current y.
                    FlashGroup.transform.position = new Vector3( FlashGroup.transform.position.x, FlashGroup.transform.position.y, -7 );
                    TittleFlashGroup.EndPosition = new Vector3(FlashGroup.transform.position.x, (FlashGroup.transform.position.y + 40), -7);
                    TittleFlashGroup.StartState(); //魂晶启动
                    Start_Challenge( .8f );
                }
                else
                {
                    // z -100 moves the flash group out of view, and the confirm dialog is hidden
                    // before the help screen opens.
                    FlashGroup.transform.position = new Vector3( 0, 0, -100 ); //魂晶隐蔽
                    PowerDialog.transform.localScale = new Vector3( 0, 0, 0 );

                    TexturesManager.UnloadAssets();
                    TexturesManagerAdvance.LoadAsset( M_OA );

                    this.mainUI.BringIn( "BattleHelp_UI" );
                    // The close button sits at z -100 on this path, while ShowHelp uses z -3 when
                    // StartWar is positive.
                    this.B_CloseHelp.transform.localPosition = new Vector3( 70f, -50f, -100f );
                    BattleHelpUIController.isInit = true;
                }
                #endregion
            }
            else //体力不足显示
            {
                // Swaps the confirm dialog for the lack-of-power dialog, whose close handler is
                // the only place IsButtonDown is cleared.
                PowerDialog.transform.localScale = new Vector3( 0, 0, 0 );
                LackOfPowerDialog.transform.localScale = new Vector3( 1, 1, 1 );
            }
            // Set on every path, including the successful one.
            IsButtonDown = true;
        }
    }

    #region 魂晶点击来自动加载卡牌说明界面
    /// <summary>
    /// Loads the help assets, opens BattleHelp_UI and places the close button at z -3 or z -100
    /// depending on StartWar.
    /// </summary>
    void ShowHelp()
    {
        //加载卡牌说明界面资源
        TexturesManager.UnloadAssets();
        TexturesManagerAdvance.LoadAsset( M_OA );

        //弹出界面
        this.mainUI.BringIn( "BattleHelp_UI" ); //弹出卡牌说明界面
        BattleHelpUIController.isInit = true;  //先设置所有卡牌为关闭状态

        //关闭按钮的设置
        if ( GameInfo.localPlayer.PlayerAchievement.StartWar > 0 )
        {
            this.B_CloseHelp.transform.localPosition = new Vector3( 70f, -50f, -3f );
        }
        else
        {
            this.B_CloseHelp.transform.localPosition = new Vector3( 70f, -50f, -100f );
        }

    }
    #endregion
    /// <summary>
    /// Starts the challenge.
    /// </summary>
    /// <param name='time'>
    /// Delay time.
    /// </param>
    public void Start_Challenge(float time)
    {
        //loading效果
        loading.SetActiveRecursively(true);

        // Invoke calls by method name, so StartChallenge must keep that exact name. MODE is set
        // immediately, before the delay ends.
        base.Invoke("StartChallenge", time);
        InsectsWarDataInterface.MODE = 2;
    }

    /// <summary>
    /// Set by StartChallenge and cleared by ChallengeUpdate, so only one opponent request is
    /// outstanding at a time.
    /// </summary>
    bool _jump = false;

    /// <summary>
    /// CurType captured when the request was sent. ChallengeUpdate only accepts a reply while
    /// CurType still equals it.
    /// </summary>
    public static int TMode = 0;


    public void StartChallenge()
    {
        if (!_jump)
        {
            _jump = true;
            TMode = CurType;

            InsectsWarDataInterface.Instance.GetTargetPlayer();
        }
    }

    /// <summary>
    /// Only hides the confirm dialog and leaves IsButtonDown as it is.
    /// </summary>
    void B_No()
    {
        PowerDialog.transform.localScale = new Vector3( 0, 0, 0 );
    }

    /// <summary>
    /// The only place IsButtonDown is cleared, which lets B_Yes respond again.
    /// </summary>
    void CloseLackOfPowerDialog()
    {
        LackOfPowerDialog.transform.localScale = new Vector3( 0, 0, 0 );
        IsButtonDown = false;
    }
    
    /// <summary>
    /// Trial type as a multiple of 10. It picks the dialog text, is copied into TMode, and is
    /// passed to ControlEngineConvertTrialsMode.
    /// </summary>
    public int CurType = 0;
    /// <summary>
    /// Opens the confirm dialog with the rule text for CurType. Any value outside 10 to 200 falls
    /// through to the default text.
    /// </summary>
    public void ShowPowerDialog()
    {
        PowerDialog.transform.localScale = new Vector3( 1, 1, 1 );
        switch (CurType)
        {
            case 10:
                F_DialogDescription.Text = "对手必然出爆杀 4回合生存";
                break;
            case 20:
                F_DialogDescription.Text = "对手必然出连击 4回合生存";
                break;
            case 30:
                F_DialogDescription.Text = "对手每次攻击都是吸血攻击 10回合生存";
                break;
            case 40:
                F_DialogDescription.Text = "我方的技能无效 10回合生存";
                break;
            case 50:
                F_DialogDescription.Text = "我方的连击无效 10回合生存";
                break;
            case 60:
                F_DialogDescription.Text = "对手每次使用技能（技能随机出现）10回合生存";
                break;
            case 70:
                F_DialogDescription.Text = "对手一出手就使用技能：超必杀 4回合生存";
                break;

            case 80:
                F_DialogDescription.Text = "对手必然出爆杀";
                break;
            case 90:
                F_DialogDescription.Text = "对手每次攻击都是吸血攻击";
                break;
            case 100:
                F_DialogDescription.Text = "对手生命值翻倍";
                break;
            case 110:
                F_DialogDescription.Text = "我方的技能无效";
                break;
            case 120:
                F_DialogDescription.Text = "我方的爆杀无效";
                break;
            case 130:
                F_DialogDescription.Text = "对手每当生命值过低时必然使用愈合";
                break;
            case 140:
                F_DialogDescription.Text = "对手每次使用技能（技能随机出现）";
                break;
            case 150:
                F_DialogDescription.Text = "对手一出手就使用技能：超必杀";
                break;
            case 160:
                F_DialogDescription.Text = "对手每次使用技能（愈合）";
                break;
            case 170:
                F_DialogDescription.Text = "我方的爆杀无效";
                break;
            case 180:
                F_DialogDescription.Text = "我方的连击无效";
                break;
            case 190:
                F_DialogDescription.Text = "对手每当生命值过低时必然使用愈合";
                break;
            case 200:
                F_DialogDescription.Text = "对手一出手就使用技能：超必杀";
                break;
            default:
                F_DialogDescription.Text = "无";
                break;
        }
    }
    #endregion

    /// <summary>
    /// The &amp;&amp; order matters: GetServerData is only called after IswwwDone is set and TMode
    /// matches CurType, so a reply arriving after CurType has changed leaves IswwwDone set.
    /// </summary>
    private void ChallengeUpdate()
    {
        // Runs every frame. It converts the data and loads scene 4 once the request has finished
        // and the server data has been accepted for the trial type that was sent. GetServerData
        // clears IswwwDone, so this runs once per request.
        if (InsectsWarDataInterface.IswwwDone == true && TMode == CurType && InsectsWarDataInterface.Instance.GetServerData())
        {
            // Cleared first so a later StartChallenge can send a new request.
            _jump = false;
            InsectsWarDataInterface.Instance.ControlEngineConvertTrialsMode(CurType);
            // GameInfo.LoadLevel is set before the asynchronous load of build index 4 begins.
            GameInfo.LoadLevel = 2;
            Application.LoadLevelAsync(4);
        }
    }
}

/*
 * Runs one adventure session. Awake copies the player's adventure count and trial marks into
 * static fields, and Start resets the session statistics, initialises GamePlay and begins a game;
 * a short delay later the countdown object is shown. Update reads the static gold, experience and
 * loot fields every frame to refresh the summary text. Setting isRun to STOP makes Update queue
 * the black cover and then the quit tip. Quit applies the gained experience, then either shows the
 * SeniorRewards level-up panel, which is left through its BUTTON2, or loads scene index 4
 * directly.
 */
using System;
using UnityEngine;
using Assets.InsectsWarGame.DAO;
using Assets.InsectsWarGame.Entity;
using Assets.InsectsWarGame;
using Assets.InsectsWarGame.Cmd;
using System.Collections.Generic;

public class AVGManager : MonoBehaviour
{

    /// <summary>
    /// STOP is a one-shot signal: Update sees it, switches to DIE and schedules the end screens, so
    /// they are queued once for each STOP. Awake starts in DIE, so nothing fires until isRun is set
    /// to STOP.
    /// </summary>
    public enum RUN_STATE
    {
        RUN,
        STOP,
        DIE
    }
    public static int level = 1;

    static public int strength;
    static public int advTime;
    static public int coutPrice;
    static public int goldNum;
    static public long expNum;

    // Statistics
    static public long goldNumOfGet;
    static public string stageOfGet;
    static public string skillOfGet;
    static public string equipOfGet;

    static public float space;
    static public RUN_STATE isRun;
    static public bool isCountDown;

    // Scene GameObject
    public GameObject quitTip;
    public GameObject countDown;

    public Material _GUI;
    private Texture GUItex;

    // SeniorReward
    public Material M_SeniorRewards;
    private GameObject SeniorRewardsObject;

    public SpriteText equ, go, sk, st;//stage

    void Awake()
    {
        space = GameInfo.aspect;
        advTime = GameInfo.localPlayer.AdventureTimes;
        goldNum = 0;
        expNum = 0;
        level = GetTrialsLevel();
        // Strength grows by one for every 20 trial levels, on top of a base of 5. Level 25 gives
        // 25 / 20 + 5 = 6, and level 1 gives 5.
        strength = level / 20 + 5;
        isCountDown = false;
        isRun = RUN_STATE.DIE;

        InsectsWarGame.Alt.TexturesManagerAdvance.LoadAsset(_GUI, "Adventure/AltlatsTex/GUI");
    }
    /// <summary>
    /// Finds the highest cleared trial mode and halves it, rounding up, with a floor of 1. The
    /// first loop takes the largest of keys 10, 20, ..., 100 whose mark is positive. The second
    /// loop then takes the largest positive key among the ten after it. Example: marks at 10 and 20
    /// set, 30 unset, and 21 to 23 set give 20, then 23, and (23 + 1) / 2 = 12. With no marks the
    /// result is 0, and (0 + 1) / 2 = 0 is raised to 1. The dictionary must hold every key read, up
    /// to result + 10, or the indexer throws.
    /// </summary>
    public static int GetTrialsLevel()
    {
        Dictionary<int, int> dicMode = GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark;
        int result = 0;
        int oldvalue = 0;
        for (int i = 1; i <= 10; i++)
        {
            if (dicMode[i * 10] > 0)
            {
                result = i * 10;
            }
        }
        oldvalue = result;
        for (int i = 1; i <= 10; i++)
        {
            print("mark" + (i + oldvalue) + ":" +dicMode[i + oldvalue]);
            if (dicMode[i+oldvalue] > 0)
            {
                result = i + oldvalue;
            }
        }
        print("TMode" + result + "(TMode+1)/2=" + (result + 1) / 2);
        return (result+1) / 2 < 1 ? 1 : (result+1) / 2;
    }

    void Start()
    {
        goldNumOfGet = 0;
        stageOfGet = string.Empty;
        skillOfGet = string.Empty;
        equipOfGet = string.Empty;

        GamePlay gamePlay = GameObject.Find("GamePlay").GetComponent<GamePlay>();
        gamePlay.Init();
        NewGame();

    }

    /// <summary>
    /// isCountDown stops the countdown from being activated twice. It is static, and in this class
    /// only Awake resets it.
    /// </summary>
    void CountDownStart()
    {
        if (isCountDown == false)
        {
            countDown.active = true;
            isCountDown = true;
        }
    }

    void NewGame()
    {
        // Decrements the static copy only, not GameInfo.localPlayer.AdventureTimes.
        advTime--;
        GameObject.Find("GamePlay").GetComponent<GamePlay>().InitGame();
        this.Invoke("CountDownStart", 0.1f);
    }

    // Update is called once per frame
    void Update()
    {
        if (SeniorRewardsObject != null)
        {
            Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitinfo;
            if (Physics.Raycast(ray, out hitinfo))
            {
                if (Input.GetMouseButtonDown(0) && hitinfo.transform.gameObject.name.Equals("BUTTON2"))
                {
                    // Clicking the panel's BUTTON2 frees its material, destroys the panel and
                    // loads scene index 4 asynchronously.
                    InsectsWarGame.Alt.TexturesManagerAdvance.UnloadAssets(M_SeniorRewards);

                    Destroy(SeniorRewardsObject);
                    SeniorRewardsObject = null;
                    GameInfo.LoadLevel = 1;
                    Application.LoadLevelAsync(4);
                }
            }
        }

        if (isRun == RUN_STATE.STOP)
        {
            isRun = RUN_STATE.DIE;
            this.Invoke("ShowBlackCover",1.5f);
            this.Invoke("ShowTip", 3f);
        }
        UpdateSummary();
    }
    void ShowBlackCover()
    {
        MenuController.blackCover.active=true;
    
    }
    void UpdateSummary()
    {
        // Empty loot strings show as "--", while gold always shows its number, including 0.
        equ.Text = equipOfGet == string.Empty ? "--" : equipOfGet;
        go.Text = goldNumOfGet.ToString();
        sk.Text = skillOfGet == string.Empty ? "--" : skillOfGet;
        st.Text = stageOfGet == string.Empty ? "--" : stageOfGet;
    }

    void ShowTip()
    {
        iTween.MoveTo(quitTip, iTween.Hash("position", new Vector3(0, -20, 0), "time", 0.1f));
        GameObject hexagon = GameObject.Find("hexagon(Clone)");
        if (hexagon)
            hexagon.GetComponent<PackedSprite>().StopAnim();
    }

    void Quit()
    {
        quitTip.SetActiveRecursively(false);
        // if level up
        int oldLevel=GameInfo.localPlayer.ActiveInsect.Level;
        int oldHp = GameInfo.localPlayer.ActiveInsect.MaxHp;
        int oldAttack = int.Parse(GameInfo.localPlayer.ActiveInsect.AttackForce.ToString());
        // Level, HP and attack are captured before the experience is applied, so the level-up
        // panel can show the old values against the new ones.
        ControlEngine.SetPlayerWarInsectLevel(expNum);
        if (oldLevel < GameInfo.localPlayer.ActiveInsect.Level)
        {
            InsectsWarGame.Alt.TexturesManagerAdvance.LoadAsset(M_SeniorRewards);
            SeniorRewardsObject = Instantiate(Resources.Load("Prefabs/SeniorRewards/SeniorRewards")) as GameObject;
            SeniorRewards sr = SeniorRewardsObject.GetComponent<SeniorRewards>();
            sr.exp = (int)expNum;
            sr.State = SeniorRewards.SeniorRewardsState.Upgrade;
            sr._UpgradeState = SeniorRewards.UpgradeState.CardMove;
            sr._sum_shuffle_count = -1;
            sr._old_data1 = new int[2];
            sr._old_data1[0] = oldHp;
            sr._old_data1[1] = oldAttack;
            GameObject box1 = Instantiate(Resources.Load("Prefabs/SeniorRewards/CARD1")) as GameObject;
            box1.transform.parent = sr.CARDSBOX.transform;
            box1.transform.localScale = new Vector3(1, 1, 1);
            box1.transform.position = sr.BOX1.transform.position;
            box1.GetComponent<SeniorRewardsCard>().Flop = true;
            box1.GetComponent<SeniorRewardsCard>().Exp = true;
            box1.GetComponent<SeniorRewardsCard>().State = SeniorRewardsCard.CardState.Sleep;
            box1.GetComponent<SeniorRewardsCard>().ExpValue = (int)expNum;
            box1.GetComponent<SeniorRewardsCard>().DontPlus = true;
            box1.GetComponent<SeniorRewardsCard>().ShowBat = false;
            // When the slide-in tween finishes, iTween calls ShowUp on this object.
            iTween.MoveTo(SeniorRewardsObject, iTween.Hash("position", new Vector3(0, -5, -5), "delay", 0.2f, "time", 0.4f, "easetype", iTween.EaseType.spring, "oncomplete", "ShowUp", "oncompletetarget", this.gameObject));
        }
        else
        {
            GameInfo.LoadLevel = 1;
            Application.LoadLevelAsync(4);
        }
    }
    void ShowUp()
    {
        GameObject.Find("SeniorRewards(Clone)").transform.Find("UPGRADEDATAPANEL").transform.GetChild(13).GetComponent<ObjectShake>().Shake(36000f);
        GameObject.Find("SeniorRewards(Clone)").transform.Find("UPGRADEDATAPANEL").transform.GetChild(14).GetComponent<ObjectShake>().Shake(36000f);
    }
    void OnDestroy()
    {
        print("OnDestroy");
        InsectsWarGame.Alt.TexturesManagerAdvance.UnloadAssets(M_SeniorRewards);
        InsectsWarGame.Alt.TexturesManagerAdvance.UnloadAssets(_GUI);
        Resources.UnloadUnusedAssets();
    }
}

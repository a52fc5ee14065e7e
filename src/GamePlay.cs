/*
 * Runs one round of a box-opening board. Init reads the level's reward numbers from an XML
 * resource and builds a pool of grid cells. InitGame then places the player, the special boxes and
 * the colored boxes on those cells, and Update turns clicks on nearby boxes into rewards until the
 * steps or the reachable boxes run out. Init must run before InitGame, and isInited keeps Update
 * idle until the board exists. DetectTouch stores the clicked hit in fields that the response
 * methods, showAward and showNotice read later, and iTween completion callbacks chain reveals,
 * notices and destruction by method name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using System.Security;
using Mono.Xml;

using Assets.OO.Script_OO.Culture;

public class GamePlay : MonoBehaviour
{
    public GameObject boxSpecial;
    public GameObject explode;
    public GameObject playerPos;
    public GameObject newPlayer;
    public GameObject tipOfAward;

    public GameObject experience;
    public GameObject coins;
    public GameObject bom;
    public GameObject medecine;
    public GameObject stage;
    public GameObject equipment;
    public GameObject skill;
    public GameObject notify;
    public GameObject boxGreen;
    public GameObject boxBlue;
    public GameObject boxRed;
    public GameObject boxOrange;
    public GameObject boxYellow;

    public SpriteText ticketsNum;

    public AudioSource sound;

    /// <summary>
    /// Number of cells Init strips from the pool, walking one of the preset start and stride pairs.
    /// </summary>
    public int limitOfBoxes;
    /// <summary>
    /// Multiple of the touch radius that every special box after the first must lie beyond,
    /// measured from the player's start cell.
    /// </summary>
    public int limitOfDis;

    SpriteText fuel;

    Vector3 playerPosition;
    /// <summary>
    /// Candidate cell positions. Cells are removed as the player, special boxes and gaps claim
    /// them, and every cell left gets a colored box.
    /// </summary>
    List<Vector3> Pool = new List<Vector3>();
    /// <summary>
    /// Boxes still on the board and unopened. ApplyAlpha searches this list for reachable
    /// neighbours.
    /// </summary>
    List<GameObject> BoxBackground = new List<GameObject>();
    /// <summary>
    /// Boxes currently carrying a ChangAlpha highlight, remembered so the next ApplyAlpha can undo
    /// it.
    /// </summary>
    List<GameObject> AlphaDel = new List<GameObject>();
    /// <summary>
    /// The four text rows of the award log, top row first.
    /// </summary>
    List<GameObject> TipsOfAward = new List<GameObject>();

    /// <summary>
    /// Steps spent. Medicine subtracts from it, so it can go below zero and the fuel display can
    /// then exceed maxStrength.
    /// </summary>
    int stepCount;
    /// <summary>
    /// Number of unopened boxes within reach of the current cell. Update ends the run when this is
    /// zero.
    /// </summary>
    int forkCount;
    /// <summary>
    /// Compared against sqrMagnitude everywhere, so it is a squared radius: 1200 gives a reach of
    /// about 34.6 units.
    /// </summary>
    float distance;
    float space;
    int maxSpecialNum;
    float maxStrength;

    string noticeText;
    GameObject player;
    RaycastHit hit;

    /// <summary>
    /// Position of the last accepted click target. It becomes the new player cell and anchors
    /// awards and notices.
    /// </summary>
    Vector3 hitPosition;

    GameObject nothing;

    /// <summary>
    /// Base experience for one normal box.
    /// </summary>
    long expNum;
    long expDelta;
    int warCount;

    public bool isInited;

    /// <summary>
    /// Approximation of the square root of three, used for the row spacing of the grid.
    /// </summary>
    float ThreeSqrt = 1.732f;

    /// <summary>
    /// Coin budget that a special box may spend on an item: half of the level's Coin value.
    /// </summary>
    int specialBoxCion;

    /// <summary>
    /// Scans the data rows for the one whose Level equals AVGManager.level. If no row matches,
    /// warCount stays 0 and the division in Init throws.
    /// </summary>
    void InitNums ()
    {

        int tempCoin = 0;
        //情報取得
        SecurityParser s = new SecurityParser ();
        s.LoadXml (Resources.Load ("Adventure/Data/AdvData").ToString ());
        SecurityElement root = s.ToXml ();


        foreach (SecurityElement eleChild in root.Children) {
            if (int.Parse (eleChild.SearchForChildByTag ("Level").Text) == AVGManager.level) {
                tempCoin = int.Parse (eleChild.SearchForChildByTag ("Coin").Text);
                expDelta = long.Parse (eleChild.SearchForChildByTag ("Exp").Text);
                warCount = int.Parse (eleChild.SearchForChildByTag ("Count").Text);
                Debug.Log ("level:" + AVGManager.level + "\texpNum:" + expDelta + "\tcoinNum:" + tempCoin + "  count" + warCount);
                break;
            }
        }
        // Integer division, so a Coin value of 75 gives 37.
        specialBoxCion = tempCoin / 2;
    }

    public void Init ()
    {
        InitNums ();
        AVGManager.goldNumOfGet = 0;
        AVGManager.stageOfGet = string.Empty;
        AVGManager.skillOfGet = string.Empty;
        AVGManager.equipOfGet = string.Empty;
        ticketsNum.Text = AdventureUIController.GameCost.ToString ();
        space = AVGManager.space;
        maxStrength = AVGManager.strength;
        // Adds one special box per 30 levels, so level 45 gives 3.
        maxSpecialNum = 2 + AVGManager.level / 30;
        distance = 1200;
        // Evaluates as ((expDelta / warCount) / strength) * 2 in long arithmetic. For example, Exp
        // 600, Count 10 and strength 15 give 600/10 = 60, then 60/15 = 4, then 4*2 = 8.
        expNum = expDelta / warCount / (long)AVGManager.strength*2;
        stepCount = 0;
        forkCount = 0;
        nothing = new GameObject ("Temp");
        AVGManager.isRun = AVGManager.RUN_STATE.RUN;
        fuel = GameObject.Find ("Fuel").GetComponent ("SpriteText") as SpriteText;
        InitPool ();
        // Pairs of (start index, stride) into the pool. One pair is picked at random to decide
        // which cells stay empty.
        Vector2[] index = {
			new Vector2 (0, 1),		new Vector2 (1, 1),											new Vector2 (3, 1),		new Vector2 (5, 1),		new Vector2 (6, 1),		new Vector2 (7, 1),		new Vector2 (8, 1),		new Vector2 (9, 1),
			new Vector2 (5, 2),		new Vector2 (6, 2),		new Vector2 (7, 2),		new Vector2 (8, 2),		new Vector2 (9, 2),
			new Vector2 (1, 3),		new Vector2 (2, 3)
		};
        int randomIndex = (int)(UnityEngine.Random.value * index.Length);
        int i = 0;

        int iPow = (int)index [randomIndex].x;
        int iLong = (int)index [randomIndex].y;

        // Each RemoveAt shifts later cells down, so the stride counts in the shrinking list. With
        // (3,1) and three removals, the original cells 3, 5 and 7 are removed.
        for (; i < limitOfBoxes; i++) {
            Pool.RemoveAt (iPow);
            iPow += iLong;
        }

        // Creates log rows at y = -46, -56, -66 and -76. The loop stops at -86, which fails j >
        // -85.
        for (int j = -46; j > -85; j -= 10) {
            TipsOfAward.Add (DrawPrefabs (tipOfAward, new Vector3 (118 * AVGManager.space, j, 59)));
        }
    }

    void InitPool ()
    {
        // Builds two staggered grids. With a positive space, the first grid has 5 columns from
        // -105 to 105 times space and 5 rows from about 60.6 down to -60.6, stepping 30.31.
        float maxX = -105 * space;
        float minX = 110 * space;
        float chaX = 52.5f * space;

        for (float i = maxX; i < minX; i += chaX) {
            for (float _j = 35 * ThreeSqrt; _j > -62; _j -= 17.5f * ThreeSqrt) {
                Pool.Add (new Vector3 (i, _j, 60));
            }
        }
        maxX = -131.25f * space;
        minX = 135 * space;
        // The second grid is offset by half a column and half a row: 6 columns from -131.25 to
        // 131.25 times space and 5 rows from about 45.5 down to -75.8, for 55 cells in all.
        for (float i = maxX; i < minX; i += chaX) {
            for (float j = 26.25f * ThreeSqrt; j > -80; j -= 17.5f * ThreeSqrt) {
                Pool.Add (new Vector3 (i, j, 60));
            }
        }
    }

    public void InitGame ()
    {
        // Picks the player's start cell at random and takes it out of the pool so no box is drawn
        // on it.
        int randomIndex = UnityEngine.Random.Range (0, Pool.Count);
        playerPosition = Pool [randomIndex];
        Pool.RemoveAt (randomIndex);

        int j = 0;
        bool isSecond = false;
        // Retries random cells until maxSpecialNum specials are placed. The loop only ends if
        // enough cells satisfy the distance tests.
        while (j < maxSpecialNum) {
            int randomIndexBoom = UnityEngine.Random.Range (0, Pool.Count);
            float dis = (Pool [randomIndexBoom] - playerPosition).sqrMagnitude;
            if (isSecond == false) {
                // The first special must lie between 2 and 3 touch radii away: a squared distance
                // between 4800 and 10800, about 69 to 104 units.
                if (dis > 4 * distance && dis < 9 * distance) {
                    BoxBackground.Add (DrawPrefabs (boxSpecial, Pool [randomIndexBoom]));
                    Pool.RemoveAt (randomIndexBoom);
                    j++;
                    isSecond = true;
                }
            } else {
                // Later specials must lie beyond limitOfDis radii. For example, limitOfDis 3
                // requires a squared distance above 9 × 1200 = 10800.
                if (dis > limitOfDis * limitOfDis * distance) {
                    BoxBackground.Add (DrawPrefabs (boxSpecial, Pool [randomIndexBoom]));
                    Pool.RemoveAt (randomIndexBoom);
                    j++;
                }
            }
        }
        // Every remaining cell gets one of five colored boxes, picked at random.
        foreach (Vector3 index in Pool) {
            GameObject go = null;
            int iIndex = (int)(UnityEngine.Random.value * 5);
            switch (iIndex) {
            case 0:
                go = boxRed;
                break;
            case 1:
                go = boxBlue;
                break;
            case 2:
                go = boxGreen;
                break;
            case 3:
                go = boxOrange;
                break;
            case 4:
                go = boxYellow;
                break;
            }
            BoxBackground.Add (DrawPrefabs (go, index));
        }
        // The player marker sits 0.5 nearer on z than its cell so it draws in front of the box
        // there.
        player = DrawPrefabs (playerPos, new Vector3 (playerPosition.x, playerPosition.y, playerPosition.z - 0.5f));
        // Highlights the boxes reachable from the start and sets forkCount for the first Update.
        ApplyAlpha (DrawPrefabs (newPlayer, playerPosition));
        // Set last so Update cannot act on a half-built board.
        isInited = true;

    }

    GameObject DrawPrefabs (GameObject kind, Vector3 pos)
    {
        // Uses this object's rotation and parents each piece under the object named "Stage", which
        // is looked up on every call.
        GameObject go = Instantiate (kind, pos, transform.rotation) as GameObject;
        go.transform.parent = GameObject.Find ("Stage").transform;
        return go;
    }

    void Update ()
    {
        // Does nothing until InitGame has run and while the run state is anything other than RUN.
        if (isInited == true)
        if (AVGManager.isRun == AVGManager.RUN_STATE.RUN) {
            UpdateFuel ();
            // Input is accepted only while steps remain. The run stops once stepCount reaches
            // maxStrength.
            if (stepCount < maxStrength) {
                DetectTouch ();
                // Checked after the click is handled, so a move onto a cell with no reachable
                // neighbours ends the run on the same frame.
                if (forkCount == 0) {
                    AVGManager.isRun = AVGManager.RUN_STATE.STOP;
                }
            } else {
                AVGManager.isRun = AVGManager.RUN_STATE.STOP;
            }
        }
    }

    void UpdateFuel ()
    {
        // Shows the remaining steps, clamped at 0 because a bomb can push stepCount past
        // maxStrength.
        float _value = maxStrength - stepCount;
        if (_value >= 0)
            fuel.Text = _value.ToString ();
        else
            fuel.Text = "0";
    }

    void DetectTouch ()
    {
        // Only left-button presses count. The target's transform position, not the ray's hit
        // point, is tested against the reach radius.
        if (Input.GetMouseButtonDown (0)) {
            Ray rayMouse = Camera.mainCamera.ScreenPointToRay (Input.mousePosition);
            if (Physics.Raycast (rayMouse, out hit)) {
                hitPosition = hit.collider.transform.position;
                float dis = (hitPosition - playerPosition).sqrMagnitude;
                if (dis < distance) {
                    ResponseToTouch (hit);
                }
            }
        }

    }

    void ResponseToTouch (RaycastHit hit)
    {
        // The sound plays for any in-range collider, but only clone names of the five colored
        // boxes or the special box trigger a reward.
        sound.Play ();
        if (hit.collider.name == "BlueBox(Clone)" || hit.collider.name == "YellowBox(Clone)" || hit.collider.name == "RedBox(Clone)" || hit.collider.name == "GreenBox(Clone)" || hit.collider.name == "OrangeBox(Clone)") {
            NormalResponse (hit);
        } else if (hit.collider.name == "BoxSpecial(Clone)") {
            SpecialResponse (hit);
        }
    }

    void NormalResponse (RaycastHit hit)
    {
        // Charges one step before the outcome is rolled, so the step totals below are net of this.
        stepCount++;
        GameObject _box = hit.collider.gameObject;
        BoxBackground.Remove (_box);
        float iPow = UnityEngine.Random.value;
        float experienceRate = 0;
        // Experience in 80% of cases. Each of the four rates is picked by value times 4.
        if (iPow > 0.2f) {
            int index = (int)(UnityEngine.Random.value * 4);

            switch (index) {
            case 0:
                print ("case 0");
                showAward (coins, _box);
                experienceRate = 0.5f;
                noticeText = "经验:+" + (int)(experienceRate * expNum);
                // The same amount is added to both gold and experience. For example, expNum 8 at
                // rate 1.2 gives 9.6, which truncates to 9.
                AVGManager.goldNumOfGet += (int)(experienceRate * expNum);
                AVGManager.expNum += (int)(experienceRate * expNum);
                Invoke ("showNotice", 0);
                break;
            case 1:
                print ("case 1");
                showAward (coins, _box);
                experienceRate = 1f;
                noticeText = "经验:+" + (int)(experienceRate * expNum);
                AVGManager.goldNumOfGet += (int)(experienceRate * expNum);
                AVGManager.expNum += (int)(experienceRate * expNum);
                Invoke ("showNotice", 0);
                break;
            case 2:
                print ("case 2");
                showAward (coins, _box);
                experienceRate = 1.2f;
                noticeText = "经验:+" + (int)(experienceRate * expNum);
                AVGManager.goldNumOfGet += (int)(experienceRate * expNum);
                AVGManager.expNum += (int)(experienceRate * expNum);
                Invoke ("showNotice", 0);
                break;
            case 3:
                print ("case 3");
                showAward (coins, _box);
                experienceRate = 1.5f;
                noticeText = "经验:+" + (int)(experienceRate * expNum);
                AVGManager.goldNumOfGet += (int)(experienceRate * expNum);
                AVGManager.expNum += (int)(experienceRate * expNum);
                Invoke ("showNotice", 0);
                break;
            }
        } else if (iPow <= 0.2f && iPow > 0.1f) {
            showAward (medecine, _box);
            stepCount -= 2;
            noticeText = "行动力+1！";
            Invoke ("showNotice", 0);
        } else {
            DrawPrefabs (explode, new Vector3 (hitPosition.x, hitPosition.y, hitPosition.z - 1));
            showAward (bom, _box);
            // The remaining 10% is a bomb: a second step is charged, so the move costs two steps
            // in all.
            stepCount++;
            noticeText = "行动力：-1！";
            Invoke ("showNotice", 0);
        }
        // The player jumps to the opened box at once (tween time 0). The opened box was already
        // removed from BoxBackground, so it is not counted as a neighbour.
        playerPosition = hitPosition;
        Vector3 oo = new Vector3 (playerPosition.x, playerPosition.y, playerPosition.z - 0.5f);
        iTween.MoveTo (player, oo, 0);
        ApplyAlpha (_box);
    }

    void SpecialResponse (RaycastHit hit)
    {
        // Charges one step like a normal box. The 70/30 split below chooses between an item and
        // medicine.
        stepCount++;
        GameObject _box = hit.collider.gameObject;
        BoxBackground.Remove (_box);
        float iPow = UnityEngine.Random.value;
        if (iPow > 0.3f) {
            //根据几率生成普通奖品
            float specialExpNumRange = 0f;
            float range = UnityEngine.Random.value;
            // Experience multiplier for the fallback: 0.5 with 8.3% chance, 1 with 10% chance, 1.5
            // otherwise.
            if (range < 0.0833333f) {

                specialExpNumRange = 0.5f;
            } else if (range >= 0.0833333f && range < 0.1833333f) {
                specialExpNumRange = 1f;
            } else {
                specialExpNumRange = 1.5f;
            }

            // Three times the normal base. For example, expNum 8 at 1.5 gives 36.
            int specialExp = (int)(3 * expNum * specialExpNumRange);//special box的经验值
            bool isGot = false;
            
                //生成随机道具及随机浮动价格因子
                float iPowerNum = UnityEngine.Random.value;
                float pirce = 0.0f;
                
                float pirceDevice = UnityEngine.Random.value;
                // Price factor 0.7 up to 0.3, 1.3 from just above 0.6 to 0.9, and 1.0 otherwise.
                // Because the item type uses the same roll, equipment gets 0.7 or 1.0, props 1.0
                // or 1.3, and skills 1.0 except at exactly 0.9.
                if (iPowerNum <= 0.3) {
                    pirce = 0.7f;
                } else if (iPowerNum > 0.6 && iPowerNum <= 0.9) {
                    pirce = 1.3f;
                } else {
                    pirce = 1.0f;
                }

                // The item type comes from the same roll: equipment at 0.5 or below, a skill at
                // 0.9 or above, and props in between.
                if (iPowerNum <= 0.5f) {
                    EquipmentTable eq = PrizeInfo.GetEquipmentCN ();
                    
                    Debug.Log ("装备价格："+eq.Price+"宝箱价值金币:" +specialBoxCion + " (eq.Price*range)"+ System.Convert.ToInt32 (eq.Price) * pirce);
                    // The item is granted only if its price times the factor fits the budget. With
                    // a budget of 50 and a price of 60, factor 0.7 gives 42 and is granted, while
                    // 1.0 gives 60 and falls through to experience.
                    if (specialBoxCion >= System.Convert.ToInt32 (eq.Price) * pirce) {
                        print ("prize >= eq.Price");
                        showAward (equipment, _box);
                        List<string> giftInfo = new List<string> ();
                        giftInfo = EquipmentTable.GetEquipmentChineseInfo (eq.Name, eq.Type, eq.Level);
                        noticeText = giftInfo [0];//获得的奖品名字，noticeText是提示Text
                        PrizeInfo.AddUseEquipment (eq);
                        // Builds a list of item names in AVGManager.equipOfGet, joined by "、"
                        // after the first name.
                        if (AVGManager.equipOfGet != string.Empty) {
                            AVGManager.equipOfGet = AVGManager.equipOfGet + "、" + noticeText;
                        } else {
                            AVGManager.equipOfGet += noticeText;
                        }
                        Invoke ("showNotice", 0); 
                        isGot = true;

                    }
                } else if (iPowerNum >= 0.9f) {


                    SkillTable sk = PrizeInfo.GetSkillCN ();
                    Debug.Log ("技能价格："+sk.Price + "宝箱价值金币:" + specialBoxCion + " (sk.Price*range) " +(System.Convert.ToInt32 (sk.Price) * pirce) + " range"+pirce );
                    if (System.Convert.ToInt32 (sk.Price) * pirce <= specialBoxCion) {
                        showAward (skill, _box);
                        List<string> giftInfo = new List<string> ();
                        giftInfo = SkillTable.GetSkillChineseInfo (sk.Name);
                        noticeText = giftInfo [0];//获得的奖品名字，noticeText是提示Text
                        PrizeInfo.AddUseSkill (sk);
                        if (AVGManager.skillOfGet != string.Empty) {
                            AVGManager.skillOfGet = AVGManager.skillOfGet + "、" + noticeText;
                        } else {
                            AVGManager.skillOfGet += noticeText;
                        }
                        Invoke ("showNotice", 0);
                        isGot = true;
                    }
                } else {
                    PropsTable pt = PrizeInfo.GetPropsCN ();
                    Debug.Log ("道具价格："+pt.Price+"宝箱价值金币:" +specialBoxCion + "(pt.Price*range)  "+ System.Convert.ToInt32 (pt.Price) * pirce);
                    if (System.Convert.ToInt32 (pt.Price) * pirce <= specialBoxCion) {
                        showAward (stage, _box);
                        List<string> giftInfo = new List<string> ();
                        giftInfo = PropsTable.GetPropsChineseInfo (pt.Name);
                        noticeText = giftInfo [0];//获得的奖品名字，noticeText是提示Text


                        PrizeInfo.AddUseProps (pt);
                        if (AVGManager.stageOfGet != string.Empty) {
                            AVGManager.stageOfGet = AVGManager.stageOfGet + "、" + noticeText;
                        } else {
                            AVGManager.stageOfGet += noticeText;
                        }
                        Invoke ("showNotice", 0);
                        isGot = true;
                    }
                }
            // If the chosen item cost too much, the box pays specialExp as both gold and
            // experience instead.
            if (!isGot) {
                showAward (coins, _box);
                noticeText = "经验:+" + specialExp;
                AVGManager.goldNumOfGet += (int)specialExp;
                AVGManager.expNum += (int)specialExp;
                Invoke ("showNotice", 0);   
            }
        } else {
            // The step refund is 5 with 8.3% chance, 3 with 10% chance, and 2 otherwise. The net
            // gain is one less because of the step already charged.
            int bump = 0;
            float primary = UnityEngine.Random.value;
            if (primary < 0.0833333f) {
                bump = 5;
            } else if (primary >= 0.0833333f && primary < 0.1833333f) {
                bump = 3;
            } else {
                bump = 2;
            }
            showAward (medecine, _box);
            stepCount -= bump;
            noticeText = "行动力+" + bump;
            Invoke ("showNotice", 0);
        }
        playerPosition = hitPosition;
        Vector3 oo = new Vector3 (playerPosition.x, playerPosition.y, playerPosition.z - 0.5f);
        // Unlike a normal box, the player marker slides to the special box over one second.
        iTween.MoveTo (player, oo, 1);
        ApplyAlpha (_box);
    }

    void showAward (GameObject kind, GameObject box)
    {


        // The box has usually been removed from the list already, in which case this Remove
        // changes nothing. Zeroing the collider size next stops the box from being clicked again.
        BoxBackground.Remove (box);
        (box.GetComponent ("BoxCollider") as BoxCollider).size = new Vector3 (0, 0, 0);
        GameObject _award = DrawPrefabs (kind, new Vector3 (hitPosition.x, hitPosition.y, hitPosition.z + 1));
        GameObject kindRotate = null;
        // Reads the field hit set by DetectTouch. The special box has no case of its own and gets
        // a blue copy.
        switch (hit.collider.name) {
        case "RedBox(Clone)":
            kindRotate = boxRed;
            break;
        case "OrangeBox(Clone)":
            kindRotate = boxOrange;
            break;
        case "GreenBox(Clone)":
            kindRotate = boxGreen;
            break;
        case "YellowBox(Clone)":
            kindRotate = boxYellow;
            break;

        default:
            kindRotate = boxBlue;
            break;
        }

        // A collider-less box of the same color is placed just behind the award.
        GameObject _rotate = DrawPrefabs (kindRotate, new Vector3 (hitPosition.x, hitPosition.y, hitPosition.z + 1.1f));
        (_rotate.GetComponent ("BoxCollider") as BoxCollider).size = new Vector3 (0, 0, 0);
        // Over one second the award turns to zero rotation, then gets ScaleLoop, while the clicked
        // box turns 180° about y and is then destroyed by Die.
        iTween.RotateTo (_award, iTween.Hash ("rotation", new Vector3 (0, 0, 0), "time", 1f, "easetype", iTween.EaseType.linear, "oncomplete", "ScaleLoop", "oncompletetarget", this.gameObject, "oncompleteparams", _award));
        iTween.RotateTo (box, iTween.Hash ("rotation", new Vector3 (0, 180, 0), "time", 1f, "easetype", iTween.EaseType.linear, "oncomplete", "Die", "oncompletetarget", this.gameObject, "oncompleteparams", box));
        
    }

    void ScaleLoop (GameObject obj)
    {
        // Starts a 0.3 s ping-pong pulse to 1.5 scale and queues a second tween back to normal
        // scale after a 0.3 s delay.
        iTween.ScaleTo (obj, iTween.Hash ("scale", new Vector3 (1.5f, 1.5f, 1), "time", 0.3f, "looptype", iTween.LoopType.pingPong));
        iTween.ScaleTo (obj, iTween.Hash ("scale", new Vector3 (1, 1, 1), "delay", 0.3f, "looptype", iTween.LoopType.none));
    }

    void showNotice ()
    {
        Vector3 tip = new Vector3 (hitPosition.x, hitPosition.y, hitPosition.z - 2);
        GameObject _notify = Instantiate (notify, tip, transform.rotation) as GameObject;
        _notify.transform.parent = GameObject.Find ("Stage").transform;
        (_notify.GetComponent ("SpriteText") as SpriteText).Text = noticeText;
        Vector3 reaTip = tip + new Vector3 (0, 40, 0);
        // The notice starts invisible at zero scale and pops to full size after 0.6 s. It rises 40
        // units over one second starting at 0.5 s, then hideNotice fades and destroys it.
        _notify.transform.localScale = new Vector3 (0, 0, 0);
        iTween.ScaleTo (_notify, iTween.Hash ("scale", new Vector3 (1, 1, 1), "delay", 0.6f, "time", 0));
        iTween.MoveTo (_notify, iTween.Hash ("position", reaTip, "delay", 0.5f, "time", 1f, "easetype", iTween.EaseType.linear, "oncomplete", "hideNotice", "oncompletetarget", this.gameObject, "oncompleteparams", _notify));
        
        // Shifts the log up one row, so the top row's text drops off and the newest notice goes
        // into the bottom row.
        for (int i = 0; i < TipsOfAward.Count - 1; i++) {
            (TipsOfAward [i].GetComponent ("SpriteText") as SpriteText).Text = (TipsOfAward [i + 1].GetComponent ("SpriteText") as SpriteText).Text;
        }
        (TipsOfAward [TipsOfAward.Count - 1].GetComponent ("SpriteText") as SpriteText).Text = noticeText;
    }

    void hideNotice (GameObject obj)
    {
        // Fades over half a second, then hands the object to Die.
        iTween.FadeTo (obj, iTween.Hash ("alpha", 0f, "time", 0.5f, "oncomplete", "Die", "oncompletetarget", this.gameObject, "oncompleteparams", obj));
    }

    void Die (UnityEngine.Object obj)
    {
        // Receives the object that iTween passes through oncompleteparams and destroys it.
        obj = obj as GameObject;
        GameObject.Destroy (obj);
    }

    void ApplyAlpha (GameObject b)
    {
        // Undoes the previous highlights first. The scale is reset instantly, and each ChangAlpha
        // component stored in Box.CMP is destroyed.
        forkCount = 0;
        foreach (GameObject go in AlphaDel) {
            iTween.ScaleTo (go, iTween.Hash ("scale", new Vector3 (1, 1, 1), "time", 0));
            Destroy ((go.GetComponent ("Box") as Box).CMP);
        }

        AlphaDel.Clear ();
        int _boxCount = BoxBackground.Count;
        // Every unopened box within the squared reach of b is counted in forkCount, gets a
        // ChangAlpha component, and is recorded for the next reset.
        for (int i = _boxCount - 1; i >= 0; i--) {
            float dis = (BoxBackground [i].transform.position - b.transform.position).sqrMagnitude;
            if (dis < distance) {
                forkCount++;
                (BoxBackground [i].GetComponent ("Box") as Box).CMP = BoxBackground [i].AddComponent ("ChangAlpha") as ChangAlpha;
                AlphaDel.Add (BoxBackground [i]);
            }
        }
    }

    void OnDestroy ()
    {
        Pool.Clear();
         BoxBackground.Clear();
        AlphaDel.Clear();
        TipsOfAward.Clear();
    }

}

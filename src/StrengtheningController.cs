/*
 * Runs the equipment enhancement screen for one EquipmentTable held in ET. SetEquipmentInfo fills
 * the left labels with current stats and the right labels with the values a success would give,
 * shows the tier panel for the item's Level, and writes ET back into the local player's
 * Equipments. The three cost options set Choose and the displayed cost from GetPrice. ClickDone
 * checks the balance, deducts it, rolls 1 to 10 against a threshold, applies StrengthenScucess on
 * success, counts the attempt and calls SetEquipmentInfo again. Name, Numerical1 and Numerical2
 * are parallel lists shared between the preview and the success handling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.InsectsWarGame;
using Assets.InsectsWarGame.Entity;
using Assets.OO.Script_OO.Culture;



/// <summary>
/// 提升战器的强化度
/// </summary>
public class StrengtheningController : MonoBehaviour
{
    public UIPanelManager mainUI;
    public UIPanelManager CultureUI, OtherUI;
    public SimpleSprite Icon_L, Icon_R;
    public SpriteText Cost_Num;
    /// <summary>
    /// red, green and blue show the item tier for Level 3, 1 and 2; Low, Mid and High mark which
    /// cost option is active.
    /// </summary>
    public GameObject red, blue, green, High, Low, Mid;//三个等级UI
    public SpriteText R_Name_L, R_Name_R, G_Name_L, G_Name_R, B_Name_L, B_Name_R;//等级名称
    public SpriteText F_Attack_L, F_Life_L, Life_L, F_Type_L;
    public SpriteText F_Attack_R, F_Life_R, Life_R, F_Type_R;
    public SpriteText Attack_L, Attack_R;
    /// <summary>
    /// jin is shown for the coin-priced Low and Mid options, and Diamond for the High option.
    /// </summary>
    public PackedSprite Diamond, jin;
    
    
    public GameObject Guess,StoreDialog;
    public Material M_Culture, M_RoleRank;
    EquipmentTable ET = new EquipmentTable();//用于储存强化战器
    /// <summary>
    /// Name, Numerical1 and Numerical2 are indexed together: entry i holds one attack-type stat's
    /// label, its current value and its value after a success.
    /// </summary>
    List<string> Name = new List<string>();//保存数据类型的中文名称
    List<int> Numerical1 = new List<int>();//保存当前的数据
    List<int> Numerical2 = new List<int>();//保存强化化之后的数据
    SpriteText goldText, diamond;
    /// <summary>
    /// Holds the previewed Defense, or the previewed Life when the item has Life but no Defense.
    /// </summary>
    int AfterDefense = 0;

    /// <summary>
    /// Choose holds "Low", "Mid" or "High"; it is null until ClickLow or another option sets it,
    /// and ClickDone branches on it.
    /// </summary>
    string Choose;
    // Use this for initialization
    void Start()
    {
        // Both labels are found by path under Strengthening_UI when the component starts; the
        // balances they show are refreshed again after every attempt in ClickDone.
        goldText = GameObject.Find("Strengthening_UI").transform.Find("SumBP_Gold").transform.Find("F_Gold").GetComponent<SpriteText>();
        diamond = GameObject.Find("Strengthening_UI").transform.Find("SumBP_Diamond").transform.Find("F_Diamond").GetComponent<SpriteText>();
        goldText.Text = GameInfo.localPlayer.Coin + "";
        diamond.Text = GameInfo.localPlayer.Diamond + "";
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void SetEquipmentInfo(EquipmentTable et)
    {
        // The lists are cleared because SetEquipmentInfo runs again after each attempt; without
        // clearing, stats from earlier calls would stay in the lists and shift the indexes.
        Name.Clear();
        Numerical1.Clear();
        Numerical2.Clear();
        ET = et;

        //在场景中初始化装备的信息
        List<string> list = new List<string>();
        // Only items 0 and 2 of this list are read, 0 for the name on the tier panel and 2 for the
        // type label, so the list must hold at least three entries.
        list = EquipmentTable.GetEquipmentChineseInfo(ET.Name, ET.Type, ET.Level);
        Texture tex = EquipmentTable.GetEquipmentIconTex(et.TexName);
        Icon_L.renderer.material.SetTexture("_MainTex", tex);
        Icon_R.renderer.material.SetTexture("_MainTex", tex);

       
        // Every call resets the choice to Low, including the refresh that follows each attempt, so
        // Choose and Cost_Num agree afterwards.
        ClickLow();
        GetPrice(1);
        //设置类型
        F_Type_L.Text = list[2];
        F_Type_R.Text = list[2];
        
        //隐藏所有等级
        if (et.Level == 1)
        {
            // Levels 1, 2 and 3 each show one tier panel and hide the other two; for any other
            // Level the panels and names keep whatever earlier calls set.
            green.transform.localScale = new Vector3(1, 1, 1);
            blue.transform.localScale = new Vector3(0, 0, 0);
            red.transform.localScale = new Vector3(0, 0, 0);
            G_Name_L.Text = list[0];
            G_Name_R.Text = list[0];
        }
        else if (et.Level == 2)
        {
            
            blue.transform.localScale = new Vector3(1, 1, 1);
            green.transform.localScale = new Vector3(0, 0, 0);
            red.transform.localScale = new Vector3(0, 0, 0);
            B_Name_L.Text = list[0];
            B_Name_R.Text = list[0];
        }
        else if (et.Level == 3)
        {
            
            red.transform.localScale = new Vector3(1, 1, 1);
            green.transform.localScale = new Vector3(0, 0, 0);
            blue.transform.localScale = new Vector3(0, 0, 0);
            R_Name_L.Text = list[0];
            R_Name_R.Text = list[0];

        }
        //初始化第二个属性
        F_Life_L.transform.localScale = new Vector3(0, 0, 0);
        // The second stat row starts hidden and is shown only by the branches below that have two
        // stats to display.
        Life_L.transform.localScale = new Vector3(0, 0, 0);
        F_Life_R.transform.localScale = new Vector3(0, 0, 0);
        Life_R.transform.localScale = new Vector3(0, 0, 0);
        //判断数据是武器或防具，并且设置好数据
        if (et.Type == 1)
        {
            // Type 1 collects up to three attack-type stats in the order Attack, BurstingForce,
            // BatterForce, skipping any that are zero; every other Type goes to the Defense/Life
            // branch.
            F_Type_L.Text = "武器";
            F_Type_R.Text = "武器";

            if (ET.Attack > 0)
            {
                Name.Add("攻击："); 
                Numerical1.Add(ET.Attack);
                // The new Attack does not depend on the current one. With RandomSeed 2,
                // StrengthenScucess 1, StrengthenCount 3 and Level 2: (2+1+1)*4 + 3*(2+2) = 16 +
                // 12 = 28.
                int num = (et.RandomSeed + et.StrengthenScucess + 1) * 4 + (et.StrengthenCount * (2 + et.Level));//计算攻击
                Numerical2.Add(num);
            }
            if (ET.BurstingForce > 0)
            {
                Name.Add("爆杀：");
                Numerical1.Add(ET.BurstingForce);
                // Computed in double, then truncated. With the same inputs: (4.3*4 + 20)/3 + 12 =
                // 37.2/3 + 12 = 24.4, stored as 24.
                int num = (int)(((4.3 * (et.RandomSeed + et.StrengthenScucess + 1)) + 20) / 3 + (et.StrengthenCount * (2 + et.Level)));//计算爆杀
                Numerical2.Add(num);
            }
            if (ET.BatterForce > 0)
            {
                Name.Add("连击：");
                Numerical1.Add(ET.BatterForce);
                // Same as BurstingForce but divided by 2: 37.2/2 + 12 = 30.6, stored as 30.
                int num = (int)((((4.3) * (et.RandomSeed + et.StrengthenScucess + 1)) + 20) / 2 + (et.StrengthenCount * (2 + et.Level)));//计算连击
                Numerical2.Add(num);
            }
            
            // Labels are filled only when one or two stats were collected; the first goes to the
            // Attack row and the second to the Life row.
            if (Name.Count == 1)
            {
                Attack_L.Text = Name[0];
                Attack_R.Text = Name[0];
                F_Attack_L.Text = Numerical1[0].ToString();
                // When no attempts remain, because StrengthenCount has reached StrengthenTime (for
                // example 5 of 5), the preview shows ??? instead, matching ClickDone's refusal to
                // enhance.
                if (ET.StrengthenTime - ET.StrengthenCount <= 0)
                {
                    F_Attack_R.Text = "???";
                }
                else
                {
                    F_Attack_R.Text = Numerical2[0].ToString();
                }
            }
            else if (Name.Count == 2)
            {
                Attack_L.Text = Name[0];
                Attack_R.Text = Name[0];
                F_Attack_L.Text = Numerical1[0].ToString();
                Life_L.Text = Name[1];
                Life_R.Text = Name[1];
                F_Life_L.Text = Numerical1[1].ToString();
                F_Life_L.transform.localScale = new Vector3(1, 1, 1);
                Life_L.transform.localScale = new Vector3(1, 1, 1);
                F_Life_R.transform.localScale = new Vector3(1, 1, 1);
                Life_R.transform.localScale = new Vector3(1, 1, 1);
                if (ET.StrengthenTime - ET.StrengthenCount <= 0)
                {
                    F_Attack_R.Text = "???";
                    F_Life_R.Text = "???";
                }
                else
                {
                    F_Attack_R.Text = Numerical2[0].ToString();
                    F_Life_R.Text = Numerical2[1].ToString();
                }
            }
        }
        else
        {
            F_Type_L.Text = "防具";
            F_Type_R.Text = "防具";
            // There are three cases for Types other than 1: Defense only, Life only, or both. With
            // both zero none of them runs, and the labels keep their earlier text.
            if (et.Defense > 0 && et.Life == 0)
            {
                Attack_L.Text = "防御：";
                Attack_R.Text = "防御：";
                F_Attack_L.Text = et.Defense + "";
                // Unlike the Type 1 formulas, this multiplies StrengthenCount by Level alone and
                // halves the sum: RandomSeed 2, StrengthenScucess 1, StrengthenCount 3 and Level 2
                // give 0.5*(16 + 6) = 11.
                AfterDefense = (int)(0.5 * ((et.RandomSeed + et.StrengthenScucess + 1) * 4 + et.StrengthenCount * et.Level));
                if (ET.StrengthenTime - ET.StrengthenCount <= 0)
                {
                    F_Attack_R.Text = "???";
                }
                else
                {
                    F_Attack_R.Text = AfterDefense + "";
                }
                
            }
            else if (et.Life > 0 && et.Defense == 0)
            {
                Attack_L.Text = "生命：";
                Attack_R.Text = "生命：";
                F_Attack_L.Text = et.Life + "";
                // Life ignores StrengthenCount and Level: with RandomSeed 2 and StrengthenScucess
                // 1 it is 4*4 = 16.
                AfterDefense = 4 * (et.RandomSeed + et.StrengthenScucess + 1);
                if (ET.StrengthenTime - ET.StrengthenCount <= 0)
                {
                    F_Attack_R.Text = "???";
                }
                else
                {
                    F_Attack_R.Text = AfterDefense + "";
                }
            }
            else if (et.Life > 0 && et.Defense > 0)
            {
                Attack_L.Text = "防御：";
                Attack_R.Text = "防御：";
                F_Attack_L.Text = et.Defense + "";
                AfterDefense = (int)(0.5 * ((et.RandomSeed + et.StrengthenScucess + 1) * 4 + et.StrengthenCount * et.Level));
                F_Life_L.transform.localScale = new Vector3(1, 1, 1);
                Life_L.transform.localScale = new Vector3(1, 1, 1);
                F_Life_R.transform.localScale = new Vector3(1, 1, 1);
                Life_R.transform.localScale = new Vector3(1, 1, 1);
                F_Life_L.Text = et.Life + "";
                if (ET.StrengthenTime - ET.StrengthenCount <= 0)
                {
                    F_Attack_R.Text = "???";
                    F_Life_R.Text = "???";
                }
                else
                {
                    F_Attack_R.Text = AfterDefense + "";
                    // Life is computed inline here because AfterDefense already holds the defense
                    // preview in this case.
                    F_Life_R.Text = 4 * (et.RandomSeed + et.StrengthenScucess + 1) + "";
                }
            }
        }

       // ET is copied into a new Equipment, mapping names such as StrengthenTime to
       // StrengthenTimes and IsSuit to 1 or 0. The copy replaces the player's entry with the same
       // Id; if no entry matches, the list is left unchanged. Strengthen2ZB and ReturnToQH repeat
       // this same copy.
       Equipment equipment = new Equipment();
       equipment.Id =ET.Id;
       equipment.Name = ET.Name;
       equipment.Price = ET.Price;
       equipment.Level = ET.Level;
       equipment.Type = ET.Type;
       equipment.StrengthenTimes = ET.StrengthenTime;
       equipment.StrengthenCounts = ET.StrengthenCount;
       equipment.AttackForce = ET.Attack;
       equipment.Defense = ET.Defense;
       equipment.RandomSeed = ET.RandomSeed;
       equipment.WarInsectID = ET.InsectID;
       equipment.ExplosionKilledForce = ET.BurstingForce;
       equipment.BatterForce = ET.BatterForce;
       equipment.CritProbability = ET.BurstingProbability;
       equipment.BatterProbability = ET.BattergProbability;
       equipment.SkillsProbability = ET.SkillsProbability;
       equipment.LifeValue = ET.Life;
       equipment.StrengthenSucceed = ET.StrengthenScucess;
       equipment.IsSuit =(ET.IsSuit? 1 : 0) ;
       equipment.UseLevel = ET.UseLevel;
       for (int i = 0; i < GameInfo.localPlayer.Equipments.Count; i++)
       {
           if (GameInfo.localPlayer.Equipments[i].Id ==ET.Id)
           {
               GameInfo.localPlayer.Equipments[i] = equipment;
               break;
           }
       }

    }
    //点击低于5
    void ClickLow()
    {
        // Low costs the base price in coins; ClickDone counts it as a success on a roll of 5 or
        // less.
        Low.transform.localScale = new Vector3(1, 1, 1);
        Mid.transform.localScale = new Vector3(0, 0, 0);
        High.transform.localScale = new Vector3(0, 0, 0);
        Cost_Num.Text = GetPrice(1).ToString();
        Choose = "Low";

        jin.transform.localScale = new Vector3(1, 1, 1);
        Diamond.transform.localScale = new Vector3(0, 0, 0);
    }
    //点击低于7
    void ClickMid()
    {
        Low.transform.localScale = new Vector3(0, 0, 0);
        Mid.transform.localScale = new Vector3(1, 1, 1);
        High.transform.localScale = new Vector3(0, 0, 0);
        // Mid costs twice the base price in coins and succeeds on a roll of 7 or less.
        Cost_Num.Text = GetPrice(2).ToString();
        Choose = "Mid";

        jin.transform.localScale = new Vector3(1, 1, 1);
        Diamond.transform.localScale = new Vector3(0, 0, 0);
    }
    //点击低于9
    void ClickHigh()
    {
        Low.transform.localScale = new Vector3(0, 0, 0);
        Mid.transform.localScale = new Vector3(0, 0, 0);
        High.transform.localScale = new Vector3(1, 1, 1);
        // High costs 5/100 of the base price in diamonds and succeeds on a roll of 9 or less.
        Cost_Num.Text = GetPrice(3).ToString();
        Choose = "High";

        Diamond.transform.localScale = new Vector3(1, 1, 1);
        jin.transform.localScale = new Vector3(0, 0, 0);
    }
    /// <summary>
    /// 根据战器等级选择消费不同的金钱
    /// </summary>
    int GetPrice(int Level)
    {
        int num = 0;
        // The Level argument is the option tier (1 Low, 2 Mid, 3 High), not the item level. The
        // row used is the Income child whose Level equals RandomSeed + 1, so RandomSeed 0 reads
        // the Level 1 row.
        System.Security.SecurityElement nodeIncomeRoot = XMLRead.MonoXMLRead("Income");

        foreach (System.Security.SecurityElement child in nodeIncomeRoot.Children)
        {
            if (int.Parse(child.SearchForChildByTag("Level").Text) == ET.RandomSeed+1)
            {
                if (Level == 1)
                {
                    num = int.Parse(child.SearchForChildByTag("StrengthenPrice").Text);
                }
                else if (Level == 2)
                {
                    num = int.Parse(child.SearchForChildByTag("StrengthenPrice").Text) * 2;
                }
                else if (Level == 3)
                {
                    // This is integer arithmetic that multiplies before dividing: a base price of
                    // 300 gives 1500/100 = 15, and any base price below 20 gives 0.
                    num = int.Parse(child.SearchForChildByTag("StrengthenPrice").Text) * 5/100;
                }
                // Only the first matching row is used; if no row matches, GetPrice returns 0.
                break;
            }
        }
        return num;
    }
    //强化成功
    void StrengthenScucess()
    {
        // Copies the preview values from Numerical2 into ET by matching the label strings, so
        // these strings must equal the ones SetEquipmentInfo adds to Name.
        for (int i = 0; i < Name.Count; i++)
        {
            if (Name[i] == "攻击：")
            {
                ET.Attack = Numerical2[i];

            }
            else if (Name[i] == "爆杀：")
            {
                ET.BurstingForce = Numerical2[i];
            }
            else if (Name[i] == "连击：")
            {
                ET.BatterForce = Numerical2[i];
            }
        }
        // Defense and Life are recomputed from ET before ClickDone increments StrengthenScucess,
        // so they equal the values shown in the preview.
        if (ET.Defense > 0 && ET.Life == 0)
        {
            //计算防御
            ET.Defense = (int)(0.5 * ((ET.RandomSeed + ET.StrengthenScucess + 1) * 4 + ET.StrengthenCount * ET.Level));
        }
        else if (ET.Life > 0 && ET.Defense == 0)
        {
            //计算生命
            ET.Life = 4 * (ET.RandomSeed + ET.StrengthenScucess + 1);
        }
        else if (ET.Life > 0 && ET.Defense > 0)
        {
            ET.Defense = (int)(0.5 * ((ET.RandomSeed + ET.StrengthenScucess + 1) * 4 + ET.StrengthenCount * ET.Level));
            ET.Life = 4 * (ET.RandomSeed + ET.StrengthenScucess + 1);
        }
    }

    //0.5秒后将Store界面隐藏
    void HideBuyTip()
    {
        // This method is scheduled by name through Invoke in ClickDone, so renaming it would stop
        // the failure dialog from closing.
        iTween.ScaleTo(StoreDialog, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
    }
    void ClickDone()
    {
        GameInfo.CheckData();
        // The cost is read back from Cost_Num, the text the active option wrote, and is checked
        // against coins for Low and Mid or against diamonds for High before anything changes.
        int price = int.Parse(Cost_Num.Text);
        //表示选择的是金钱
        if (Choose == "Low" || Choose == "Mid")
        {
            //判断是否金钱不足
            if (GameInfo.localPlayer.Coin < price)
            {
                // Shows the StoreDialog with PurchaseFailed visible, hides it one second later,
                // and returns without charging or enhancing.
                Invoke("HideBuyTip", 1f);
                iTween.ScaleTo(StoreDialog, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
                StoreDialog.transform.FindChild("PurchaseSuccess").transform.localScale = new Vector3(0, 0, 0);
                StoreDialog.transform.FindChild("PurchaseFailed").transform.localScale = new Vector3(1, 1, 1);
                return;
            }
        }
        //表示选择的是钻石
        if (Choose == "High")
        {
            //判断是否钻石不足
            if (GameInfo.localPlayer.Diamond < price)
            {
                Invoke("HideBuyTip", 1f);
                iTween.ScaleTo(StoreDialog, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
                StoreDialog.transform.FindChild("PurchaseSuccess").transform.localScale = new Vector3(0, 0, 0);
                StoreDialog.transform.FindChild("PurchaseFailed").transform.localScale = new Vector3(1, 1, 1);
                return;
            }
        }
       


        // Attempts are allowed only while StrengthenCount is below StrengthenTime; otherwise
        // DialogsController reports that the item cannot be enhanced, and nothing is charged.
        if (ET.StrengthenCount < ET.StrengthenTime)
        {
			//强化成功进度
			if(GameInfo.localPlayer.PlayerAchievement.EnhancedEsoteric==0)
				{ GameInfo.localPlayer.PlayerAchievement.EnhancedEsoteric=1; 	}
			
            System.Random r = new System.Random(StarControl.GetRandomSeed());
            // Next(1, 11) returns 1 to 10 inclusive, so the thresholds 5, 7 and 9 below give
            // success chances of 50, 70 and 90 percent.
            int num = r.Next(1, 11);//随机生成一个在1-10之间的随机数 用作与等级进行比较
            switch (Choose)
            {
                // The charge is taken on every attempt, success or not. The balance after
                // deduction is passed to Encrypt before Coin itself is reduced, and both steps
                // call GetPrice again rather than using the parsed price.
                case "Low":
                    //玩家金钱
                    Assets.InsectsWarGame.APlayer.Encrypt(GameInfo.localPlayer.Coin - GetPrice(1), Assets.InsectsWarGame.APlayer.COIN_ID);
                    GameInfo.localPlayer.Coin -= GetPrice(1);
                    
                    if (num <= 5)
                    {
                        Guess.transform.Find("GuessController").GetComponent<GuessController>().IsFailure = false;
                        //强化成功
                        StrengthenScucess();
                        // StrengthenScucess is incremented only after the stats are applied, so
                        // the next preview builds on the new success count.
                        ET.StrengthenScucess += 1;
                    }
                    else
                    {
                         Guess.transform.Find("GuessController").GetComponent<GuessController>().IsFailure = true;
                    }
                    break;
                case "Mid":
                     //玩家金钱
                 Assets.InsectsWarGame.APlayer.Encrypt(GameInfo.localPlayer.Coin - GetPrice(2), Assets.InsectsWarGame.APlayer.COIN_ID);
                 GameInfo.localPlayer.Coin -= GetPrice(2);
                 if (num <= 7)
                 {
                     Guess.transform.Find("GuessController").GetComponent<GuessController>().IsFailure = false;
                     //强化成功
                     StrengthenScucess();
                     ET.StrengthenScucess += 1;
                 }
                 else
                 {
                     Guess.transform.Find("GuessController").GetComponent<GuessController>().IsFailure = true;
                 }
                    break;
                case "High":
                    //玩家钻石
                 Assets.InsectsWarGame.APlayer.Encrypt(GameInfo.localPlayer.Diamond - GetPrice(3), Assets.InsectsWarGame.APlayer.DIAMOND_ID);
                 GameInfo.localPlayer.Diamond -= GetPrice(3);
                 if (num <= 9)
                 {
                     Guess.transform.Find("GuessController").GetComponent<GuessController>().IsFailure = false; 
                     //强化成功
                     StrengthenScucess();
                     ET.StrengthenScucess += 1;
                 }
                 else
                 {
                     Guess.transform.Find("GuessController").GetComponent<GuessController>().IsFailure = true;
                 }
                    break;

            }
            // GuessController.IsFailure is set in each branch before Loading receives ET and the
            // Guess panel is shown.
            Guess.transform.localScale = new Vector3(1, 1, 1);
            //强化
            transform.parent.Find("Guess").transform.FindChild("GuessController").GetComponent<GuessController>().Loading(ET);
            //将强化次数加1
            ET.StrengthenCount++;
            // Refreshing recomputes the previews from the updated counters, writes ET into the
            // player's Equipments and resets the option to Low.
            SetEquipmentInfo(ET);
            goldText.Text = GameInfo.localPlayer.Coin + "";
            diamond.Text = GameInfo.localPlayer.Diamond + "";
        }
        else
        {
            GameObject.Find("Dialogs").transform.Find("DialogsController").GetComponent<DialogsController>().NotBeStrengthened();
        }
    }
    /// <summary>
    /// 点击取消，让GUESS消失
    /// </summary>
    public void SetGuessScale()
    {
        iTween.ScaleTo(Guess, iTween.Hash("scale", new Vector3(0, 0, 0), "time",0.5f, "easetype", iTween.EaseType.easeInOutQuad,"delay",0.0f));
    }
    /// <summary>
    /// Writes ET back into the player's Equipments and swaps the loaded textures to M_Culture. It
    /// then brings in Equipment_UI and Culture_UI and refreshes the equipment selection list and
    /// the gold display there.
    /// </summary>
    void Strengthen2ZB()
    {
        GameInfo.CheckData();
        Equipment equipment = new Equipment();
        equipment.Id = ET.Id;
        equipment.Name = ET.Name;
        equipment.Price = ET.Price;
        equipment.Level = ET.Level;
        equipment.Type = ET.Type;
        equipment.StrengthenTimes = ET.StrengthenTime;
        equipment.StrengthenCounts = ET.StrengthenCount;
        equipment.AttackForce = ET.Attack;
        equipment.Defense = ET.Defense;
        equipment.RandomSeed = ET.RandomSeed;
        equipment.WarInsectID = ET.InsectID;
        equipment.ExplosionKilledForce = ET.BurstingForce;
        equipment.BatterForce = ET.BatterForce;
        equipment.CritProbability = ET.BurstingProbability;
        equipment.BatterProbability = ET.BattergProbability;
        equipment.SkillsProbability = ET.SkillsProbability;
        equipment.LifeValue = ET.Life;
        equipment.StrengthenSucceed = ET.StrengthenScucess;
        equipment.IsSuit = (ET.IsSuit ? 1 : 0);
        equipment.UseLevel = ET.UseLevel;
        for (int i = 0; i < GameInfo.localPlayer.Equipments.Count; i++)
        {
            if (GameInfo.localPlayer.Equipments[i].Id == ET.Id)
            {
                GameInfo.localPlayer.Equipments[i] = equipment;
                break;
            }
        }

        TexturesManager.UnloadAssets();
        TexturesManager.LoadTex(M_Culture);
        CultureUI.BringIn("Equipment_UI");
        OtherUI.BringIn("Culture_UI");
        GameObject.Find("Culture").transform.Find("Equipment_UI").transform.Find("Equipment_Selection_Controller").GetComponent<EquipmentSelectionController>().InitialSelectInfo();
        GameObject.Find("Parent").transform.Find("OtherUI").transform.Find("Culture_UI").transform.Find("CultureController").GetComponent<CultureController>().SetGold();
    }

    /// <summary>
    /// Does the same write-back as Strengthen2ZB, but loads M_RoleRank, brings in the EquipmentQH
    /// panel and redraws the entry at EquipmentQH.SelectedIndex with the current ET.
    /// </summary>
    void ReturnToQH()
    {
        Equipment equipment = new Equipment();
        equipment.Id = ET.Id;
        equipment.Name = ET.Name;
        equipment.Price = ET.Price;
        equipment.Level = ET.Level;
        equipment.Type = ET.Type;
        equipment.StrengthenTimes = ET.StrengthenTime;
        equipment.StrengthenCounts = ET.StrengthenCount;
        equipment.AttackForce = ET.Attack;
        equipment.Defense = ET.Defense;
        equipment.RandomSeed = ET.RandomSeed;
        equipment.WarInsectID = ET.InsectID;
        equipment.ExplosionKilledForce = ET.BurstingForce;
        equipment.BatterForce = ET.BatterForce;
        equipment.CritProbability = ET.BurstingProbability;
        equipment.BatterProbability = ET.BattergProbability;
        equipment.SkillsProbability = ET.SkillsProbability;
        equipment.LifeValue = ET.Life;
        equipment.StrengthenSucceed = ET.StrengthenScucess;
        equipment.IsSuit = (ET.IsSuit ? 1 : 0);
        equipment.UseLevel = ET.UseLevel;
        for (int i = 0; i < GameInfo.localPlayer.Equipments.Count; i++)
        {
            if (GameInfo.localPlayer.Equipments[i].Id == ET.Id)
            {
                GameInfo.localPlayer.Equipments[i] = equipment;

                break;
            }
        }

        TexturesManager.UnloadAssets();
        TexturesManager.LoadTex(M_RoleRank);
        
        mainUI.BringIn("EquipmentQH");
        ShowEqInfo(ET, EquipmentQH.SelectedIndex);

    }

    private void ShowEqInfo(EquipmentTable ET, int index)
    {
        // index is 1-based with eight entries per page: index 12 gives (12-1)/8 + 1 = 2, so the
        // entry is found at ScrollList/Mover/2/12.
        int j = (index - 1) / 8 + 1;
        EquipmentQH mi = mainUI.transform.FindChild("EquipmentQH/ScrollList/Mover/" + j + "/" + index).GetComponent<EquipmentQH>();
        mi.showInfo(ET);
    }
}

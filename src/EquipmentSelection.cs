/*
 * Drives one row of the equipment list. Start fills the row's labels from its EquipmentTable and
 * registers its cover-light object with the selection controller. Clicking shows this row's cover
 * and lets the controller hide the others. AddEquipment checks slot and level rules against the
 * active insect, then either equips the row, unequips it or shows a dialog. Equipping updates
 * three things in turn: the worn-slot display, the player's equipment records and the insect's
 * equipment list.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.OO.Script_OO.Culture;

public class EquipmentSelection : MonoBehaviour
{
    public GameObject CoverLight;      //遮光层
    public GameObject Hook;            //勾
    public SimpleSprite IconObj;       //装备icon 
    public SpriteText R_Name;          //红装备名
    public SpriteText B_Name;          //蓝装备名
    public SpriteText G_Name;          //绿装备名
    public SpriteText Attack;          //攻击文字
    public SpriteText F_Level;         //装备等级
    public PackedSprite Using;           //是否使用中

    public SpriteText StrengthenTime;  //强化次数

    /// <summary>
    /// True while this row's equipment is worn; IsUsingEquipment keeps it in step with the hook and
    /// the in-use marker.
    /// </summary>
    public bool IsUsing = false;

    /// <summary>
    /// Assigned by the selection controller right after the row is created, and before Start runs,
    /// which reads it.
    /// </summary>
    public EquipmentTable ET;

    void Start()
    {
        F_Level.Text = "使用等级 " + ET.UseLevel + "级";    //设置装备等级

        // All three coloured name labels start hidden (scale zero); the Level check at the end of
        // Start reveals at most one.
        R_Name.transform.localScale = new Vector3(0,0,0);
        B_Name.transform.localScale = new Vector3(0, 0, 0);
        G_Name.transform.localScale = new Vector3(0, 0, 0);

        // Registration order fills the controller's SelectionGroup, which it indexes in step with
        // its list items.
        GameObject.Find("Culture").transform.
            Find("Equipment_UI").transform.
            Find("Equipment_Selection_Controller").
            GetComponent<EquipmentSelectionController>().AddSelectObjGroup(CoverLight);

        List<string> SplitName = new List<string>();
        // The name labels below read entries 0 and 2, so this list must hold at least three
        // strings.
        SplitName = EquipmentTable.GetEquipmentChineseInfo(ET.Name, ET.Type,ET.Level);
        if (ET.Type == 1)
        {
            List<string> SplitAdd = new List<string>();
            List<int> CounterAdd = new List<int>();
            // Lists only the attack stats above zero. For example, Attack 12 and BatterForce 5
            // give "攻击力： 12 连击力： 5 ".
            if (ET.Attack > 0)
            {
                SplitAdd.Add("攻击力： ");
                CounterAdd.Add(ET.Attack);
            }
            if (ET.BurstingForce > 0)
            {
                SplitAdd.Add("爆杀力： ");
                CounterAdd.Add(ET.BurstingForce);
            }
            if (ET.BatterForce > 0)
            {
                SplitAdd.Add("连击力： ");
                CounterAdd.Add(ET.BatterForce);
            }
            string Add = string.Empty;
            for (int i = 0; i < CounterAdd.Count; i++)
            {
                Add += SplitAdd[i] + CounterAdd[i] + " ";
            }
            Attack.Text = Add;
            // Type 1 rows hide the second text line.
            StrengthenTime.transform.localScale = new Vector3(0, 0, 0);
        }
        else 
        {
            // If Defense and Life are both zero, none of these branches runs and Attack keeps its
            // prefab text.
            if(ET.Defense > 0 && ET.Life ==0)
            {
                Attack.Text = "防御力： " + ET.Defense;
            }
            else if (ET.Life > 0 && ET.Defense == 0)
            {
                Attack.Text = "生命值： " + ET.Life;
            }
            else if (ET.Defense > 0 && ET.Life > 0)
            {
                Attack.Text = "防御力：" + ET.Defense + " 生命值：" + ET.Life;
            }

            // Only the first positive rate is shown, checked in the order batter, bursting,
            // skills.
            if (ET.BattergProbability > 0)
            {
                StrengthenTime.Text = "连：+ " + ET.BattergProbability + "%";
            }
            else if (ET.BurstingProbability > 0)
            {
                StrengthenTime.Text = "爆：+ " + ET.BurstingProbability + "%";
            }
            else if (ET.SkillsProbability > 0)
            {
                StrengthenTime.Text = "技：+ " + ET.SkillsProbability + "%";
            }
        }
         // Levels 1 and 4 share the green label; any other level leaves every name hidden.
         if (ET.Level == 1 || ET.Level == 4)
        {
            G_Name.transform.localScale = new Vector3(1, 1, 1);
            G_Name.Text = SplitName[0] + " (" + SplitName[2] + ")";
        }
        else if (ET.Level == 2)
        {
            B_Name.transform.localScale = new Vector3(1, 1, 1);
            B_Name.Text = SplitName[0] + " (" + SplitName[2] + ")";
        }
        else if (ET.Level == 3)
        {
            R_Name.transform.localScale = new Vector3(1, 1, 1);
            R_Name.Text = SplitName[0] + " (" + SplitName[2] + ")";
        }
    }

    void Update()
    {

    }
    /// <summary>
    /// 装备项鼠标点击事件
    /// </summary>
    public void ClickSelection()
    {
        // Shows this row's cover; the controller then hides every other cover and scrolls to this
        // row.
        CoverLight.transform.localScale = new Vector3(1, 1, 1);

        GameObject.Find("Culture").transform.
         Find("Equipment_UI").transform.
         Find("Equipment_Selection_Controller").
         GetComponent<EquipmentSelectionController>().CheckSelectionState(CoverLight);
    }
    /// <summary>
    /// 装备回车键进入进入装备详情
    /// </summary>
    void ClickEnter()
    {
        // Selects the row first, then switches to the item info UI and gives the same ET to both
        // the item info and strengthening controllers.
        ClickSelection();
        GameObject.Find("MainUIController").
            GetComponent<RoleMainUIController>().GoToItemInfoUI();
        Texture icon = IconObj.renderer.material.GetTexture("_MainTex");



        GameObject.Find("ItemIfo").transform.Find("ItemInfo_UI").
            transform.Find("ItemInfo_Controller").
            GetComponent<ItemInfoController>().SetEquipmentInfo(ET);


        
        GameObject.Find("Culture").transform.
            Find("Strengthening_UI").transform.
            Find("Strengthening_Controller").
            GetComponent<StrengtheningController>().SetEquipmentInfo(ET);
    }
    public void AddEquipment()
    {
        ClickSelection();

        bool b = false;
        // Equipping needs three things: the row is not worn, the insect has fewer than three
        // items, and its level meets UseLevel.
        if (!IsUsing && GameInfo.localPlayer.ActiveInsect.WarInsectEquipments.Count < 3 && ET.UseLevel<=GameInfo.localPlayer.ActiveInsect.Level)
        {
            int number = 0;
            // b records whether a type 1 item is already worn; number counts the other worn items.
            // For example, worn [type 1, type 2] gives b true and number 1, so a type 2 item fits
            // and a type 1 item does not.
            for (int i = 0; i < GameInfo.localPlayer.ActiveInsect.WarInsectEquipments.Count; i++)
             {
                 if (GameInfo.localPlayer.ActiveInsect.WarInsectEquipments[i].Type == 1)
                 {
                     b = true;
                 }
                 else
                 {
                    number++;
                 }
             }
            if (!b && ET.Type == 1)
            {
                Add();
            }
            else if (number <2 && ET.Type == 2)
            {
                Add();
            }
            else 
            {
                GameObject.Find("Dialogs").
           transform.Find("DialogsController").GetComponent<DialogsController>().DoesNotMatchDialog();
            }
        }
        else if (IsUsing)   //如果是正在使用的装备
        {
            GameObject.Find("Culture").transform.
            Find("Equipment_UI").transform.
            Find("Equipment_Selected_Controller").
            GetComponent<EquipmentSelectedController>().DeleteSelect(this.gameObject);
            IsUsingEquipment(false);
        }
        else if(GameInfo.localPlayer.ActiveInsect.WarInsectEquipments.Count ==3)
        {
            GameObject.Find("Dialogs").
           transform.Find("DialogsController").GetComponent<DialogsController>().IsFullDialog();
        }
        else if (ET.UseLevel>GameInfo.localPlayer.ActiveInsect.Level && GameInfo.localPlayer.ActiveInsect.WarInsectEquipments.Count < 3)
        {
            GameObject.Find("Dialogs").
                transform.Find("DialogsController").GetComponent<DialogsController>().LevelIsInsufficient();
        }
    }
    /// <summary>
    /// 添加装备
    /// </summary>
    private void Add()
    {
        // Sets the flag first so the row shows as worn before the other updates run.
        IsUsingEquipment(true);  //已经装备标识打开

        Texture icon = IconObj.renderer.material.GetTexture("_MainTex");     //装备icon

        GameObject.Find("Culture").transform.
          Find("Equipment_UI").transform.
          Find("Equipment_Selected_Controller").
          GetComponent<EquipmentSelectedController>().AddSelect(icon, this.gameObject, ET);   //添加装备到装备已经穿戴的控制器
        // Binds every player record with this Id to the currently scrolled insect and marks it
        // fitted.
        for (int j = 0; j < GameInfo.localPlayer.Equipments.Count; j++)
        {
            if (GameInfo.localPlayer.Equipments[j].Id == ET.Id)
            {
                GameInfo.localPlayer.Equipments[j].WarInsectID = PlayerDataController.UnLockInsect[BeginUIController.ScrollItem].ID;
                GameInfo.localPlayer.Equipments[j].Fitted = 1;
            }
        }
        // A new entity is built field by field from ET and appended to the active insect's list;
        // IsSuit becomes 1 or 0.
        Assets.InsectsWarGame.Entity.Equipment equipment = new Assets.InsectsWarGame.Entity.Equipment();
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
        equipment.IsSuit = ET.IsSuit == true ? 1 : 0;
        equipment.UseLevel = ET.UseLevel;
        GameInfo.localPlayer.ActiveInsect.WarInsectEquipments.Add(equipment);

        // Refreshes the role panel so it reflects the newly added equipment.
        GameObject.Find("Parent").transform.Find("OtherUI").transform.Find("Culture_UI").transform.Find("Role").GetComponent<RoleInfo>().SetRoleData();
    }
   /// <summary>
    /// 当是穿戴状态，清除该装备
   /// </summary>
    public void RemoveEquipment()
    {
        // Does nothing for a row that is not worn.
        if (this.IsUsing)
        {
            GameObject.Find("Culture").transform.
            Find("Equipment_UI").transform.
            Find("Equipment_Selected_Controller").
            GetComponent<EquipmentSelectedController>().DeleteSelect(this.gameObject);
            IsUsingEquipment(false);
        }
    }
    /// <summary>
    /// 装备穿戴标识
    /// </summary>
    /// <param name="IsUse"></param>
    public void IsUsingEquipment(bool IsUse)
    {
        // Visibility is toggled by scale: 1 shows the hook and the in-use marker, 0 hides them.
        if (IsUse)   //如果该装备正在使用中
        {
            Hook.transform.localScale = new Vector3(1, 1, 1);  //装备勾
            this.Using.transform.localScale = new Vector3(1, 1, 1);   //装备使用中标识
            IsUsing = true;
        }
        else
        {
            Hook.transform.localScale = new Vector3(0,0,0); //装备勾
            this.Using.transform.localScale = new Vector3(0, 0, 0);   //装备使用中标识
            IsUsing = false;
        }
    }

    /// <summary>
    /// 一键选择
    /// </summary>
    public void DisplaySelected()
    {
        // Only fills a worn slot for display; it does not change IsUsing or any player or insect
        // data.
        Texture icon = IconObj.renderer.material.GetTexture("_MainTex");
        GameObject.Find("Culture").transform.
        Find("Equipment_UI").transform.
        Find("Equipment_Selected_Controller").
        GetComponent<EquipmentSelectedController>().AddSelect(icon, this.gameObject, ET);   //添加装备到装备已经穿戴的控制器
    }
}

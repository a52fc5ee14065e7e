/*
 * Displays one equipment cell in a grid of eight cells per row and tracks which cell is selected.
 * showInfo writes the item's use level, remaining strengthen count, stats and name into the cell's
 * text fields, using one of three name fields chosen by level. ClickSelection toggles selection.
 * Static fields shared by every cell hold the selected cell's global 1-based number (0 means none)
 * and a copy of its item. A cell's GameObject name is its global number and its row container's
 * name is the row number, and a cell uses these names to find the previously selected cell.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.OO.Script_OO.Culture;

public class EquipmentQH : MonoBehaviour {
    public UIScrollList ScrollList;
    public UIButton CoverLight;
    public UIPanelTab Hook;

    /// <summary>
    /// Item shown by this cell. EquipmentQHControl.LoadList sets it before Start runs.
    /// </summary>
    public Assets.OO.Script_OO.Culture.EquipmentTable ET;

    public SimpleSprite IconObj;
    public SpriteText R_Name;
    public SpriteText B_Name;
    public SpriteText G_Name;
    public SpriteText QH;
    public SpriteText Attack;
    public SpriteText F_Level;
    public SpriteText StrengthenTime;

    /// <summary>
    /// Global 1-based number of the selected cell across all rows, or 0 when nothing is selected.
    /// Because it is static, every cell reads and writes the same value.
    /// </summary>
    public static int SelectedIndex = 0;
    public static Assets.OO.Script_OO.Culture.EquipmentTable SelectedET;

    /// <summary>
    /// This cell's global number, parsed from its GameObject name in Start.
    /// </summary>
    private int index;
    
    void Start()
    {
        // Cells with zero x scale skip both the display and the name parse, so their index stays
        // 0.
        if (transform.localScale.x != 0)
        {
            showInfo(ET);
            index = int.Parse(transform.name);
        }
    }

    void Update()
    {
    }

    public void showInfo(Assets.OO.Script_OO.Culture.EquipmentTable et)
    {
        // When the passed item's strengthen count differs from the stored one, ET is replaced by a
        // copy of the passed item; with equal counts the old ET is kept. The display below always
        // reads from et.
        if (et.StrengthenCount != ET.StrengthenCount)
        {
            ET = ReplaceET(et);
        }
        F_Level.Text = "使用等级 " + et.UseLevel;

        // Remaining strengthens: for example, 5 allowed minus 2 done shows 3.
        QH.Text = "可强化次数: " + (et.StrengthenTime - et.StrengthenCount);

        // All three name fields are hidden first, so only the one matching et.Level below becomes
        // visible. A level outside 1 to 4 leaves all three hidden.
        R_Name.transform.localScale = new Vector3(0, 0, 0);
        B_Name.transform.localScale = new Vector3(0, 0, 0);
        G_Name.transform.localScale = new Vector3(0, 0, 0);

        List<string> info = new List<string>();
        // Only elements 0 and 2 of this list are read below, so it needs at least three entries
        // whenever the level is 1 to 4.
        info = EquipmentTable.GetEquipmentChineseInfo(et.Name, et.Type, et.Level);

        // Type 1 lists only its positive stats, in a fixed order, each written as label, value and
        // a space. For example, Attack 30, BurstingForce 0 and BatterForce 12 give two entries.
        // The probability field is hidden for this type.
        if (et.Type == 1)
        {
            List<string> attributeList = new List<string>();
            List<int> forceList = new List<int>();
            if (et.Attack > 0)
            {
                attributeList.Add("攻击力： ");
                forceList.Add(et.Attack);
            }
            if (et.BurstingForce > 0)
            {
                attributeList.Add("爆杀力： ");
                forceList.Add(et.BurstingForce);
            }
            if (et.BatterForce > 0)
            {
                attributeList.Add("连击力： ");
                forceList.Add(et.BatterForce);
            }
            string equiString = string.Empty;
            for (int i = 0; i < forceList.Count; i++)
            {
                equiString = equiString + attributeList[i] + forceList[i] + " ";
            }

            Attack.Text = equiString;

            StrengthenTime.transform.localScale = new Vector3(0, 0, 0);
            
        }
        else
        {
            // Other types show defense, life or both. When both are zero, Attack keeps whatever
            // text it already had.
            if (et.Defense > 0 && et.Life == 0)
            {
                Attack.Text = "防： " + et.Defense;
            }
            else if (et.Life > 0 && et.Defense == 0)
            {
                Attack.Text = "生命值： " + et.Life;
            }
            else if (et.Defense > 0 && et.Life > 0)
            {
                Attack.Text = "防：" + et.Defense + " 生命值：" + et.Life;
            }
            // The StrengthenTime field shows only the first positive probability, checked in the
            // order batter, bursting, skills. If all three are zero, the field is left unchanged.
            if (et.BattergProbability > 0)
            {
                StrengthenTime.Text = "连：+ " + et.BattergProbability + "%";
            }
            else if (et.BurstingProbability > 0)
            {
                StrengthenTime.Text = "爆：+ " + et.BurstingProbability + "%";
            }
            else if (et.SkillsProbability > 0)
            {
                StrengthenTime.Text = "技：+ " + et.SkillsProbability + "%";
            }
        }

        // Levels 1 and 4 share G_Name, level 2 uses B_Name and level 3 uses R_Name. The text is
        // element 0 followed by element 2 in brackets.
        if (et.Level == 1 || et.Level == 4)
        {
            G_Name.transform.localScale = new Vector3(1, 1, 1);
            G_Name.Text = info[0] + " (" + info[2] + ")";
        }
        else if (et.Level == 2)
        {
            B_Name.transform.localScale = new Vector3(1, 1, 1);
            B_Name.Text = info[0] + " (" + info[2] + ")";
        }
        else if (et.Level == 3)
        {
            R_Name.transform.localScale = new Vector3(1, 1, 1);
            R_Name.Text = info[0] + " (" + info[2] + ")";
        }
    }

    public void ClickSelection()
    {
        // Clicking the already selected cell clears its visuals and the shared selection, and
        // replaces SelectedET with an empty item.
        if (SelectedIndex == index)
        {
            Hook.SetState(0);
            CoverLight.SetState(0);
            SelectedIndex = 0;
            SelectedET = new Assets.OO.Script_OO.Culture.EquipmentTable();
        }
        else
        {
            if (SelectedIndex != 0)
            {
                // Rows hold eight cells, so (n - 1) / 8 gives a 0-based row number. For example,
                // cells 3 and 7 both give 0, so they are siblings under the same row.
                if (((SelectedIndex - 1) / 8) == ((index - 1) / 8))
                {
                    EquipmentQH lastEQH = transform.parent.Find(SelectedIndex.ToString()).GetComponent<EquipmentQH>();
                    lastEQH.Hook.SetState(0);
                    lastEQH.CoverLight.SetState(0);
                }
                else
                {
                    // For a cell in another row, the old cell is found from the list level by the
                    // path row/cell; for example, SelectedIndex 11 gives row 2 and path 2/11.
                    int lineIndex = ((SelectedIndex - 1) / 8) + 1;
                    EquipmentQH lastEQH = transform.parent.parent.Find(lineIndex + "/" + SelectedIndex).GetComponent<EquipmentQH>();
                    lastEQH.Hook.SetState(0);
                    lastEQH.CoverLight.SetState(0);
                }
            }
            CoverLight.SetState(2);
            Hook.SetState(1);
            // Same value as index, since both are parsed from this cell's name.
            SelectedIndex = int.Parse(transform.name);
            // A copy, so SelectedET never shares an object with ET or with the loader's item.
            SelectedET = ReplaceET(ET);
        }
    }

    private EquipmentTable ReplaceET(EquipmentTable et)
    {
        // Copies the listed properties one by one into a new object. Any property not listed here
        // keeps its default value in the copy.
        return new EquipmentTable
        {
            Id = et.Id,
            Name = et.Name,
            Price = et.Price,
            Level = et.Level,
            Type = et.Type,
            StrengthenTime = et.StrengthenTime,
            StrengthenCount = et.StrengthenCount,
            Attack = et.Attack,
            Defense = et.Defense,
            RandomSeed = et.RandomSeed,
            TexName = et.TexName,
            InsectID = et.InsectID,
            BurstingForce = et.BurstingForce, //爆杀力
            BatterForce = et.BatterForce, //连击力
            BurstingProbability = et.BurstingProbability,    //爆杀概率
            BattergProbability = et.BattergProbability,   //连击概率
            SkillsProbability = et.SkillsProbability, //技能概率
            Life = et.Life,   //生命值
            StrengthenScucess = et.StrengthenScucess, //强化成功概率
            IsSuit = et.IsSuit,
            UseLevel = et.UseLevel
        };
    }
}

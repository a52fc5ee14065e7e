/*
 * Fills the scroll list with the local player's equipment whose WarInsectID is -1, eight cells per
 * row. Each item is converted to an EquipmentTable and handed to its cell's EquipmentQH component.
 * Each cell is named with its global 1-based number, so EquipmentQH can find cells across rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.OO.Script_OO.Culture;

public class EquipmentQHControl : MonoBehaviour {

    public UIScrollList List;
    public UIListItemContainer ListItem;

	// Use this for initialization
	void Awake () {
        
	}
    void Start()
    {
        LoadList();
    }
	// Update is called once per frame
	void Update () {
        
	}

    public void LoadList()
    {
        // Clearing first lets LoadList rebuild the grid on a repeat call without duplicating rows.
        List.ClearList(true);
        List<Assets.InsectsWarGame.Entity.Equipment> equipmentList = new List<Assets.InsectsWarGame.Entity.Equipment>();

        foreach (Assets.InsectsWarGame.Entity.Equipment equipment in GameInfo.localPlayer.Equipments)
        {
            if (equipment.WarInsectID == -1)
            {
                equipmentList.Add(equipment);
            }
        }
        // Placeholder only: the first iteration always starts a new row and replaces this value
        // before it is used.
        UIListItemContainer item = new UIListItemContainer();
        for (int i = 0; i < equipmentList.Count; i++)
        {
            // 装备信息
            Assets.OO.Script_OO.Culture.EquipmentTable et = new Assets.OO.Script_OO.Culture.EquipmentTable();
            et.Id = equipmentList[i].Id;
            et.Name = equipmentList[i].Name;
            et.Price = equipmentList[i].Price;
            et.Level = equipmentList[i].Level;
            et.Type = equipmentList[i].Type;
            et.StrengthenTime = equipmentList[i].StrengthenTimes;
            et.StrengthenCount = equipmentList[i].StrengthenCounts;
            et.Attack = equipmentList[i].AttackForce;
            et.Defense = equipmentList[i].Defense;
            et.RandomSeed = equipmentList[i].RandomSeed;
            et.TexName = equipmentList[i].Name;
            et.InsectID = equipmentList[i].WarInsectID;
            et.BurstingForce = equipmentList[i].ExplosionKilledForce;
            et.BatterForce = equipmentList[i].BatterForce;
            et.BurstingProbability = equipmentList[i].CritProbability;
            et.BattergProbability = equipmentList[i].BatterProbability;
            et.SkillsProbability = equipmentList[i].SkillsProbability;
            et.Life = equipmentList[i].LifeValue;
            et.StrengthenScucess = equipmentList[i].StrengthenSucceed;
            et.IsSuit = equipmentList[i].IsSuit == 1 ? true : false;
            et.UseLevel = equipmentList[i].UseLevel;

            // 行数
            int LineNo = i / 8 + 1;
            // 列数
            int RowNo = i % 8 + 1;

            // Column 1 starts a new row container, named with its 1-based row number. With 11
            // items, i 0 to 7 fill row 1 and i 8 to 10 fill row 2.
            if (RowNo == 1)
            {
                item = UnityEngine.Object.Instantiate(ListItem) as UIListItemContainer;
                item.name = LineNo.ToString();
            }

            // Cells are found by their column name, 1 to 8, and made visible with scale 1. The
            // unused cells of a partial last row keep their template scale.
            Transform child = item.transform.FindChild(RowNo + "");
            child.localScale = new Vector3(1, 1, 1);
            child.GetComponent<EquipmentQH>().ET = et;
            child.GetComponent<EquipmentQH>().ScrollList = List;
            // Row 1 cells already carry the names 1 to 8, which equal their global numbers. Later
            // rows are renamed, so column 3 of row 2 becomes 11. EquipmentQH.Start parses this
            // name on a later frame.
            if (LineNo > 1)
            {
                (item.transform.FindChild(RowNo + "")).name = (i + 1) + "";
            }

            // A row is added once it is full, or at the last item so that a partial row is still
            // added. With no items, nothing is added.
            if (RowNo == 8 || i == equipmentList.Count - 1)
            {
                List.AddItem(item);
            }
        }
    }
}

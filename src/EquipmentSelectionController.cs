/*
 * Builds and maintains the scrollable equipment list for the current insect.
 * CreateEquipmentSelection makes one row for each player equipment that is bound to that insect or
 * unbound (-1), copying its entity fields into an EquipmentTable. SelectionItem holds the row
 * containers. SelectionGroup holds their cover objects, which each row adds when its Start runs.
 * Both are indexed in step with the scroll list. Adding and removing rows also adds to or removes
 * from the player's equipment list.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.OO.Script_OO.Culture;
using Assets.InsectsWarGame.Singleton;
using Assets.InsectsWarGame;

public class EquipmentSelectionController : MonoBehaviour
{
    public UIScrollList ScrollList;
    public GameObject Prefabs_Selection;

    /// <summary>
    /// Static and shared by all instances.
    /// </summary>
    public static GameObject CurrentSelectObj;

    public List<UIListItemContainer> SelectionItem = new List<UIListItemContainer>();       //装备列表
    /// <summary>
    /// Filled by AddSelectObjGroup from each row's Start, not when the row is created.
    /// </summary>
    public List<GameObject> SelectionGroup = new List<GameObject>();                        //所有装备组

    void Start()
    {

    }
    void Update()
    {

    }
    /// <summary>
    /// 初始化 装备显装备列表图
    /// </summary>
    public void InitialSelectInfo()   
   {
        // Rows are built before the worn-equipment bar is created.
        CreateEquipmentSelection();      //创建装备列表
        CultureDataController.CreateEquipmentSelected();    //创建已经装备的装备条
    }

    #region ---UIScroll---
    /// <summary>
    /// 生成装备项
    /// </summary>
    public void CreateEquipmentSelection()        
    {
        // Clears the old rows and both tracking lists before rebuilding, so repeated calls do not
        // duplicate rows.
        ScrollList.ClearList(true);
        SelectionItem.Clear();
        SelectionGroup.Clear();
        int Number = GameInfo.localPlayer.Equipments.Count;
        for (int i = 0; i < Number; i++) 
        {
            // Keeps equipment bound to the scrolled insect or bound to none (-1); equipment on
            // other insects is skipped.
            if (GameInfo.localPlayer.Equipments[i].WarInsectID == PlayerDataController.UnLockInsect[BeginUIController.ScrollItem].ID || GameInfo.localPlayer.Equipments[i].WarInsectID == -1)
            {
                Texture iconTexture_Red = EquipmentTable.GetEquipmentIconTex(GameInfo.localPlayer.Equipments[i].Name);
                UIListItemContainer selctionItem = ScrollList.CreateItem(Prefabs_Selection) as UIListItemContainer;
                selctionItem.transform.Find("Item").transform.Find("Icon").renderer.material.SetTexture("_MainTex", iconTexture_Red);
                EquipmentTable ET_R = new EquipmentTable();
                ET_R.Id = GameInfo.localPlayer.Equipments[i].Id;
                ET_R.Name = GameInfo.localPlayer.Equipments[i].Name;
                ET_R.Price = GameInfo.localPlayer.Equipments[i].Price;
                ET_R.Level = GameInfo.localPlayer.Equipments[i].Level;
                ET_R.Type = GameInfo.localPlayer.Equipments[i].Type;
                ET_R.StrengthenTime = GameInfo.localPlayer.Equipments[i].StrengthenTimes;
                ET_R.StrengthenCount = GameInfo.localPlayer.Equipments[i].StrengthenCounts;
                ET_R.Attack = GameInfo.localPlayer.Equipments[i].AttackForce;
                ET_R.Defense = GameInfo.localPlayer.Equipments[i].Defense;
                ET_R.RandomSeed = GameInfo.localPlayer.Equipments[i].RandomSeed;
                ET_R.TexName = GameInfo.localPlayer.Equipments[i].Name;
                ET_R.InsectID = GameInfo.localPlayer.Equipments[i].WarInsectID;
                ET_R.BurstingForce = GameInfo.localPlayer.Equipments[i].ExplosionKilledForce;
                ET_R.BatterForce = GameInfo.localPlayer.Equipments[i].BatterForce;
                ET_R.BurstingProbability = GameInfo.localPlayer.Equipments[i].CritProbability;
                ET_R.BattergProbability = GameInfo.localPlayer.Equipments[i].BatterProbability;
                ET_R.SkillsProbability = GameInfo.localPlayer.Equipments[i].SkillsProbability;
                ET_R.Life = GameInfo.localPlayer.Equipments[i].LifeValue;
                ET_R.StrengthenScucess = GameInfo.localPlayer.Equipments[i].StrengthenSucceed;
                // Converts the entity's int flag to a bool: 1 gives true, and any other value
                // gives false.
                ET_R.IsSuit = GameInfo.localPlayer.Equipments[i].IsSuit == 1 ? true : false; 
                ET_R.UseLevel = GameInfo.localPlayer.Equipments[i].UseLevel;
                // ET must be set here, before the row's Start runs and reads it.
                selctionItem.transform.Find("Item").GetComponent<EquipmentSelection>().ET = ET_R;
                SelectionItem.Add(selctionItem);
            }
        }
    }
    #endregion ---

    #region ---大众方法---
    /// <summary>
    /// 添加装备项目覆盖物
    /// </summary>
    /// <param name="Obj"></param>
    public void AddSelectObjGroup(GameObject Obj) 
    {
        SelectionGroup.Add(Obj);
    }
    /// <summary>
    ///装备项 点击正常
    /// </summary>
    /// <param name="Obj"></param>
    public void CheckSelectionState(GameObject Obj) 
    {
        for (int i = 0; i < SelectionGroup.Count; i++) 
        {
            // Hides every cover except the clicked one; the clicked cover's index is used as the
            // row index to scroll to.
            if (Obj != SelectionGroup[i])
            {
                SelectionGroup[i].transform.localScale = new Vector3(0, 0, 0);
            }
            else 
            {
                ScrollToItem(i);
            }
        }
    }
    #endregion

    #region ---滚动条给驱动接口---

     /// <summary>
    /// 滚动到装备项
    /// </summary>
    /// <param name="n"></param>
    public void ScrollToItem(int n) 
    {
        ScrollList.ScrollToItem(n,2.5f);
    }
    /// <summary>
   /// 移除装备项
   /// </summary>
   /// <param name="eq"></param>
    public void RemoveSelection(EquipmentTable eq)
    {
        for (int i = 0; i < SelectionItem.Count; i++)
        {
            // Matches by Id; the row is unequipped first, then removed at the same index from the
            // item list, the scroll list and the cover list.
            if (SelectionItem[i].transform.Find("Item").GetComponent<EquipmentSelection>().ET.Id == eq.Id)
            {
                SelectionItem[i].transform.Find("Item").GetComponent<EquipmentSelection>().RemoveEquipment();
                SelectionItem.Remove(SelectionItem[i]);
                ScrollList.RemoveItem(i, true);
                SelectionGroup.RemoveAt(i);

                // Drops the player's equipment record with the same Id.
                for (int j = 0; j < GameInfo.localPlayer.Equipments.Count; j++)
                {
                    if (GameInfo.localPlayer.Equipments[j].Id == eq.Id)
                    {
                        GameInfo.localPlayer.Equipments.Remove(GameInfo.localPlayer.Equipments[j]);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 添加装备项
    /// </summary>
    /// <param name="eq"></param>
    public void AddSelection(EquipmentTable eq)
    {
        // The icon is looked up by TexName, while CreateEquipmentSelection uses Name.
        Texture iconTexture_Red = EquipmentTable.GetEquipmentIconTex(eq.TexName);
        UIListItemContainer selctionItem = ScrollList.CreateItem(Prefabs_Selection) as UIListItemContainer;
        selctionItem.transform.Find("Item").transform.Find("Icon").renderer.material.SetTexture("_MainTex", iconTexture_Red);
        selctionItem.transform.Find("Item").GetComponent<EquipmentSelection>().ET = eq;
        SelectionItem.Add(selctionItem);

        // The new row's data is copied into a fresh entity and appended to the player's equipment;
        // its cover is registered later by the row's Start.
        Assets.InsectsWarGame.Entity.Equipment equipment = new Assets.InsectsWarGame.Entity.Equipment();
        equipment.Id = eq.Id;
        equipment.Name = eq.Name;
        equipment.Price = eq.Price;
        equipment.Level = eq.Level;
        equipment.Type = eq.Type;
        equipment.StrengthenTimes = eq.StrengthenTime;
        equipment.StrengthenCounts = eq.StrengthenCount;
        equipment.AttackForce = eq.Attack;
        equipment.Defense = eq.Defense;
        equipment.RandomSeed = eq.RandomSeed;
        equipment.WarInsectID = eq.InsectID;
        equipment.ExplosionKilledForce = eq.BurstingForce;
        equipment.BatterForce = eq.BatterForce;
        equipment.CritProbability = eq.BurstingProbability;
        equipment.BatterProbability = eq.BattergProbability;
        equipment.SkillsProbability = eq.SkillsProbability;
        equipment.LifeValue = eq.Life;
        equipment.StrengthenSucceed = eq.StrengthenScucess;
        equipment.IsSuit = eq.IsSuit == true ? 1 : 0;
        equipment.UseLevel = eq.UseLevel;
        GameInfo.localPlayer.Equipments.Add(equipment);
    }

    public void ClearList()
    {
        // Skips clearing when the list is already empty.
        if (ScrollList.Count > 0)
        {
            ScrollList.ClearList(true);
        }
    }
    #endregion  
}

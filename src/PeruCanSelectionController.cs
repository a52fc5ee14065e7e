/*
 * Builds and manages the scrolling list of secret-skill entries for the insect being viewed.
 * CreatePeruCanSelection rebuilds the list from the local player's SecrectSkills. Each new entry's
 * Start then registers its CoverLight into SelectionGroup. CheckSelectionState hides every other
 * cover light and scrolls to the clicked one.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.OO.Script_OO.Culture;
using Assets.InsectsWarGame.Entity;

public class PeruCanSelectionController : MonoBehaviour {
	public  UIScrollList ScrollList;
	public GameObject Prefabs_Selection;
	public List<UIListItemContainer> SelectionItem= new List<UIListItemContainer> ();
	public static GameObject CurrentSelectObj;
	public List<GameObject> SelectionGroup= new List<GameObject> ();

	void Start () {
	}

	void Update () {

	}

	/// <summary>
	/// 初始化精灵选择界面
	/// </summary>
	public void InitialSelectInfo(){
		CreatePeruCanSelection ();
		CultureDataController.CreatePeruCanSelected ();
	}

	/// <summary>
	/// 初始化精灵选择界面
	/// </summary>
	public void CreatePeruCanSelection(){
		// Clears the scroll list and both tracking lists first, so a second call rebuilds from
		// scratch. SelectionGroup refills as the new entries run Start.
		ScrollList.ClearList(true);
		SelectionItem.Clear ();
		SelectionGroup.Clear ();
		
        int length = GameInfo.localPlayer.SecrectSkills.Count;

        for (int i = 0; i < length; i++)
        {
            // Keeps skills assigned to the insect at BeginUIController.ScrollItem plus unassigned
            // ones, whose WarInsectID is -1. Skills fitted to other insects are left out.
            if(GameInfo.localPlayer.SecrectSkills[i].WarInsectID == PlayerDataController.UnLockInsect[BeginUIController.ScrollItem].ID || GameInfo.localPlayer.SecrectSkills[i].WarInsectID==-1)
            {
                Texture tex = EquipmentTable.GetEquipmentIconTex(GameInfo.localPlayer.SecrectSkills[i].Name);
                UIListItemContainer item = ScrollList.CreateItem(Prefabs_Selection) as UIListItemContainer;
                item.transform.Find("Item").transform.Find("Icon").renderer.material.SetTexture("_MainTex", tex);
                PeruCanTable pc = new PeruCanTable();
                pc.Id = GameInfo.localPlayer.SecrectSkills[i].Id;
                pc.Name = GameInfo.localPlayer.SecrectSkills[i].Name;
                pc.TexName = GameInfo.localPlayer.SecrectSkills[i].Name;
                pc.StarCount = GameInfo.localPlayer.SecrectSkills[i].StarCount;
                pc.InsectID = GameInfo.localPlayer.SecrectSkills[i].WarInsectID;
                pc.SecrectSkillType = GameInfo.localPlayer.SecrectSkills[i].SecrectSkillType;
                item.transform.Find("Item").GetComponent<PeruCanSelection>().SetPeruCanInfo(pc);
                SelectionItem.Add(item);
            }
            
        }
		
	}

	/// <summary>
	/// 检查Selection的选择状态，若不是选择的则Hide选择框
	/// </summary>
	/// <param name="Obj">Selection的Cover light物体</param>
	public void CheckSelectionState(GameObject Obj){
		for (int i = 0; i < SelectionGroup.Count; i++) {
			if(Obj != SelectionGroup[i]){
				SelectionGroup[i].transform.localScale = new Vector3(0f,0f,0f);
			}else{
				// The position in SelectionGroup is used as the list item index, so this depends
				// on entries registering in the same order they were created.
				ScrollToItem(i);
			}
		}
	}

	public void ScrollToItem(int n){
		ScrollList.ScrollToItem(n,2.5f);
	}
	
	public void AddSelectObjGroup(GameObject Obj){
		SelectionGroup.Add (Obj);
	}

	/// <summary>
	/// 当切换选择昆虫的时候执行此方法,清空ScrollList
	/// </summary>
	public void ClearList(){
		// Only the scroll list is cleared here. SelectionItem and SelectionGroup keep their
		// entries until the next CreatePeruCanSelection.
		if(ScrollList.Count>0){
			ScrollList.ClearList(true);
		}
	}

}

/*
 * Builds the props selection scroll list for the insect currently scrolled to. It shows the
 * player's props bound to that insect or unbound (WarInsectID -1). Each list item gets its icon,
 * and a PropsTable copy of the prop is handed to the item's PropsSelection component. Items
 * register highlight objects through AddSelectObjGroup; CheckSelectionState hides every highlight
 * except the clicked one and scrolls to it. AddSelection and RemoveSelection keep the scroll list
 * and GameInfo.localPlayer.Props in step.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.OO.Script_OO.Culture;

/// PropsSelectionController控制Props道具页面Selection选择道具列表
public class PropsSelectionController : MonoBehaviour 
{
	public UIScrollList ScrollList;//缩略图列表容器
	public GameObject Prefabs_Selection;
	
	//选择列表物品缩略图
	public List<Texture> Tex_Icon = new List<Texture>();
	
	//选中的物品
	public static GameObject CurrentSelectObj;
	
	//已选择的List
	public List<UIListItemContainer> SelectionItem = new List<UIListItemContainer>();
	/// <summary>
	/// Holds highlight objects in registration order; their indexes are used as scroll-list item
	/// indexes.
	/// </summary>
	public List<UnityEngine.GameObject> SelectionGroup = new List<UnityEngine.GameObject>();
	
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void InitialSelectInfo() 
	{
		AddTex_Icon();//道具图片绑定
		
		//输出选择列表
		CreatePropsSelection();
		
		// The selected-props side is built only after the selection list exists.
		CultureDataController.CreatePropsSelected();
	}
	
	//道具图片绑定
	public void AddTex_Icon()
	{
		Tex_Icon.Clear();
		// Loads 7 × 5 = 35 icons named Props_Icon1_1 through Props_Icon7_5, then two single icons,
		// 37 in all.
		for(int i=1;i<8;i++)
		{
			for(int j=1;j<6;j++)
			{
				Tex_Icon.Add((Texture)Resources.Load("PropsTex/Props_Icon"+i.ToString()+"_"+j.ToString()));
			}
		}
		//道具风语者
		Tex_Icon.Add((Texture)Resources.Load("PropsTex/Props_Icon8"));
		//道具气幻师
		Tex_Icon.Add((Texture)Resources.Load("PropsTex/Props_Icon9"));
	}
	
	//输出选择列表
	public void CreatePropsSelection()
	{
		// Clearing first keeps repeated builds from piling up duplicate items and highlight
		// entries.
		ScrollList.ClearList(true);  //清除上一次保留的选择列表
		SelectionItem.Clear();
		SelectionGroup.Clear();
		
		int propsDatasLength=GameInfo.localPlayer.Props.Count;
		
		for(int i=0;i<propsDatasLength;i++)
		{
			// BeginUIController.ScrollItem indexes the unlocked-insect list to find the insect
			// being edited.
			if (GameInfo.localPlayer.Props[i].WarInsectID == Assets.OO.Script_OO.Culture.PlayerDataController.UnLockInsect[BeginUIController.ScrollItem].ID
			    || GameInfo.localPlayer.Props[i].WarInsectID == -1)
			{
				//选中道具图片
				Texture icon = PropsTable.GetPropsIconTex(GameInfo.localPlayer.Props[i].Name);
					
				//scroll-list中此item的对象
				UIListItemContainer SelectionCard = ScrollList.CreateItem(Prefabs_Selection) as UIListItemContainer;
				SelectionCard.transform.Find("Item").transform.Find("Icon").renderer.material.SetTexture("_MainTex",icon);
					
				//赋值操作
				PropsTable pt = new PropsTable();
				pt.Id 		= GameInfo.localPlayer.Props[i].Id;
				pt.Name 	= GameInfo.localPlayer.Props[i].Name;
				// Icons are looked up by prop name, so the texture name is set to the name.
				pt.TexName 	= GameInfo.localPlayer.Props[i].Name;
				pt.Price    = GameInfo.localPlayer.Props[i].Price;
				pt.Level    = GameInfo.localPlayer.Props[i].Level;
				pt.InsectID = GameInfo.localPlayer.Props[i].WarInsectID;
				pt.Type 	= GameInfo.localPlayer.Props[i].Type;			//道具种类
					
				// The item's PropsSelection reads its data from PT, so PT is set right after the
				// item is created.
				SelectionCard.transform.Find("Item").GetComponent<PropsSelection>().PT = pt; //传值!
				//装入List
				SelectionItem.Add(SelectionCard); 
			}
		}
	}
	
	//道具item高亮方法
	public void AddSelectObjGroup(UnityEngine.GameObject Obj)
	{
		SelectionGroup.Add(Obj);
	}
	public void CheckSelectionState(UnityEngine.GameObject Obj)
	{
		for(int i=0;i<SelectionGroup.Count;i++)
		{
			// This treats the highlight's index as its item's position in the scroll list.
			if(Obj==SelectionGroup[i])
			{
				ScrollToItem(i);
			}
			else
			{
				// A zero scale hides the highlight without deactivating it.
				SelectionGroup[i].transform.localScale=new Vector3(0,0,0);
			}
		}
	}
	
	//列表滑动定点方法
	public void ScrollToItem(int n)
	{
		ScrollList.ScrollToItem(n,2.5f);
	}
	
	//道具选择面板截取物品方法
	public void RemoveSelection(PropsTable pr)
	{
		for(int i=0;i<SelectionItem.Count;i++)
		{
			// Items are matched by Id. A match removes the scroll item, the list entry and the
			// highlight at the same index, and every player prop with that Id.
			if(SelectionItem[i].transform.Find("Item").GetComponent<PropsSelection>().PT.Id==pr.Id)
			{
				SelectionItem[i].transform.Find("Item").GetComponent<PropsSelection>().RemoveProps();
				SelectionItem.Remove(SelectionItem[i]);
				ScrollList.RemoveItem(i,true);
				SelectionGroup.RemoveAt(i);
				
				for(int j=0;j<GameInfo.localPlayer.Props.Count;j++)
				{
					if(GameInfo.localPlayer.Props[j].Id == pr.Id)
					{
						GameInfo.localPlayer.Props.Remove(GameInfo.localPlayer.Props[j]);
					}
				}
			}
		}
	}
	
	//道具选择面板添加方法
	public void AddSelection(PropsTable pr)
	{
		Texture icon=PropsTable.GetPropsIconTex(pr.TexName);
		
		// The new item goes at the end of the scroll list.
		UIListItemContainer SelectionCard = ScrollList.CreateItem(Prefabs_Selection) as UIListItemContainer;
		SelectionCard.transform.Find("Item").transform.Find("Icon").renderer.material.SetTexture("_MainTex",icon);
		SelectionCard.transform.Find("Item").GetComponent<PropsSelection>().PT = pr;
		
		//装入List
		SelectionItem.Add(SelectionCard);
		
		// A matching entity is also added to the player's props, so saved data includes it.
		Assets.InsectsWarGame.Entity.Props props = new Assets.InsectsWarGame.Entity.Props();
		props.Id = pr.Id;
		props.Name = pr.Name;
		props.Price = pr.Price;
		props.Level = pr.Level;
		props.WarInsectID = pr.InsectID;
		props.Type = pr.Type;
		GameInfo.localPlayer.Props.Add(props);
	}
	
	//删除道具选择面板过滤物品方法
	public void ClearList()
	{
		// Clears the list only when it has items.
		if(ScrollList.Count>0)
		{
			ScrollList.ClearList(true);
		}
	}
}

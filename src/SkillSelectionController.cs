/*
 * Builds the skill selection scroll list for the insect currently scrolled to. It shows the
 * player's skills bound to that insect or unbound, and gives each item its icon and a SkillTable
 * copy. InitialSelectInfo then has CultureDataController build the selected row. After a build the
 * first item is highlighted. Item highlights register here, and CheckSelectionState hides all but
 * the clicked one and scrolls to it. AddSelection appends an item and a matching entity to the
 * player's Skills.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.OO.Script_OO.Culture;
using System.Security;
///SkillSelectionController挂在Culture>Skill_UI>Skill_Selection_Controller
public class SkillSelectionController : MonoBehaviour 
{
	public UIScrollList ScrollList;//缩略图列表容器
	public GameObject Prefabs_Selection;
	
	//选择列表技能缩略图
	public List<Texture> Tex_Icon = new List<Texture>();
	
	//选中的图标	
	public static GameObject CurrentSelectObj;
	
	//已选择的图片List
	public List<UIListItemContainer> SelectionItem = new List<UIListItemContainer>();
	
	//SelectionGroup仓库
	public List<UnityEngine.GameObject> SelectionGroup = new List<UnityEngine.GameObject>();
	
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void InitialSelectInfo() 
	{
		AddTex_Icon();//技能图片绑定
		CreateSkillSelection();//输出选择列表
		
		// Runs after the selection list, because the selected row refers to its items.
		CultureDataController.CreateSkillSelected();//输出已选择列表
	}
	
	//技能图片绑定
	public void AddTex_Icon()
	{
		Tex_Icon.Clear();
		// Loads 24 icons, Skill_Icon1 through Skill_Icon24.
		for(int i=1;i<25;i++)
		{
			Tex_Icon.Add((Texture)Resources.Load("SkillTex/Skill_Icon"+i.ToString()));
		}
	}
	
	//输出选择列表
	public void CreateSkillSelection()
	{
		// Clearing first keeps repeated builds from adding duplicate items and highlights.
		ScrollList.ClearList(true);  //清除上一次保留的选择列表
		SelectionItem.Clear();
		SelectionGroup.Clear();
		
		int skillDatasLength=GameInfo.localPlayer.Skills.Count;
		
		for(int i=0;i<skillDatasLength;i++)
		{
			// Shows skills bound to the current insect or unassigned (-1).
			if (GameInfo.localPlayer.Skills[i].WarInsectID == PlayerDataController.UnLockInsect[BeginUIController.ScrollItem].ID
				|| GameInfo.localPlayer.Skills[i].WarInsectID == -1)
			{
				//选中技能图片
				Texture icon = SkillTable.GetSkillIconTex(GameInfo.localPlayer.Skills[i].Name);
				
				//scroll-list中此item的对象
				UIListItemContainer SelectionCard = ScrollList.CreateItem(Prefabs_Selection) as UIListItemContainer;
				SelectionCard.transform.Find("Item").transform.Find("Icon").renderer.material.SetTexture("_MainTex",icon);
				
				//赋值操作
				SkillTable st = new SkillTable();
				st.Id 		= GameInfo.localPlayer.Skills[i].Id;
				st.Name 	= GameInfo.localPlayer.Skills[i].Name;
				// Icons are loaded by skill name, so the name also serves as the texture name.
				st.TexName 	= GameInfo.localPlayer.Skills[i].Name;
				st.Price    = GameInfo.localPlayer.Skills[i].Price;
				st.Level    = GameInfo.localPlayer.Skills[i].Level;
				st.InsectID = GameInfo.localPlayer.Skills[i].WarInsectID;
				
				SelectionCard.transform.Find("Item").GetComponent<SkillSelection>().ST = st; //传值!
				//装入List
				SelectionItem.Add(SelectionCard); 
			}
		}

		// Highlights the first item so the panel opens with a selection.
		if(SelectionItem.Count>0)
		{
			//载入就选择
			SelectionItem[0].transform.Find("Item").GetComponent<SkillSelection>().ClickSelection();
		}
	}
		
	//技能Item高亮方法
	public void AddSelectObjGroup(UnityEngine.GameObject Obj)
	{
		SelectionGroup.Add(Obj);
	}
	public void CheckSelectionState(UnityEngine.GameObject Obj)
	{
		for(int i=0;i<SelectionGroup.Count;i++)
		{
			// This treats the highlight's index in SelectionGroup as its scroll-list item index.
			if(Obj!=SelectionGroup[i])
			{
				SelectionGroup[i].transform.localScale=new Vector3(0,0,0);
			}
			else
			{
				ScrollToItem(i);
			}
		}
	}
	
	//列表滑动定点方法
	public void ScrollToItem(int n)
	{
		ScrollList.ScrollToItem(n,2.5f);
	}
	
	//技能选择面板添加技能方法
	public void AddSelection(SkillTable sk)
	{
		Texture icon=SkillTable.GetSkillIconTex(sk.TexName);
		
		//scroll-list中此item的对象
		UIListItemContainer SelectionCard = ScrollList.CreateItem(Prefabs_Selection) as UIListItemContainer;
		SelectionCard.transform.Find("Item").transform.Find("Icon").renderer.material.SetTexture("_MainTex",icon);
		SelectionCard.transform.Find("Item").GetComponent<SkillSelection>().ST = sk; //传值!
		
		//装入List
		SelectionItem.Add(SelectionCard); 
		
		// Adds the skill to the player's inventory as well as to the list.
		Assets.InsectsWarGame.Entity.Skills skills = new Assets.InsectsWarGame.Entity.Skills();
		skills.Id = sk.Id;
		skills.Name = sk.Name;
		skills.Price = sk.Price;
		skills.Level = sk.Level;
		skills.WarInsectID = sk.InsectID;
		GameInfo.localPlayer.Skills.Add(skills);
	}
	
	//清空技能选择列表方法
	public void ClearList()
	{
		// Clears the list only when it has items.
		if(ScrollList.Count>0)
		{
			ScrollList.ClearList(true);
		}
	}
}

/*
 * One item in the skill selection list; its controller sets ST before Start runs. Start registers
 * the CoverLight highlight with SkillSelectionController and fills in the Chinese name and level
 * from the XML. AddSkill toggles the skill. It equips the skill when the skill is not in use, the
 * active insect has fewer than three skills and the insect's level is high enough. Otherwise it
 * unequips a skill in use, or shows a "full" or "level too low" dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.OO.Script_OO.Culture;

public class SkillSelection : MonoBehaviour 
{
	public GameObject CoverLight;
	
	public GameObject Hook;
	
	public SimpleSprite IconObj;
	public SpriteText Level;
	public SpriteText Name;
	
	public SpriteText Price;
	
	//已经选择
	public PackedSprite Using;
	/// <summary>
	/// Mirrors whether Hook and Using are shown; IsUsingSkill is the only place it changes.
	/// </summary>
	public bool IsUsing = false;
	
	//每个Object只储存一个技能
	public SkillTable ST;
	
	void Start () 
	{
		//添加存放地点
		GameObject.Find("Culture").transform.Find("Skill_UI").transform.Find("Skill_Selection_Controller").GetComponent<SkillSelectionController>().AddSelectObjGroup(CoverLight);
		
		List<string> SkInfo =new List<string>();
		// If ST.Name has no XML entry the list is empty, and indexing [0] throws
		// ArgumentOutOfRangeException.
		SkInfo=SkillTable.GetSkillChineseInfo(ST.Name);
		Name.Text=SkInfo[0].ToString();
		Level.Text="使用等级 "+ST.Level.ToString()+"级";
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//Click obj
	public void ClickSelection()
	{
		// Shows this item's highlight; the controller then hides all the others.
		CoverLight.transform.localScale=new Vector3(1,1,1);
		
		GameObject.Find("Culture").transform.Find("Skill_UI").transform.Find("Skill_Selection_Controller").GetComponent<SkillSelectionController>().CheckSelectionState(CoverLight);
	}
	
	//点击skillLogo
	void ClickEnter()
	{
		ClickSelection();
		
		// The info screen is opened before it is given the skill to show.
		GameObject.Find("MainUIController").GetComponent<RoleMainUIController>().GoToItemInfoUI();
		
		//传值给itemInfoUI控制器
		Texture icon=IconObj.renderer.material.GetTexture("_MainTex");
		GameObject.Find("ItemIfo").transform.Find("ItemInfo_UI").transform.Find("ItemInfo_Controller").GetComponent<ItemInfoController>().SetSkillInfo(ST);
	}
	
	public void AddSkill()
	{
		//设置选择框已经选中 Selected
		ClickSelection();
		// Equipping needs all three conditions: not already in use, fewer than three equipped
		// skills, and a skill level no higher than the active insect's.
		if(!IsUsing&&GameInfo.localPlayer.ActiveInsect.WarInsectSkills.Count<3&&ST.Level<=GameInfo.localPlayer.ActiveInsect.Level)
		{
			IsUsingSkill(true);
			Texture icon=IconObj.renderer.material.GetTexture("_MainTex");
			GameObject.Find("Culture").transform.Find("Skill_UI").transform.Find("Skill_Selected_Controller").GetComponent<SkillSelectedController>().AddSelect(icon,gameObject,ST);
			
			for(int i=0; i<GameInfo.localPlayer.Skills.Count; i++)
			{
				if(GameInfo.localPlayer.Skills[i].Id == ST.Id)
				{
					// Binds the inventory copy to the insect currently scrolled to and marks it
					// fitted.
					GameInfo.localPlayer.Skills[i].WarInsectID = PlayerDataController.UnLockInsect[BeginUIController.ScrollItem].ID;
					GameInfo.localPlayer.Skills[i].Fitted = 1;
				}
			}
			Assets.InsectsWarGame.Entity.Skills skills = new Assets.InsectsWarGame.Entity.Skills();
			skills.Id       = ST.Id;
			skills.Name     = ST.Name;
			skills.Price    = ST.Price;
			skills.Level    = ST.Level;
			// This takes ST.InsectID as it stood when the list was built, not the ID set just
			// above.
			skills.WarInsectID = ST.InsectID;
			GameInfo.localPlayer.ActiveInsect.WarInsectSkills.Add(skills);
		}
		//已使用则取消选择
		else if(IsUsing)
		{
			// This goes through the slot's ClickDelete_Min, which also removes the skill from the
			// active insect.
			GameObject.Find("Culture").transform.Find("Skill_UI").transform.Find("Skill_Selected_Controller").GetComponent<SkillSelectedController>().DeleteSelect(gameObject);
			IsUsingSkill(false);
		}
		else if(GameInfo.localPlayer.ActiveInsect.WarInsectSkills.Count==3)
		{
			//提示控制器
			GameObject.Find("Dialogs").transform.Find("DialogsController").GetComponent<DialogsController>().IsFullDialog();
		}
		else if(ST.Level>GameInfo.localPlayer.ActiveInsect.Level&&GameInfo.localPlayer.ActiveInsect.WarInsectSkills.Count<3)
		{
			//提示控制器
			GameObject.Find("Dialogs").transform.Find("DialogsController").GetComponent<DialogsController>().LevelIsInsufficient();
		}
	}
	
	//使用技能框控制
	public void IsUsingSkill(bool IsUse)
	{
		// A scale of 1 shows the tick and the "in use" sprite; a scale of 0 hides them.
		if(IsUse)
		{
			Hook.transform.localScale = new Vector3(1,1,1);
			Using.transform.localScale = new Vector3(1,1,1);
			IsUsing=true;
		}
		else
		{
			Hook.transform.localScale = new Vector3(0,0,0);
			Using.transform.localScale = new Vector3(0,0,0);
			IsUsing=false;
		}
	}
	
	//载入就被选中了
	public void DisplaySelected()
	{
		// Fills a slot only; it does not change the player data, which already records the skill
		// as equipped.
		Texture icon=IconObj.renderer.material.GetTexture("_MainTex");
		GameObject.Find("Culture").transform.Find("Skill_UI").transform.Find("Skill_Selected_Controller").GetComponent<SkillSelectedController>().AddSelect(icon,gameObject,ST);
	}
}

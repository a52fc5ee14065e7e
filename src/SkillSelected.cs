/*
 * One slot in the row of selected skills. AddSelected shows a skill's icon and the delete button
 * and marks the slot as taken; HideSelected puts back the default icon. ClickDelete_Min empties
 * the slot and tells SkillSelectedController. It then clears the selection item's "in use" mark
 * and detaches the skill from the active insect in the player data.
 */
using UnityEngine;
using Assets.OO.Script_OO.Culture;

public class SkillSelected : MonoBehaviour 
{
	//技能选择-缩略图
	public SimpleSprite IconObj;
	
	//通用方法绑定设置
	public GameObject CurrentSelection;
	
	//默认图标
	public Texture Sktex;
	
	//技能表
	public SkillTable ST=new SkillTable();
	
	/// <summary>
	/// True means the slot is empty; SkillSelectedController fills the first slot whose flag is
	/// true.
	/// </summary>
	public bool ThisIsHide=true;
	
	void Start () 
	{
		// Every slot starts out showing the default icon.
		transform.Find("Icon").renderer.material.SetTexture("_MainTex",Sktex);
	}

	void Update () {
	
	}
	
	//图片的替换方法
	public void AddSelected(Texture icon,GameObject current,SkillTable sk)
	{
		IconObj.renderer.material.SetTexture("_MainTex",icon);
		transform.Find("Delete_Min").transform.localScale=new Vector3(1,1,1);
		ThisIsHide=false;
		
		CurrentSelection = current;		
		ST = sk;
	}
	
	//关闭
	public void HideSelected()
	{
		transform.Find("Delete_Min").transform.localScale=new Vector3(0,0,0);
		IconObj.renderer.material.SetTexture("_MainTex",Sktex);
		ThisIsHide=true;
	}
	
	//点击删除按钮
	public void ClickDelete_Min()
	{
		HideSelected();
		// The controller only clears its index entry; the player data is updated below.
		GameObject.Find("Culture").transform.Find("Skill_UI").transform.Find("Skill_Selected_Controller").GetComponent<SkillSelectedController>().RemoveSelected(gameObject);
		CurrentSelection.GetComponent<SkillSelection>().IsUsingSkill(false);
		for(int i=0; i<GameInfo.localPlayer.Skills.Count; i++)
		{
			if(GameInfo.localPlayer.Skills[i].Id == ST.Id)
			{
				// Setting -1 returns the skill to the pool that every insect's selection list
				// shows.
				GameInfo.localPlayer.Skills[i].WarInsectID = -1;
				GameInfo.localPlayer.Skills[i].Fitted = 0;
			}
		}
		
		// Drops the skill from the active insect's equipped list by Id.
		for(int i=0; i<GameInfo.localPlayer.ActiveInsect.WarInsectSkills.Count; i++)
		{
			if(GameInfo.localPlayer.ActiveInsect.WarInsectSkills[i].Id == ST.Id)
			{
				GameInfo.localPlayer.ActiveInsect.WarInsectSkills.Remove(GameInfo.localPlayer.ActiveInsect.WarInsectSkills[i]);
			}
		}
	}
}

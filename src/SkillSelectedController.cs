/*
 * Tracks which selection item fills each selected-skill slot. The static CurrentSelectObj runs in
 * parallel with SelectedGroup: index i holds the selection item shown in slot i, or null.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.OO.Script_OO.Culture;

public class SkillSelectedController : MonoBehaviour 
{
	//技能选择槽
	public List<GameObject> SelectedGroup;
	
	//添加有技能的list
	public static List<GameObject> CurrentSelectObj = new List<GameObject>();
	
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	//选择技能方法(添加技能)
	public void AddSelect(Texture icon,GameObject current,SkillTable ST)
	{
		// Pads the static list to three entries so the index assignment below stays in range. It
		// assumes there are at most three slots.
		while(CurrentSelectObj.Count<3)
		{
			CurrentSelectObj.Add(null);
		}
		for(int i=0;i<SelectedGroup.Count;i++)
		{
			if(SelectedGroup[i].GetComponent<SkillSelected>().ThisIsHide)
			{
				SelectedGroup[i].GetComponent<SkillSelected>().AddSelected(icon,current,ST);
				CurrentSelectObj[i]=current;
				// Setting i to Count ends the loop, so only the first empty slot is filled.
				i=SelectedGroup.Count;
			}
		}
	}
	
	//去除某个技能
	public void DeleteSelect(GameObject current)
	{
		for(int i=0;i<CurrentSelectObj.Count;i++)
		{
			if(CurrentSelectObj[i]==current)
			{
				// The slot's own delete handler also updates the player data and the selection
				// item.
				SelectedGroup[i].GetComponent<SkillSelected>().ClickDelete_Min();
			}
		}
	}
	
	//已经被点开了去除,设置控制
	public void RemoveSelected(GameObject current)
	{
		for(int i=0;i<CurrentSelectObj.Count;i++)
		{
			if(CurrentSelectObj[i]==current)
			{
				// Set to null rather than removed, so the indexes keep matching the slots.
				CurrentSelectObj[i]=null;
			}
		}
	}
}

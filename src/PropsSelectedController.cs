/*
 * Records which PropsSelection fills each of the three props slots, in a static CurrentSelectObj
 * that is indexed in step with SelectedGroup and shared by all instances. AddSelect fills the
 * first free slot, and DeleteSelect clears a slot through its ClickDelete_Min. RemoveSelected,
 * called back from that method, nulls the record.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.OO.Script_OO.Culture;

public class PropsSelectedController : MonoBehaviour {
	public List<GameObject> SelectedGroup;//道具Selected集合
	public static List<GameObject> CurrentSelectObj = new List<GameObject>();//被选择的PropsSelection物体
	
	void Start () {
	}

	void Update () {

	}



	/// <summary>
	///Props selection点击后的逻辑方法
	/// </summary>
	/// <param name="current">被选择的PropsSelection obj</param>
	/// <param name="icon">图标贴图</param>
	public void AddSelect(Texture icon,GameObject current,PropsTable pt){
		while (CurrentSelectObj.Count < 3) {
			CurrentSelectObj.Add(null);
		}
		// After padding to three entries, the first slot whose ThisIsHide is true takes the item,
		// and setting i to Count stops the loop. With no free slot, nothing changes.
		for(int i = 0;i < SelectedGroup.Count;i++){
			if(SelectedGroup[i].GetComponent<PropsSelected>().ThisIsHide){
				SelectedGroup[i].GetComponent<PropsSelected>().AddSelected(icon,current,pt);
				CurrentSelectObj[i] = current;
				i = SelectedGroup.Count;
			}
		}

	}

	/// <summary>
	/// 当附加治疗方点击的次数超过1次之后执行此方法
	/// </summary>
	/// <param name="current">被选择的PropsSelection obj</param>
	public void DeleteSelect(GameObject current){
		for(int i = 0;i < CurrentSelectObj.Count;i++){
			if(CurrentSelectObj[i] == current){
				// ClickDelete_Min calls RemoveSelected back, so the matching record is nulled
				// while this loop is still running.
				SelectedGroup[i].GetComponent<PropsSelected>().ClickDelete_Min();
			}
		}
	}

	/// <summary>
	/// 当点击精灵界面上点击x的时候执行此方法
	/// </summary>
	/// <param name="current">被选择的PropsSelection obj</param>
	public void RemoveSelected(GameObject current){
		for(int i = 0;i < CurrentSelectObj.Count;i++){
			if(CurrentSelectObj[i] == current){
				CurrentSelectObj[i] = null;
			}
		}
	}
}

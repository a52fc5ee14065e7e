/*
 * Tracks which secret-skill entries fill the three-slot selected bar. AddSelect puts an entry into
 * the first free slot, DeleteSelect asks that slot's PeruCanSelected to clear itself, and
 * RemoveSelected forgets the entry. The static CurrentSelectObj is indexed in step with
 * SelectedGroup and is shared by every instance.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.OO.Script_OO.Culture;
using System.Linq;

public class PeruCanSelectedController : MonoBehaviour{
	public List<GameObject> SelectedGroup;//药水Selected集合
	public static List<GameObject> CurrentSelectObj = new List<GameObject>();//被选择的PeruCanSelection物体
	
	void Start () {
	}

	void Update () {

	}

	/// <summary>
	///Peru selection点击后的逻辑方法
	/// </summary>
	/// <param name="current">被选择的PeruCanSelection obj</param>
	/// <param name="icon">图标贴图</param>
	public void AddSelect(Texture icon,GameObject current,PeruCanTable pc){
		// Pads the list to three null entries so that CurrentSelectObj[i] can be written. A slot
		// counts as free while its ThisIsHide is true, and setting i to Count ends the loop after
		// the first free one, so nothing is added when no slot is free.
		while (CurrentSelectObj.Count < 3) {
			CurrentSelectObj.Add(null);
		}
		for(int i = 0;i < SelectedGroup.Count;i++){
			if(SelectedGroup[i].GetComponent<PeruCanSelected>().ThisIsHide){
				SelectedGroup[i].GetComponent<PeruCanSelected>().AddSelected(icon,current,pc);
				CurrentSelectObj[i] = current;
				i = SelectedGroup.Count;
			}
		}
	}

	/// <summary>
	/// 当附加治疗方点击的次数超过1次之后执行此方法
	/// </summary>
	/// <param name="current">被选择的PeruCanSelection obj</param>
	public void DeleteSelect(GameObject current){
		for(int i = 0;i < CurrentSelectObj.Count;i++){
			if(CurrentSelectObj[i] == current){
				SelectedGroup[i].GetComponent<PeruCanSelected>().ClickDelete_Min();
			}
		}
	}

	/// <summary>
	/// 当点击精灵界面上点击x的时候执行此方法
	/// </summary>
	/// <param name="current">被选择的PeruCanSelection obj</param>
	public void RemoveSelected(GameObject current){
		for(int i = 0;i < CurrentSelectObj.Count;i++){
			if(CurrentSelectObj[i] == current){
				CurrentSelectObj[i] = null;
			}
		}
	}
}

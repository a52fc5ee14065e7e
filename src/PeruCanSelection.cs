/*
 * Drives one entry in the secret-skill list. SetPeruCanInfo fills its name, description, icon and
 * stars from a PeruCanTable. A click focuses the entry through PeruCanSelectionController, and
 * AddPeruCan toggles whether the active insect uses it. Fitting updates the local player's
 * SecrectSkills, appends a copy to the insect's list and fills a slot through
 * PeruCanSelectedController; unfitting goes through that controller's DeleteSelect.
 */
using UnityEngine;
using Assets.OO.Script_OO.Culture;
using System.Collections.Generic;
using Assets.OO.Script_OO.Kernal;
using Assets.InsectsWarGame.Entity;

public class PeruCanSelection : MonoBehaviour {
	public SpriteText F_Description;
	public SpriteText F_Name;
	public GameObject Hook;
	public GameObject Using;
	public GameObject Star;
	public GameObject CoverLight;
	public SimpleSprite Icon;
	public PeruCanTable PC;
	public bool IsUsing;

	void Start () {
		// Registers CoverLight with the list controller so that CheckSelectionState can hide it
		// when another entry is clicked.
		GameObject.Find ("Culture").transform.Find ("PeruCan_UI").Find ("PeruCan_Selection_Controller").GetComponent<PeruCanSelectionController> ().AddSelectObjGroup (CoverLight);
	}

	void Update () {

	}

	/// <summary>
	/// 点击选择的方法
	/// </summary>
	public void ClickSelection(){
		CoverLight.transform.localScale = new Vector3 (1f,1f,1f);
		GameObject.Find ("Culture").transform.Find ("PeruCan_UI").Find ("PeruCan_Selection_Controller").GetComponent<PeruCanSelectionController> ().CheckSelectionState (CoverLight);
		
	}

	/// <summary>
	/// 设置装备的信息
	/// </summary>
	/// <param name="pc">装备的封装对象</param>
	public void SetPeruCanInfo(PeruCanTable pc){
		PC = pc;
		List<string> Lstr = new List<string>();
		Lstr = PeruCanTable.GetPeruCanChineseInfo (pc.Name);
		F_Description.Text = Lstr[1];
		F_Name.Text = Lstr[0];
		Texture Pctex = PeruCanTable.GetPeruCanIconTex (pc.TexName);
		Icon.renderer.material.SetTexture("_MainTex",Pctex);
		int count = pc.StarCount;
		// Only the first 20 children of Star are shown. For StarCount 7, children 0 to 6 are
		// scaled up and the rest keep their current scale.
		if(count>20)
			count=20;
		for(int i=0;i<count;i++)
		{
			Star.transform.GetChild(i).localScale=new Vector3(1f,1f,1f);
		}
	}

	private void AddPeruCan(){
		ClickSelection ();
		// Fitting needs all three conditions: not already in use, fewer than three skills on the
		// active insect, and at least 20 stars. Because of the else-if order, a full insect gets
		// the full dialog even when its stars are also short, for example three skills and 12
		// stars.
		if (!IsUsing && GameInfo.localPlayer.ActiveInsect.WarInsectSecrectSkills.Count < 3 && PC.StarCount>=20) {
			IsUsingPeruCan(true);
			Texture tex = Icon.renderer.material.GetTexture("_MainTex");
			GameObject.Find ("Culture").transform.Find ("PeruCan_UI").Find ("PeruCan_Selected_Controller").GetComponent<PeruCanSelectedController> ().AddSelect (tex,this.gameObject,PC);
			for(int i = 0;i<GameInfo.localPlayer.SecrectSkills.Count;i++){
				if(GameInfo.localPlayer.SecrectSkills[i].Id == PC.Id){
					// Every player entry with this Id is assigned to the insect shown at
					// BeginUIController.ScrollItem and marked fitted.
					GameInfo.localPlayer.SecrectSkills[i].WarInsectID = PlayerDataController.UnLockInsect[BeginUIController.ScrollItem].ID;
					GameInfo.localPlayer.SecrectSkills[i].Fitted = 1;
				}
			}
			SecrectSkills ss = new SecrectSkills();
			ss.Id = PC.Id;
			ss.Name = PC.Name;
			ss.StarCount = PC.StarCount;
			ss.WarInsectID = PC.InsectID;
			ss.SecrectSkillType = PC.SecrectSkillType;
			GameInfo.localPlayer.ActiveInsect.WarInsectSecrectSkills.Add(ss);
		} else if (IsUsing) {
			GameObject.Find ("Culture").transform.Find ("PeruCan_UI").Find ("PeruCan_Selected_Controller").GetComponent<PeruCanSelectedController> ().DeleteSelect (this.gameObject);
			IsUsingPeruCan(false);
		} else if (GameInfo.localPlayer.ActiveInsect.WarInsectSecrectSkills.Count == 3) {
			GameObject.Find ("Dialogs").transform.Find ("DialogsController").GetComponent<DialogsController> ().IsFullDialog ();
		}
        else if (PC.StarCount < 20)
        {
            GameObject.Find("Dialogs").transform.Find("DialogsController").GetComponent<DialogsController>().SoulShardUncollectedFullDialog();
        }
	}

	public void IsUsingPeruCan(bool IsUse){
		if (IsUse) {
			Hook.transform.localScale = new Vector3(1f,1f,1f);
			Using.transform.localScale = new Vector3(1f,1f,1f);
			IsUsing = true;
		} else {
			Hook.transform.localScale = new Vector3(0f,0f,0f);
			Using.transform.localScale = new Vector3(0f,0f,0f);
			IsUsing = false;
		}
	}

	/// <summary>
	/// 显示装备选中的状态
	/// </summary>
	public void DisplaySelected(){
		// Fills a selected slot with this entry's current icon without changing IsUsing or any
		// player data.
		Texture tex = Icon.renderer.material.GetTexture("_MainTex");
		GameObject.Find ("Culture").transform.Find ("PeruCan_UI").Find ("PeruCan_Selected_Controller").GetComponent<PeruCanSelectedController> ().AddSelect (tex,this.gameObject,PC);
	}
}

/*
 * Drives one entry in the props list. Start registers its cover light with
 * PropsSelectionController and fills the labels from PT, so PT must be set before Start runs. A
 * click focuses the entry. AddProps toggles fitting on the active insect, updating the player's
 * Props, the insect's WarInsectProps and a PropsSelectedController slot. RemoveProps unfits the
 * entry through the same DeleteSelect path.
 */
using UnityEngine;
using Assets.OO.Script_OO.Culture;
using System.Collections.Generic;
using Assets.InsectsWarGame.Entity;

public class PropsSelection : MonoBehaviour {
	public GameObject CoverLight;
	public GameObject Hook;
	public SimpleSprite IconObj;
	public SpriteText Level;
	public SpriteText Name;
	public SpriteText Price;
	public PackedSprite Using;
	public bool IsUsing;
	public PropsTable PT;

	void Start () {
		GameObject.Find ("Culture").transform.Find ("Props_UI").Find("Props_Selection_Controller").GetComponent<PropsSelectionController> ().AddSelectObjGroup (CoverLight);

		List<string> str = new List<string>();
		str = PropsTable.GetPropsChineseInfo (PT.Name);
		// The Price label shows the required use level. The Level label shows index 2 from
		// GetPropsChineseInfo, which is the size label taken from the last character of the EN
		// name.
		Price.Text = "使用等级 " + PT.Level.ToString() +"级";
		Name.Text = str [0].ToString ();
		Level.Text = str [2];
	}

	void Update () {

	}

	/// <summary>
	/// 点击选择的方法
	/// </summary>
	public void ClickSelection(){
		CoverLight.transform.localScale = new Vector3 (1f,1f,1f);
		GameObject.Find ("Culture").transform.Find ("Props_UI").Find("Props_Selection_Controller").GetComponent<PropsSelectionController> ().CheckSelectionState (CoverLight);
		
	}

	/// <summary>
	/// 点击物品icon的时候进行这个操作
	/// </summary>
	private void ClickEnter(){
		ClickSelection ();
		// Switches to the item info screen first, then hands PT to its controller.
		GameObject.Find ("MainUIController").GetComponent<RoleMainUIController> ().GoToItemInfoUI ();
		Texture tex = IconObj.renderer.material.GetTexture("_MainTex");
		GameObject.Find ("ItemIfo").transform.Find ("ItemInfo_UI").Find("ItemInfo_Controller").GetComponent<ItemInfoController> ().SetPropsInfo (PT);
	}

	/// <summary>
	/// 当附加治疗剂时
	/// </summary>
	public void AddProps(){
        ClickSelection();

        // Fitting needs the entry not in use, fewer than three props on the active insect, and
        // PT.Level at most the insect's level. For example, a level-5 item on a level-4 insect
        // with two props falls through to the level dialog.
        if (!IsUsing && GameInfo.localPlayer.ActiveInsect.WarInsectProps.Count < 3 && PT.Level <= GameInfo.localPlayer.ActiveInsect.Level)
        {
            //添加设装备至装备系统
            IsUsingEquipment(true);
            Texture tex = IconObj.renderer.material.GetTexture("_MainTex");
            GameObject.Find("Culture").transform.Find("Props_UI").Find("Props_Selected_Controller").GetComponent<PropsSelectedController>().AddSelect(tex, this.gameObject, PT);
            for (int i = 0; i < GameInfo.localPlayer.Props.Count; i++)
            {
                if (GameInfo.localPlayer.Props[i].Id == PT.Id)
                {
                    // Every player item with this Id is assigned to the insect at
                    // BeginUIController.ScrollItem and marked fitted. The insect gets its own new
                    // Props copy below.
                    GameInfo.localPlayer.Props[i].WarInsectID = PlayerDataController.UnLockInsect[BeginUIController.ScrollItem].ID;
                    GameInfo.localPlayer.Props[i].Fitted = 1;
                }
            }
            Props pr = new Props();
            pr.Id = PT.Id;
            pr.Name = PT.Name;
            pr.Price = PT.Price;
            pr.Level = PT.Level;
            pr.WarInsectID = PT.InsectID;
            pr.Type = PT.Type;
            GameInfo.localPlayer.ActiveInsect.WarInsectProps.Add(pr);
        }
        else if (IsUsing)
        {
            //删除该装备
            GameObject.Find("Culture").transform.Find("Props_UI").Find("Props_Selected_Controller").GetComponent<PropsSelectedController>().DeleteSelect(this.gameObject);
            IsUsingEquipment(false);
        }
        else if (GameInfo.localPlayer.ActiveInsect.WarInsectProps.Count == 3)
        {
            //弹出装备栏已满提示窗口
            GameObject.Find("Dialogs").transform.Find("DialogsController").GetComponent<DialogsController>().IsFullDialog();
        }
        else if (PT.Level > GameInfo.localPlayer.ActiveInsect.Level && GameInfo.localPlayer.ActiveInsect.WarInsectProps.Count < 3)
        {
            //弹出等级不足提示窗口
            GameObject.Find("Dialogs").transform.Find("DialogsController").GetComponent<DialogsController>().LevelIsInsufficient();
        }
	}

	/// <summary>
	/// 是否显示使用中
	/// </summary>
	/// <param name="IsUse">Is use.</param>
	public void IsUsingEquipment(bool IsUse){
		// Hook and Using are shown or hidden by scale, not by deactivation. IsUsing decides which
		// branch AddProps and RemoveProps take next.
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
		Texture tex = IconObj.renderer.material.GetTexture("_MainTex");
		// Fills a selected slot with the current icon without touching IsUsing or player data.
		GameObject.Find ("Culture").transform.Find ("Props_UI").Find ("Props_Selected_Controller").GetComponent<PropsSelectedController> ().AddSelect (tex,this.gameObject,PT);
	}



	/// <summary>
	/// 移除道具
	/// </summary>
	public void RemoveProps()
	{
		// Does nothing unless the entry is fitted. The unfit then runs the same DeleteSelect path
		// as the in-use branch of AddProps.
		if(this.IsUsing)
		{
			GameObject.Find ("Culture").transform.Find ("Props_UI").Find("Props_Selected_Controller").GetComponent<PropsSelectedController> ().DeleteSelect (this.gameObject);
			IsUsingEquipment(false);
		}
		
	}
}

/*
 * Drives the role main screen. Start reads SceneInfo.TargetRoleUI and opens either the lobby (1)
 * or the culture screen (2), followed by the equipment store when SceneInfo.EnterEquipmentStore is
 * set. The static Open_Equipment, Open_Props and Open_Skill flags record the active culture tab:
 * each tab method sets one of them, or none for PeruCan, and GoToStore reads them to pick which
 * store to open. Panels are reached by GameObject.Find paths under "Parent" and "Culture", so
 * those hierarchies must exist. The pay notice is guarded by isClickPay so only one is open at a
 * time.
 */
using UnityEngine;
using Assets.OO.Script_OO.Culture;
using Assets.InsectsWarGame.Business.Adventure.Friends;
using System.Collections.Generic;
using Assets.InsectsWarGame.Entity;
using Assets.Script.Common;
//主页的UI控制器

public class RoleMainUIController : MonoBehaviour {
	public UIPanelManager mainUI;  					//所有的界面  
	public UIPanelManager CultureUI;  				//所有的上控制界面
	public UIPanelManager ItemInfo;  					//物品界面
	public UIPanelManager OtherUI;						//除地图界面外的所有界面

	public UIPanelTab ZhuangBei;  						//装备分页
	public UIPanelTab DaoJu;  							//道具分页
	public UIPanelTab JiNeng;  							//技能分页

	/// <summary>
	/// Set once in Start to the time of day.
	/// </summary>
	public System.TimeSpan Now;							//当前时间

	public Material M_Culture;							//选择物品界面的材质
	public Material M_Dating;							//大厅界面的材质
	public Material M_ItemIfo;							//物品属性界面的材质
	public Material M_RoleUI_Dialogs;					//角色界面中弹出底框的材质
	public Material M_Store;							//商店界面的材质
	public Material M_Pay;								//充值界面的材质

	/// <summary>
	/// Replaced in Start by SceneInfo.FsRequests, so it may become null.
	/// </summary>
	private List<UserInfo> FsRequests = new List<UserInfo>();

	private bool isClickPay=false;						//防止用于连点开的ui

	/// <summary>
	/// Static, so these flags are shared by every instance rather than held per controller.
	/// </summary>
	public static bool Open_Equipment = false;
	public static bool Open_Props = false;
	public static bool Open_Skill = false;
	public static IList<Notice> notices = new List<Notice> ();
	void Start() {
		Now = System.DateTime.Now.TimeOfDay;
		FsRequests = SceneInfo.FsRequests;
		// Any value other than 1 or 2 opens no panel.
		switch (SceneInfo.TargetRoleUI)
		{
		case 1:GoToDating();
			break;
		case 2:GoToCultureUI();
			//2017.7.12从商城返回的特殊情况
			if(SceneInfo.EnterEquipmentStore==true)
			{
				// GoToCultureUI has just set Open_Equipment to true, so this call always opens the
				// equipment store.
				GoToStore();
			}
			break;
		default:
			break;
		}
	}

	void Update() {

	}
	/// <summary>
	/// 转到大厅页面
	/// </summary>
	void GoToDating()
	{
		// Does nothing if FsRequests is null. The friend list is created first, and the requests
		// are handed over only when there is at least one.
		if (FsRequests != null) {
			TexturesManager.LoadTex(M_Dating);
			OtherUI.BringIn("DatingUI");
			GameObject.Find("Parent").transform.Find("OtherUI").Find("DatingUI").Find("DatingUIConrtoller").GetComponent<DatingUIConrtoller> ().CreateFriends ();
			if(FsRequests.Count>0)
			{
				GameObject.Find("Parent").transform.Find("OtherUI").Find("DatingUI").Find("DatingUIConrtoller").GetComponent<DatingUIConrtoller>().FsRequestsList=FsRequests;
			}
		}
	}

	/// <summary>
	/// 转到培养界面
	/// </summary>
	void GoToCultureUI()
	{
		//背景贴图,二级界面的内容
		TexturesManager.LoadTex(M_Culture);
		PlayerDataController.CreateSkill();
		Texture tempTex=null;
		// An UpgradedVersion of 1 shows the upgraded image; any other value shows the starting
		// image.
		if(SceneInfo.CurrentInsect.UpgradedVersion==1){
			tempTex=SceneInfo.CurrentInsect.UpgradedOld_RoleImage;
		}else{
			tempTex=SceneInfo.CurrentInsect.OldBegin_RoleImage;
		} 
		GameObject.Find("Parent").transform.Find("OtherUI").Find("Culture_UI").Find("Role").GetComponent<RoleInfo>().SetRoleTexture(tempTex,SceneInfo.CurrentInsect.RoleName);
		//底部界面的呼出
		OtherUI.BringIn("Culture_UI");
		CultureUI.BringIn("Equipment_UI");
		//分页确认
		ZhuangBei.SetState(0);
		DaoJu.SetState(1);
		JiNeng.SetState(1);
		Open_Equipment = true;		//装备界面打开
		Open_Skill = false;
		Open_Props = false;
		GameObject.Find ("Parent").transform.Find("OtherUI").Find("Culture_UI").Find("Role").GetComponent<RoleInfo>().SetRoleData(); 
		GameObject.Find("Culture").transform.Find("Equipment_UI").Find("Equipment_Selection_Controller").GetComponent<EquipmentSelectionController>().InitialSelectInfo();

	}

	/// <summary>
	/// 转到装备界面
	/// </summary>
	void GoToEquipmentUI()
	{
		GameInfo.CheckData();
		Open_Equipment = true;		//装备界面打开
		Open_Skill=false;
		Open_Props=false;
		//界面内容的更换
		GameObject.Find("Culture").transform.Find("Equipment_UI").Find("Equipment_Selection_Controller").GetComponent<EquipmentSelectionController>().InitialSelectInfo();
	}

	void GoToSkillUI()
	{
		GameInfo.CheckData();
		Open_Skill=true;
		Open_Equipment=false;
		Open_Props=false;
		GameObject.Find("Culture").transform.Find("Skill_UI").Find("Skill_Selection_Controller").GetComponent<SkillSelectionController>().InitialSelectInfo();
	}

	void GoToPropsUI()
	{
		GameInfo.CheckData();
		Open_Props=true;
		Open_Skill=false;
		Open_Equipment=false;
		GameObject.Find("Culture").transform.Find("Props_UI").Find("Props_Selection_Controller").GetComponent<PropsSelectionController>().InitialSelectInfo();
	}
	/// <summary>
	/// Clears all three flags, so a GoToStore call from this tab opens no store.
	/// </summary>
	void GoToPeruCanUI(){
		GameInfo.CheckData();
		Open_Equipment = false;		//装备界面不打开
		Open_Skill=false;			//秘籍界面不打开
		Open_Props=false;			//道具界面不打开
		GameObject.Find("Culture").transform.Find("PeruCan_UI").Find("PeruCan_Selection_Controller").GetComponent<PeruCanSelectionController>().InitialSelectInfo();
	}
	//转到物品介绍界面
	public void GoToItemInfoUI()
	{
		TexturesManager.LoadTex(M_ItemIfo);
		ItemInfo.BringIn("ItemInfo_UI");
	}

	void GoToStore()
	{
		GameInfo.CheckData();
		// Assets are unloaded before the store material is loaded. The flags are checked in the
		// order equipment, skill, props, so the first true one decides. Each branch also sets its
		// SceneInfo.Enter*Store flag; for equipment, Start reads that flag when the scene is
		// entered again.
		TexturesManager.UnloadAssets();
		TexturesManager.LoadTex (M_Store);
		CultureUI.Dismiss ();
		if (Open_Equipment) {
			SceneInfo.EnterEquipmentStore = true;
			GameObject.Find ("Parent").transform.Find("OtherUI").Find("EquipmentStore_UI").Find("EquipmentStoreUIController").GetComponent<EquipmentStoreUIController> ().SetInitialInfo ();
			OtherUI.BringIn ("EquipmentStore_UI");
		} else if (Open_Skill) {
			SceneInfo.EnterSkillStore=true;
			GameObject.Find("Parent").transform.Find("OtherUI").Find("SkillStore_UI").Find("SkillStoreUIController").GetComponent<SkillStoreController>().SetInitialInfo();
			OtherUI.BringIn("SkillStore_UI");
		} else if (Open_Props) {
			SceneInfo.EnterPropsStore=true;
			GameObject.Find("Parent").transform.Find("OtherUI").Find("PropsStore_UI").Find("PropsStoreController").GetComponent<PropsStoreController>().SetInitialInfo();
			OtherUI.BringIn("PropsStore_UI");
		}
	}

	void GoToPay()
	{
		// isClickPay stays true until ClosePay runs, so repeated clicks create only one notice.
		// The notice's Btn_Y button is wired to call ClosePay on this object by name.
		if(isClickPay==false)
		{
			isClickPay=true;
			GameObject tempObj=(GameObject)Resources.Load("Adventure/PayNotice",typeof(GameObject));
			GameObject tempObjClone=(GameObject)Instantiate(tempObj,new Vector3(0,0,-7),new Quaternion(0,0,0,1));
			UIButton tempButton=tempObjClone.transform.FindChild("Btn_Y").GetComponent<UIButton>();
			tempButton.scriptWithMethodToInvoke=this;
			tempButton.methodToInvoke="ClosePay";
		}
	}
	void ClosePay()
	{
		isClickPay=false;
		// Finds the notice by the name Instantiate gives the clone, then resets the guard above.
		Destroy(GameObject.Find("PayNotice(Clone)"));
	}
	void StoreGoToPay()
	{
		GoToPay();
	}
}

/*
 * Handles navigation between the game's UI panels. Most handlers follow one sequence: release
 * loaded textures with TexturesManager.UnloadAssets, load the material for the destination screen,
 * bring in that panel on one of the UIPanelManager fields, and dismiss the panel being left. Many
 * then refresh money or the role display through the destination's controller. Static flags such
 * as RoleMainUIController.Open_Equipment, Open_Skill and Open_Props and several SceneInfo flags
 * decide where a return leads, and these handlers both read and reset them. Update polls
 * SceneInfo.EnterQH so other code can request the EquipmentQH panel by setting that flag.
 */
using UnityEngine;
using Assets.OO.Script_OO.Culture;

public class ReturnController : MonoBehaviour {

    public UIPanelManager mainUI;
    public UIPanelManager CultureUI;
    public UIPanelManager Chest;
	public UIPanelManager OtherUI;

    public UIPanelTab ZhuangBei;
    public UIPanelTab DaoJu;
    public UIPanelTab JiNeng;

    public Material M_Begin;
    public Material M_Adventure;
    public Material M_RoleRank;
    public Material M_PersonalSettings;
    public Material M_Achievement;
    public Material M_Character;
    public Material M_Chest;
    public Material M_MainUI_Dialogs;
    public Material M_Pay;
    public Material M_SysInfo;
    public Material M_Store;
    public Material M_Culture;
    public Material M_Strengthening;

    public UIPanelTab Tab_Select_L;
    public UIPanelTab Tab_Select_M;
    public UIPanelTab Tab_Select_H;

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // The flag is cleared before navigating, so the switch happens once per request rather
        // than on every frame.
        if (SceneInfo.EnterQH)
        {
            SceneInfo.EnterQH = false;
            GoToEquipmentQH();
        }
	}
    /// <summary>
    /// The shop's loading indicator is hidden rather than destroyed, so the shop can show it again
    /// later. The destination is the first true flag in this order: role-screen equipment, skill
    /// and props stores, then the main equipment store, and otherwise the Begin screen.
    /// </summary>
    void PayRe2Begin()
    {
        SceneInfo.EnterPayUI = false;
        TexturesManager.UnloadAssets();
        GameObject.Find("Parent").transform.Find("OtherUI").transform.Find("Pay_UI").transform.Find("PayUIController").GetComponent<PayUIController>().HideLoading();
        if(RoleMainUIController.Open_Equipment)
        {
            TexturesManager.LoadTex(M_Store);
            OtherUI.BringIn("EquipmentStore_UI");
            CultureUI.Dismiss();
        }
        else if (RoleMainUIController.Open_Skill)
        {
            TexturesManager.LoadTex(M_Store);
            OtherUI.BringIn("SkillStore_UI");
            CultureUI.Dismiss();
        }
        else if (RoleMainUIController.Open_Props)
        {
            TexturesManager.LoadTex(M_Store);
            OtherUI.BringIn("PropsStore_UI");
            CultureUI.Dismiss();
        }
        else if (MainUIController.Open_Equipment)
        {
            TexturesManager.LoadTex(M_Store);
            mainUI.BringIn("EquipmentStore_UI");
            OtherUI.Dismiss();
            GameObject.Find("MainUIController").GetComponent<MainUIController>().SetMoney();
        }
        else
        {
            TexturesManager.LoadTex(M_Begin);
            mainUI.BringIn("Begin_UI");
            OtherUI.Dismiss();
            mainUI.transform.Find("Begin_UI/BeginUIController").GetComponent<BeginUIController>().CreateRole();
            GameObject.Find("MainUIController").GetComponent<MainUIController>().SetMoney();
        }
    }
    
    /// <summary>
    /// GameInfo.CheckData runs before the texture swap. Both Chest and OtherUI are dismissed so
    /// that neither stays over the Begin screen.
    /// </summary>
    void Chest2Begin()
    {
        GameInfo.CheckData();
        TexturesManager.UnloadAssets();
        TexturesManager.LoadTex(M_Begin);
        mainUI.BringIn("Begin_UI");
        Chest.Dismiss();
        OtherUI.Dismiss();
        GameObject.Find("MainUIController").GetComponent<MainUIController>().SetMoney();
        mainUI.transform.Find("Begin_UI/BeginUIController").GetComponent<BeginUIController>().CreateRole();

        //清除碎片效果
        GameObject.Find("Parent").transform.Find("Chest").transform.Find("DailyAward_UI").transform.Find("DailyAwardController").GetComponent<DailyAwardController>().SetAnimationStop();
    }
    public void selectServerReturn()
    {
        // Does nothing while SceneInfo.isLoad is true.
        if(!SceneInfo.isLoad)
        {
            TexturesManager.UnloadAssets();
            TexturesManager.LoadTex(M_Character);
            mainUI.BringIn("Character_UI");
            OtherUI.Dismiss();
        }
    }
    /// <summary>
    /// Only dismisses OtherUI; no texture is unloaded or loaded and no panel is brought in.
    /// </summary>
    void AchievementReturn()
    {
        OtherUI.Dismiss();
    }
    void PersonalSettingsReturn()
    {
        TexturesManager.UnloadAssets();
        TexturesManager.LoadTex(M_Begin);
        mainUI.BringIn("Begin_UI");
        OtherUI.Dismiss();
        GameObject.Find("MainUIController").GetComponent<MainUIController>().SetMoney();
        // NeedSave is true only for the duration of this CreateRole call and is cleared right
        // after, so other CreateRole callers see it as false.
        SceneInfo.NeedSave = true;
        mainUI.transform.Find("Begin_UI/BeginUIController").GetComponent<BeginUIController>().CreateRole();
        SceneInfo.NeedSave = false; 
    }
    void AdventureReturn()
    {
        GameInfo.CheckData();
        TexturesManager.UnloadAssets();
        TexturesManager.LoadTex(M_Begin);
        mainUI.BringIn("Begin_UI");
        SceneInfo.EnterAdventureUI = false;
        mainUI.transform.Find("Begin_UI/BeginUIController").GetComponent<BeginUIController>().CreateRole();
        GameObject.Find("MainUIController").GetComponent<MainUIController>().SetMoney();
    }
    /// <summary>
    /// After clearing the dating list and its entry flag, this leaves by loading scene index 4
    /// asynchronously with GameInfo.LoadLevel set to 1.
    /// </summary>
    void DatingReturn()
    {
        GameObject.Find("Parent").transform.Find("OtherUI").transform.Find("DatingUI").transform.Find("DatingUIConrtoller").GetComponent<DatingUIConrtoller>().ClearDatingList();
        SceneInfo.EnterDatingUI = false;
        GameInfo.LoadLevel = 1;
        Application.LoadLevelAsync(4);
    }
    void CultureRe2Begin()
    {
        GameObject.Find("Culture").transform.Find("Equipment_UI").transform.Find("Equipment_Selection_Controller").GetComponent<EquipmentSelectionController>().ClearList();
        GameObject.Find("Culture").transform.Find("Props_UI").transform.Find("Props_Selection_Controller").GetComponent<PropsSelectionController>().ClearList();
        GameObject.Find("Culture").transform.Find("Skill_UI").transform.Find("Skill_Selection_Controller").GetComponent<SkillSelectionController>().ClearList();

        // Clearing all three Open_ flags means PayRe2Begin and StoreReturn no longer take their
        // role-screen branches afterwards.
        RoleMainUIController.Open_Props = false;
        RoleMainUIController.Open_Equipment = false;
        RoleMainUIController.Open_Skill = false;
        GameInfo.LoadLevel = 1;
        Application.LoadLevelAsync(4);
    }
    void GuessReturn()
    {
        CultureUI.BringIn("Strengthening_UI");
    }
    void Strengthen2ZB()
    {
        CultureUI.BringIn("Equipment_UI");
        OtherUI.BringIn("Culture_UI");
    }
    /// <summary>
    /// Sets EnterAdventureUI before bringing in the adventure panel, then refreshes its money and
    /// ongoing task through AdventureUIController.
    /// </summary>
    void RoleRankReturn()
    {
        GameInfo.CheckData();
        TexturesManager.UnloadAssets();
        TexturesManager.LoadTex(M_Adventure);
		SceneInfo.EnterAdventureUI = true;
        mainUI.BringIn("AdventureUI");
        mainUI.transform.Find("AdventureUI/AdventureUIController").GetComponent<AdventureUIController>().SetMoney();
        mainUI.transform.Find("AdventureUI/AdventureUIController").GetComponent<AdventureUIController>().GetOngoingTask();
    }
    void ShowRoleRankUI()
    {
        GameInfo.CheckData();
		TexturesManager.UnloadAssets();
        TexturesManager.LoadTex(M_RoleRank);
        mainUI.BringIn("RoleRankUI");
    }
    void GoToStrengthening()
    {
        // A SelectedIndex of 0 makes this handler do nothing. On entry the L tab gets state 0 and
        // the M and H tabs 1, the same selected-tab convention StoreReturn uses.
        if (EquipmentQH.SelectedIndex != 0)
        {
            TexturesManager.UnloadAssets();
            TexturesManager.LoadTex(M_Strengthening);
            mainUI.BringIn("Strengthening_UI");
            mainUI.transform.FindChild("Strengthening_UI").FindChild("Strengthening_Controller").GetComponent<StrengtheningController>().SetEquipmentInfo(EquipmentQH.SelectedET);
            Tab_Select_L.SetState(0);
            Tab_Select_M.SetState(1);
            Tab_Select_H.SetState(1);
        }
    }

    void GoToEquipmentQH()
    {
        GameInfo.CheckData();
        TexturesManager.UnloadAssets();
        TexturesManager.LoadTex(M_RoleRank);
        // Unlike RoleRankReturn, this clears EnterAdventureUI; the EquipmentQH panel is shown with
        // the M_RoleRank material.
        SceneInfo.EnterAdventureUI = false;
        mainUI.BringIn("EquipmentQH");
    }
    void ShowEquipReturn()
    {
       // Delegates to the MainUIController component on the parent object.
       transform.parent.GetComponent<MainUIController>().GoToCultureUI();
    }
    /// <summary>
    /// Each branch clears that store's entry flag, saves the store's group, then returns to
    /// Culture_UI with the matching sub-panel. The tab matching that sub-panel gets state 0 and the
    /// other two get 1. If none of the three flags is set, only the texture swap to M_Culture
    /// happens.
    /// </summary>
    void StoreReturn()
    {
        GameInfo.CheckData();
        TexturesManager.UnloadAssets();
        TexturesManager.LoadTex(M_Culture);
        if(RoleMainUIController.Open_Props)
        {
            SceneInfo.EnterPropsStore = false;
            GameObject.Find("OtherUI").transform.Find("PropsStore_UI").transform.Find("PropsStoreController").GetComponent<PropsStoreController>().SavePrGroup();
            OtherUI.BringIn("Culture_UI");
            CultureUI.BringIn("Props_UI");

            ZhuangBei.SetState(1);
            DaoJu.SetState(0);
            JiNeng.SetState(1);

            // SetStorePosition and SetGold run after the panels are brought in, so the culture
            // screen is refreshed for the store just left.
            GameObject.Find("Parent").transform.Find("OtherUI").transform.Find("Culture_UI").transform.Find("CultureController").GetComponent<CultureController>().SetStorePosition();
            GameObject.Find("Parent").transform.Find("OtherUI").transform.Find("Culture_UI").transform.Find("CultureController").GetComponent<CultureController>().SetGold();

        }
        else if (RoleMainUIController.Open_Equipment)
        { 
            SceneInfo.EnterEquipmentStore = false;
            GameObject.Find("OtherUI").transform.Find("EquipmentStore_UI").transform.Find("EquipmentStoreUIController").GetComponent<EquipmentStoreUIController>().SaveEqGroup();
            OtherUI.BringIn("Culture_UI");
            CultureUI.BringIn("Equipment_UI");

            ZhuangBei.SetState(0);
            DaoJu.SetState(1);
            JiNeng.SetState(1);

            GameObject.Find("Parent").transform.Find("OtherUI").transform.Find("Culture_UI").transform.Find("CultureController").GetComponent<CultureController>().SetStorePosition();
            GameObject.Find("Parent").transform.Find("OtherUI").transform.Find("Culture_UI").transform.Find("CultureController").GetComponent<CultureController>().SetGold();
        }
        else if (RoleMainUIController.Open_Skill)
        {
            
            SceneInfo.EnterSkillStore = false;
            GameObject.Find("OtherUI").transform.Find("SkillStore_UI").transform.Find("SkillStoreUIController").GetComponent<SkillStoreController>().SaveSkGroup();
            OtherUI.BringIn("Culture_UI");
            CultureUI.BringIn("Skill_UI");

            ZhuangBei.SetState(1);
            DaoJu.SetState(1);
            JiNeng.SetState(0);

            GameObject.Find("Parent").transform.Find("OtherUI").transform.Find("Culture_UI").transform.Find("CultureController").GetComponent<CultureController>().SetStorePosition();
            GameObject.Find("Parent").transform.Find("OtherUI").transform.Find("Culture_UI").transform.Find("CultureController").GetComponent<CultureController>().SetGold();
        }
    }

}

/*
 * Opens, fills and answers the modal dialogs of the main and role screens, and charges the player
 * for purchases, unlocks, matches and gambles. Opening a dialog loads one of two materials through
 * TexturesManager and then brings in a named panel of DialogsUI; CloseDialog unloads both
 * materials and dismisses the panel. Every charge writes the new total into APlayer's encrypted
 * slot before changing the plain field on GameInfo.localPlayer. Several methods reach
 * BeginUIController, PayUIController or DatingUIConrtoller through fixed hierarchy paths, so those
 * objects must exist under exactly those names.
 */
using UnityEngine;
using InsectsWarGame;
using InsectsWarGame.UI.Graph;
using Assets.OO.Script_OO.Culture;
using Assets.InsectsWarGame;
using System;

public class DialogsController : MonoBehaviour {
	/// <summary>
	/// Threshold for AutoUnlock: any locked insect other than Alternatus and Wasp whose UnlockLevel
	/// is at or below this value gets unlocked.
	/// </summary>
	public static int activeInsectLevel = 0;
	
	public UIPanelManager mainUI;
	public UIPanelManager DialogsUI;
	public Material M_RoleUI_Dialogs;
	public Material M_MainUI_Dialogs;
	
	public GameObject Store_Dialog;
	public SpriteText F_Diamond;
	public SpriteText F_Amount;
	public PackedSprite Equipment;
	public PackedSprite Props;
	public PackedSprite Skills;
	public PackedSprite PeruCan;
	public SpriteText F_Cost;

	/// <summary>
	/// Holds the last price parsed by EnterGamble or EnterMatch.
	/// </summary>
	private int cost;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	/// <summary>
	/// Shows the unlock price of the insect selected in the begin scroll list: Wasp 250, Alternatus
	/// 150, any other 50. Unlock charges the same amounts, so the two tables must change together.
	/// </summary>
	public void RoleDialog()
	{
		UIScrollList BeginScrollList = GameObject.Find("MainUIController").transform.Find("Main_UI_Panel").transform.Find("Begin_UI").transform.Find("BeginUIController").GetComponent<BeginUIController>().Begin_ScrollList;  
		IUIListObject BeginObj = BeginScrollList.GetItem(BeginUIController.ScrollItem);
		InsectData BeginInsect = BeginObj.transform.Find("Parent").GetComponent<BeginRole>().insect;
		int num = 0;
		if(BeginInsect.Type == Assets.InsectsWarGame.Entity.WarInsectType.Wasp)
		{
			num = 250;
		}
		else if(BeginInsect.Type == Assets.InsectsWarGame.Entity.WarInsectType.Alternatus)
		{
			num = 150;
		}
		else
		{
			num = 50;
		}

		Assets.OO.Script_OO.Culture.TexturesManager.LoadTex(M_MainUI_Dialogs);
		DialogsUI.BringIn("RoleDialog");
		F_Amount.Text=num+"";
	}

    /// <summary>
    /// Picks the main-scene material when SceneInfo.EnterMainScene is set, otherwise the
    /// role-screen one, before showing the purchase prompt.
    /// </summary>
    public void WeatherToBuy()
    {	
    	if(Assets.OO.Script_OO.Culture.SceneInfo.EnterMainScene)
    	{
    		Assets.OO.Script_OO.Culture.TexturesManager.LoadTex(M_MainUI_Dialogs);
    	}
    	else
    	{
    		Assets.OO.Script_OO.Culture.TexturesManager.LoadTex(M_RoleUI_Dialogs);
    	}
		DialogsUI.BringIn("WeatherToBuy");
    }

    /// <summary>
    /// Applies the purchase named by GameInfo.BuyType: 1 adds 5 power for 25 diamonds, 2 sets OOX2
    /// for 150, 3 sets OOX3 for 400, 4 sets OOVIP1 for 150, 5 sets OOVIP2 for 500. Any other value
    /// charges nothing but still closes the dialog and refreshes the pay UI.
    /// </summary>
    public void IsBuy()
    {
    	switch (GameInfo.BuyType)
    	{
		case 1 :
			GameInfo.localPlayer.Power = GameInfo.localPlayer.Power;
			// The encrypted value is computed from the old field, so it must be written before the
			// += below; swapping the two lines would store 5 too many.
			APlayer.Encrypt(GameInfo.localPlayer.Power + 5, APlayer.POWER_ID);
			GameInfo.localPlayer.Power += 5;
			APlayer.Encrypt(GameInfo.localPlayer.Diamond - 25, APlayer.DIAMOND_ID);
			GameInfo.localPlayer.Diamond -=25;
			break;
		case 2 :
			GameInfo.localPlayer.OOX2 = true;
			APlayer.Encrypt(GameInfo.localPlayer.Diamond - 150, APlayer.DIAMOND_ID);
			GameInfo.localPlayer.Diamond -=150;
			break;
		case 3 :
			GameInfo.localPlayer.OOX3 = true;
			APlayer.Encrypt(GameInfo.localPlayer.Diamond - 400, APlayer.DIAMOND_ID);
			GameInfo.localPlayer.Diamond -=400;
			break;
		case 4 :
			GameInfo.localPlayer.OOVIP1 = true;
			APlayer.Encrypt(GameInfo.localPlayer.Diamond - 150, APlayer.DIAMOND_ID);
			GameInfo.localPlayer.Diamond -=150;
			break;
		case 5 :
			GameInfo.localPlayer.OOVIP2 = true;
			APlayer.Encrypt(GameInfo.localPlayer.Diamond - 500, APlayer.DIAMOND_ID);
			GameInfo.localPlayer.Diamond -=500;
			break;
		default :
			break;
		}
		CloseDialog();
		// Runs after the charge so SetInitialInfo sees the updated player values.
		GameObject.Find("Parent").transform.Find("OtherUI").transform.Find("Pay_UI").transform.Find("PayUIController").GetComponent<PayUIController>().SetInitialInfo();
    }

	public void RoleNotActiveDialog()
	{
    	Assets.OO.Script_OO.Culture.TexturesManager.LoadTex(M_MainUI_Dialogs);
		DialogsUI.BringIn("RoleNotActiveDialog");
	}

	public void NotBeStrengthened()
	{
    	Assets.OO.Script_OO.Culture.TexturesManager.LoadTex(M_RoleUI_Dialogs);
		DialogsUI.BringIn("NotBeStrengthened");
	}

    public void LevelIsInsufficient()
    {
    	Assets.OO.Script_OO.Culture.TexturesManager.LoadTex(M_RoleUI_Dialogs);
		DialogsUI.BringIn("LevelIsInsufficient");
    }

    public void DoesNotMatchDialog()
    {
    	Assets.OO.Script_OO.Culture.TexturesManager.LoadTex(M_RoleUI_Dialogs);
		DialogsUI.BringIn("DoesNotMatchDialog");
    }

    public void SaleSuccessDialog()
    {
    	Assets.OO.Script_OO.Culture.TexturesManager.LoadTex(M_RoleUI_Dialogs);
		DialogsUI.BringIn("SaleSuccessDialog");
    }

    public void SoulShardUncollectedFullDialog()
    {
    	Assets.OO.Script_OO.Culture.TexturesManager.LoadTex(M_RoleUI_Dialogs);
		DialogsUI.BringIn("SoulShardUncollectedFullDialog");
    }

    /// <summary>
    /// Shows one of four icons, checked in the order Open_Equipment, Open_Props, Open_Skill; if
    /// none is set, PeruCan shows. E.g. with both Open_Props and Open_Skill true, Props wins.
    /// </summary>
    public void IsFullDialog() 
    {
    	if(RoleMainUIController.Open_Equipment)
    	{
    		Equipment.transform.localScale = new Vector3(1, 1, 1);
			Props.transform.localScale = new Vector3(0, 0, 0);
			Skills.transform.localScale = new Vector3(0, 0, 0);
			PeruCan.transform.localScale = new Vector3(0, 0, 0);
    	}
    	else
    	if(RoleMainUIController.Open_Props)
    	{
    		Equipment.transform.localScale = new Vector3(0, 0, 0);
			Props.transform.localScale = new Vector3(1, 1, 1);
			Skills.transform.localScale = new Vector3(0, 0, 0);
			PeruCan.transform.localScale = new Vector3(0, 0, 0);
    	}
    	else
    	if(RoleMainUIController.Open_Skill)
    	{
    		Equipment.transform.localScale = new Vector3(0, 0, 0);
			Props.transform.localScale = new Vector3(0, 0, 0);
			Skills.transform.localScale = new Vector3(1, 1, 1);
			PeruCan.transform.localScale = new Vector3(0, 0, 0);
    	}
    	else
    	{
    		PeruCan.transform.localScale = new Vector3(1, 1, 1);
			Props.transform.localScale = new Vector3(0, 0, 0);
			Skills.transform.localScale = new Vector3(0, 0, 0);
			Equipment.transform.localScale = new Vector3(0, 0, 0);
    	}
    	Assets.OO.Script_OO.Culture.TexturesManager.LoadTex(M_RoleUI_Dialogs);
		DialogsUI.BringIn("IsFullDialog");
    }

	/// <summary>
	/// Unloads both dialog materials whatever was loaded, so it serves dialogs opened from either
	/// screen.
	/// </summary>
	private void CloseDialog()
    {
		Assets.OO.Script_OO.Culture.TexturesManager.UnloadAsset(M_RoleUI_Dialogs.name);
		Assets.OO.Script_OO.Culture.TexturesManager.UnloadAsset(M_MainUI_Dialogs.name);
		DialogsUI.Dismiss();
    }

	/// <summary>
	/// Walks PlayerDataController.LockInsect and unlocks insects once activeInsectLevel reaches
	/// their UnlockLevel; Alternatus and Wasp are skipped, the two with their own diamond prices in
	/// Unlock.
	/// </summary>
	public void AutoUnlock()
	{
		for(int i = 0;i<PlayerDataController.LockInsect.Count;i++)
		{
			// Stops the whole loop, not just this item, once there is no local player.
			if(GameInfo.localPlayer == null) {
				break;
			}
			if(PlayerDataController.LockInsect[i].Type == Assets.InsectsWarGame.Entity.WarInsectType.Alternatus ||
				PlayerDataController.LockInsect[i].Type == Assets.InsectsWarGame.Entity.WarInsectType.Wasp)
			{
				continue;
			}
			if(PlayerDataController.LockInsect[i].UnlockLevel <= activeInsectLevel)
			{
				BeginUIController beginUICtrl = GameObject.Find("MainUIController").transform.Find("Main_UI_Panel").transform.Find("Begin_UI").transform.Find("BeginUIController").GetComponent<BeginUIController>();
				//UnlockRole
				beginUICtrl.UnlockRole();
				// NeedSave is raised only around SetRoleInfo and lowered straight after, so just
				// that call runs with saving enabled.
				SceneInfo.NeedSave = true;
				//SetRoleInfo
				beginUICtrl.SetRoleInfo();
				SceneInfo.NeedSave = false;
			}
		}
	}

	/// <summary>
	/// Charges the price of the insect at the list's ScrollIndex, using the same table as
	/// RoleDialog, and unlocks it if the diamonds suffice; e.g. 120 diamonds for a Wasp at 250
	/// takes the failure path.
	/// </summary>
	void Unlock()
	{
		UIScrollList BeginScrollList = GameObject.Find("MainUIController").transform.Find("Main_UI_Panel").transform.Find("Begin_UI").transform.Find("BeginUIController").GetComponent<BeginUIController>().Begin_ScrollList;  
		IUIListObject BeginObj = BeginScrollList.GetItem(BeginScrollList.ScrollIndex);
		InsectData BeginInsect = BeginObj.transform.Find("Parent").GetComponent<BeginRole>().insect;
		int num = 0;
		if(BeginInsect.Type == Assets.InsectsWarGame.Entity.WarInsectType.Alternatus)
		{
			num = 150;
		}else if(BeginInsect.Type == Assets.InsectsWarGame.Entity.WarInsectType.Wasp) {
			num = 250;
		}
		else
		{
			num = 50;
		}

		// An equal balance is enough: 150 diamonds buy an Alternatus and leave 0.
		if(num <= GameInfo.localPlayer.Diamond){
			APlayer.Encrypt(GameInfo.localPlayer.Diamond - num, APlayer.DIAMOND_ID);
			GameInfo.localPlayer.Diamond -= num;

			BeginUIController beginUICtrl = GameObject.Find("MainUIController").transform.Find("Main_UI_Panel").transform.Find("Begin_UI").transform.Find("BeginUIController").GetComponent<BeginUIController>();

			beginUICtrl.UnlockRole();
			SceneInfo.NeedSave = true;
			beginUICtrl.SetRoleInfo();
			SceneInfo.NeedSave = false;
		}else{
			// Failure shows PurchaseFailed on Store_Dialog, tweening it to full size over 0.5 s,
			// and HideBuyTip shrinks it back after 1 s; CloseDialog below runs on both paths.
			Invoke("HideBuyTip",1f);
			iTween.ScaleTo(Store_Dialog,iTween.Hash("scale",new Vector3(1,1,1),"time",0.5f,"easetype",iTween.EaseType.linear));
			Store_Dialog.transform.FindChild("PurchaseSuccess").transform.localScale = new Vector3(0, 0, 0);
			Store_Dialog.transform.FindChild("PurchaseFailed").transform.localScale = new Vector3(1, 1, 1);
		}
		CloseDialog();
	}

	#region mini game - 幸运公主
	void HideBuyTip()
	{
		iTween.ScaleTo(Store_Dialog,iTween.Hash("scale",new Vector3(0,0,0),"time",0.5f,"easetype",iTween.EaseType.linear));
	}

	/// <summary>
	/// Spends power on the mini game; the price comes from F_Cost, which SetGambleDialogs fills,
	/// and int.Parse throws FormatException if that text is not an integer.
	/// </summary>
	void EnterGamble()
	{

		SceneInfo.EnterMainScene=false;
		cost = int.Parse(F_Cost.Text);
		// GameInfo.LoadLevel is the scene LoadingSceneController opens once its data is ready;
		// scene 4 is loaded here first.
		GameInfo.LoadLevel = 3;

		// The cost is taken from power, in the player field and its encrypted slot.
		APlayer.Encrypt(GameInfo.localPlayer.Power - cost, APlayer.POWER_ID);
		GameInfo.localPlayer.Power = GameInfo.localPlayer.Power - cost;
		
		Application.LoadLevelAsync(4);
	}

	/// <summary>
	/// Same flow as EnterGamble but pays diamonds from F_Diamond, filled by SetMatchDialogs,
	/// prepares the match through InsectsWarDataInterface and targets level 2.
	/// </summary>
	void EnterMatch()
	{
		SceneInfo.EnterMainScene=false;
		cost = int.Parse(F_Diamond.Text);
		APlayer.Encrypt(GameInfo.localPlayer.Diamond - cost, APlayer.DIAMOND_ID);
		GameInfo.localPlayer.Diamond = GameInfo.localPlayer.Diamond - cost;

		InsectsWarDataInterface.Instance.InitializeMatch();
		GameInfo.LoadLevel = 2;

		Application.LoadLevelAsync(4);
	}

	/// <summary>
	/// Dismisses without the material unloads that CloseDialog does.
	/// </summary>
	void CancelGamble()
	{

		DialogsUI.Dismiss();
	}

	public void SetGambleDialogs(int cost)
	{
		F_Cost.Text = cost.ToString();
	}

	void CancelMatch()
	{

		DialogsUI.Dismiss();
	}

	public void SetMatchDialogs(int cost)
	{
		F_Diamond.Text = cost.ToString();
	}

	#endregion

	#region MessageCenter

	public void DeleteFsDialog()
	{
		Assets.OO.Script_OO.Culture.TexturesManager.LoadTex(M_RoleUI_Dialogs);
		DialogsUI.BringIn("DeleteFsDialog");
	}

	/// <summary>
	/// Closes the dialog before asking the dating controller to remove the friend.
	/// </summary>
	void DeleteFs()
	{
		CloseDialog();
		GameObject.Find("Parent").transform.Find("OtherUI").transform.Find("DatingUI").transform.Find("DatingUIConrtoller").GetComponent<DatingUIConrtoller>().RemoveFriend();
	}

	#endregion
}

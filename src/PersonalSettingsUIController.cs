/*
 * Edits the local player's profile. Initial copies the ID, name, summary, avatar texture and sex
 * from GameInfo.localPlayer into the panel. The click handlers open touch keyboards, and Update
 * polls them for typed text. SetAvatar and the sex handlers change pending values. Determine
 * writes the pending values back to the player, marks personal data as set and reloads textures
 * for the Begin panel. It then asks BeginUIController to create the role while SceneInfo.NeedSave
 * is true.
 */
using UnityEngine;
using Assets.OO.Script_OO.Culture;

public class PersonalSettingsUIController : MonoBehaviour {
	
	public UIPanelManager mainUI;
	public UIPanelManager OtherUI;
	
	public SpriteText F_BriefIntroduction;
	public SpriteText F_ID;
	public SpriteText F_Level;
	public SpriteText F_Name;
	
	public SimpleSprite Avatar;
	
	public Material M_Begin;
	
	/// <summary>
	/// Each keyboard is created by its click handler and read in Update only while its matching
	/// Down flag is set.
	/// </summary>
	TouchScreenKeyboard keyboardName;
	TouchScreenKeyboard keyboardBriefIntroduction;
	
	bool ButtonNameDown = false;
	bool ButtonBIDown = false;
	
	/// <summary>
	/// Pending typed name and summary. Determine treats empty as unchanged and keeps the stored
	/// values.
	/// </summary>
	string sName = string.Empty;
	string sText = string.Empty;
	
	int SexID 		= 1;//1为男
	int AvatarId 	= 1;
	
	public UIPanelTab Tab_Select_B;
	public UIPanelTab Tab_Select_G;
	
	// Use this for initialization
	void Start () {
		

	}
	
	// Update is called once per frame
	void Update () {
		// Keyboards are polled only off the OSX and Windows editor platforms, so in the editor
		// typed text never reaches sName or sText.
		if(!(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)){
			
			//在用户输入名称后
			if( ButtonNameDown && keyboardName.done){
				
				sName = keyboardName.text;
				// Names are cut to 7 characters, so a 10-character entry keeps its first 7. The
				// summary below is cut to 50.
				if( sName.Length > 7){
					sName = sName.Substring(0,7);
				}
				F_Name.Text = sName;
				// Clearing the flag stops the finished keyboard from being read again on later
				// frames.
				ButtonNameDown = false;
			}
			//在用户输入简介后
			if( ButtonBIDown && keyboardBriefIntroduction.done){
				sText = keyboardBriefIntroduction.text;
				if(sText.Length > 50){
					sText = sText.Substring(0,50);
				}
				F_BriefIntroduction.Text = sText;
				ButtonBIDown = false;
			}
			
		}
	}
	
	/// <summary>
	/// 初始化玩家数据
	/// </summary>
	public void Initial(){
		Debug.Log("UserAvatarID:"+ GameInfo.localPlayer.UserAvatarID);
		F_ID.Text = GameInfo.localPlayer.Id.ToString();
		
		// The avatar texture is looked up in Resources by ID, so ID 3 loads "Avatar/Avatar3".
		Avatar.renderer.material.SetTexture("_MainTex",	
												(Texture)Resources.Load("Avatar/Avatar"+GameInfo.localPlayer.UserAvatarID.ToString()));
		
		F_BriefIntroduction.Text = GameInfo.localPlayer.Summary;
		
		F_Name.Text = GameInfo.localPlayer.Name;
		// Text typed on an earlier visit that was left with Return is not carried into this one.
		sName = sText = string.Empty;
		ButtonNameDown = ButtonBIDown = false;
		SexID = GameInfo.localPlayer.Sex;
		AvatarId = GameInfo.localPlayer.UserAvatarID;
		
		// Sex 0 selects the girl tab and any other value selects the boy tab, matching SexBoy
		// setting 1 and SexGirl setting 0.
		if(GameInfo.localPlayer.Sex == 0){
			Tab_Select_G.SetState(0);
			Tab_Select_B.SetState(1);
		}else{
			Tab_Select_B.SetState(0);
			Tab_Select_G.SetState(1);
		}
		
	}
	
	/// <summary>
	/// 选择新头像
	/// </summary>
	/// <param name="id"></param>
	public void SetAvatar(int id){
		
		AvatarId = id;
		
		Texture tex;
		tex = (Texture)Resources.Load("Avatar/Avatar"+AvatarId.ToString());
		
		Avatar.renderer.material.SetTexture("_MainTex",tex);
		
	}
	
	/// <summary>
	/// 完成性别与数据的修正
	/// </summary>
	private void Determine(){
		
		// Empty pending text leaves the stored summary or name as it was.
		if(sText.Length > 0)
			GameInfo.localPlayer.Summary = sText;
		
		if(sName.Length > 0)
			GameInfo.localPlayer.Name = sName;
		
		// Sex and avatar are the player's own (from Initial) unless others were picked.
		GameInfo.localPlayer.Sex = SexID;
		
		GameInfo.localPlayer.UserAvatarID = AvatarId;
		// The flag is only raised from 0 to 1 here and never lowered.
		if(GameInfo.localPlayer.PlayerAchievement.SetOfPersonalData == 0){
			GameInfo.localPlayer.PlayerAchievement.SetOfPersonalData = 1;
		}
		
		//调入
		TexturesManager.UnloadAssets();
		TexturesManager.LoadTex(M_Begin);
		
		mainUI.BringIn("Begin_UI");
		OtherUI.Dismiss();
		
		// NeedSave is true only for the duration of CreateRole and is cleared right after it
		// returns.
		SceneInfo.NeedSave = true;
		mainUI.transform.Find("Begin_UI/BeginUIController")
						.GetComponent<BeginUIController>().CreateRole();
		SceneInfo.NeedSave = false;
		
		
		GameObject.Find("MainUIController").GetComponent<MainUIController>().SetMoney();
	}
	
	/// <summary>
	/// 点击输入昵称
	/// </summary>
	void ClickButtonName(){
		
		// Clearing the other flag means only one keyboard is polled at a time. The new keyboard
		// starts with the pending text, not the stored name.
		ButtonNameDown = true;
		ButtonBIDown = false;
		keyboardName = new TouchScreenKeyboard(sName, TouchScreenKeyboardType.Default, true, false, false, false, string.Empty);
		
	}
	
	/// <summary>
	/// 点击输入简介
	/// </summary>
	void ClickButtonBI(){
		
		ButtonBIDown = true;
		ButtonNameDown = false;
		keyboardBriefIntroduction = new TouchScreenKeyboard(sText, TouchScreenKeyboardType.Default, true, false, false, false, string.Empty);
		
	}
	
	void SexBoy(){
		SexID = 1;
	}
	
	void SexGirl(){
		SexID = 0;
	}
}

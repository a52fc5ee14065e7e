/*
 * A store entry for one piece of equipment. On Start it registers its tab button with the scene's
 * EquipmentStoreUIController. SetGoodsInfo fills in the price, icon and a level-coloured name.
 * ClickSelection sends the entry's data back to that controller. The price and the IsGold,
 * IsDiamond and IsUse flags must be set before SetGoodsInfo, because it reads them to show the
 * price and the Gold, Diamond and CanNotBugBP children.
 */
using UnityEngine;
using Assets.OO.Script_OO.Culture;

public class EquipmentGoods : MonoBehaviour {
	public SpriteText R_Name;
	public SpriteText G_Name;
	public SpriteText B_Name;
	public SpriteText Price_Num;
	public SimpleSprite Icon;
	public UIPanelTab Button_BP;
	
	public EquipmentTable ET;

	public int price;		//装备价格

	public bool IsGold;
	public bool IsDiamond;
	public bool IsUse;
	
	// Use this for initialization
	void Start () {
		// Registers this entry's button with the store controller so it can track which entry is
		// selected.
		UnityEngine.GameObject.Find ("EquipmentStoreUIController").GetComponent<EquipmentStoreUIController> ().AddSelectObjGroup (Button_BP);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Exactly one name label is shown, and the others are hidden by scaling them to zero: level 1
	/// uses G_Name, 2 uses B_Name and 3 uses R_Name. Any other level leaves all three labels as
	/// they were. Only the first entry of the info list is displayed.
	/// </summary>
	public void SetGoodsInfo(EquipmentTable et)
	{
		ET = et;
		
		// Reads the price field, not anything from et, so price must be assigned before this call.
		Price_Num.Text = price.ToString ();
		Texture tempIcon = EquipmentTable.GetEquipmentIconTex (et.TexName);
		
		Icon.renderer.material.SetTexture ("_MainTex", tempIcon);
		
		System.Collections.Generic.List <string> listEquipment = new System.Collections.Generic.List<string>();
		listEquipment = EquipmentTable.GetEquipmentChineseInfo (ET.Name, ET.Type, ET.Level);
		
		if(et.Level==1)
		{
			R_Name.transform.localScale=new Vector3(0,0,0);
			B_Name.transform.localScale=new Vector3(0,0,0);
			G_Name.transform.localScale=new Vector3(1,1,1);
			G_Name.Text = listEquipment[0].ToString ();
		}
		else if(et.Level==2)
		{
			R_Name.transform.localScale=new Vector3(0,0,0);
			G_Name.transform.localScale=new Vector3(0,0,0);
			B_Name.transform.localScale=new Vector3(1,1,1);
			B_Name.Text = listEquipment[0].ToString ();
		}
		else if(et.Level==3)
		{
			B_Name.transform.localScale=new Vector3(0,0,0);
			G_Name.transform.localScale=new Vector3(0,0,0);
			R_Name.transform.localScale=new Vector3(1,1,1);
			R_Name.Text = listEquipment[0].ToString ();
		}
		
		// Each marker is shown or hidden by scale. The Gold, Diamond and CanNotBugBP children must
		// exist under this object, or Find yields null here.
		if (IsGold) {
			gameObject.transform.Find ("Gold").transform.localScale=new Vector3(1,1,1);
		} else {
			gameObject.transform.Find ("Gold").transform.localScale=new Vector3(0,0,0);
		}
		if (IsDiamond) {
			gameObject.transform.Find ("Diamond").transform.localScale=new Vector3(1,1,1);
		} else {
			gameObject.transform.Find ("Diamond").transform.localScale=new Vector3(0,0,0);
		}
		if (IsUse) {
			gameObject.transform.Find ("CanNotBugBP").transform.localScale=new Vector3(1,1,1);
		} else {
			gameObject.transform.Find ("CanNotBugBP").transform.localScale=new Vector3(0,0,0);
		}
	}
	
	/// <summary>
	/// Marks this button as state 0 and as the controller's current selection, then passes ET,
	/// price, the three flags and this object to SetEquipmentInfo. ET is only set by SetGoodsInfo,
	/// so that must run first.
	/// </summary>
	public void ClickSelection()
	{
		Button_BP.SetState (0);
		
		UnityEngine.GameObject.Find ("EquipmentStoreUIController").GetComponent<EquipmentStoreUIController>().SetCurrentSelectObj( Button_BP );
		UnityEngine.GameObject.Find ("EquipmentStoreUIController").GetComponent<EquipmentStoreUIController>().SetEquipmentInfo(ET, price, IsGold, IsDiamond, IsUse, gameObject);	
		return;
	}
}

/*
 * One slot in the props store. Start registers the slot's tab with the PropsStoreController object
 * in the scene. The controller sets price, IsGold, IsDiamond and IsUse, then calls SetGoodsInfo to
 * draw the slot. ClickSelection sends the cached item back to the controller's detail panel.
 * Badges are shown or hidden by scaling them to one or zero.
 */
using UnityEngine;
using Assets.OO.Script_OO.Culture;

public class PropsGoods : MonoBehaviour {
	
	public SpriteText Name;
	public SpriteText Price_Num;
	public SimpleSprite Icon;
	public UIPanelTab Button_BP;
	
	public PropsTable  PT;
	public int price;
	public bool IsGold;
	public bool IsDiamond;
	public bool IsUse;
	
	void Start () {
		GameObject.Find ("PropsStoreController").GetComponent<PropsStoreController> ().AddSelectObjGroup (Button_BP);
	}
	
	void Update () {
	
	}
	/// <summary>
	/// Reads price and the three flags as they are now, so callers must assign them before calling.
	/// The first entry from GetPropsChineseInfo becomes the display name.
	/// </summary>
	public void SetGoodsInfo(PropsTable pt)
	{
		PT = pt;
		Price_Num.Text = price.ToString ();
		Texture text = PropsTable.GetPropsIconTex (pt.TexName);
		Icon.renderer.material.SetTexture ("_MainTex", text);
		
		System.Collections.Generic.List<string> m_name_description = new System.Collections.Generic.List<string>();
		m_name_description=PropsTable.GetPropsChineseInfo (pt.Name);
		Name.Text = m_name_description[0];
		if (IsGold) 
		{
			gameObject.transform.Find ("Gold").transform.localScale = new Vector3 (1.0f,1.0f,1.0f);
		}
		else
		{
			gameObject.transform.Find ("Gold").transform.localScale = new Vector3 (0.0f,0.0f,0.0f);
		}
		if (IsDiamond) 
		{
			gameObject.transform.Find ("Diamond").transform.localScale = new Vector3 (1.0f,1.0f,1.0f);
		}
		else
		{
			gameObject.transform.Find ("Diamond").transform.localScale = new Vector3 (0.0f,0.0f,0.0f);
		}
		if (IsUse) 
		{
			gameObject.transform.Find ("CanNotBugBP").transform.localScale = new Vector3 (1.0f,1.0f,1.0f);
		}
		else
		{
			gameObject.transform.Find ("CanNotBugBP").transform.localScale = new Vector3 (0.0f,0.0f,0.0f);
		}
	}
	/// <summary>
	/// Sets this tab to state 0 before the controller sets every other registered tab to state 1,
	/// so only this tab stays selected.
	/// </summary>
	public void ClickSelection()
	{
		Button_BP.SetState (0);
		GameObject.Find ("PropsStoreController").GetComponent<PropsStoreController>().SetCurrentSelectObj(Button_BP);
		GameObject.Find ("PropsStoreController").GetComponent<PropsStoreController>().SetPropsInfo(PT,price,IsGold,IsDiamond,IsUse,gameObject);
	}
}

/*
 * One slot in the skill store. Start registers its tab with the SkillStoreController on the
 * SkillStoreUIController object. SetGoodsInfo draws the slot from the SkillTable entry, using the
 * price and flags set before the call. ClickSelection sends the cached skill to SetSkillInfo for
 * the detail panel. Badges are shown or hidden by scaling them to one or zero.
 */
using UnityEngine;
using Assets.OO.Script_OO.Culture;

public class SkillGoods : MonoBehaviour {
	
	public SpriteText Name;
	public SpriteText Price_Num;
	public SimpleSprite Icon;
	public UIPanelTab Button_BP;
	
	public SkillTable  ST;
	public int price;
	public bool IsGold;
	public bool IsDiamond;
	public bool IsUse;
	
	void Start () {
		GameObject.Find ("SkillStoreUIController").GetComponent<SkillStoreController> ().AddSelectObjGroup (Button_BP);
	}
	
	void Update () {
	
	}
	/// <summary>
	/// Reads price, IsGold, IsDiamond and IsUse as they stand, so they must be assigned first. The
	/// first entry from GetSkillChineseInfo becomes the name.
	/// </summary>
	public void SetGoodsInfo(SkillTable st)
	{
		ST = st;
		Price_Num.Text = price.ToString ();
		Texture text = SkillTable.GetSkillIconTex (st.TexName);
		Icon.renderer.material.SetTexture ("_MainTex", text);
		
		System.Collections.Generic.List<string> m_name_description = new System.Collections.Generic.List<string>();
		m_name_description=SkillTable.GetSkillChineseInfo (st.Name);
		Name.Text = m_name_description[0].ToString();
		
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
	/// Sets this tab to state 0 before telling the controller which tab is current.
	/// </summary>
	public void ClickSelection()
	{
		Button_BP.SetState (0);
		GameObject.Find ("SkillStoreUIController").GetComponent<SkillStoreController>().SetCurrentSelectObj(Button_BP);
		GameObject.Find ("SkillStoreUIController").GetComponent<SkillStoreController>().SetSkillInfo(ST,price,IsGold,IsDiamond,IsUse,gameObject);
	}
}

/*
 * Runs the props store. It rolls eight items from the Props XML data by weighted tiers and prices
 * each one in gold or diamonds. The items are drawn through the PropsGoods slots in Goods, and the
 * roll is stored in GameInfo.localPlayer.PropsStoreBox so a later Start can restore it. Slots
 * report clicks through SetCurrentSelectObj and SetPropsInfo, which cache the chosen item for
 * SendToBuy. Countdown runs every frame: it shows the timer held in CountdownController.PrStore
 * and rerolls when IsRefreshTime is false.
 */
using UnityEngine;
using Assets.InsectsWarGame;
using System.Security;
using Assets.OO.Script_OO.Culture;
using System.Collections.Generic;

public class PropsStoreController : MonoBehaviour {
	
	public SimpleSprite Icon;
	public SpriteText PS_Description;
	public SpriteText PS_Name;
	public SpriteText PS_Price;
	public SpriteText PS_Level;
	public SpriteText PS_Type;	
	public SpriteText Minute_Num;
	public SpriteText Seconds_Num;
	public SimpleSprite Property_Icon;
	
	public SpriteText Diamond_Num;
	public SpriteText Gold_Num;
	
	public UIPanelTab CurrentSelectObj;
	public UIPanelManager Dialogs;
	
	/// <summary>
	/// Needs at least eight slot objects with a PropsGoods component each; index i lines up with
	/// result[i] and PropsStoreBox[i].
	/// </summary>
	public GameObject[] Goods;
	public PackedSprite Diamond_Min;
	public PackedSprite Gold_Min;
	public UIButton Store_Buy;
	
	public GameObject RefreshTip;
	public GameObject StoreDialog;
	
	public GameObject VIP1;
	public GameObject VIP2;
	
	/// <summary>
	/// Balances cached by SetInitialInfo; Price is the selected item's listed price, set by
	/// SetPropsInfo.
	/// </summary>
	int Gold;
	int Diamond;
	int Price;
	
	Texture icon;
	/// <summary>
	/// Static, so it outlives this component and gathers every slot tab that registers in Start;
	/// destroyed tabs compare equal to null under Unity's == and are skipped.
	/// </summary>
	public static List<UIPanelTab> SelectObjGroup = new List<UIPanelTab> ();
	/// <summary>
	/// Names of the eight rolled items in slot order, filled by Props, or by SavePrGroup from the
	/// slots when it is empty.
	/// </summary>
	List<string> result = new List<string> ();
	
	System.TimeSpan TimeDifference;
	PropsTable curpr;
	/// <summary>
	/// Currency of the selected item; SendToBuy charges diamonds when IsDiamond is set and coins
	/// otherwise.
	/// </summary>
	bool IsGold;
	bool IsDiamond;
	
	GameObject curObj;
	
	/// <summary>
	/// Set while a refresh tip or failure dialog is showing, so repeat clicks do nothing.
	/// </summary>
	bool IsB_RefreshDown;
	
	/// <summary>
	/// An empty saved box while the timer runs forces a new roll. A saved box while the timer runs
	/// is restored by CreatePrGroup. A stopped timer triggers a new roll and restarts the timer
	/// from the current time of day.
	/// </summary>
	void Start () {
	if(GameInfo.localPlayer.PropsStoreBox.Count==0&&CountdownController.PrStore.IsRefreshTime==true )
	{
		Props();
	}
	else if(CountdownController.PrStore.IsRefreshTime==true)
	{
		CreatePrGroup();
	}
	else if(CountdownController.PrStore.IsRefreshTime==false)
	{	
		Props();
		CountdownController.PrStore.StartTime=System.DateTime.Now.TimeOfDay;
		CountdownController.PrStore.IsRefreshTime=true;
	}
	}
	/// <summary>
	/// Rebuilds the slots from PropsStoreBox, which must hold eight entries, and leaves result as
	/// it was. IsUse is restored too, so items already bought stay marked.
	/// </summary>
	void CreatePrGroup()
	{
		for(int i=0;i<8;i++)
		{
			PropsTable pt =PropsTable.GetPropsInfo(GameInfo.localPlayer.PropsStoreBox[i].Name);
			Goods[i].GetComponent<PropsGoods>().price=GameInfo.localPlayer.PropsStoreBox[i].Price;
			Goods[i].GetComponent<PropsGoods>().IsGold=GameInfo.localPlayer.PropsStoreBox[i].IsGold;
			Goods[i].GetComponent<PropsGoods>().IsDiamond=GameInfo.localPlayer.PropsStoreBox[i].IsDiamond;
			Goods[i].GetComponent<PropsGoods>().IsUse=GameInfo.localPlayer.PropsStoreBox[i].IsUse;
			Goods[i].GetComponent<PropsGoods>().SetGoodsInfo(pt);
		}
		// Selecting the first slot fills the detail panel.
		Goods[0].GetComponent<PropsGoods>().ClickSelection();
	}
	// Update is called once per frame
	void Update () 
	{
		Countdown();
	}
	/// <summary>
	/// VIP1 is checked first, so when both flags are set only the VIP1 badge shows.
	/// </summary>
	public void SetInitialInfo()
	{
		Gold=GameInfo.localPlayer.Coin;
		Diamond=GameInfo.localPlayer.Diamond;
		Gold_Num.Text=Gold.ToString();
		Diamond_Num.Text = Diamond.ToString();

		if(GameInfo.localPlayer.OOVIP1)
		{
			VIP1.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			VIP2.transform.localScale = new Vector3(0.0f,0.0f,0.0f);
		}
		else if(GameInfo.localPlayer.OOVIP2)
		{
			VIP2.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
			VIP1.transform.localScale = new Vector3(0.0f,0.0f,0.0f);
		}
		else
		{
			VIP1.transform.localScale = new Vector3(0.0f,0.0f,0.0f);
			VIP2.transform.localScale = new Vector3(0.0f,0.0f,0.0f);
		}
	}
	public void SetPropsStore()
	{
		Countdown();
	}
	void SetMoneyData(int gold)
	{
		// Deducts only when the cached Gold is strictly greater than gold; the new total goes to
		// APlayer.Encrypt before the field changes.
		if(Gold>gold)
		{
		APlayer.Encrypt(GameInfo.localPlayer.Coin-gold,APlayer.COIN_ID);
		GameInfo.localPlayer.Coin=GameInfo.localPlayer.Coin-gold;
		}
	}
	public void SetCurrentSelectObj(UIPanelTab Obj)
	{
		CurrentSelectObj = Obj;
		CheckObjState ();
	}
	public void AddSelectObjGroup(UIPanelTab Obj)
	{
		SelectObjGroup.Add (Obj);
	}
	/// <summary>
	/// Every registered tab except the current one goes to state 1; null entries are skipped.
	/// </summary>
	void CheckObjState()
	{
		for (int i = 0; i < SelectObjGroup.Count; ++i) {
			if(SelectObjGroup[i]!=null && CurrentSelectObj!=SelectObjGroup[i])
			{
				SelectObjGroup[i].SetState(1);
			}
		}
	}
	public void ClickRefresh()
	{
		GameInfo.CheckData ();
		// Cleared again by HideRefreshTip or HideBuyTip.
		if (IsB_RefreshDown == false) {
			IsB_RefreshDown = true;
			// With no diamonds, the failure dialog shows instead and HideBuyTip closes it after
			// one second.
			if(GameInfo.localPlayer.Diamond>0)
			{
				// When the tween ends, iTween sends SendToPropsStore to the tip object.
				iTween.ScaleTo (RefreshTip, iTween.Hash("scale",new Vector3(1.0f,1.0f,1.0f),
			                                        "time",0.5f,
			                                        "easetype",iTween.EaseType.easeInOutQuad,
			                                        "oncomplete","SendToPropsStore"
			                                        ));
			}
			else
			{
				StoreDialog.transform.FindChild ("PurchaseSuccess").transform.localScale=new Vector3(0.0f,0.0f,0.0f);
				StoreDialog.transform.FindChild ("PurchaseFailed").transform.localScale=new Vector3(1.0f,1.0f,1.0f);
				Invoke ("HideBuyTip", 1.0f);
				iTween.ScaleTo (StoreDialog, iTween.Hash("scale",new Vector3(1.0f,1.0f,1.0f),
				                                         "time",0.5f,
				                                         "easetype",iTween.EaseType.easeInOutQuad
				                                         ));
			}
		}
	}
	public void HideRefreshTip()
	{
		IsB_RefreshDown = false;
		// The tip starts shrinking after a one-second delay, and Refresh runs at about the same
		// moment through Invoke.
		iTween.ScaleTo (RefreshTip, iTween.Hash("scale",new Vector3(0.0f,0.0f,0.0f),
		                                        "time",0.5f,
		                                        "easetype",iTween.EaseType.easeInOutQuad,
		                                        "delay",1.0f
		                                        ));
		Invoke ("Refresh", 1.0f);
	}
	void HideBuyTip()
	{
		IsB_RefreshDown = false;
		iTween.ScaleTo (StoreDialog, iTween.Hash("scale",new Vector3(0.0f,0.0f,0.0f),
		                                        "time",0.5f,
		                                        "easetype",iTween.EaseType.easeInOutQuad
		                                        ));
	}
	/// <summary>
	/// Rerolls, reselects the first slot and closes the dialog. It then charges one diamond and
	/// redraws the balances. The countdown start time is left as it was.
	/// </summary>
	public void Refresh()
	{
		Props ();
		Goods[0].GetComponent<PropsGoods>().ClickSelection();
		Dialogs.Dismiss ();
		APlayer.Encrypt (GameInfo.localPlayer.Diamond - 1, 2);
		GameInfo.localPlayer.Diamond -= 1;
		SetInitialInfo ();
	}
	/// <summary>
	/// Sorts the eligible items into six tiers, draws eight distinct names into result, prices each
	/// slot, then saves the roll and selects the first slot.
	/// </summary>
	void Props()
	{
		result.Clear();
		// Level of the insect currently chosen in the begin screen's scroll list.
		int Level = PlayerDataController.UnLockInsect [BeginUIController.ScrollItem].Level;
		// Sum of the six tier weights: 0.05 + 0.1 + 0.2 + 0.5 + 1 + 2 = 3.85.
		double total = 3.85;
		List<string> Orange = new List<string>(); 
		List<string> Blue = new List<string>(); 
		List<string> Green = new List<string>(); 
		List<string> White = new List<string>();
		List<string> Red = new List<string>();
		List<string> Colour = new List<string>();
		
		SecurityElement xmlElement = XMLRead.MonoXMLRead("Props");
		foreach (SecurityElement info in xmlElement.Children)
		{
			// Items up to 30 levels above the insect qualify; at Level 10 that means item level 40
			// or below. The ShopsProbability value must match a tier exactly, so any other value
			// puts the item in no list.
			if(int.Parse(info.SearchForChildByTag("Level").Text)<=Level+30)
			{
				if(double.Parse(info.SearchForChildByTag("ShopsProbability").Text, System.Globalization.CultureInfo.InvariantCulture)==0.05)
				{
					Orange.Add(info.SearchForChildByTag("EN").Text);
				}
				else if(double.Parse(info.SearchForChildByTag("ShopsProbability").Text, System.Globalization.CultureInfo.InvariantCulture)==0.1)
				{
					Blue.Add(info.SearchForChildByTag("EN").Text);
				}
				else if(double.Parse(info.SearchForChildByTag("ShopsProbability").Text, System.Globalization.CultureInfo.InvariantCulture)==0.2)
				{
					Green.Add(info.SearchForChildByTag("EN").Text);
				}
				else if(double.Parse(info.SearchForChildByTag("ShopsProbability").Text, System.Globalization.CultureInfo.InvariantCulture)==0.5)
				{
					White.Add(info.SearchForChildByTag("EN").Text);
				}
				else if(double.Parse(info.SearchForChildByTag("ShopsProbability").Text, System.Globalization.CultureInfo.InvariantCulture)==1)
				{
					Red.Add(info.SearchForChildByTag("EN").Text);
				}
				else if(double.Parse(info.SearchForChildByTag("ShopsProbability").Text, System.Globalization.CultureInfo.InvariantCulture)==2)
				{
					Colour.Add(info.SearchForChildByTag("EN").Text);
				}
			}
		}
		
		// Cumulative thresholds over [0,1): about 0.013, 0.039, 0.091, 0.221, 0.481 and exactly
		// 1.0, so Colour gets about 52 percent of draws and Orange about 1.3 percent.
		double m_Orange = 0.05 / total;
		double m_Blue = 0.1 / total + m_Orange;
		double m_Green = 0.2 / total + m_Blue;
		double m_White = 0.5 / total + m_Green;
		double m_Red = 1.0 / total + m_White;
		double m_Colour = 2.0 / total + m_Red;
		// Each pass draws one value and takes a random item from the tier it lands in. Duplicates,
		// empty tiers and draws equal to a threshold add nothing, so the loop keeps drawing until
		// it has eight distinct names.
		while (result.Count < 8) {
			// A new generator each pass, seeded from StarControl.GetRandomSeed.
			System.Random random = new System.Random(StarControl.GetRandomSeed());
			double temp = random.NextDouble();
			if(temp<m_Orange && Orange.Count > 0)
			{
				int index = random.Next(0,Orange.Count);
				if(!result.Contains(Orange[index]))
				{
					result.Add(Orange[index]);
				}
			}
			else if(temp>m_Orange && temp<m_Blue && Blue.Count > 0)
			{
				int index = random.Next(0,Blue.Count);
				if(!result.Contains(Blue[index]))
				{
					result.Add(Blue[index]);
				}
			}
			else if(temp>m_Blue && temp<m_Green && Green.Count > 0)
			{
				int index = random.Next(0,Green.Count);
				if(!result.Contains(Green[index]))
				{
					result.Add(Green[index]);
				}
			}
			else if(temp>m_Green && temp<m_White && White.Count > 0)
			{
				int index = random.Next(0,White.Count);
				if(!result.Contains(White[index]))
				{
					result.Add(White[index]);
				}
			}
			else if(temp>m_White && temp<m_Red && Red.Count > 0)
			{
				int index = random.Next(0,Red.Count);
				if(!result.Contains(Red[index]))
				{
					result.Add(Red[index]);
				}
			}
			else if(temp>m_Red && temp<m_Colour && Colour.Count > 0)
			{
				int index = random.Next(0,Colour.Count);
				if(!result.Contains(Colour[index]))
				{
					result.Add(Colour[index]);
				}
			}
		}
		
		
		// randomNum 1 to 3 out of 1 to 10 (30 percent) prices the slot at the full table price in
		// gold. Otherwise it costs Price/50 diamonds with a minimum of one: 120 gives 2, and 40
		// gives 0, raised to 1.
		for (int i = 0; i < 8; i++) {
			PropsTable PT = PropsTable.GetPropsInfo(result[i]);
			System.Random random = new System.Random(StarControl.GetRandomSeed());
			int randomNum = random.Next(1, 11);
			if (randomNum <= 3) {
				Goods [i].GetComponent<PropsGoods> ().price = (int)PT.Price;
				Goods [i].GetComponent<PropsGoods> ().IsGold = true;
				Goods [i].GetComponent<PropsGoods> ().IsDiamond = false;
			} else {
				Goods [i].GetComponent<PropsGoods> ().price = (int)PT.Price/50;
				if((int)PT.Price/50<1)
				{
					Goods [i].GetComponent<PropsGoods> ().price=1;
				}
				Goods [i].GetComponent<PropsGoods> ().IsDiamond = true;
				Goods [i].GetComponent<PropsGoods> ().IsGold = false;
			}
			
			// A fresh roll starts with every slot buyable.
			Goods [i].GetComponent<PropsGoods> ().IsUse = false;
			Goods [i].GetComponent<PropsGoods>().SetGoodsInfo (PT);
		}
		// Saved before selection, so PropsStoreBox matches the slots on screen.
		SavePrGroup ();
		Goods [0].GetComponent<PropsGoods> ().ClickSelection ();
	}
	/// <summary>
	/// When result is empty, as after a CreatePrGroup restore, names come from each slot's PT. The
	/// box is then replaced with eight new PropsStore entries copied from the slots, IsUse
	/// included.
	/// </summary>
	public void SavePrGroup()
	{
		if (result.Count == 0) {
			for(int i=0;i<8;i++)
			{
				result.Add (Goods[i].GetComponent<PropsGoods>().PT.Name);
			}
		}
		GameInfo.localPlayer.PropsStoreBox.Clear ();
		for (int i = 0; i < 8; i++) {
			PropsStore ps=new PropsStore();
			GameInfo.localPlayer.PropsStoreBox.Add (ps);
		}
		for (int i = 0; i < 8; i++) {
			GameInfo.localPlayer.PropsStoreBox[i].Name=result[i];
			GameInfo.localPlayer.PropsStoreBox[i].Price=Goods[i].GetComponent<PropsGoods>().price;
			GameInfo.localPlayer.PropsStoreBox[i].IsDiamond=Goods[i].GetComponent<PropsGoods>().IsDiamond;
			GameInfo.localPlayer.PropsStoreBox[i].IsGold=Goods[i].GetComponent<PropsGoods>().IsGold;
			GameInfo.localPlayer.PropsStoreBox[i].IsUse=Goods[i].GetComponent<PropsGoods>().IsUse;
		}
	}
	/// <summary>
	/// Sets the diamond flags last, so when both gold and diamond are true, diamond wins. When both
	/// are false, IsGold and IsDiamond keep their earlier values. GetPropsChineseInfo must return a
	/// name at index 0 and a description at index 1.
	/// </summary>
	public void SetPropsInfo(PropsTable pt, int price,bool gold,bool diamond,bool isuse, GameObject obj)
	{
		curpr = pt;
		Price = price;
		curObj = obj;
		if (gold) {
			Gold_Min.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
			Diamond_Min.transform.localScale=new Vector3(0.0f,0.0f,0.0f);
			IsDiamond = false;
			IsGold = true;
		} 
		if (diamond) {
			Diamond_Min.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
			Gold_Min.transform.localScale=new Vector3(0.0f,0.0f,0.0f);
			IsDiamond = true;
			IsGold = false;
		}
		if (isuse) {
			Store_Buy.transform.localScale=new Vector3(0.0f,0.0f,0.0f);
		}
		else
		{
			Store_Buy.transform.localScale=new Vector3(1.0f,1.0f,1.0f);
		}
		System.Collections.Generic.List<string> m_name_description = new System.Collections.Generic.List<string>();
		m_name_description=PropsTable.GetPropsChineseInfo (pt.Name);
		PS_Name.Text = m_name_description[0];
		PS_Description.Text=m_name_description[1];
		PS_Price.Text = "价格：" +price.ToString();
		PS_Type.Text = "类别：道具";
		PS_Level.Text = pt.Level.ToString();
		Texture text = PropsTable.GetPropsIconTex (pt.TexName);
		Icon.renderer.material.SetTexture ("_MainTex", text);
	}
	/// <summary>
	/// The result dialog opens at once, and HideBuyTip closes it one second later whether or not
	/// the purchase succeeds.
	/// </summary>
	public void SendToBuy()
	{
		GameInfo.CheckData ();
		Invoke ("HideBuyTip", 1.0f);
		iTween.ScaleTo (StoreDialog, iTween.Hash("scale",new Vector3(1.0f,1.0f,1.0f),
		                                         "time",0.5f,
		                                         "easetype",iTween.EaseType.easeInOutQuad
		                                         ));
		if (IsDiamond) {
			// Affordability is checked against the full Price even when a VIP discount lowers the
			// charge.
			if(GameInfo.localPlayer.Diamond>=Price)
			{
				StoreDialog.transform.FindChild ("PurchaseSuccess").transform.localScale=new Vector3(1.0f,1.0f,1.0f);
				StoreDialog.transform.FindChild ("PurchaseFailed").transform.localScale=new Vector3(0.0f,0.0f,0.0f);
				GameObject.Find("Culture").transform.Find("Props_UI").transform.Find ("Props_Selection_Controller").GetComponent<PropsSelectionController> ().AddSelection (curpr);
				if(GameInfo.localPlayer.OOVIP1)
				{
					// VIP1 pays 80 percent and VIP2 pays 50 percent, truncated: a Price of 7 costs
					// 5 or 3.
					APlayer.Encrypt(GameInfo.localPlayer.Diamond - (int)(Price*0.8),APlayer.DIAMOND_ID);
					GameInfo.localPlayer.Diamond-=(int)(Price*0.8);
				}
				else if(GameInfo.localPlayer.OOVIP2)
				{
					APlayer.Encrypt(GameInfo.localPlayer.Diamond - (int)(Price*0.5),APlayer.DIAMOND_ID);
					GameInfo.localPlayer.Diamond-=(int)(Price*0.5);
				}
				else
				{
					APlayer.Encrypt(GameInfo.localPlayer.Diamond - Price,APlayer.DIAMOND_ID);
					GameInfo.localPlayer.Diamond-=Price;
				}
				SetInitialInfo();
				// Setting IsUse on the slot lets SavePrGroup keep the purchase, so a later restore
				// shows the item as bought.
				curObj.GetComponent<PropsGoods> ().IsUse = true;
				Store_Buy.transform.localScale=new Vector3(0.0f,0.0f,0.0f);
				curObj.transform.Find ("CanNotBugBP").transform.localScale=new Vector3(1.0f,1.0f,1.0f);
			}
			else
			{
				StoreDialog.transform.FindChild ("PurchaseSuccess").transform.localScale=new Vector3(0.0f,0.0f,0.0f);
				StoreDialog.transform.FindChild ("PurchaseFailed").transform.localScale=new Vector3(1.0f,1.0f,1.0f);
			}
		}
		else
		{
			// Same steps as the diamond branch, charged from Coin under COIN_ID.
			if(GameInfo.localPlayer.Coin>=Price)
			{
				StoreDialog.transform.FindChild ("PurchaseSuccess").transform.localScale=new Vector3(1.0f,1.0f,1.0f);
				StoreDialog.transform.FindChild ("PurchaseFailed").transform.localScale=new Vector3(0.0f,0.0f,0.0f);
				GameObject.Find("Culture").transform.Find("Props_UI").transform.Find ("Props_Selection_Controller").GetComponent<PropsSelectionController> ().AddSelection (curpr);
				if(GameInfo.localPlayer.OOVIP1)
				{
					APlayer.Encrypt(GameInfo.localPlayer.Coin - (int)(Price*0.8),APlayer.COIN_ID);
					GameInfo.localPlayer.Coin-=(int)(Price*0.8);
				}
				else if(GameInfo.localPlayer.OOVIP2)
				{
					APlayer.Encrypt(GameInfo.localPlayer.Coin - (int)(Price*0.5),APlayer.COIN_ID);
					GameInfo.localPlayer.Coin-=(int)(Price*0.5);
				}
				else
				{
					APlayer.Encrypt(GameInfo.localPlayer.Coin - Price,APlayer.COIN_ID);
					GameInfo.localPlayer.Coin-=Price;
				}
				SetInitialInfo();
				curObj.GetComponent<PropsGoods> ().IsUse = true;
				Store_Buy.transform.localScale=new Vector3(0.0f,0.0f,0.0f);
				curObj.transform.Find ("CanNotBugBP").transform.localScale=new Vector3(1.0f,1.0f,1.0f);
			}
			else
			{
				StoreDialog.transform.FindChild ("PurchaseSuccess").transform.localScale=new Vector3(0.0f,0.0f,0.0f);
				StoreDialog.transform.FindChild ("PurchaseFailed").transform.localScale=new Vector3(1.0f,1.0f,1.0f);
			}
		}
	}
	/// <summary>
	/// A false IsRefreshTime means the store is due: it rolls and restarts the timer. Otherwise
	/// TotalSeconds shows as zero-padded minutes and seconds, so 125 gives 02 and 05. Negative
	/// values leave the text unchanged.
	/// </summary>
	void Countdown()
	{
		if(CountdownController.PrStore.IsRefreshTime==false)
		{	
			Props();
			CountdownController.PrStore.StartTime=System.DateTime.Now.TimeOfDay;
			CountdownController.PrStore.IsRefreshTime=true;
		}
		else if(CountdownController.PrStore.TotalSeconds>=0)
		{
			int minute,second;
			minute=CountdownController.PrStore.TotalSeconds/60;
			second=CountdownController.PrStore.TotalSeconds%60;
			if(minute<10)
			{
				Minute_Num.Text="0"+minute.ToString();
			}
			else
			{
				Minute_Num.Text=minute.ToString();
			}
			if(second<10)
			{
				Seconds_Num.Text="0"+second.ToString();
			}
			else
			{
				Seconds_Num.Text=second.ToString();
			}
		}
	}
	/// <summary>
	/// Saves the current slots so the next Start can restore them.
	/// </summary>
	void OnApplicationQuit()
	{
		SavePrGroup();
	}
}

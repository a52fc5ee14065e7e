/*
 * Runs the skill shop. It fills eight Goods slots with a skill, price and currency, mirrors them
 * into GameInfo.localPlayer.SkillStoreBox, shows a refresh countdown and charges gold or diamonds
 * on purchase. Start either rolls a new set with Skill or rebuilds the saved one with
 * CreateSkGroup, depending on the saved box and CountdownController.SkStore.IsRefreshTime. Update
 * rolls again whenever that flag is cleared. SetSkillInfo and SetCurrentSelectObj store the chosen
 * slot's data, which SendToBuy later reads. A paid refresh goes ClickRefresh, then a tween whose
 * completion sends SendToSkillStore to RefreshTip, then HideRefreshTip, then Refresh.
 */
using UnityEngine;
using Assets.OO.Script_OO.Culture;

public class SkillStoreController:MonoBehaviour
{
	public SpriteText Diamond_Num;							//钻石的数量
	public SpriteText Gold_Num;								//金币的数量
	public SpriteText Minute_Num;							//刷新的时间倒计时的分钟数
	public SpriteText Seconds_Num;							//刷新的时间倒计时的秒数
	public UIPanelTab CurrentSelectObj;						//当前选择的对象
	public UIPanelManager Dialogs;							//成功或失败的对话框
	public GameObject[] Goods;								//用于存储物品的数组 
	public SimpleSprite Icon;								//图标
	public SpriteText PS_Description;						//物品的描述
	public SpriteText PS_Name;								//物品的名称
	public SpriteText PS_Price;								//物品的价格
	public SpriteText PS_Level;								//物品等级
	public SpriteText PS_Type;								//物品的类型
	public PackedSprite Diamond_Min;						//钻石的图片
	public PackedSprite Gold_Min;							//金币的图片
	public UIButton Store_Buy;								//购买按钮
	public GameObject RefreshTip;							//刷新提示
	public GameObject StoreDialog;							//购买成功与否的对话框
	private System.Collections.Generic.List<string> result = new System.Collections.Generic.List<string>();    //用于存储刷新后的技能信息
	public GameObject VIP1;									//vip1加成提示
	public GameObject VIP2;									//vip2加成提示
	private int Gold;										//用于存储临时的金币数量
	private int Diamond;									//用于存储临时的钻石数量
	private int Price;										//用于存储临时的物品价格
	private Texture icon;									//用于存储临时的技能图片
	private System.TimeSpan  TimeDifference;				//用于存储时间差	
	private SkillTable cursk;								//临时存储当前选择的技能的信息
	/// <summary>
	/// Static, so the list is shared by every instance and outlives this component. Entries whose
	/// tabs were destroyed compare equal to null, and CheckObjState skips them.
	/// </summary>
	public static System.Collections.Generic.List<UIPanelTab> SelectObjGroup = new System.Collections.Generic.List<UIPanelTab>();    //购买成功后，选择的对象的组
	/// <summary>
	/// IsGold and IsDiamond are set together by SetSkillInfo. SendToBuy tests only IsDiamond and
	/// treats every other item as a coin purchase.
	/// </summary>
	private bool IsGold;									//是否是金币购买
	private bool IsDiamond;									//是否是钻石购买
	private GameObject curObj;								//当前对象
	/// <summary>
	/// Blocks repeated refresh clicks. It stays true until HideRefreshTip or HideBuyTip clears it.
	/// </summary>
	private bool IsB_RefreshDown;							//刷新按钮是否按下
	
	
	private void Start ()
	{//在起始阶段技能刷新
		// Three cases are handled here. An empty saved box with the timer running rolls a new set.
		// A saved box with the timer running is restored. An expired timer rolls a new set and
		// restarts the countdown from the current time of day.
		if(GameInfo.localPlayer.SkillStoreBox.Count==0 && CountdownController.SkStore.IsRefreshTime) 
		{
			Skill();																//创建技能组
		}
		else if(CountdownController.SkStore.IsRefreshTime)
		{
			CreateSkGroup();														//否则读取本地存储数据，创建技能组
		}
		else if(!CountdownController.SkStore.IsRefreshTime)							//如果当前时间超过了刷新时间					
		{
			Skill();																//创建技能组
			CountdownController.SkStore.StartTime=System.DateTime.Now.TimeOfDay;	//使开始时间等于当前时间
			CountdownController.SkStore.IsRefreshTime=true;							//倒计时开始计时
		}
	}
	
	private void CreateSkGroup()
	{//使用本地的数据，创建道具组
		// Reads entries 0–7 of SkillStoreBox and Goods, so both must hold at least eight items;
		// SaveSkGroup always writes eight.
		for(int i=0;i<8;i++)
		{
			SkillTable temp=new SkillTable();							//实例化SkillTable类的对象temp
			temp=SkillTable.GetSkillInfo(GameInfo.localPlayer.SkillStoreBox[i].Name); 	  //获得技能的数据
			Goods[i].GetComponent<SkillGoods>().price=GameInfo.localPlayer.SkillStoreBox[i].Price;    //获得本地存储该物品的价格
			Goods[i].GetComponent<SkillGoods>().IsGold=GameInfo.localPlayer.SkillStoreBox[i].IsGold;   //判断是否是金币买的
			Goods[i].GetComponent<SkillGoods>().IsDiamond=GameInfo.localPlayer.SkillStoreBox[i].IsDiamond;  //判断是否是钻石购买
			Goods[i].GetComponent<SkillGoods>().IsUse=GameInfo.localPlayer.SkillStoreBox[i].IsUse;     //判断本地是否存储该物品的使用状态
			Goods[i].GetComponent<SkillGoods>().SetGoodsInfo(temp);		  //设置物品
		}
		// Selecting slot 0 makes SetSkillInfo's panel show that slot's name, price and icon
		// straight away.
		Goods[0].GetComponent<SkillGoods>().ClickSelection();             //设置列表的描述信息为集合第0个元素的信息
	}
	
	private void Update ()
	{
		Countdown();														//计时倒计时开始
	}
	
	/// <summary>
	/// Copies the player's coin and diamond balances into Gold and Diamond and shows them. OOVIP1
	/// is checked first, so a player with both flags shows only the VIP1 badge. A scale of 0 hides
	/// a badge.
	/// </summary>
	public void SetInitialInfo()
	{//设置初始的钻石和金币数量
		Gold=GameInfo.localPlayer.Coin;
		Diamond=GameInfo.localPlayer.Diamond;
		Gold_Num.Text=Gold.ToString();
		Diamond_Num.Text=Diamond.ToString();
		if(GameInfo.localPlayer.OOVIP1==true)
		{//如果是vip会员
			VIP1.transform.localScale=new Vector3(1,1,1); 
			VIP2.transform.localScale=new Vector3(0,0,0);
		 	
		}
		else if(GameInfo.localPlayer.OOVIP2==true)
		{
			VIP2.transform.localScale=new Vector3(1,1,1);
			VIP1.transform.localScale=new Vector3(0,0,0);
		}
		else
		{
			VIP1.transform.localScale=new Vector3(0,0,0); 
			VIP2.transform.localScale=new Vector3(0,0,0); 
		}
	}
	
	private void SetMoneyData(int gold)
	{//写数据并扣除金币
		// Deducts only when the cached Gold is strictly greater than the amount. The value goes
		// through Encrypt before it is stored on the player.
		if(Gold>gold)
		{
			Assets.InsectsWarGame.APlayer.Encrypt(GameInfo.localPlayer.Coin-gold,Assets.InsectsWarGame.APlayer.COIN_ID);
			GameInfo.localPlayer.Coin=GameInfo.localPlayer.Coin-gold;
		}
	}
	
	private void ClickDone()
	{//反选提示
		Dialogs.Dismiss();
	}
	
	public void SetCurrentSelectObj(UIPanelTab Obj)
	{//设置当前选择
		CurrentSelectObj=Obj;
		CheckObjState();
	}
	
	public void AddSelectObjGroup(UIPanelTab Obj)
	{//在技能组中添加注册对象
		SelectObjGroup.Add(Obj);
	}
	
	private void CheckObjState()
	{//检查技能组中的状态标签是否切换，当有技能控件被选择时调用
		// Every registered tab that still exists, except the current one, is reset to state 1,
		// leaving one tab shown as selected.
		for(int i=0;i<SelectObjGroup.Count;i++)
		{//检查技能组中对象的状态
			if(SelectObjGroup[i]!=null && CurrentSelectObj!=SelectObjGroup[i])
			{//如果某对象不等于当前对象
				((AutoSpriteBase)SelectObjGroup[i]).SetState(1);//跳转为默认状态
			}
		}
	}
	
	/// <summary>
	/// A refresh needs at least one diamond. With diamonds, RefreshTip grows in over 0.5 s and then
	/// SendToSkillStore runs. With none, the failure dialog appears, and HideBuyTip closes it and
	/// clears the guard after 1 s.
	/// </summary>
	public void ClickRefresh()
	{//刷新按钮按下，扣除钻石后刷新技能商城
		if(!IsB_RefreshDown)
		{
			IsB_RefreshDown=true;
			if(GameInfo.localPlayer.Diamond>0)
			{
				iTween.ScaleTo(RefreshTip,iTween.Hash("scale",new Vector3(1,1,1),"time",0.5f,"easetype",iTween.EaseType.easeInOutQuad,"oncomplete","SendToSkillStore"));
			}
			else
			{
				StoreDialog.transform.FindChild("PurchaseSuccess").transform.localScale=new Vector3(0,0,0);
				StoreDialog.transform.FindChild("PurchaseFailed").transform.localScale=new Vector3(1,1,1);
				iTween.ScaleTo(StoreDialog,iTween.Hash("scale",new Vector3(1,1,1),"time",0.5f,"easetype",iTween.EaseType.easeInOutQuad));
				Invoke("HideBuyTip",1f);
			}
		}
	}
	
	public void HideRefreshTip()
	{//提示的隐藏
		IsB_RefreshDown=false;
		// The tip shrinks after a 1 s delay, and Refresh is also invoked after 1 s, so the new set
		// appears just as the tip starts to close.
		iTween.ScaleTo(RefreshTip,iTween.Hash("scale",new Vector3(0,0,0),"time",0.5f,"easetype",iTween.EaseType.easeInOutQuad,"delay",1f));
		Invoke("Refresh",1f);
	}
	
	private void HideBuyTip()
	{
		IsB_RefreshDown=false;
		iTween.ScaleTo(StoreDialog,iTween.Hash("scale",new Vector3(0,0,0),"time",0.5f,"easetype",iTween.EaseType.easeInOutQuad));
	}
	
	/// <summary>
	/// Rolls a new set, selects slot 0, writes the diamond count minus one through Encrypt, then
	/// lowers the in-memory count to match; for example, 5 diamonds become 4. SetInitialInfo then
	/// shows the new balances.
	/// </summary>
	public void Refresh()
	{
		Skill();
		Goods[0].GetComponent<SkillGoods>().ClickSelection();
		Dialogs.Dismiss();
		Assets.InsectsWarGame.APlayer.Encrypt(GameInfo.localPlayer.Diamond-1,Assets.InsectsWarGame.APlayer.DIAMOND_ID);    //写钻石的数据	
		GameInfo.localPlayer.Diamond--;
		SetInitialInfo();
	}
	
	
	/// <summary>
	/// Reads the Skill config and takes every entry whose EN tag is not "YuHe", in file order.
	/// Slots 0–7 receive the first eight of these, so the set of skills follows file order and the
	/// random numbers choose only each slot's currency.
	/// </summary>
	private void Skill()
	{//技能的组合
		result.Clear();      //清空上次的数据
		System.Collections.Generic.List<SkillTable > my2=new System.Collections.Generic.List<SkillTable >();  //创建技能表格

		System.Security.SecurityElement se=XMLRead.MonoXMLRead("Skill");   //读取技能配置文件的数据
		
		foreach(System.Security.SecurityElement tempSe in se.Children)
		{//遍历XML的根节点的每个子节点
	 		if(tempSe.SearchForChildByTag("EN").Text!="YuHe")
			{
				my2.Add(SkillTable.GetSkillInfo(tempSe.SearchForChildByTag("EN").Text));  //存储技能数据
				result.Add(tempSe.SearchForChildByTag("EN").Text);
			}
		}
		//随机技能，并设置技能组数据
		System.Random random=new System.Random(StarControl.GetRandomSeed()); //随机对象
		double ra = random.NextDouble();
		for(int i=0;i<8;i++)
		{
			
			// Next(1,11) excludes 11, so ran is 1–10. Values 1–3 (30%) give a gold price, and 4–10
			// (70%) give a diamond price.
			int ran=random.Next(1,11);   //随机获得1到10内的随机数
			if(ran<=3)
			{
				Goods[i].GetComponent<SkillGoods>().price=(int)my2[i].Price;  //金币价格
				Goods[i].GetComponent<SkillGoods>().IsGold=true;
				Goods[i].GetComponent<SkillGoods>().IsDiamond=false;
			}
			else
			{
				// The cast runs before the division, so Price is truncated and then divided as
				// integers. A Price of 1200 gives 24 diamonds. A Price of 30 gives 0, which is
				// raised to the floor of 1.
				Goods[i].GetComponent<SkillGoods>().price=(int)my2[i].Price/50;//钻石价格写死
				if((int)my2[i].Price/50<1)
				{
					Goods[i].GetComponent<SkillGoods>().price=1;
				}
				Goods[i].GetComponent<SkillGoods>().IsDiamond=true;
				Goods[i].GetComponent<SkillGoods>().IsGold=false;
			}
			Goods[i].GetComponent<SkillGoods>().SetGoodsInfo(my2[i]);    //设置信息
			//判断物品是否使用
			for(int j=GameInfo.localPlayer.Skills.Count,k=0;k<j;k++)
			{//遍历已经使用的道具数组
				if(GameInfo.localPlayer.Skills[k].Name==Goods[i].GetComponent<SkillGoods>().ST.Name)
				{
					Goods[i].GetComponent<SkillGoods>().IsUse=true;   //设置使用状态
					break;
				}
			}
		}
		
		// result already holds the names read from the XML in the same order as my2, so
		// SaveSkGroup stores result[i] as slot i's name.
		SaveSkGroup();
		Goods[0].GetComponent<SkillGoods>().ClickSelection();
	}
	
	/// <summary>
	/// Rebuilds SkillStoreBox as eight fresh SkillStore entries from the slots. When result is
	/// empty, as after CreateSkGroup, the names are taken from each slot's ST.Name first.
	/// </summary>
	public void SaveSkGroup()
	{//存储道具组
		if(result.Count==0)
		{//如果不是刷新获得的商品
			for(int i=0;i<8;i++)
			{
				result.Add(Goods[i].GetComponent<SkillGoods>().ST.Name);
			}
		}
		GameInfo.localPlayer.SkillStoreBox.Clear();  //清空集合
		for(int i=0;i<8;i++)
		{//实例化SkillStore 类的元素，并添加进集合中
			SkillStore store=new SkillStore();
			GameInfo.localPlayer.SkillStoreBox.Add(store);		//添加元素
		}
		for(int i=0;i<8;i++)
		{
			GameInfo.localPlayer.SkillStoreBox[i].Name=result[i];
			GameInfo.localPlayer.SkillStoreBox[i].Price=Goods[i].GetComponent<SkillGoods>().price;
			GameInfo.localPlayer.SkillStoreBox[i].IsDiamond=Goods[i].GetComponent<SkillGoods>().IsDiamond;
			GameInfo.localPlayer.SkillStoreBox[i].IsGold=Goods[i].GetComponent<SkillGoods>().IsGold;
			GameInfo.localPlayer.SkillStoreBox[i].IsUse=Goods[i].GetComponent<SkillGoods>().IsUse;
		}
	}
	
	/// <summary>
	/// Returns the EN name of the first config entry whose ShopsProbability, parsed with invariant
	/// culture, exactly equals p. It returns string.Empty when no entry matches.
	/// </summary>
	private string ReturnName(double p)
	{//通过物品的概率对应的名字
		string myname=string.Empty;
		System.Security.SecurityElement se=XMLRead.MonoXMLRead("Skill");
		foreach(System.Security.SecurityElement tempSe in se.Children)
		{//读取XML信息，判断名称
			
			if(double.Parse(tempSe.SearchForChildByTag("ShopsProbability").Text, System.Globalization.CultureInfo.InvariantCulture)==p)
			{
				myname=tempSe.SearchForChildByTag("EN").Text;
				break;
			}
		}
		return myname;
	}
	
	/// <summary>
	/// Stores the skill, price and slot that SendToBuy will use, and fills the detail panel.
	/// Diamond is checked second, so it wins if both flags are true; if neither is true, the
	/// earlier IsGold and IsDiamond values and icons stay. strlist is read as [0] name and [1]
	/// description.
	/// </summary>
	public void SetSkillInfo(SkillTable st,int price,bool gold,bool diamond,bool isuse,GameObject obj)
	{//这里的st指的是当前需要创建的Skill类型，当SkillGoods类创建游戏物体对象时将控制权交给该类
		cursk=st;
		Price=price;
		curObj=obj;
		if(gold==true)
		{//如果用金币购买
			Gold_Min.transform.localScale=new Vector3(1,1,1);
			Diamond_Min.transform.localScale=new Vector3(0,0,0);
			IsDiamond=false;
			IsGold=true;
		}
		if(diamond==true)
		{//如果用钻石买
			Diamond_Min.transform.localScale=new Vector3(1,1,1);
			Gold_Min.transform.localScale=new Vector3(0,0,0);
			IsDiamond=true;
			IsGold=false;
		}
		if(isuse)
		{//物品是否是使用状态，使用隐藏对应的题目
			Store_Buy.transform.localScale=new Vector3(0,0,0);
		}
		else
		{
			Store_Buy.transform.localScale=new Vector3(1,1,1);
		}
		System.Collections.Generic.List<string > strlist=new System.Collections.Generic.List<string >(); //创建列表对象
		strlist=SkillTable.GetSkillChineseInfo(st.Name);
		PS_Name.Text=strlist[0];				//名称
		PS_Description.Text=strlist[1];			//描述
		// Shows the base price; VIP discounts apply only when SendToBuy deducts.
		PS_Price.Text="价格："+price.ToString();//物品的价格
		PS_Type.Text="类别：技能";				//物品的大类别
		PS_Level.Text=st.Level.ToString();  //等级
		Texture skTex=SkillTable.GetSkillIconTex(st.TexName);
		Icon.renderer.material.SetTexture("_MainTex",skTex);		//技能的图标
	}
	
	
	/// <summary>
	/// Reloads player data with GameInfo.CheckData, opens the result dialog and schedules
	/// HideBuyTip after 1 s, whatever the outcome. The balance is checked against the full Price,
	/// but VIP1 pays (int)(Price*0.8) and VIP2 pays (int)(Price*0.5). For example, a price of 7
	/// costs 5 for VIP1 and 3 for VIP2.
	/// </summary>
	public void SendToBuy()
	{//按下购买图标后
		GameInfo.CheckData();    //读取数据
		Invoke("HideBuyTip",1f);
		iTween.ScaleTo(StoreDialog,iTween.Hash("scale",new Vector3(1,1,1),"time",0.5f,"easetype",iTween.EaseType.easeInOutQuad));
		if(IsDiamond==true)
		{//如果是钻石购买,
			if(GameInfo.localPlayer.Diamond>=Price)
			{
				StoreDialog.transform.FindChild("PurchaseSuccess").transform.localScale=new Vector3(1,1,1);
				StoreDialog.transform.FindChild("PurchaseFailed").transform.localScale=new Vector3(0,0,0);
				//在选择框中添加技能
				UnityEngine.GameObject.Find("Culture").transform.Find("Skill_UI").transform.Find("Skill_Selection_Controller").GetComponent<SkillSelectionController>().AddSelection(cursk);			
				if(GameInfo.localPlayer.OOVIP1==true)
				{//如果是vip，购买打八折
					Assets.InsectsWarGame.APlayer.Encrypt(GameInfo.localPlayer.Diamond-(int)(Price*0.8),Assets.InsectsWarGame.APlayer.DIAMOND_ID);    //写数据
					GameInfo.localPlayer.Diamond=GameInfo.localPlayer.Diamond-(int)(Price*0.8);
				}
				else if(GameInfo.localPlayer.OOVIP2==true)
				{
					Assets.InsectsWarGame.APlayer.Encrypt(GameInfo.localPlayer.Diamond-(int)(Price*0.5),Assets.InsectsWarGame.APlayer.DIAMOND_ID);    //写数据
					GameInfo.localPlayer.Diamond=GameInfo.localPlayer.Diamond-(int)(Price*0.5);	
				}
				else
				{
					Assets.InsectsWarGame.APlayer.Encrypt(GameInfo.localPlayer.Diamond-Price,Assets.InsectsWarGame.APlayer.DIAMOND_ID);    //写数据
					GameInfo.localPlayer.Diamond=GameInfo.localPlayer.Diamond-Price;
				}
				SetInitialInfo();  		//读入初始信息
				// Marks the slot as bought, hides the buy button and shows the slot's CanNotBugBP
				// child. SkillStoreBox picks up this IsUse on the next SaveSkGroup, for example on
				// quit.
				curObj.GetComponent<SkillGoods>().IsUse=true;   //设置该物品已被购买
				Store_Buy.transform.localScale=new Vector3(0,0,0); 				//隐藏购买按钮
				curObj.transform.Find("CanNotBugBP").transform.localScale=new Vector3(1,1,1); 
			}
			else
			{//购买失败
				StoreDialog.transform.FindChild("PurchaseSuccess").transform.localScale=new Vector3(0,0,0);
				StoreDialog.transform.FindChild("PurchaseFailed").transform.localScale=new Vector3(1,1,1);
			}
		}
		else if(GameInfo.localPlayer.Coin>=Price)
		{//如果是金币购买
			StoreDialog.transform.FindChild("PurchaseSuccess").transform.localScale=new Vector3(1,1,1);
			StoreDialog.transform.FindChild("PurchaseFailed").transform.localScale=new Vector3(0,0,0);
			//在选择框中添加技能
			UnityEngine.GameObject.Find("Culture").transform.Find("Skill_UI").transform.Find("Skill_Selection_Controller").GetComponent<SkillSelectionController>().AddSelection(cursk);			
			if(GameInfo.localPlayer.OOVIP1==true)
			{//如果是vip，购买打八折
				Assets.InsectsWarGame.APlayer.Encrypt(GameInfo.localPlayer.Coin-(int)(Price*0.8),Assets.InsectsWarGame.APlayer.COIN_ID);    //写数据
				GameInfo.localPlayer.Coin=GameInfo.localPlayer.Coin-(int)(Price*0.8);
			}
			else if(GameInfo.localPlayer.OOVIP2==true)
			{
				Assets.InsectsWarGame.APlayer.Encrypt(GameInfo.localPlayer.Coin-(int)(Price*0.5),Assets.InsectsWarGame.APlayer.COIN_ID);    //写数据
				GameInfo.localPlayer.Coin=GameInfo.localPlayer.Coin-(int)(Price*0.5);	
			}
			else
			{
				Assets.InsectsWarGame.APlayer.Encrypt(GameInfo.localPlayer.Coin-Price,Assets.InsectsWarGame.APlayer.COIN_ID);    //写数据
				GameInfo.localPlayer.Coin=GameInfo.localPlayer.Coin-Price;
			}
			SetInitialInfo();  		//读入初始信息
			curObj.GetComponent<SkillGoods>().IsUse=true;   //设置该物品已被购买
			Store_Buy.transform.localScale=new Vector3(0,0,0); 				//隐藏购买按钮
			curObj.transform.Find("CanNotBugBP").transform.localScale=new Vector3(1,1,1); 
		}
		else
		{//购买失败
			StoreDialog.transform.FindChild("PurchaseSuccess").transform.localScale=new Vector3(0,0,0);
			StoreDialog.transform.FindChild("PurchaseFailed").transform.localScale=new Vector3(1,1,1);
		}
	}
	
	/// <summary>
	/// When IsRefreshTime is false, rolls a new set and restarts the timer. Otherwise it splits the
	/// remaining TotalSeconds into two-digit minutes and seconds; for example, 605 seconds shows as
	/// "10" and "05".
	/// </summary>
	private void Countdown()
	{//技能商城的倒计时开始
		if(!CountdownController.SkStore.IsRefreshTime)
		{//如果当前时间超过了刷新时间，重新开始倒计时并生成技能
			Skill();                                         //创建技能组
			CountdownController.SkStore.StartTime=System.DateTime.Now.TimeOfDay;    //将开始时间设置为当前时间
			CountdownController.SkStore.IsRefreshTime=true;
		}
		else if(CountdownController.SkStore.TotalSeconds>=0)
		{//倒计时还没走完
			int minutes=CountdownController.SkStore.TotalSeconds/60;
			 
			int seconds=CountdownController.SkStore.TotalSeconds%60;
			// Padding only adds a leading zero below 10; 100 or more minutes shows three digits.
			if(minutes<10)
			{//分钟小于10，添加额外的零
				Minute_Num.Text="0"+minutes.ToString();
			}
			else
			{
				Minute_Num.Text=minutes.ToString();
			}
			if(seconds<10)
			{
				Seconds_Num.Text="0"+seconds.ToString();
			}
			else
			{
				Seconds_Num.Text=seconds.ToString();
			}
		}
	}
	
	/// <summary>
	/// Writes the current eight slots, including any IsUse changes from purchases, into
	/// SkillStoreBox on quit.
	/// </summary>
	private void OnApplicationQuit()
	{//用于保存道具
		SaveSkGroup();
	}
}

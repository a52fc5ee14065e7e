/*
 * Runs an eight-slot equipment shop screen. It rolls offers from three tiers of XML equipment
 * lists, filtered around the selected insect's level, prices each offer in gold or diamonds, and
 * mirrors the offers into GameInfo.localPlayer.EquipmentStoreBox so Start can restore them later.
 * Offers are stored as strings whose first letter (L, M or H) names the tier and whose remainder
 * is the equipment name; CreateEqGroup reads that encoding back and SaveEqGroup rebuilds it.
 * Selecting an offer goes through SetEquipmentInfo, which fills the detail panel and records the
 * item, price and currency that MainShopBuy or SendToBuy later charge for. Paid refreshes and the
 * CountdownController.EqStore timer both reroll the shop through Equipment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.InsectsWarGame;
using Assets.InsectsWarGame.Entity;
using Assets.OO.Script_OO.Culture;


/// <summary>
/// Expects Goods to hold eight objects that each carry an EquipmentGoods component, because every
/// slot loop here indexes slots 0 to 7 directly.
/// </summary>
public class EquipmentStoreUIController : MonoBehaviour
{
    public SpriteText Diamond_Num;
    public SpriteText Gold_Num;
    public SpriteText Minute_Num;
    public SpriteText Seconds_Num;
    public UIPanelTab CurrentSelectObj;
    /// <summary>
    /// Static, so the tab list is shared by every instance and kept for as long as the type is
    /// loaded. Entries may be null, and CheckObjState skips them.
    /// </summary>
    public static List<UIPanelTab> SelectObjGroup = new List<UIPanelTab>();
    public UIPanelManager Dialogs;
    public GameObject[] Goods;
    /// <summary>
    /// Equipment currently shown in the detail panel. SetEquipmentInfo replaces it, and the
    /// purchase methods hand it to the player.
    /// </summary>
    EquipmentTable cureq = new EquipmentTable();
    /// <summary>
    /// Encoded names of the current eight offers, tier letter first. Equipment fills it,
    /// SaveEqGroup rebuilds it when empty, and SaveEqGroup reads it by slot index.
    /// </summary>
    List<string> result = new List<string>();
    public SimpleSprite Icon;
    public SpriteText Eq_Property1;
    public SpriteText Eq_Property2;
    public SpriteText Eq_Property5;
    public SpriteText Eq_Property6;
    public SpriteText Eq_F_Property1;
    public SpriteText Eq_F_Property2;
    public SpriteText Eq_F_Property5;
    public SpriteText Eq_F_Property6;
    public SpriteText Eq_F_StrengtheningCount;
    public SpriteText Eq_R_Name;
    public SpriteText Eq_G_Name;
    public SpriteText Eq_B_Name;
    public SpriteText Eq_Price;
    public SpriteText Eq_Type;
    public SpriteText F_Level;
    public PackedSprite Diamond_Min;
    public PackedSprite Gold_Min;
    public UIButton Store_Buy;
    public GameObject RefreshTip;
    public GameObject StoreDialog;
    public GameObject VIP1;
    public GameObject VIP2;
    /// <summary>
    /// Copies of the coin and diamond balances taken by SetInitialInfo. SetMoneyData compares
    /// against this cached Gold, not the live balance.
    /// </summary>
    int Gold;
    int Diamond;
    /// <summary>
    /// Price of the selected offer as passed to SetEquipmentInfo, counted in whichever currency
    /// IsGold or IsDiamond marks.
    /// </summary>
    int Price;
    Texture icon;
    bool IsGold;
    bool IsDiamond;
    /// <summary>
    /// Set while a refresh or its failure dialog is playing, so further refresh clicks do nothing;
    /// HideRefreshTip and HideBuyTip clear it.
    /// </summary>
    bool IsB_RefreshDown = false;
    GameObject curObj;  //当前售出对象
    public List<UIListItemContainer> SelectionItem = new List<UIListItemContainer>();

    /// <summary>
    /// Handles three cases. An empty saved shop with the timer running rolls new offers; a saved
    /// shop of exactly eight restores them; a stopped timer rolls new offers and starts the timer.
    /// A saved shop of any other size while the timer runs leaves the slots untouched.
    /// </summary>
    void Start ()
    {
        if(GameInfo.localPlayer.EquipmentStoreBox.Count==0 && CountdownController.EqStore.IsRefreshTime)
        {
            Equipment();
        }
		else if(GameInfo.localPlayer.EquipmentStoreBox.Count==8 && CountdownController.EqStore.IsRefreshTime)
		{
			CreateEqGroup();
		}
		else if(!CountdownController.EqStore.IsRefreshTime)
		{
            Equipment();
			// Only the time of day is stored, so the countdown start carries no date.
			CountdownController.EqStore.StartTime = DateTime.Now.TimeOfDay;
            CountdownController.EqStore.IsRefreshTime = true;
		}
    }

    /// <summary>
    /// Restores the saved offers. Each stored name is split into its tier letter and bare name and
    /// looked up in the matching tier table; then the saved price, currency flags and sold flag are
    /// copied onto the slot before SetGoodsInfo receives the table entry. A first letter other than
    /// L, M or H leaves a blank EquipmentTable in that slot. Start calls this only when exactly
    /// eight entries exist.
    /// </summary>
    void CreateEqGroup()
    {
        for (int i = 0;i<8;i++)
        {
            string s1 = GameInfo.localPlayer.EquipmentStoreBox[i].Name.Substring(0, 1);
            // Example: a stored "MBlade" gives s1 "M" and s2 "Blade".
            string s2 = GameInfo.localPlayer.EquipmentStoreBox[i].Name.Substring(1, GameInfo.localPlayer.EquipmentStoreBox[i].Name.Length - 1);
            EquipmentTable et = new EquipmentTable();
            if(s1 == "L")
            {
                et = EquipmentTable.GetLowEquipmentInfo(s2);
            }
            else if(s1 == "M")
            {
                et = EquipmentTable.GetMidEquipmentInfo(s2);
            }
            else if(s1 == "H")
            {
                et = EquipmentTable.GetHighEquipmentInfo(s2);
            }
            // The stored price and flags are reused instead of rolling new ones, so a reopened
            // shop keeps its currencies and sold marks.
            Goods[i].GetComponent<EquipmentGoods>().price = GameInfo.localPlayer.EquipmentStoreBox[i].Price;
            Goods[i].GetComponent<EquipmentGoods>().IsGold = GameInfo.localPlayer.EquipmentStoreBox[i].IsGold;
            Goods[i].GetComponent<EquipmentGoods>().IsDiamond = GameInfo.localPlayer.EquipmentStoreBox[i].IsDiamond;
            Goods[i].GetComponent<EquipmentGoods>().IsUse = GameInfo.localPlayer.EquipmentStoreBox[i].IsUse;
            Goods[i].GetComponent<EquipmentGoods>().SetGoodsInfo(et);
        }
		// Triggers selection of the first slot once all eight are filled.
		Goods[0].GetComponent<EquipmentGoods>().ClickSelection();
    }

    void Update()
    {
        // Runs every frame, so both the countdown labels and the timed reroll are checked each
        // frame.
        Countdown();
    }

    /// <summary>
    /// Re-reads the coin and diamond balances into Gold and Diamond and their labels. It shows at
    /// most one VIP badge by scaling it to 1 and the other to 0, and VIP1 wins when both flags are
    /// set. Purchases and refreshes call it afterwards so the shown balances follow each deduction.
    /// </summary>
    public void SetInitialInfo()
    {
        Gold = GameInfo.localPlayer.Coin;
        Diamond = GameInfo.localPlayer.Diamond;
        Gold_Num.Text = Gold.ToString();
        Diamond_Num.Text = Diamond.ToString();
        if (GameInfo.localPlayer.OOVIP1)
        {
            VIP1.transform.localScale = new Vector3(1f, 1f, 1f);
            VIP2.transform.localScale = new Vector3(0f, 0f, 0f);
        }
        else if (GameInfo.localPlayer.OOVIP2)
        {
            VIP2.transform.localScale = new Vector3(1f, 1f, 1f);
            VIP1.transform.localScale = new Vector3(0f, 0f, 0f);
        }
        else
        {
            VIP1.transform.localScale = new Vector3(0f, 0f, 0f);
            VIP2.transform.localScale = new Vector3(0f, 0f, 0f);
        }
    }
    /// <summary>
    /// Deducts coins only when the cached Gold is strictly greater than the amount, so an equal
    /// amount is not deducted. The new balance goes to APlayer.Encrypt with COIN_ID before the
    /// field itself changes, the same order the purchase methods use.
    /// </summary>
    void SetMoneyData(int gold)
    {
        if (Gold > gold)
        {
            APlayer.Encrypt(GameInfo.localPlayer.Coin - gold, APlayer.COIN_ID);
            GameInfo.localPlayer.Coin = GameInfo.localPlayer.Coin - gold;
        }
    }
    void ClickDone()
    {
        Dialogs.Dismiss();
    }

    //设置装备商店物品选中
    public void SetCurrentSelectObj(UIPanelTab Obj)
    {
        CurrentSelectObj = Obj;
        // Runs after the new tab is stored, so the comparison inside uses the new selection.
        CheckObjState();
    }

    //将物品增加至装备商店物品组
    public void AddSelectObjGroup(UIPanelTab Obj)
    {
        // Duplicates are not filtered; a tab added twice is visited twice by CheckObjState.
        SelectObjGroup.Add(Obj);
    }
    //检查装备商店物品选中状态
    void CheckObjState()
    {
        // Puts every registered tab except the current one into state 1 and leaves the current
        // tab's state untouched.
        for (int i = 0; i < SelectObjGroup.Count; i++)
        {
            if (SelectObjGroup[i] != null && CurrentSelectObj != SelectObjGroup[i])
            {
                SelectObjGroup[i].SetState(1);
            }
        }
    }

    /// <summary>
    /// Starts a paid refresh. With at least one diamond, the refresh tip grows over half a second
    /// and iTween then calls a method named SendToEquipmentStore on the tip object. With none, the
    /// failure view of the store dialog is shown and HideBuyTip closes it one second later. The
    /// guard flag stays set until one of those hide methods clears it.
    /// </summary>
    public void ClickRefresh()
    {
        GameInfo.CheckData();
        if(!IsB_RefreshDown)
        {
            IsB_RefreshDown = true;
            // Any positive balance passes, which covers the single diamond that Refresh deducts.
            if (GameInfo.localPlayer.Diamond >0)
            {
                iTween.ScaleTo(RefreshTip, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad, "oncomplete", "SendToEquipmentStore"));
            }
            else
            {
                Invoke("HideBuyTip", 1f);
                StoreDialog.transform.FindChild("PurchaseSuccess").transform.localScale = new Vector3(0f, 0f, 0f);
                StoreDialog.transform.FindChild("PurchaseFailed").transform.localScale = new Vector3(1f, 1f, 1f);
                iTween.ScaleTo(StoreDialog, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
            }
        }
    }
    /// <summary>
    /// Shrinks the tip after a one-second delay and schedules Refresh for one second from now, so
    /// the reroll happens as the tip starts to close. The guard is cleared at once, before Refresh
    /// runs.
    /// </summary>
    public void HideRefreshTip()
    {
        iTween.ScaleTo(RefreshTip, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad,"delay",1f));
        Invoke("Refresh", 1f);
        IsB_RefreshDown = false;
    }
    /// <summary>
    /// Closes the store dialog over half a second. It also clears the refresh guard, because the
    /// no-diamond path of ClickRefresh ends here.
    /// </summary>
    void HideBuyTip()
    {
        iTween.ScaleTo(StoreDialog, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
        IsB_RefreshDown = false;
    }
    /// <summary>
    /// Rerolls all eight offers, then charges one diamond and redraws the balances; for example, 5
    /// diamonds become 4. Equipment already saves the new offers and selects the first slot, and
    /// the final ClickSelection repeats that selection after the balances change.
    /// </summary>
    public void Refresh()
    {
        Equipment();
        Dialogs.Dismiss();
        // Encrypt receives the new diamond count before the field is assigned, as in the purchase
        // methods.
        APlayer.Encrypt(GameInfo.localPlayer.Diamond - 1, APlayer.DIAMOND_ID);
        GameInfo.localPlayer.Diamond = GameInfo.localPlayer.Diamond - 1;
		SetInitialInfo();
		Goods[0].GetComponent<EquipmentGoods>().ClickSelection();
    }

    /// <summary>
    /// Rolls eight new offers. The tier lists are filtered to a level window, and each tier gets a
    /// weight: Mid is a fifth of Low and High a tenth of Mid. Empty tiers are left out of the total
    /// and the weights are normalised; each draw then picks a tier with a uniform number and a name
    /// within that tier. Each chosen name then gets a currency and price, is drawn into its slot,
    /// and the set is saved to the player.
    /// </summary>
    void Equipment()
    {
        result.Clear();
        // The level comes from the insect at index BeginUIController.ScrollItem in
        // PlayerDataController.UnLockInsect.
        int CurOOPlayerLevel = PlayerDataController.UnLockInsect[BeginUIController.ScrollItem].Level;
        List<string> LowChangeRandom = new List<string>(); 
        int LowLevel = 0;
        // From level 20 upward the window is level-20 to level+20; below 20 it is level to
        // level+20. Example: level 25 gives 5 to 45, and level 12 gives 12 to 32.
        if (CurOOPlayerLevel >= 20)
        {
            LowLevel = CurOOPlayerLevel - 20;
        }
        else
        {
            LowLevel = CurOOPlayerLevel;
        }
        int HighLevel = CurOOPlayerLevel + 20;
        LowChangeRandom = ReturnEquipmentName("Low", LowLevel, HighLevel);
        // 100 / count is integer division done before conversion to double, and Math.Max keeps an
        // empty list from dividing by zero. Example: 3 Low names give 33, so Mid is 6.6 and High
        // is 0.66.
        double LowProbability = 100 / Math.Max(LowChangeRandom.Count, 1);
        //总概率
        double TotalProbability = 0;
        if (LowChangeRandom.Count > 0)
        {
            TotalProbability += LowProbability;
        }
        List<string> MidChangeRandom = new List<string>();
        MidChangeRandom = ReturnEquipmentName("Mid", LowLevel, HighLevel);
        double MidProbability = LowProbability / 5;
        if (MidChangeRandom.Count > 0)
        {
            TotalProbability += MidProbability;
        }
        List<string> HighChangeRandom = new List<string>();
        HighChangeRandom = ReturnEquipmentName("High", LowLevel, HighLevel);
        double HighProbability = MidProbability / 10;
        if (HighChangeRandom.Count > 0)
        {
            TotalProbability += HighProbability;
        }
        // Normalises the weights. Continuing the example with all tiers present, the total is
        // 40.26, which gives about 0.820 Low, 0.164 Mid and 0.016 High. An empty Low tier forces
        // its share to 0, so no draw lands in Low.
        LowProbability = LowChangeRandom.Count > 0 ? LowProbability / TotalProbability : 0;
        MidProbability /= TotalProbability;
        HighProbability /= TotalProbability;
        // Drawing repeats until eight names are collected; a duplicate draw adds nothing and the
        // loop tries again, unless the tiers hold fewer than eight distinct names.
        bool allowRepeat = LowChangeRandom.Concat(MidChangeRandom).Concat(HighChangeRandom).Distinct().Count() < 8;
        while (result.Count < 8)
        {
            // A new System.Random is seeded from StarControl.GetRandomSeed on each pass, and that
            // one instance supplies both the tier roll and the index within the tier.
            System.Random random = new System.Random(StarControl.GetRandomSeed());
            double relValue = random.NextDouble();
            // The bands use strict comparisons, so a roll exactly on a boundary matches no branch
            // and the loop simply draws again.
            if (relValue < LowProbability)
            {
                int valLow = random.Next(0, LowChangeRandom.Count);
                if(!result.Contains(LowChangeRandom[valLow]) || allowRepeat)
                {
                    result.Add(LowChangeRandom[valLow]);
                }
                    
            }
            else if (relValue > LowProbability && relValue < LowProbability + MidProbability)
            {
                int valMid = random.Next(0, MidChangeRandom.Count);
                if (!result.Contains(MidChangeRandom[valMid]) || allowRepeat)
                {
                    result.Add(MidChangeRandom[valMid]);
                }
                    
            }
            else if(relValue > (LowProbability + MidProbability) && relValue <1)
            {
                int valHigh = random.Next(0, HighChangeRandom.Count);
                if (!result.Contains(HighChangeRandom[valHigh]) || allowRepeat)
                {
                    result.Add(HighChangeRandom[valHigh]);
                }
                    
            }
        }
        // Decodes each chosen name the same way CreateEqGroup does, then rolls its currency.
        for(int i = 0;i<8;i++)
        {
            string s1 = result[i].Substring(0, 1);
            string s2 = result[i].Substring(1, result[i].Length - 1);
            EquipmentTable et = new EquipmentTable();
            if (s1 == "L")
            {
                et = EquipmentTable.GetLowEquipmentInfo(s2);
            }
            else if (s1 == "M")
            {
                et = EquipmentTable.GetMidEquipmentInfo(s2);
            }
            else if (s1 == "H")
            {
                et = EquipmentTable.GetHighEquipmentInfo(s2);
            }
            System.Random valRandom = new System.Random(StarControl.GetRandomSeed());
            // Next(1, 11) yields 1 to 10. Values 1 to 3, a 3 in 10 chance, sell for gold at the
            // table price; values 4 to 10 sell for diamonds.
            int equipVal = valRandom.Next(1, 11);
            if(equipVal<=3)
            {
                Goods[i].GetComponent<EquipmentGoods>().price = (int)et.Price; 
                Goods[i].GetComponent<EquipmentGoods>().IsGold = true;
                Goods[i].GetComponent<EquipmentGoods>().IsDiamond = false;
            }
            else
            {
                // The table price is cast to int and then divided by 50 with integer division,
                // with a floor of 1 diamond. Example: 120 gives 2, and 40 gives 0, which is raised
                // to 1.
                Goods[i].GetComponent<EquipmentGoods>().price = (int)et.Price/50;
                if((int)et.Price/50 < 1)
                {
                    Goods[i].GetComponent<EquipmentGoods>().price = 1;
                }
                Goods[i].GetComponent<EquipmentGoods>().IsDiamond = true;
                Goods[i].GetComponent<EquipmentGoods>().IsGold = false;
            }
			// New offers start unsold.
			Goods[i].GetComponent<EquipmentGoods>().IsUse = false;
			Goods[i].GetComponent<EquipmentGoods>().SetGoodsInfo(et);
        }
        // Saving here keeps EquipmentStoreBox in step with the new slots, so Start can restore
        // them later.
        SaveEqGroup();
        Goods[0].GetComponent<EquipmentGoods>().ClickSelection();
    }
    /// <summary>
    /// Writes the eight current offers into EquipmentStoreBox. When result is empty, as after a
    /// restore by CreateEqGroup, the encoded names are first rebuilt from each slot's ET.Level: 1
    /// gives L, 2 gives M and 3 gives H. A level outside 1 to 3 stores an empty name for that slot.
    /// </summary>
    public void SaveEqGroup()
    {
        if (result.Count == 0)
        {
            for (int i = 0; i < 8; i++)
            {
                string name = string.Empty;
                switch (Goods[i].GetComponent<EquipmentGoods>().ET.Level)
                {
                    case 1:
                        name = "L" + Goods[i].GetComponent<EquipmentGoods>().ET.Name;
                        break;
                    case 2:
                        name = "M" + Goods[i].GetComponent<EquipmentGoods>().ET.Name;
                        break;
                    case 3:
                        name = "H" + Goods[i].GetComponent<EquipmentGoods>().ET.Name;
                        break;
                    default:
                        break;
                }
                result.Add(name);
            }
        }
        // Cleared and refilled with eight new entries, so whatever the box held before is replaced
        // rather than merged.
        GameInfo.localPlayer.EquipmentStoreBox.Clear();
        for (int i = 0; i < 8; i++)
        {
            Assets.OO.Script_OO.Culture.EquipmentStore es = new Assets.OO.Script_OO.Culture.EquipmentStore();
            GameInfo.localPlayer.EquipmentStoreBox.Add(es);
        }
        for (int i = 0; i < 8; i++)
        {
            // Names come from result by index while price and flags come from the slot, so result
            // must hold the names in slot order.
            GameInfo.localPlayer.EquipmentStoreBox[i].Name = result[i];
            GameInfo.localPlayer.EquipmentStoreBox[i].Price = Goods[i].GetComponent<EquipmentGoods>().price;
            GameInfo.localPlayer.EquipmentStoreBox[i].IsDiamond = Goods[i].GetComponent<EquipmentGoods>().IsDiamond;
            GameInfo.localPlayer.EquipmentStoreBox[i].IsGold = Goods[i].GetComponent<EquipmentGoods>().IsGold;
            GameInfo.localPlayer.EquipmentStoreBox[i].IsUse = Goods[i].GetComponent<EquipmentGoods>().IsUse;
        }
    }
    /// <summary>
    /// Reads the XML resource named by the tier plus "Equipment". It returns the EN text of each
    /// child whose RandomSeed lies between LowLevel and HighLevel inclusive, prefixed with the tier
    /// letter. A tier string other than Low, Mid or High adds nothing, and int.Parse throws on a
    /// RandomSeed that is not a whole number.
    /// </summary>
    private List<string> ReturnEquipmentName(string name, int LowLevel, int HighLevel)
    {
        List<string> Result = new List<string>();
        System.Security.SecurityElement SE = XMLRead.MonoXMLRead(name + "Equipment");
        foreach (System.Security.SecurityElement emt in SE.Children)
        {
            if (int.Parse(emt.SearchForChildByTag("RandomSeed").Text) >= LowLevel && int.Parse(emt.SearchForChildByTag("RandomSeed").Text) <= HighLevel)
            {
                if (name == "Low")
                {
                    Result.Add("L" + emt.SearchForChildByTag("EN").Text);
                }
                else if (name == "Mid")
                {
                    Result.Add("M" + emt.SearchForChildByTag("EN").Text);
                }
                else if (name == "High")
                {
                    Result.Add("H" + emt.SearchForChildByTag("EN").Text);
                }
            }
        }
        return Result;
    }
    /// <summary>
    /// Buys the selected offer into GameInfo.localPlayer.Equipments through AddSelection. The
    /// dialog opens, and HideBuyTip is scheduled one second later, whatever the outcome; only the
    /// success or failure view inside the dialog differs. The balance must exceed Price strictly,
    /// so a balance equal to the price fails here, unlike SendToBuy.
    /// </summary>
    public void MainShopBuy()
    {
        Invoke("HideBuyTip", 1f);
        iTween.ScaleTo(StoreDialog, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
        if (IsDiamond)
        {
            if (GameInfo.localPlayer.Diamond > Price)
            {
                StoreDialog.transform.FindChild("PurchaseSuccess").transform.localScale = new Vector3(1f, 1f, 1f);
                StoreDialog.transform.FindChild("PurchaseFailed").transform.localScale = new Vector3(0f, 0f, 0f);
                AddSelection(cureq);
                // The slot is marked used and the buy button hidden; IsUse is what SaveEqGroup
                // stores, so the sold mark persists with the offers.
                curObj.GetComponent<EquipmentGoods>().IsUse = true;
                Store_Buy.transform.localScale = new Vector3(0f, 0f, 0f);
                curObj.transform.Find("CanNotBugBP").transform.localScale = new Vector3(1f, 1f, 1f);
                // VIP1 pays 80% and VIP2 pays 50% of Price, truncated by the int cast, while the
                // balance check above uses the full Price. Example: a Price of 7 costs 5 for VIP1
                // and 3 for VIP2.
                if (GameInfo.localPlayer.OOVIP1)
                {
                    APlayer.Encrypt(GameInfo.localPlayer.Diamond - (int)(Price * 0.8), APlayer.DIAMOND_ID);
                    GameInfo.localPlayer.Diamond = GameInfo.localPlayer.Diamond - (int)(Price * 0.8);
                }
                else if (GameInfo.localPlayer.OOVIP2)
                {
                    APlayer.Encrypt(GameInfo.localPlayer.Diamond - (int)(Price * 0.5), APlayer.DIAMOND_ID);
                    GameInfo.localPlayer.Diamond = GameInfo.localPlayer.Diamond - (int)(Price * 0.5);
                }
                else
                {
                    APlayer.Encrypt(GameInfo.localPlayer.Diamond - Price, APlayer.DIAMOND_ID);
                    GameInfo.localPlayer.Diamond = GameInfo.localPlayer.Diamond - Price;
                }

                // MagicStart is set on the first purchase of an item of level 2 or higher, and
                // AbilityUpgrade on the first purchase of any kind. Both only move from 0 to 1.
                if (GameInfo.localPlayer.PlayerAchievement.MagicStart == 0 && cureq.Level >= 2)
                {
                    GameInfo.localPlayer.PlayerAchievement.MagicStart = 1;
                }
                if (GameInfo.localPlayer.PlayerAchievement.AbilityUpgrade == 0)
                {
                    GameInfo.localPlayer.PlayerAchievement.AbilityUpgrade = 1;
                }
                SetInitialInfo();
            }
            else
            {
                StoreDialog.transform.Find("PurchaseSuccess").transform.localScale = new Vector3(0f, 0f, 0f);
                StoreDialog.transform.Find("PurchaseFailed").transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
        else
        {
            // Any offer not marked as diamond is paid for in coins.
            if (GameInfo.localPlayer.Coin > Price)
            {
                StoreDialog.transform.FindChild("PurchaseSuccess").transform.localScale = new Vector3(1f, 1f, 1f);
                StoreDialog.transform.FindChild("PurchaseFailed").transform.localScale = new Vector3(0f, 0f, 0f);
                AddSelection(cureq);
                curObj.GetComponent<EquipmentGoods>().IsUse = true;
                Store_Buy.transform.localScale = new Vector3(0f, 0f, 0f);
                curObj.transform.Find("CanNotBugBP").transform.localScale = new Vector3(1f, 1f, 1f);
                if (GameInfo.localPlayer.OOVIP1)
                {
                    APlayer.Encrypt(GameInfo.localPlayer.Coin - (int)(Price * 0.8), APlayer.COIN_ID);
                    GameInfo.localPlayer.Coin = GameInfo.localPlayer.Coin - (int)(Price * 0.8);
                }
                else if (GameInfo.localPlayer.OOVIP2)
                {
                    APlayer.Encrypt(GameInfo.localPlayer.Coin - (int)(Price * 0.5), APlayer.COIN_ID);
                    GameInfo.localPlayer.Coin = GameInfo.localPlayer.Coin - (int)(Price * 0.5);
                }
                else
                {
                    APlayer.Encrypt(GameInfo.localPlayer.Coin - Price, APlayer.COIN_ID);
                    GameInfo.localPlayer.Coin = GameInfo.localPlayer.Coin - Price;
                }

                if (GameInfo.localPlayer.PlayerAchievement.MagicStart == 0 && cureq.Level >= 2)
                {
                    GameInfo.localPlayer.PlayerAchievement.MagicStart = 1;
                }
                if (GameInfo.localPlayer.PlayerAchievement.AbilityUpgrade == 0)
                {
                    GameInfo.localPlayer.PlayerAchievement.AbilityUpgrade = 1;
                }
                SetInitialInfo();
            }
            else
            {
                StoreDialog.transform.Find("PurchaseSuccess").transform.localScale = new Vector3(0f, 0f, 0f);
                StoreDialog.transform.Find("PurchaseFailed").transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
    }
    //将购买的装备加入列表
    public void AddSelection(EquipmentTable eq)
    {
        // Copies the table entry field by field into a new Equipment, renaming where the two types
        // differ; for example, BurstingProbability becomes CritProbability and BurstingForce
        // becomes ExplosionKilledForce. It then appends the copy to the player's list without
        // checking for duplicates.
        Equipment eqinfo = new Equipment();

        eqinfo.Id = eq.Id;
        eqinfo.Name = eq.Name;
        eqinfo.Price = eq.Price;
        eqinfo.Level = eq.Level;
        eqinfo.Type = eq.Type;
        eqinfo.StrengthenTimes = eq.StrengthenTime;
        eqinfo.StrengthenCounts = eq.StrengthenCount;
        eqinfo.AttackForce = eq.Attack;
        eqinfo.Defense = eq.Defense;
        eqinfo.RandomSeed = eq.RandomSeed;
        eqinfo.WarInsectID = eq.InsectID;
        eqinfo.ExplosionKilledForce = eq.BurstingForce;
        eqinfo.BatterForce = eq.BatterForce;
        eqinfo.CritProbability = eq.BurstingProbability;
        eqinfo.BatterProbability = eq.BattergProbability;
        eqinfo.SkillsProbability = eq.SkillsProbability;
        eqinfo.LifeValue = eq.Life;
        eqinfo.StrengthenSucceed = eq.StrengthenScucess;
        // IsSuit is stored as 1 or 0.
        eqinfo.IsSuit = eq.IsSuit?1:0;
        eqinfo.UseLevel = eq.UseLevel;

        GameInfo.localPlayer.Equipments.Add(eqinfo);
    }
	/// <summary>
	/// Same purchase flow as MainShopBuy, with two differences. A balance equal to Price is enough
	/// here, and the item goes to the EquipmentSelectionController under
	/// Culture/Equipment_UI/Equipment_Selection_Controller instead of this class's AddSelection.
	/// </summary>
	public void SendToBuy()
    {
        GameInfo.CheckData();
        Invoke("HideBuyTip", 1f);
        iTween.ScaleTo(StoreDialog, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
        if (IsDiamond)
        {
            if (GameInfo.localPlayer.Diamond >=Price)
            {
                StoreDialog.transform.FindChild("PurchaseSuccess").transform.localScale = new Vector3(1f, 1f, 1f);
                StoreDialog.transform.FindChild("PurchaseFailed").transform.localScale = new Vector3(0f, 0f, 0f);
                // GameObject.Find only returns active objects, so this lookup needs the Culture
                // object to be active at purchase time.
                GameObject.Find("Culture").transform.Find("Equipment_UI").transform.Find("Equipment_Selection_Controller").GetComponent<EquipmentSelectionController>().AddSelection(cureq);
                curObj.GetComponent<EquipmentGoods>().IsUse = true;
                Store_Buy.transform.localScale = new Vector3(0f, 0f, 0f);
                curObj.transform.Find("CanNotBugBP").transform.localScale = new Vector3(1f, 1f, 1f);
                // Same discount rules as MainShopBuy: 80% for VIP1 and 50% for VIP2, truncated to
                // int.
                if (GameInfo.localPlayer.OOVIP1)
                {
                    APlayer.Encrypt(GameInfo.localPlayer.Diamond - (int)(Price * 0.8), APlayer.DIAMOND_ID);
                    GameInfo.localPlayer.Diamond = GameInfo.localPlayer.Diamond - (int)(Price * 0.8);
                }
                else if (GameInfo.localPlayer.OOVIP2)
                {
                    APlayer.Encrypt(GameInfo.localPlayer.Diamond - (int)(Price * 0.5), APlayer.DIAMOND_ID);
                    GameInfo.localPlayer.Diamond = GameInfo.localPlayer.Diamond - (int)(Price * 0.5);
                }
                else
                {
                    APlayer.Encrypt(GameInfo.localPlayer.Diamond - Price, APlayer.DIAMOND_ID);
                    GameInfo.localPlayer.Diamond = GameInfo.localPlayer.Diamond - Price;
                }
                if (GameInfo.localPlayer.PlayerAchievement.MagicStart == 0 && cureq.Level >= 2)
                {
                    GameInfo.localPlayer.PlayerAchievement.MagicStart = 1;
                }
                if (GameInfo.localPlayer.PlayerAchievement.AbilityUpgrade == 0)
                {
                    GameInfo.localPlayer.PlayerAchievement.AbilityUpgrade = 1;
                }
                SetInitialInfo();
            }
            else
            {
                StoreDialog.transform.FindChild("PurchaseSuccess").transform.localScale = new Vector3(0f, 0f, 0f);
                StoreDialog.transform.FindChild("PurchaseFailed").transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
        else
        {
            if (GameInfo.localPlayer.Coin >=Price)
            {
                StoreDialog.transform.FindChild("PurchaseSuccess").transform.localScale = new Vector3(1f, 1f, 1f);
                StoreDialog.transform.FindChild("PurchaseFailed").transform.localScale = new Vector3(0f, 0f, 0f);
                GameObject.Find("Culture").transform.Find("Equipment_UI").transform.Find("Equipment_Selection_Controller").GetComponent<EquipmentSelectionController>().AddSelection(cureq);
                curObj.GetComponent<EquipmentGoods>().IsUse = true;
                Store_Buy.transform.localScale = new Vector3(0f, 0f, 0f);
                curObj.transform.Find("CanNotBugBP").transform.localScale = new Vector3(1f, 1f, 1f);
                if (GameInfo.localPlayer.OOVIP1)
                {
                    APlayer.Encrypt(GameInfo.localPlayer.Coin - (int)(Price * 0.8), APlayer.COIN_ID);
                    GameInfo.localPlayer.Coin = GameInfo.localPlayer.Coin - (int)(Price * 0.8);
                }
                else if (GameInfo.localPlayer.OOVIP2)
                {
                    APlayer.Encrypt(GameInfo.localPlayer.Coin - (int)(Price * 0.5), APlayer.COIN_ID);
                    GameInfo.localPlayer.Coin = GameInfo.localPlayer.Coin - (int)(Price * 0.5);
                }
                else
                {
                    APlayer.Encrypt(GameInfo.localPlayer.Coin - Price, APlayer.COIN_ID);
                    GameInfo.localPlayer.Coin = GameInfo.localPlayer.Coin - Price;
                }

                if (GameInfo.localPlayer.PlayerAchievement.MagicStart == 0 && cureq.Level >= 2)
                {
                    GameInfo.localPlayer.PlayerAchievement.MagicStart = 1;
                }
                if (GameInfo.localPlayer.PlayerAchievement.AbilityUpgrade == 0)
                {
                    GameInfo.localPlayer.PlayerAchievement.AbilityUpgrade = 1;
                }
                SetInitialInfo();
            }
            else
            {
                StoreDialog.transform.Find("PurchaseSuccess").transform.localScale = new Vector3(0f, 0f, 0f);
                StoreDialog.transform.Find("PurchaseFailed").transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
    }
    /// <summary>
    /// Opens the store dialog; once its grow tween ends, iTween calls a method named
    /// SendToEquipmentStore on the dialog object.
    /// </summary>
    void Buy()
    {
        iTween.ScaleTo(StoreDialog, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad,"oncomplete","SendToEquipmentStore"));
    }
    /// <summary>
    /// When the timer is stopped, rolls new offers and restarts the timer from the current time of
    /// day. Otherwise it shows CountdownController.EqStore.TotalSeconds as zero-padded minutes and
    /// seconds; for example, 125 seconds shows 02 and 05. A negative count leaves the labels
    /// unchanged, and minutes above 99 print with more digits.
    /// </summary>
    void Countdown()
    {
        if (!CountdownController.EqStore.IsRefreshTime)
        {
            Equipment();
            CountdownController.EqStore.StartTime = DateTime.Now.TimeOfDay;
            CountdownController.EqStore.IsRefreshTime = true;
        }
        else if (CountdownController.EqStore.TotalSeconds >= 0)
        {
            int min = CountdownController.EqStore.TotalSeconds / 60;       //获取分
            int sec = CountdownController.EqStore.TotalSeconds % 60;   //获取秒
            if (min < 10)
            {
                Minute_Num.Text = "0" + min.ToString();
            }
            else
            {
                Minute_Num.Text = min.ToString();
            }
            if (sec < 10)
            {
                Seconds_Num.Text = "0" + sec.ToString();
            }
            else
            {
                Seconds_Num.Text = sec.ToString();
            }
        }
    }
    /// <summary>
    /// Called when an offer is selected. It records the item, price and slot object that the
    /// purchase methods act on, shows the matching currency icon, shows the buy button unless the
    /// slot is sold, and fills the detail panel. Type 1 items list attack, bursting force and
    /// batter force in the first property rows. Other types list defense and life there, and up to
    /// three probabilities prefixed with "+" in the second rows.
    /// </summary>
    public void SetEquipmentInfo(EquipmentTable et, int price,bool gold,bool diamond,bool isuse,GameObject obj)
    {
        cureq = et; Price = price;
        curObj = obj;
        // If gold and diamond are both false, IsGold and IsDiamond keep the previous selection's
        // values; if both are true, the diamond branch runs last and wins.
        if (gold)
        {
            Gold_Min.transform.localScale = new Vector3(1f, 1f, 1f);
            Diamond_Min.transform.localScale = new Vector3(0f, 0f, 0f);
            IsDiamond = false;
            IsGold = true;
        }
        if (diamond)
        {
            Diamond_Min.transform.localScale = new Vector3(1f, 1f, 1f);
            Gold_Min.transform.localScale = new Vector3(0f, 0f, 0f);
            IsDiamond = true;
            IsGold = false;
        }
        if (isuse)
        {
            Store_Buy.transform.localScale = new Vector3(0f, 0f, 0f);
        }
        else
        {
            Store_Buy.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        List<string> info = new List<string>();
        // Index 0 of the returned list is used as the display name and index 2 as the category
        // text.
        info = EquipmentTable.GetEquipmentChineseInfo(et.Name, et.Type, et.Level);
        Texture icon = EquipmentTable.GetEquipmentIconTex(et.TexName);
        Icon.renderer.material.SetTexture("_MainTex", icon);
        Eq_Type.Text = "类别：" + info[2];
        Eq_Price.Text = "价格：" + price.ToString();
        Eq_F_StrengtheningCount.Text = et.StrengthenTime.ToString();
        F_Level.Text = et.UseLevel.ToString();
        List<string> Property1Info = new List<string>();
        List<string> Property2Info = new List<string>();
        List<int> Property1FInfo = new List<int>();
        List<int> Property2FInfo = new List<int>();
        if (et.Type == 1)
        {
            if (et.Attack > 0)
            {
                Property1Info.Add("攻击力：");
                Property1FInfo.Add(et.Attack);
            }
            if (et.BurstingForce > 0)
            {
                Property1Info.Add("爆杀力：");
                Property1FInfo.Add(et.BurstingForce);
            }
            if (et.BatterForce > 0)
            {
                Property1Info.Add("连击力：");
                Property1FInfo.Add(et.BatterForce);
            }
        }
        else
        {
            if (et.Defense > 0)
            {
                Property1Info.Add("防御力：");
                Property1FInfo.Add(et.Defense);
            }
            if (et.Life > 0)
            {
                Property1Info.Add("生命力：");
                Property1FInfo.Add(et.Life);
            }
            if (et.BurstingProbability > 0)
            {
                Property2Info.Add("暴击概率：");
                Property2FInfo.Add(et.BurstingProbability);
            }
            if (et.BattergProbability > 0)
            {
                Property2Info.Add("连击概率：");
                Property2FInfo.Add(et.BattergProbability);
            }
            if (et.SkillsProbability > 0)
            {
                Property2Info.Add("技能概率：");
                Property2FInfo.Add(et.SkillsProbability);
            }
        }
        // A count of 0 or 3 falls to default and leaves these rows showing whatever the previous
        // selection set.
        switch (Property1Info.Count)
        {
            case 1:
                Eq_Property1.Text = Property1Info[0];
                Eq_F_Property1.Text = Property1FInfo[0].ToString();
                Eq_Property1.transform.localScale = new Vector3(1f, 1f, 1f);
                Eq_Property2.transform.localScale = new Vector3(0f, 0f, 0f);
                Eq_F_Property1.transform.localScale = new Vector3(1f, 1f, 1f);
                Eq_F_Property2.transform.localScale = new Vector3(0f, 0f, 0f);
                break;
            case 2:
                Eq_Property1.Text = Property1Info[0];
                Eq_F_Property1.Text = Property1FInfo[0].ToString();
                Eq_Property2.Text = Property1Info[1];
                Eq_F_Property2.Text = Property1FInfo[1].ToString();
                Eq_Property1.transform.localScale = new Vector3(1f, 1f, 1f);
                Eq_Property2.transform.localScale = new Vector3(1f, 1f, 1f);
                Eq_F_Property1.transform.localScale = new Vector3(1f, 1f, 1f);
                Eq_F_Property2.transform.localScale = new Vector3(1f, 1f, 1f);
                break;
            default:
                break;
        }
        // The second group is hidden explicitly when empty, which is the case for every Type 1
        // item. Three probabilities fall to default below and keep the earlier text and scale.
        if (Property2Info.Count == 0)
        {
            Eq_Property5.transform.localScale = new Vector3(0f, 0f, 0f);
            Eq_Property6.transform.localScale = new Vector3(0f, 0f, 0f);
            Eq_F_Property5.transform.localScale = new Vector3(0f, 0f, 0f);
            Eq_F_Property6.transform.localScale = new Vector3(0f, 0f, 0f);
        }
        switch (Property2Info.Count)
        {
            case 1:
                Eq_Property5.Text = Property2Info[0];
                Eq_F_Property5.Text = "+" + Property2FInfo[0].ToString();
                Eq_Property5.transform.localScale = new Vector3(1f, 1f, 1f);
                Eq_Property6.transform.localScale = new Vector3(0f, 0f, 0f);
                Eq_F_Property5.transform.localScale = new Vector3(1f, 1f, 1f);
                Eq_F_Property6.transform.localScale = new Vector3(0f, 0f, 0f);
                break;
            case 2:
                Eq_Property5.Text = Property2Info[0];
                Eq_F_Property5.Text = "+" + Property2FInfo[0].ToString();
                Eq_Property6.Text = Property2Info[1];
                Eq_F_Property6.Text = "+" + Property2FInfo[1].ToString();
                Eq_Property5.transform.localScale = new Vector3(1f, 1f, 1f);
                Eq_Property6.transform.localScale = new Vector3(1f, 1f, 1f);
                Eq_F_Property5.transform.localScale = new Vector3(1f, 1f, 1f);
                Eq_F_Property6.transform.localScale = new Vector3(1f, 1f, 1f);
                break;
            default:
                break;
        }
        // The level picks which of three name labels shows the name: G for level 1, B for level 2
        // and R for level 3. Any other level changes none of them.
        if (et.Level == 1)
        {
            Eq_G_Name.Text = info[0];
            Eq_G_Name.transform.localScale = new Vector3(1f, 1f, 1f);
            Eq_R_Name.transform.localScale = new Vector3(0f, 0f, 0f);
            Eq_B_Name.transform.localScale = new Vector3(0f, 0f, 0f);
        }
        else if (et.Level == 2)
        {
            Eq_B_Name.Text = info[0];
            Eq_B_Name.transform.localScale = new Vector3(1f, 1f, 1f);
            Eq_R_Name.transform.localScale = new Vector3(0f, 0f, 0f);
            Eq_G_Name.transform.localScale = new Vector3(0f, 0f, 0f);
        }
        else if (et.Level == 3)
        {
            Eq_R_Name.Text = info[0];
            Eq_R_Name.transform.localScale = new Vector3(1f, 1f, 1f);
            Eq_G_Name.transform.localScale = new Vector3(0f, 0f, 0f);
            Eq_B_Name.transform.localScale = new Vector3(0f, 0f, 0f);
        }
    }
    /// <summary>
    /// Saves the offers on quit so EquipmentStoreBox holds the current slots, including sold marks
    /// set since the last save.
    /// </summary>
    void OnApplicationQuit()
    {
        SaveEqGroup();
    }
}

/*
 * Drives the shop panel. SetInitialInfo copies the local player's coins and diamonds into the
 * labels and restores the overlay, loading indicator and VIP markers. Purchase handlers either
 * start a platform purchase behind the loading overlay or open a confirm dialog for diamond
 * spends. MengBan and the loading prefab are shown and hidden by setting localScale to one or
 * zero. loadingObj persists across visits, so a pending recharge can show its indicator again. The
 * shared static flags SceneInfo.IsRecharge and GameInfo.IsDestroy decide whether that indicator is
 * destroyed, shown again or recreated.
 */
using UnityEngine;
using Assets.OO.Script_OO.Culture;

public class PayUIController : MonoBehaviour {

    public SpriteText Diamond_Num;
    public SpriteText Gold_Num;
    public GameObject RemoveADS;
    public GameObject MengBan;
    public GameObject HP1Buy;
    public GameObject HP2Buy;
    public GameObject VIP1Buy;
    public GameObject VIP2Buy;
    public GameObject CanNotHP1Buy;
    public GameObject CanNotVIP1Buy;
    public UIScrollList ScrollList;
    private int Gold;
    private int Diamond;
    GameObject loadingObj;
    // Use this for initialization
    void Start () {
    }
    public void SetInitialInfo()
    {
        Gold = GameInfo.localPlayer.Coin;
        Diamond = GameInfo.localPlayer.Diamond;
        Gold_Num.Text = Gold.ToString();
        Diamond_Num.Text = Diamond.ToString();
        RemoveADS.transform.localScale = new Vector3(0, 0, 0);
        MengBan.transform.localScale = new Vector3(0, 0, 0);
        // When IsDestroy is set, a kept indicator is destroyed and the flag cleared; otherwise a
        // kept indicator, possibly hidden by HideLoading, is scaled back up.
        if (loadingObj != null && GameInfo.IsDestroy)
        {
            GameObject.Destroy(loadingObj);
            GameInfo.IsDestroy = false;
        }
        else if ( loadingObj!= null)
        {
            DisplayLoading();
        }
        // When a recharge is still marked in progress and no indicator is held, NetworkConnection
        // creates a fresh one and also raises the overlay.
        if (SceneInfo.IsRecharge && loadingObj == null)
        {
            NetworkConnection();
        }

        if (GameInfo.localPlayer.OOX2)
        {
        }
        if (GameInfo.localPlayer.OOX3)
        {
        }

        // VIP markers are applied after the loading logic; if both OOVIP1 and OOVIP2 are true,
        // SetVIP2Buy runs last and also marks the VIP1 item as unavailable.
        if (GameInfo.localPlayer.OOVIP1)
        {
            SetVIP1Buy();
  
        }


        if (GameInfo.localPlayer.OOVIP2)
        {
            SetVIP2Buy();
        }
        
    }

	// Update is called once per frame
	void Update () {
	}


    /// <summary>
    /// Each coin and diamond pack handler follows the same order: log an event, mark a recharge in
    /// progress, raise the overlay and indicator, then call MyPlugins.Buy with the pack index as a
    /// string, "0" to "3" for coins and "4" to "7" for diamonds.
    /// </summary>
    void Coin500()
    {
        MyPlugins.LogEvent("goto_buy500coins");
        SceneInfo.IsRecharge = true;
        NetworkConnection();
        MyPlugins.Buy("0");
    }
    void Coin1000()
    {
        MyPlugins.LogEvent("goto_buy1000coins");
        SceneInfo.IsRecharge = true;
        NetworkConnection();
        MyPlugins.Buy("1");
    }
    void Coin5000()
    {
        MyPlugins.LogEvent("goto_buy5000coins");
        SceneInfo.IsRecharge = true;
        NetworkConnection();
        MyPlugins.Buy("2");
    }
    void Coin10000()
    {
        MyPlugins.LogEvent("goto_buy10000coins");
        SceneInfo.IsRecharge = true;
        NetworkConnection();
        MyPlugins.Buy("3");
    }
    void Diamond50()
    {
        MyPlugins.LogEvent("goto_buy50Diamond");
        SceneInfo.IsRecharge = true;
        NetworkConnection();
        MyPlugins.Buy("4");
    }
    void Diamond100()
    {
        MyPlugins.LogEvent("goto_buy100Diamond");
        SceneInfo.IsRecharge = true;
        NetworkConnection();
        MyPlugins.Buy("5");
    }
    void Diamond250()
    {
        MyPlugins.LogEvent("goto_buy250Diamond");
        SceneInfo.IsRecharge = true;
        NetworkConnection();
        MyPlugins.Buy("6");
    }
    void Diamond500()
    {
        MyPlugins.LogEvent("goto_buy500Diamond");
        SceneInfo.IsRecharge = true;
        NetworkConnection();
        MyPlugins.Buy("7");
    }
    /// <summary>
    /// Diamond spends go ahead only when the balance reaches the price, and otherwise do nothing.
    /// The purchase kind, 1 to 5 across these handlers, is written to the shared GameInfo.BuyType
    /// before the dialog opens. For example, with 149 diamonds HPX2 does nothing, while VIP at 150
    /// goes ahead.
    /// </summary>
    void HPPlus5()
    {
        if (GameInfo.localPlayer.Diamond >= 25)
        {
            GameInfo.BuyType = 1;
            GameObject.Find("Dialogs").transform.Find("DialogsController").GetComponent<DialogsController>().WeatherToBuy();
            UCGameSdk.logEvent("Use_25Diamond_Buy_HPPlus5_Suc", true);
        }
    }
    void HPX2()
    {
        if (GameInfo.localPlayer.Diamond >= 150)
        {
            GameInfo.BuyType = 2;
            GameObject.Find("Dialogs").transform.Find("DialogsController").GetComponent<DialogsController>().WeatherToBuy();
            UCGameSdk.logEvent("Use_150Diamond_Buy_HPX2_Suc", true);
        }
    }
    void HPX3()
    {
        if (GameInfo.localPlayer.Diamond >= 400)
        {
            GameInfo.BuyType = 3;
            GameObject.Find("Dialogs").transform.Find("DialogsController").GetComponent<DialogsController>().WeatherToBuy();
            UCGameSdk.logEvent("Use_400Diamond_Buy_HPX3_Suc", true);
        }
    }
    void VIP()
    {
        if (GameInfo.localPlayer.Diamond >= 150)
        {
            GameInfo.BuyType = 4;
            GameObject.Find("Dialogs").transform.Find("DialogsController").GetComponent<DialogsController>().WeatherToBuy();
            UCGameSdk.logEvent("Use_150Diamond_Buy_VIP_Suc", true);
        }
    }
    void VIP_Super()
    {
        if (GameInfo.localPlayer.Diamond >= 500)
        {
            GameInfo.BuyType = 5;
            GameObject.Find("Dialogs").transform.Find("DialogsController").GetComponent<DialogsController>().WeatherToBuy();
            UCGameSdk.logEvent("Use_500Diamond_Buy_VIP_Super_Suc", true);
        }
    }
    /// <summary>
    /// Raises the overlay, then instantiates the loading prefab and keeps the newest instance in
    /// loadingObj, which SetInitialInfo, HideLoading and DestroyLoading act on.
    /// </summary>
    void NetworkConnection()
    {
        MengBan.transform.localScale = new Vector3(1, 1, 1);
        loadingObj = GameObject.Instantiate(Resources.Load("Prefabs/UI/loading")) as GameObject;
		loadingObj.transform.localPosition=new Vector3(0,0,-5);
    }
    public void DestroyLoading()
    {
        MengBan.transform.localScale = new Vector3(0, 0, 0);
        GameObject.Destroy(loadingObj);
    }
    /// <summary>
    /// Unlike DestroyLoading, this keeps loadingObj alive and only scales it and the overlay to
    /// zero, so SetInitialInfo can show it again through DisplayLoading. A null loadingObj leaves
    /// the overlay untouched.
    /// </summary>
    public void HideLoading()
    {
        if (loadingObj != null)
        {
            MengBan.transform.localScale = new Vector3(0, 0, 0);
            loadingObj.transform.localScale = new Vector3(0, 0, 0);
        }
    }
    /// <summary>
    /// Uses loadingObj without a null check; its only caller, SetInitialInfo, reaches it only after
    /// confirming loadingObj is non-null.
    /// </summary>
    void DisplayLoading()
    {
        MengBan.transform.localScale = new Vector3(1, 1, 1);      
        loadingObj.transform.localScale = new Vector3(1, 1, 1);
    }
   public void SetHP1Buy()
    {
    }
    public void SetHP2Buy()
    {
    }
    public void SetVIP1Buy()
    {
        VIP1Buy.transform.localScale = new Vector3(1, 1, 1);
        ScrollList.ScrollListTo(1);
    }
    /// <summary>
    /// Shows the VIP2 marker, marks the VIP1 item unavailable and scrolls the list to item index 1.
    /// </summary>
    public void SetVIP2Buy()
    {
        VIP2Buy.transform.localScale = new Vector3(1, 1, 1);
        SetCanNotVIP1Buy();
        ScrollList.ScrollListTo(1);
    }
    void SetCanNotHP1Buy()
    {
        CanNotHP1Buy.transform.localScale = new Vector3(1, 1, 1);
    }
    void SetCanNotVIP1Buy()
    {
        CanNotVIP1Buy.transform.localScale = new Vector3(1, 1, 1);
    }
}

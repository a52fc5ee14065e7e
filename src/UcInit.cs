/*
 * Drives the login screen. Start resets UCConfig, initialises UCGameSdk unless isTest is set, and
 * slides Login_Btn in with iTween. GetUcid posts a session id to the server; Update polls that
 * request each frame, stores the reply as the ucid, restores a saved server id and url from
 * PlayerPrefs, and marks the user logged in. Update also shows the login button only once the SDK
 * is initialised or in test mode.
 */
using UnityEngine;

public class UcInit : MonoBehaviour
{
	public enum INITSTATE{
		Login,
		Loading,
		Complete,
	}
	
	/// <summary>
	/// Static so the static GetUcid can start a request that Update later consumes; only one
	/// request is tracked, and a new call replaces it.
	/// </summary>
	static WWW _www = null;
	string responseText = string.Empty;
	// 游戏是否加载完毕
	public static bool isLoading = false;
	// 游戏是否开始
	public static bool isStart_Game = false;
	private Event e;
	
	private bool isTest;
	public static INITSTATE initState;
	
	private static string 
		sdkMessage = string.Empty;
			
	
	void Awake()
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		
	}
	// Use this for initialization
	void Start () 
	{
		_www = null;
		UCConfig.inited = false;
		UCConfig.logined = false;
		UCConfig.ucid = 0;
		
		if (!isTest)
		{	
			//打开debug
			UCGameSdk.setLogLevel (UCGameSdk.LogLevel.Info);
			//设置方向
			UCGameSdk.setOrientation (UCGameSdk.ScreenOrientation.AUTO);
			//参数必须和UC后台的一致
			UCGameSdk.initSDK (false, 
				UCGameSdk.UCOrientation.LANDSCAPE, 
				24473,
				514737, 
				UCConfig.serverid,
				UCConfig.servername,
				true,
				true);
		}
		
		Debug.Log ("init SDK");
		iTween.MoveTo (this.transform.FindChild ("Login_Btn").gameObject, iTween.Hash ("position", new Vector3 (0, -86.33f, -1f), "time", 1f,
				"easetype", iTween.EaseType.spring));
	}
	
	void FixedUpdate () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch (initState) 
		{
		case INITSTATE.Login:
			break;
		case INITSTATE.Loading:
			// Only Loading has an effect, setting isStart_Game on every frame it lasts.
			isStart_Game =  true;
			break;
		case INITSTATE.Complete:
			break;
		default:
			break;
		}
		if (_www != null && _www.isDone) 
		{
			responseText = _www.text;
			_www.Dispose();
			_www = null;
			// A blank or "-1" reply leaves logined unchanged; a non-numeric reply makes int.Parse
			// throw.
			if (responseText != null && responseText.Trim().Length > 0) 
			{
				if (responseText.Equals("-1")) 
				{
					return;	
				}
 				UCConfig.ucid = int.Parse(responseText.Trim());
				
				GameInfo.UcID = UCConfig.ucid;
				// Keys carry the ucid as suffix, so ucid 42 reads ServerID42 and ServerUrl42; both
				// must exist.
				if (PlayerPrefs.HasKey("ServerID" + UCConfig.ucid) && PlayerPrefs.HasKey("ServerUrl"+ UCConfig.ucid)) 
				{
					GameInfo.serverID = PlayerPrefs.GetInt("ServerID"+ UCConfig.ucid);
					GameInfo.serverUrl = PlayerPrefs.GetString("ServerUrl"+ UCConfig.ucid);
				}
				UCConfig.logined = true;
				sdkMessage += "/nok !!";
			}
		}
		
		
		
		if (UCConfig.inited || isTest) 
		{	
			// Visibility is toggled by scaling to 1 or 0 each frame.
			this.transform.FindChild ("Login_Btn").localScale = new Vector3 (1, 1, 1);
			this.transform.FindChild("circle").localScale = new Vector3(0,0,0);
		}
		 else 
		{
			this.transform.FindChild ("Login_Btn").localScale = new Vector3 (0, 0, 0);
			this.transform.FindChild("circle").localScale = new Vector3(1,1,1);
		} 
	}
	
	void OnGUI ()
	{
		e = Event.current;
	}
	
	/**
	 * 登录操作
	 */
	void Login()
	{
		// Test mode skips the SDK and moves straight to Loading.
		if (isTest)
		{
			UcInit.isLoading = true;
			UcInit.initState = UcInit.INITSTATE.Loading;
			UCConfig.logined = true;
		}else
		{	
			if (UCConfig.inited) 
			{
				Debug.Log("to login");
				UCGameSdk.login(false, string.Empty); 
			}else 
			{
				Debug.Log ("init sdk faill");
			}
		}
		
	}
	
	/**通过最新登陆的sid来获取该账户的ucid
	*/
	public static void GetUcid(string sid)
	{	
		// A null or blank sid starts no request.
		if (sid != null && sid.Trim().Length > 0) 
		{
			sdkMessage += "getucid sid" + sid;
			Debug.Log("get ucid");
			WWWForm GetUcidWWWForm = new WWWForm();
			GetUcidWWWForm.AddField("sid", sid.Trim());
			_www = new WWW (GameInfo.serverUrl + "sidInfoHandler.ashx", GetUcidWWWForm);
		}
	}
	
}

/*
 * Routes game calls to native platform code. Each public wrapper checks the running platform and,
 * on iOS, calls the matching function linked into the player through the "__Internal" import. Buy
 * and ShowFeedBackView also forward to Android classes. On any other platform the wrappers do
 * nothing. The class keeps no state, so the wrappers can be called in any order.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class MyPlugins {

	[DllImport("__Internal")]
	private static extern void _buy(string str);
	/// <summary>
	/// The two checks are separate ifs, but only one can match, so a purchase string reaches at
	/// most one back end and none in the editor or on desktop.
	/// </summary>
	public static void Buy(string str) 
	{	
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_buy(str);
		}

		if (Application.platform == RuntimePlatform.Android) {
			UCPay.Buy(str);
		}
	}
	
	[DllImport("__Internal")]
	public static extern void _initPlugin();
	public static void InitPlugin() 
	{	
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_initPlugin();
		}
	}
	
	[DllImport("__Internal")]
	public static extern void _showShareView();
	public static void ShowShareView() 
	{	
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_showShareView();
		}
	}
	
	[DllImport("__Internal")]
	public static extern void _showWebMoreApp();
	public static void ShowWebMoreApp() 
	{	
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_showWebMoreApp();
		}
	}
	
	[DllImport("__Internal")]
	public static extern void _showHandleMoreApp();
	public static void ShowHandleMoreApp() 
	{	
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_showHandleMoreApp();
		}
	}

	[DllImport("__Internal")]
	public static extern void _showBannerMoreApp();
	public static void ShowBannerMoreApp() 
	{	
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_showBannerMoreApp();
		}
	}

	[DllImport("__Internal")]
	public static extern void _hideBannerMoreApp();
	public static void HideBannerMoreApp() 
	{	
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_hideBannerMoreApp();
		}
	}

	[DllImport("__Internal")]
	public static extern void _showFeedBackView();
	/// <summary>
	/// Feedback is the only view also wired for Android, through a static call on UCGameSdk.
	/// </summary>
	public static void ShowFeedBackView() 
	{	
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_showFeedBackView();
		}
		
		if (Application.platform == RuntimePlatform.Android) {
			UCGameSdk.callFeedback();
		}
	}
	
	[DllImport("__Internal")]
	public static extern void _showYoumiOffer();
	public static void ShowYoumiOffer() 
	{	
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_showYoumiOffer();
		}
	}
	
	[DllImport("__Internal")]
	public static extern int _getYoumiPoints();
	/// <summary>
	/// Off iOS this returns 0, which callers cannot tell apart from a real balance of zero.
	/// </summary>
	public static int GetYoumiPoints() 
	{	
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return _getYoumiPoints();
		}
		return 0 ;
	}
	
	[DllImport("__Internal")]
	public static extern void _startFlurry();
	public static void StartFlurry() 
	{	
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_startFlurry();
		}
	}
	
	[DllImport("__Internal")]
	public static extern void _logEvent(string str);
	/// <summary>
	/// The event string is passed through unchanged, and only an iOS build records it.
	/// </summary>
	public static void LogEvent(string str) 
	{	
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_logEvent(str);
		}
	}
	
	[DllImport("__Internal")]
	public static extern void _scheduleNotice(string str);
	/// <summary>
	/// The notice string goes to native code as is, and nothing is parsed or checked here.
	/// </summary>
	public static void ScheduleNotice(string str) 
	{	
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_scheduleNotice(str);
		}
	}
	
	[DllImport("__Internal")]
	public static extern void _cancleNotice();
	public static void CancleNotice() 
	{	
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			_cancleNotice();
		}
	}
}

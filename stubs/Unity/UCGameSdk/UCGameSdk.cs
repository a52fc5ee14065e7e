// Stand-in for the UC game SDK (sign-in and billing) and its settings holder UCConfig. initSDK reports
// ready, login signs in this device's local account (one per data folder) and hands its sid, pay always
// answers unpaid (only a test's own call may make it answer paid); each answer goes, as the SDK's do, as a
// message to the game's callback receiver on the object "UcInit". The float button, feedback, log events
// and exit print what they were asked.
using System;
using UnityEngine;
using UnityEngine.StandIn;

public static class UCConfig
{
	public static bool inited;
	public static bool logined;
	public static int ucid;
	public static int serverid = 0;
	public static string servername = "";
}

public static class UCGameSdk
{
	public enum LogLevel { Debug, Info, Warn, Error }

	public enum ScreenOrientation { PORTRAIT, LANDSCAPE, AUTO }

	public enum UCOrientation { PORTRAIT, LANDSCAPE }

	/// <summary>The object holding the game's receiver of the SDK's answers.</summary>
	public const string CallbackObject = "UcInit";

	/// <summary>What pay answers; only the tests may set it (InternalsVisibleTo).</summary>
	internal static bool answerPaid;

	static void Answer(string callbackType, int code, string data)
	{
		string message = "{\"callbackType\":\"" + callbackType + "\",\"code\":" + code + ",\"data\":\"" + data + "\"}";
		Engine.SendMessage(GameObject.Find(CallbackObject), "OnUCGameSdkCallback", message);
	}

	static void Print(string what)
	{
		Console.WriteLine("[UC SDK] " + what);
	}

	public static void setLogLevel(LogLevel level) { }

	public static void setOrientation(ScreenOrientation orientation) { }

	public static void initSDK(bool debugMode, UCOrientation orientation, int cpId, int gameId, int serverId, string serverName, bool b1, bool b2)
	{
		Answer("init", 0, "");
	}

	/// <summary>Signs in this device's local account: the same user with the same data folder (INSECTSWAR_DATA, the
	/// device's storage) always gets the same sid, another data folder another account.</summary>
	public static void login(bool enableGameAccount, string gameAccountTitle)
	{
		string data = Environment.GetEnvironmentVariable("INSECTSWAR_DATA");
		Answer("login", 0, "local-" + Environment.UserName + (string.IsNullOrEmpty(data) ? "" : "@" + System.IO.Path.GetFullPath(data)));
	}

	public static void pay(bool allowContinuousPay, float amount, int serverId, string roleId, string roleName, string grade, string customInfo)
	{
		Print("pay " + amount + (answerPaid ? ": paid" : ": not paid"));
		Answer("pay", answerPaid ? 0 : -1, "");
	}

	public static void logEvent(string eventName, bool flag) { Print("logEvent " + eventName); }

	public static void createFloatButton() { Print("createFloatButton"); }

	public static void showFloatButton(double x, double y, bool visible) { Print("showFloatButton " + x + " " + y + " " + visible); }

	public static void destroyFloatButton() { Print("destroyFloatButton"); }

	public static void callFeedback() { Print("callFeedback"); }

	public static void exitSDK() { Print("exitSDK"); }
}

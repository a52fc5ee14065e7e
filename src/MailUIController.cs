/*
 * Lets the player send a short message to another player's ID for 1000 coins, then shows the
 * result. The ID and text come from touch keyboards read in Update, and Send passes both to
 * Notice.SendNotice and sets the static Sended. Update treats the static SendSucceed as "a result
 * is ready" and NoticeResult as whether it succeeded. It then shows the outcome, charges the coins
 * on success, and one second later hides the loading display and closes the mail panel.
 */
using Assets.InsectsWarGame;
using Assets.InsectsWarGame.Entity;
using UnityEngine;

public class MailUIController : MonoBehaviour
{
	public SpriteText F_ID;

	public SpriteText F_Text;

	private string sID = string.Empty;

	private string sText = string.Empty;

	private TouchScreenKeyboard keyboardText;

	private TouchScreenKeyboard keyboardID;

	private bool ButtonTextDown;

	private bool ButtonIDDown;

	public float space_time;

	public static bool Sended = false;

	public static bool SendSucceed;

	public static bool ShowResult;

    public static bool NoticeResult;

	public GameObject LackOfCoinDialog;

	private void Start()
	{
	}

	private void Update()
	{
		// In the editor the whole method returns here, including the result handling below.
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			return;
		}
		// The ID is cut to 7 characters here and the text to 50 below.
		if (ButtonIDDown && keyboardID.done && keyboardID.done)
		{
			sID = keyboardID.text;
			if (sID.Length > 7)
			{
				sID = sID.Substring(0, 7);
			}
			F_ID.Text = sID;
			ButtonIDDown = false;
		}
		if (ButtonTextDown && keyboardText.done)
		{
			sText = keyboardText.text;
			if (sText.Length > 50)
			{
				sText = sText.Substring(0, 50);
			}
			F_Text.Text = sText;
			ButtonTextDown = false;
		}
		if (!Sended)
		{
			return;
		}
		// Runs once per result because SendSucceed is cleared; coins are deducted only when
		// NoticeResult is true.
		if (SendSucceed)
		{
			ShowResult = true;
			SendSucceed = false;
            if (!NoticeResult)
            {
                GameObject.Find("Camera").GetComponent<ControlEngine>().ShowLoading(true, "Send Error!");
            }
            else
            {
                GameObject.Find("Camera").GetComponent<ControlEngine>().ShowLoading(true, "Send Succeed!");
                APlayer.Encrypt(GameInfo.localPlayer.Coin - 1000, APlayer.COIN_ID);
                GameInfo.localPlayer.Coin -= 1000;
            }

		}
		if (ShowResult)
		{
			space_time += Time.deltaTime;
			// The result stays on screen for just over 1 s; clearing Sended then allows another
			// message.
			if (space_time > 1f)
			{
				space_time = 0f;
				Sended = false;
				ShowResult = false;
				GameObject.Find("Camera").GetComponent<ControlEngine>().ShowLoading(false, string.Empty);
				GameObject.Find("OOUI").transform.Find("Main_UI_Panel").transform.Find("Battle_MapUI").transform.Find("BattleController")
					.GetComponent<OOUIControl>()
					.DismissMail_UI();
			}
		}
	}

	private void ClickButtonText()
	{
		// Only the most recently opened keyboard is read, because the other flag is cleared.
		ButtonTextDown = true;
		ButtonIDDown = false;
		keyboardText = new TouchScreenKeyboard(sText, TouchScreenKeyboardType.Default, true, false, false, false, string.Empty);
	}

	private void ClickButtonID()
	{
		ButtonIDDown = true;
		ButtonTextDown = false;
		keyboardID = new TouchScreenKeyboard(sID, TouchScreenKeyboardType.NumberPad, true, false, false, false, string.Empty);
	}

	private void Send()
	{
		if (!Sended)
		{
			// The 1000 check matches the charge taken on success. With enough coins but an empty
			// ID or text, nothing happens.
			if (GameInfo.localPlayer.Coin >= 1000)
			{
				if (!string.IsNullOrEmpty(sID) && !string.IsNullOrEmpty(sText))
				{
					try
					{
						// Sended is set before parsing; if parsing or sending throws, the error
						// result is shown and Sended is cleared once it has been shown.
						Sended = true;
						SendSucceed = false;
						string content = "玩家" + GameInfo.localPlayer.Id + "发送消息：" + sText;
						// The content puts the sender's Id in front of the typed text.
						Assets.InsectsWarGame.Entity.Notice.SendNotice(int.Parse(sID), content);
						GameObject.Find("Camera").GetComponent<ControlEngine>().ShowLoading(true, "SENDING.....");
					}
					catch
					{
						// NoticeResult false together with SendSucceed true is the pair that
						// Update reads as a finished, failed send.
						NoticeResult = false;
						SendSucceed = true;
					}
				}
			}
			else
			{
				LackOfCoinDialog.transform.localScale = new Vector3(1f, 1f, 1f);
			}
		}
	}

	private void CloseLackOfCoinDialog()
	{
		LackOfCoinDialog.transform.localScale = new Vector3(0f, 0f, 0f);
	}
}

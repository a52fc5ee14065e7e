/*
 * Handles the battle-find screen's four category tabs and its numeric ID entry. Each press handler
 * shows one BattleFindItem pressed, releases the other three, and stores the category in the
 * static GT. The typed ID goes to the static sID, so other code can read both without a reference
 * to this component. Click opens a number-pad keyboard, and Update copies its text once the player
 * finishes.
 */
using Entity;
using UnityEngine;

public class BattleFindController : MonoBehaviour
{
	public UIPanelTab Date_Tab;

	public UIPanelTab Dispute_Tab;

	public UIPanelTab Housework_Tab;

	public UIPanelTab Payment_Tab;

	public GameObject Date;

	public GameObject Dispute;

	public GameObject Housework;

	public GameObject Payment;

	public SpriteText F_ID;

	private TouchScreenKeyboard keyboard;

	private bool ButtonIDDown;

	public static string sID = string.Empty;
    public static GameType GT;

	private void Start()
	{
	}

	private void Update()
	{
		// In the editor no keyboard is read, so sID changes only on devices.
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
		{
			return;
		}
		if (ButtonIDDown && keyboard.done)
		{
			sID = keyboard.text;
			// Keeps the first 7 characters; for example, "123456789" becomes "1234567".
			if (sID.Length > 7)
			{
				sID = sID.Substring(0, 7);
			}
			F_ID.Text = sID;
			ButtonIDDown = false;
		}
	}

	private void DatePress()
	{
		Date.GetComponent<BattleFindItem>().Down();
		Dispute.GetComponent<BattleFindItem>().Up();
		Housework.GetComponent<BattleFindItem>().Up();
		Payment.GetComponent<BattleFindItem>().Up();
        // The Date tab maps to GameType.Friend.
        GT = GameType.Friend;
	}

	private void DisputePress()
	{
		Date.GetComponent<BattleFindItem>().Up();
		Dispute.GetComponent<BattleFindItem>().Down();
		Housework.GetComponent<BattleFindItem>().Up();
		Payment.GetComponent<BattleFindItem>().Up();
        GT = GameType.Dispute;
	}

	private void HouseworkPress()
	{
		Date.GetComponent<BattleFindItem>().Up();
		Dispute.GetComponent<BattleFindItem>().Up();
		Housework.GetComponent<BattleFindItem>().Down();
		Payment.GetComponent<BattleFindItem>().Up();
        GT = GameType.Housework;
	}

	private void PaymentPress()
	{
		Date.GetComponent<BattleFindItem>().Up();
		Dispute.GetComponent<BattleFindItem>().Up();
		Housework.GetComponent<BattleFindItem>().Up();
		Payment.GetComponent<BattleFindItem>().Down();
        GT = GameType.Pay;
	}

	/// <summary>
	/// Makes Date the default choice: tab state 0 for Date and 1 for the other three.
	/// </summary>
	public void SetSelectFirst()
	{
		DatePress();
		Date_Tab.SetState(0);
		Dispute_Tab.SetState(1);
		Housework_Tab.SetState(1);
		Payment_Tab.SetState(1);
	}

	private void Click()
	{
		// Opens with the current sID as starting text, on a number pad with autocorrection on,
		// single line and not secure.
		keyboard = new TouchScreenKeyboard(sID, TouchScreenKeyboardType.NumberPad, true, false, false, false, string.Empty);
		ButtonIDDown = true;
	}
}

using UnityEngine;
using Assets.InsectsWarGame;

/// <summary>
/// One row of the adventure screen's task list (AdventureUIController.GetOngoingTask): a task's
/// description on the child Description, and on a finished task the Receive button that takes
/// its reward: the achievement counter goes from 1 (done) to 2 (received, the badge the
/// achievement screen unlocks) and the row leaves the list.
/// </summary>
public class AchItem : MonoBehaviour
{
	/// <summary>
	/// The list row holding this item, removed from the list once the reward is received.
	/// </summary>
	public UIListItemContainer Item;

	/// <summary>
	/// True while the task is done and its reward not yet received.
	/// </summary>
	public bool IsReceive = false;

	/// <summary>
	/// The task's Achievement counter name, e.g. "StartWar".
	/// </summary>
	private string _key;

	void Start()
	{

	}

	void Update()
	{

	}

	/// <summary>
	/// Fills the row. flag is false only for SecondLogined, UnityAndCourage, TestTask and
	/// EnhancedEsoteric; the callers do not say what it stands for, and the row does not use it.
	/// done is true for a finished task, whose reward can then be received.
	/// </summary>
	public void SetAchItemInfo(string key, string description, bool flag, bool done)
	{
		_key = key;
		IsReceive = done;
		transform.FindChild("Description").GetComponent<SpriteText>().Text = description;
		if (done)
		{
			transform.FindChild("Receive").localScale = new Vector3(1, 1, 1);
		}
		else
		{
			transform.FindChild("Receive").localScale = new Vector3(0, 0, 0);
		}
	}

	/// <summary>
	/// 领取奖励 (the Receive button).
	/// </summary>
	public void Receive()
	{
		if (!IsReceive)
		{
			return;
		}
		IsReceive = false;
		// The key is the name of the Achievement counter (GameInfo.GetServerData reads them by
		// the same names).
		typeof(Achievement).GetProperty(_key).SetValue(GameInfo.localPlayer.PlayerAchievement, 2, null);
		GameObject.Find("MainUIController").transform.Find("Main_UI_Panel").transform.Find("AdventureUI").transform.Find("AdventureUIController").GetComponent<AdventureUIController>().RemoveTask(Item);
	}
}

/*
 * Drives the arena screen: it fills the opponent list and the record labels, and runs the daily
 * win-reward claim. ReceiveAwards starts a claim by setting _AwardState to Request and showing a
 * loading prefab. Update then steps Request → Comfirm → End, using DBCenterHandler.Home's request
 * keyed "Award", and goes back to Request when confirmation fails. In End the coin reward is paid
 * once, guarded by SceneInfo.TodayBattleRecord[0].Awarded. SetPlayerRecord loads Award, the
 * per-level base amount that the tiers multiply, so a claim made before it runs pays from whatever
 * Award holds, which is 0 at first.
 */
using System.Collections.Generic;
using System.Security;
using Assets.InsectsWarGame;
using Assets.InsectsWarGame.Designer;
using Assets.InsectsWarGame.Entity;
using Assets.OO.Script_OO.Culture;
using UnityEngine;

public class ArenaUIController : MonoBehaviour
{
	/// <summary>
	/// Stages of the reward claim. Normal does nothing, and End stays set after payout, so the
	/// Awarded flag is what stops a second payment.
	/// </summary>
	private enum AwardState
	{
		Normal,
		Request,
		Comfirm,
		End
	}

	public UIPanelManager mainUI;

	public SpriteText F_Ranking;

	public SpriteText F_OverallRecord;

	/// <summary>
	/// One label per entry in SceneInfo.BattleRecord, so this list must hold at least that many.
	/// </summary>
	public List<SpriteText> F_RecentRecord = new List<SpriteText>();

	public SpriteText F_Completion1;

	public SpriteText F_Completion2;

	public SpriteText F_Completion3;

	public GameObject B_ReceiveAwards;

	public GameObject Received;

	public GameObject ReceiveAwards_Press;

	/// <summary>
	/// Opponent slots, each carrying an ArenaItem, filled by index in SetPlayerInfo.
	/// </summary>
	public List<GameObject> ArenaGropu = new List<GameObject>();

	private List<Player> PlayerInfo;

	/// <summary>
	/// Base coin amount for the active insect's level, read from the "Income" XML; the three reward
	/// tiers pay 3, 7 or 10 times it.
	/// </summary>
	private int Award;

    /// <summary>
    /// Loading overlay shown during a claim; while it exists, ReceiveAwards ignores further taps.
    /// </summary>
    private GameObject loadingObj;

	private AwardState _AwardState;

	private void Start()
	{
	}

	private void Update()
	{
		switch (_AwardState)
		{
		case AwardState.Normal:
			break;
		case AwardState.Request:
			// A new request starts only when no "Award" request is tracked, but the state moves to
			// Comfirm either way.
			if (!DBCenterHandler.Home.JwwwRequests.ContainsKey("Award"))
			{
				Debug.Log("Send request");
				GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestUpdateBattleRecordAward("Award"));
			}
			_AwardState = AwardState.Comfirm;
			break;
		case AwardState.Comfirm:
			// Waits frame after frame until the tracked request has finished;
			// ComfirmUpdateBattleRecordAward's result then decides between paying out and retrying
			// from Request.
			if (DBCenterHandler.Home.JwwwRequests.ContainsKey("Award") && DBCenterHandler.Home.JwwwRequests["Award"].isDone)
			{
				bool flag = DBCenterHandler.Home.ComfirmUpdateBattleRecordAward("Award");
				if (flag)
				{
					_AwardState = AwardState.End;
					Debug.Log("!!!!!!! AwardState Comfirm is Succeed");
				}
				else
				{
					_AwardState = AwardState.Request;
					Debug.Log("!!!!!!! AwardState Comfirm is fail");
				}
			}
			break;
		case AwardState.End:
			// This branch runs every frame while in End; setting Awarded to 1 below limits the
			// payout to one time.
			if (SceneInfo.TodayBattleRecord[0].Awarded == 0)
			{
                Destroy(loadingObj);
                
				ReceiveAwards_Press.transform.localScale = new Vector3(1f, 1f, 1f);
				B_ReceiveAwards.transform.localScale = new Vector3(0f, 0f, 0f);
				Received.transform.localScale = new Vector3(1f, 1f, 1f);
				SceneInfo.TodayBattleRecord[0].Awarded = 1;
				// Tiers: 3–6 wins pays Award*3, 7–9 wins pays Award*7, and exactly 10 pays
				// Award*10; fewer than 3 pays nothing. Example: Award 50 with 8 wins gives 350
				// coins.
				if (SceneInfo.TodayBattleRecord[0].WinCount >= 3 && SceneInfo.TodayBattleRecord[0].WinCount < 7)
				{
                    // Encrypt receives the new total with APlayer.COIN_ID before Coin itself is
                    // raised by the same amount.
                    APlayer.Encrypt(GameInfo.localPlayer.Coin + Award * 3, APlayer.COIN_ID);
					GameInfo.localPlayer.Coin += Award * 3;
				}
				else if (SceneInfo.TodayBattleRecord[0].WinCount >= 7 && SceneInfo.TodayBattleRecord[0].WinCount < 10)
				{
                    APlayer.Encrypt(GameInfo.localPlayer.Coin + Award * 7, APlayer.COIN_ID);
					GameInfo.localPlayer.Coin += Award * 7;
				}
				else if (SceneInfo.TodayBattleRecord[0].WinCount == 10)
				{
                    APlayer.Encrypt(GameInfo.localPlayer.Coin + Award * 10, APlayer.COIN_ID);
					GameInfo.localPlayer.Coin += Award * 10;
				}
			}
			break;
		}
	}

	public void SetPlayerInfo(List<Player> rcp)
	{
		// The list used is SceneInfo.rcp, whatever is passed in; it must have at least
		// ArenaGropu.Count entries.
		rcp = SceneInfo.rcp;
		int num = 0;
		Dictionary<int, bool> playerChallengerPushInformationMark = GameInfo.localPlayer.PlayerChallengerPushInformationMark;
		// Marks match slots by enumeration position, so the nth dictionary entry flags the nth
		// slot and the dictionary may not have more entries than ArenaGropu. A false value leaves
		// that item's IsChallenge as it was.
		foreach (KeyValuePair<int, bool> item in playerChallengerPushInformationMark)
		{
			if (item.Value)
			{
                ArenaGropu[num].GetComponent<ArenaItem>().IsChallenge = true;
			}
			num++;
		}
		for (int i = 0; i < ArenaGropu.Count; i++)
		{
			ArenaGropu[i].GetComponent<ArenaItem>().PlayerInfo = rcp[i];
			ArenaGropu[i].GetComponent<ArenaItem>().SetPlayerInfo();
		}
	}

	public void SetPlayerRecord()
	{
		// A rank of zero or below shows the unknown-rank label instead of a number.
		if (GameInfo.localPlayer.AthleticsRank <= 0)
		{
			F_Ranking.Text = "挑战排名：未知";
		}
		else
		{
			F_Ranking.Text = "挑战排名：" + GameInfo.localPlayer.AthleticsRank;
		}
		F_OverallRecord.Text = "总战绩：" + GameInfo.localPlayer.WinCount + "胜，" + GameInfo.localPlayer.LoseCount + "负";
		if (SceneInfo.BattleRecord.Count > 0)
		{
			// Each recent battle fills the label at the same index with its month, day, wins and
			// losses.
			for (int i = 0; i < SceneInfo.BattleRecord.Count; i++)
			{
				SpriteText spriteText = F_RecentRecord[i];
				spriteText.Text = SceneInfo.BattleRecord[i].Time.Month + "月" + SceneInfo.BattleRecord[i].Time.Day + "日，" + SceneInfo.BattleRecord[i].WinCount + "胜，" + SceneInfo.BattleRecord[i].LoseCount + "负";
			}
		}
		SecurityElement element = XMLRead.MonoXMLRead("Income");
		// The first Income entry whose Level equals the active insect's level sets Award; if none
		// matches, Award keeps its previous value.
		foreach (SecurityElement securityElement in element.Children)
		{
			if (int.Parse(securityElement.SearchForChildByTag("Level").Text) == GameInfo.localPlayer.ActiveInsect.Level)
			{
				Award = int.Parse(securityElement.SearchForChildByTag("FightingBenefit").Text);
				break;
			}
		}
		F_Completion1.Text = "战胜3人奖励：" + (Award * 3);
		F_Completion2.Text = "战胜7人奖励：" + (Award * 7);
		F_Completion3.Text = "战胜10人奖励：" + (Award * 10);
		// The receive button shows only while the reward is unclaimed and today has at least 3
		// wins; once claimed, the pressed button and received marker show instead. With fewer than
		// 3 wins and no claim, all three keep their current scales.
		if (SceneInfo.TodayBattleRecord.Count > 0)
		{
			if (SceneInfo.TodayBattleRecord[0].Awarded == 0)
			{
				if (SceneInfo.TodayBattleRecord[0].WinCount >= 3 && SceneInfo.TodayBattleRecord[0].WinCount < 7)
				{
					B_ReceiveAwards.transform.localScale = new Vector3(1f, 1f, 1f);
					ReceiveAwards_Press.transform.localScale = new Vector3(0f, 0f, 0f);
					Received.transform.localScale = new Vector3(0f, 0f, 0f);
				}
				else if (SceneInfo.TodayBattleRecord[0].WinCount >= 7 && SceneInfo.TodayBattleRecord[0].WinCount < 10)
				{
					B_ReceiveAwards.transform.localScale = new Vector3(1f, 1f, 1f);
					ReceiveAwards_Press.transform.localScale = new Vector3(0f, 0f, 0f);
					Received.transform.localScale = new Vector3(0f, 0f, 0f);
				}
				else if (SceneInfo.TodayBattleRecord[0].WinCount == 10)
				{
					B_ReceiveAwards.transform.localScale = new Vector3(1f, 1f, 1f);
					ReceiveAwards_Press.transform.localScale = new Vector3(0f, 0f, 0f);
					Received.transform.localScale = new Vector3(0f, 0f, 0f);
				}
			}
			else if (SceneInfo.TodayBattleRecord[0].Awarded == 1)
			{
				ReceiveAwards_Press.transform.localScale = new Vector3(1f, 1f, 1f);
				B_ReceiveAwards.transform.localScale = new Vector3(0f, 0f, 0f);
				Received.transform.localScale = new Vector3(1f, 1f, 1f);
			}
		}
	}

	private void ReceiveAwards()
	{
        // Unity compares a destroyed object as null, so once End destroys the overlay a new claim
        // can be started.
        if (loadingObj == null)
        {
            _AwardState = AwardState.Request;

            loadingObj = Instantiate(Resources.Load("Prefabs/UI/loading")) as GameObject;

            loadingObj.transform.localPosition = new Vector3(0, 0, -5);
        }
	}
}

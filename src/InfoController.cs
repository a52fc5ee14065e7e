/*
 * Fills the text fields of message panels for challenge results, boss events, thanksgiving gifts
 * and whispers; each setter only copies strings into its own SpriteText fields and keeps no state.
 */
using UnityEngine;
using InsectsWarGame;
using InsectsWarGame.XMLSetting;

public class InfoController : MonoBehaviour {
	public SpriteText MessageText1;
	public SpriteText MessageText3;
	public SpriteText MessageText_R;
	public SpriteText MessageText_G;
	public SpriteText F_BossInfoName;
	public SpriteText F_BossInfoTime;

	public SpriteText F_ThanksgivingName;
	public SpriteText F_ThanksgivingTime;
	public SpriteText F_ThanksgivingGiftName1;
	public SpriteText F_ThanksgivingGiftName2;

	public SpriteText F_WhisperMessageText;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// The first line is built from id, time and GameType in a fixed Chinese template; result goes
	/// to MessageText_G, exp to MessageText_R, and ResultType follows a run of spaces in
	/// MessageText3.
	/// </summary>
	public void SetChallengeInfoText(string id, string time, string GameType, string result, string exp, string ResultType)
	{
		MessageText1.Text = "玩家ID：" + id + "，于" + time + "向你发送了" + GameType + "挑战赛";
		MessageText_G.Text=result;
		MessageText_R.Text=exp;
		MessageText3.Text = "获得                  " + ResultType + "奖励";
	}

	public void SetBossInfoText(string name,string time)
	{
		F_BossInfoName.Text=name;
		F_BossInfoTime.Text=time;
	}

	public void SetThanksgivingInfoText(string name,string time,string GiftName1, string GiftName2)
	{
		F_ThanksgivingName.Text=name;
		F_ThanksgivingTime.Text=time;
		F_ThanksgivingGiftName1.Text=GiftName1;
		F_ThanksgivingGiftName2.Text=GiftName2;

	}

	public void SetWhisperInfoText(string text)
	{
		F_WhisperMessageText.Text=text;
		
	}
}

/*
 * Builds the message list from MainUIController.notices and applies the rewards some notices
 * carry. CreateMessage empties the scroll list, then for each notice picks a prefab by its Type
 * and parses the message with Notice.NoticeSplit where needed. It credits coins, experience level
 * or power on GameInfo.localPlayer and fills the new item through its InfoController. A second
 * pass marks each unread notice as read, passes it to Notice.Add and removes it from the shared
 * list, so only notices already read remain in MainUIController.notices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


using Assets.InsectsWarGame;
using Assets.InsectsWarGame.Entity;

public class SysInfoController : MonoBehaviour {

    public UIScrollList ScrollList;

    public GameObject BossInfo;
    public GameObject ChallengeInfo;
    public GameObject ThanksgivingInfo;
    public GameObject WhisperInfo;
    // Use this for initialization
    void Start () {
       
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ClearList()
    {
        ScrollList.ClearList(true);
    }

    public void CreateMessage()
    {
        if (ScrollList.Count > 0)
        {
            ScrollList.ClearList(true);
        }
        IList<Notice> notices = new List<Notice>();
        // notices refers to MainUIController.notices itself, so the RemoveAt in the second loop
        // shortens this same list.
        notices = MainUIController.notices;
        for (int i = 0; i < notices.Count; i++)
        {
            switch (notices[i].Type)
            {
                //挑战消息
                case (int)NoticeType.InsectWar:
                    InsectWarNotice nt0 = Notice.NoticeSplit<InsectWarNotice>(notices[i].Message);
                    UIListItemContainer uilc0 = (UIListItemContainer)ScrollList.CreateItem(ChallengeInfo);
                    string type = string.Empty;
                    print("nt0.Type:" + nt0.Type);
                    // Reward type "0" credits coins and "1" passes Result to
                    // SetPlayerWarInsectLevel; any other value leaves the label empty and grants
                    // nothing. A non-numeric Result makes Convert.ToInt32 throw FormatException,
                    // which stops building the rest of the list.
                    switch (nt0.Type)
                    {
                        
                        case "0":
                            type = "金币";
                            print("Coin:" + nt0.Result);
                            // Encrypt receives the total the coin field is about to hold: with
                            // Coin 100 and Result "50" it gets 150, then Coin becomes 150.
                            APlayer.Encrypt(GameInfo.localPlayer.Coin + Convert.ToInt32(nt0.Result),APlayer.COIN_ID);  
                            GameInfo.localPlayer.Coin += Convert.ToInt32(nt0.Result);

                            
                            break;
                        case "1":
                            type = "经验";
                            ControlEngine.SetPlayerWarInsectLevel(Convert.ToInt32(nt0.Result));
                            break;
                    }
                    // Integration is added for every challenge notice, whatever its reward type.
                    GameInfo.localPlayer.Integration += Convert.ToInt32(nt0.Integration);

                    uilc0.transform.Find("InfoController").GetComponent<InfoController>().SetChallengeInfoText(nt0.Id, nt0.Time, nt0.WarType, nt0.Winorlose, nt0.Result, type);

                 
                    break;
                //金武夫邀请消息
                case (int)NoticeType.MacheteMonsterInvite:
                    MacheteMonsterInviteNotice nt1 = Notice.NoticeSplit<MacheteMonsterInviteNotice>(notices[i].Message);
                    UIListItemContainer uilc1 = (UIListItemContainer)ScrollList.CreateItem(BossInfo);
                    uilc1.transform.Find("InfoController").GetComponent<InfoController>().SetBossInfoText(nt1.Id,nt1.Time);
                    break;
                //感恩消息
                case (int)NoticeType.MacheteMonsterAward:
                    MacheteMonsterAwardNotice nt2 = Notice.NoticeSplit<MacheteMonsterAwardNotice>(notices[i].Message);
                    string type_A = string.Empty;
                    switch (nt2.Type)
                    {
                        case "0":
                            type_A = "金币";
                            APlayer.Encrypt(GameInfo.localPlayer.Coin + Convert.ToInt32(nt2.Result),APlayer.COIN_ID);  
                            GameInfo.localPlayer.Coin += Convert.ToInt32(nt2.Result);
                            break;
                        case "1":
                            type_A = "经验";
                            ControlEngine.SetPlayerWarInsectLevel(Convert.ToInt32(nt2.Result));
                            break;
                        // Type "2" credits power the same way type "0" credits coins, encrypting
                        // the new total before adding Result.
                        case "2":
                            type_A = "体力";
                            GameInfo.localPlayer.Power = GameInfo.localPlayer.Power;
                            APlayer.Encrypt(GameInfo.localPlayer.Power + Convert.ToInt32(nt2.Result),APlayer.POWER_ID);  
                            GameInfo.localPlayer.Power += Convert.ToInt32(nt2.Result);
                            break;
                    }
                    // Starts with the same label as GiftType "0", so an unrecognized GiftType
                    // still shows that label.
                    string type_B = "财富";
                    switch (nt2.GiftType)
                    {
                        case "0":
                            type_B = "财富";
                            break;
                        case "1":
                            type_B = "爱心";
                            break;
                        case "2":
                            type_B = "丰收";
                            break;
                    }
                    UIListItemContainer uilc2 = (UIListItemContainer)ScrollList.CreateItem(ThanksgivingInfo);
                    uilc2.transform.Find("InfoController").GetComponent<InfoController>().SetThanksgivingInfoText(nt2.FirendID, nt2.Time, type_B, type_A);
                    break;
                //小纸条
                case (int)NoticeType.Whisper:
                    UIListItemContainer uilc3 = (UIListItemContainer)ScrollList.CreateItem(WhisperInfo);
                    uilc3.transform.Find("InfoController").GetComponent<InfoController>().SetWhisperInfoText(notices[i].Message);
                    break;
                // System notices reuse the WhisperInfo prefab and show the raw message text
                // without parsing it.
                case (int)NoticeType.System: // 系统公告
                    UIListItemContainer uilc4 = (UIListItemContainer)ScrollList.CreateItem(WhisperInfo);
                    uilc4.transform.Find("InfoController").GetComponent<InfoController>().SetWhisperInfoText(notices[i].Message);
                    break;
                default:
                    break;
            }
        }
        // Decrementing i after RemoveAt revisits the index that the next notice shifted into;
        // without it, a notice right after a removed one would be skipped. For example, with
        // unread notices at 0 and 1, the first is removed, the second moves to 0, and i-- lets the
        // loop check it.
        for (int i = 0; i < notices.Count; i++)
        {
            if (notices[i].BIsReader == false)
            {
                // IsReader and UpdateType are both set to 1 before Notice.Add receives the notice.
                notices[i].IsReader = 1;
                notices[i].UpdateType =1;
                Notice.Add(notices[i]);
                MainUIController.notices.RemoveAt(i);
                i--;
            }
        }
     }
}

/*
 * Keeps a per-player queue of notice operations, stores that queue in PlayerPrefs, and sends its
 * items to a server handler one at a time. Update is called once per frame: its first call loads
 * the saved queue, and later calls send the head item through a coroutine. It waits for the
 * response, then removes the item and reports whisper-send results to the mail controllers. The
 * coroutines share the static www request and the Updated flag with Update, so only one queued
 * request is pending at a time. A second state machine in the same Update fetches the player's
 * notices from the server about every ten seconds and copies them into the local player's list.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.OO.Script_OO.UIFolder;
using LitJson;

namespace Assets.InsectsWarGame.Entity
{
    public class Notice : ANotice
    {
        #region - 服务器URL -
        /// <summary>
        /// Request for the queued operation in flight. The Inner coroutines set it, and Update and
        /// SaveNoticesContent read it and release it.
        /// </summary>
        static WWW www;

        static WWW down_notices_www;

        #endregion

        #region - 公告对象容器 -

        /// <summary>
        /// Pending operations, oldest first. Add, SendNotice and LoadNoticesContent fill it, and an
        /// item leaves only after the server has answered it.
        /// </summary>
        static List<ANotice> NoticesContent = new List<ANotice>();

        #endregion

        #region - 对象 -

        /// <summary>
        /// The head item whose request is pending. It is null between requests.
        /// </summary>
        static ANotice CurrentUpdateNotice;

        #endregion

        #region - 状态 -

        /// <summary>
        /// Initialize loads the saved queue once, NextUpdate picks the head item, and WaiteUpdated
        /// polls Updated. Update does nothing in Over.
        /// </summary>
        enum NoticeState
        {
            Initialize,
            NextUpdate,
            WaiteUpdated,
            Over
        }

        static NoticeState State = NoticeState.Initialize;

        /// <summary>
        /// The coroutines set this to true after their request completes, whether it failed or
        /// succeeded.
        /// </summary>
        static bool Updated = false;

        #endregion

        #region - 介绍消息分离函数 -

        /// <summary>
        /// 将记录的数据从消息块数据中分离出来
        /// </summary>
        /// <typeparam name="T">要分离的数据对象类型</typeparam>
        /// <param name="notice">消息块数据</param>
        /// <returns>数据对象</returns>
        public static T NoticeSplit<T>(string notice)
        {
            // LitJson maps the JSON fields of the block onto a new T.
            return JsonMapper.ToObject<T>(notice);
        }

        #endregion

        #region - 存储函数 -

        /// <summary>
        /// 将消息存储到消息列表中
        /// </summary>
        /// <param name="notice">消息</param>
        public static void Add(ANotice notice)
        {
            NoticesContent.Add(notice);
        }

        /// <summary>
        /// 插入消息
        /// </summary>
        /// <param name="notice">消息对象</param>
        /// <returns></returns>
        public static bool InsertNotice(ANotice notice)
        {
            GameInfo.Instance.StartCoroutine(InnerInsertNotice(notice));
            return true;
        }

        /// <summary>
        /// 删除消息
        /// </summary>
        /// <param name="notice">消息对象</param>
        /// <returns></returns>
        public static bool DeleteNotice(ANotice notice)
        {
            GameInfo.Instance.StartCoroutine(InnerDeleteNotice(notice));
            return true;
        }

        /// <summary>
        /// 更新消息
        /// </summary>
        /// <param name="notice">消息对象</param>
        /// <returns></returns>
        public static bool UpdateNotice(ANotice notice)
        {
            GameInfo.Instance.StartCoroutine(InnerUpdateNotice(notice));
            return true;
        }

        static System.Collections.IEnumerator InnerInsertNotice(ANotice notice)
        {
            // The mode number matches UpdateType in Update: 0 inserts, 1 deletes and 2 updates.
            string url = GameInfo.serverUrl + "NoticeHandler.ashx?mode=0" +
                "&content=" + TextConverter.ConvertToUTF8(JsonMapper.ToJson(notice));
            www = new WWW(url);
            // Yields until the request completes or fails.
            yield return www;
            Updated = true;
        }

        static System.Collections.IEnumerator InnerDeleteNotice(ANotice notice)
        {
            www = new WWW(GameInfo.serverUrl + "NoticeHandler.ashx?mode=1" +
                "&ID=" + notice.Id.ToString());
            yield return www;
            Updated = true;
        }

        static System.Collections.IEnumerator InnerUpdateNotice(ANotice notice)
        {
            // The update path URL-escapes the JSON with Uri.EscapeDataString, while the insert
            // path passes it through TextConverter.ConvertToUTF8.
            www = new WWW(GameInfo.serverUrl + "NoticeHandler.ashx?mode=2" +
                "&content=" + Uri.EscapeDataString(JsonMapper.ToJson(notice)));
            yield return www;
            Updated = true;
        }

        public static void SaveNoticesContent()
        {
            // If the last request finished with "Succeed", the item in flight is dropped before
            // saving, so it is not sent again after the next load.
            if (www != null && www.isDone && www.text.Equals("Succeed")) NoticesContent.Remove(CurrentUpdateNotice);
            if (NoticesContent.Count > 0)
            {
                string noticeData = string.Empty;

                for (int i = 0; i < NoticesContent.Count; i++)
                {
                    // Each item becomes JSON followed by '|'. For items A and B this gives "A|B|",
                    // and the trailing '|' is cut below to leave "A|B".
                    noticeData += JsonMapper.ToJson(NoticesContent[i]) + "|"; }

                noticeData = noticeData.Remove(noticeData.Length - 1, 1);

                // The key is scoped to the player's UcID. An empty queue deletes the key, so
                // LoadNoticesContent then finds nothing.
                PlayerPrefs.SetString("NoticesContent" + GameInfo.UcID, noticeData);
            }
            else PlayerPrefs.DeleteKey("NoticesContent" + GameInfo.UcID);
        }

        public static void LoadNoticesContent()
        {
            string noticeData = PlayerPrefs.GetString("NoticesContent" + GameInfo.UcID);

            if (!string.IsNullOrEmpty(noticeData))
            {
                string[] noticeDatas = noticeData.Split('|');

                for (int i = 0; i < noticeDatas.Length; i++)
                {
                    if (string.IsNullOrEmpty(noticeDatas[i])) continue;

                    // Any entry that does not parse as an ANotice is skipped without any report.
                    try
                    {
                        ANotice notice = JsonMapper.ToObject<ANotice>(noticeDatas[i]);

                        NoticesContent.Add(notice);
                    }
                    catch { }
                }
            }
        }

        #endregion

        #region - 更新服务器消息函数 -

        /// <summary>
        /// Must be called every frame. Each switch advances at most one step per call.
        /// </summary>
        public static void Update()
        {
            switch (State)
            {
                case NoticeState.Initialize:
                    LoadNoticesContent();
                    State = NoticeState.NextUpdate;
                    break;

                case NoticeState.NextUpdate:
                    if (NoticesContent.Count > 0)
                    {
                        // The head stays in the list while its request is pending. This keeps the
                        // item if the request fails.
                        CurrentUpdateNotice = NoticesContent.First();

                        if (CurrentUpdateNotice.UpdateType == 0)//插入消息处理
                        {
                            InsertNotice(CurrentUpdateNotice);
                        }
                        else if (CurrentUpdateNotice.UpdateType == 1)//删除消息处理
                        {
                            // Delete and update convert Message here, while an insert sends it as
                            // stored, because SendNotice converts it when queuing. The conversion
                            // changes the queued object in place.
                            CurrentUpdateNotice.Message = TextConverter.ConvertToUTF8(CurrentUpdateNotice.Message);
                            DeleteNotice(CurrentUpdateNotice);
                        }
                        else if (CurrentUpdateNotice.UpdateType == 2)//更新消息处理
                        {
                            CurrentUpdateNotice.Message = TextConverter.ConvertToUTF8(CurrentUpdateNotice.Message);
                            UpdateNotice(CurrentUpdateNotice);
                        }

                        // Cleared after the coroutine starts. Updated is only set after the
                        // coroutine's yield, so the wait cannot end early.
                        Updated = false;
                        State = NoticeState.WaiteUpdated;
                    }
                    break;

                case NoticeState.WaiteUpdated:

                    // If the request reported an error, the head item is not removed, and the next
                    // frame sends it again.
                    if (Updated)
                    {
                        if (string.IsNullOrEmpty(www.error) && www != null)
                        { 
                            // "Succeed" means the server accepted the operation. Any other reply
                            // still removes the item but reports NoticeResult false. Only whisper
                            // inserts are reported, and MailUIController takes precedence when
                            // both controllers have Sended set.
                            if (www.text.Equals("Succeed"))
                            {
                                //是消息记录写入
                                if (CurrentUpdateNotice.Type == (int)NoticeType.Whisper && CurrentUpdateNotice.UpdateType == 0)
                                {
                                    if (MailUIController.Sended)
                                    {
                                        MailUIController.NoticeResult = true;
                                        // SendSucceed marks the send as finished, and NoticeResult
                                        // carries the outcome.
                                        MailUIController.SendSucceed = true;
                                    }
                                    else if (DatingMailController.Sended)
                                    {
                                        DatingMailController.NoticeResult = true;
                                        DatingMailController.SendSucceed = true;
                                    }
                                }
                            }
                            else
                            {
                                //是消息记录写入
                                if (CurrentUpdateNotice.Type == (int)NoticeType.Whisper && CurrentUpdateNotice.UpdateType == 0)
                                {
                                    if (MailUIController.Sended)
                                    {
                                        MailUIController.NoticeResult = false;
                                        MailUIController.SendSucceed = true;
                                    }
                                    else if (DatingMailController.Sended)
                                    {
                                        DatingMailController.NoticeResult = false;
                                        DatingMailController.SendSucceed = true;
                                    }
                                }
                            }

                            www.Dispose();
                            www = null;

                            // Removed whenever the request had no error, whatever text the server
                            // returned.
                            NoticesContent.Remove(CurrentUpdateNotice);
                        }

                        CurrentUpdateNotice = null;
                        State = NoticeState.NextUpdate;
                    }
                    break;

                case NoticeState.Over:
                    break;
            }

            // Runs on every call, independent of the operation queue.
            switch (DState)
            {
                case DownNoticesState.TimeWaitToDownload:
                    down_wait_time += Time.deltaTime;
                    // Frame deltas add up, and past 10 seconds a poll starts. The state moves to
                    // Downloading even when a request under that key already exists.
                    if (down_wait_time > 10)
                    {
                        down_wait_time = 0;
                        if (!DBCenterHandler.Home.JwwwRequests.ContainsKey("request_player_notices"))
                        {
                            GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestNotices("request_player_notices"));
                        }
                        DState = DownNoticesState.Downloading;
                    }
                    break;

                case DownNoticesState.Downloading:
                    // Waits until the keyed request exists and has completed.
                    if (DBCenterHandler.Home.JwwwRequests.ContainsKey("request_player_notices") && DBCenterHandler.Home.JwwwRequests["request_player_notices"].isDone)
                    {
                        DState = DownNoticesState.UpdatethisNotices;
                    }
                    break;

                case DownNoticesState.UpdatethisNotices:
					if(!DBCenterHandler.Home.JwwwRequests["request_player_notices"].isError)
					{
	                    IList<Notice> _notices = DBCenterHandler.Home.GetNotices("request_player_notices");
	                    // The fetched notices replace the player's whole list instead of being
	                    // merged into it.
	                    GameInfo.localPlayer.Notices.Clear();
	                    // The loop leaves i at 0 and RemoveAt shifts the next item into slot 0, so
	                    // each pass moves the front item. With three notices, it copies them in
	                    // order and ends with _notices empty.
	                    for (int i = 0; i < _notices.Count; i--, i++)
	                    {
	                        GameInfo.localPlayer.Notices.Add((Notice)_notices[i]);
	                        _notices.RemoveAt(i);
	                    }
					}
					else
					{
						// GetNotices releases a failed poll too (it reads nothing from it), so the next poll asks again.
						DBCenterHandler.Home.GetNotices("request_player_notices");
					}
                    // down_wait_time was reset when the poll started, so the next poll comes about
                    // ten seconds later.
                    DState = DownNoticesState.TimeWaitToDownload;
                    break;
            }
        }

        #endregion

        enum DownNoticesState
        {
            TimeWaitToDownload,
            Downloading,
            UpdatethisNotices,
        }
        static DownNoticesState DState = DownNoticesState.TimeWaitToDownload;
        static float down_wait_time = 0f;

        #region - 向玩家发送一个公告 -

        /// <summary>
        /// 向玩家发送一个公告
        /// </summary>
        /// <param name="targetPlayerID">目标玩家ID</param>
        /// <param name="noticeContent">公告内容</param>
        public static void SendNotice(int targetPlayerID, string noticeContent)
        {
            // Queues an insert of a whisper to the target player. Update sends it later, and
            // MailUIController or DatingMailController receives the result if its Sended flag is
            // set.
            Notice.Add(new ANotice()
            {
                IsReader = 0,
                Message = TextConverter.ConvertToUTF8(noticeContent),
                PlayerID = targetPlayerID,
                SendDate = DateTime.Now,
                UpdateType = 0,
                Type = (int)NoticeType.Whisper
            });
        }

        #endregion
    }
}

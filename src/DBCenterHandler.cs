/*
 * Acts as a client-side gateway between the game and its HTTP handlers, and also turns player
 * state into encrypted text and back. Each request coroutine builds a `WWW` from
 * `GameInfo.serverUrl`, registers it in `JwwwRequests` under a caller-chosen key, waits for it,
 * then marks it done and, if needed, in error. A matching reader method is called once the entry
 * is done: it parses the body, disposes the `WWW` and removes the key, which frees the key for the
 * next request. `Update` runs this cycle on its own for server time, province rank and athletics
 * rank every ten seconds. The text methods pack a `Player` into `PlayerInfoPersistence` JSON and
 * encrypt it with `KeyPwd`, and the load methods undo those steps field by field.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using LitJson;
using ICSharpCode.SharpZipLib.Zip;

using MySecurity;

using Assets.InsectsWarGame;
using Assets.InsectsWarGame.Entity;

/// <summary>
/// Has no `MonoBehaviour` base, so nothing here runs by itself: `Update` must be driven from
/// outside, and every coroutine is started through `GameInfo.Instance.StartCoroutine`.
/// </summary>
public class DBCenterHandler
{
    /// <summary>
    /// Backing field for `Home`; it stays null until the first `Home` read creates the shared
    /// instance.
    /// </summary>
    private static DBCenterHandler _home;
    /// <summary>
    /// Holds every in-flight or finished-but-unread request by key. `Dictionary.Add` throws on a
    /// key that is already present, so an entry must be read and removed before the same key can be
    /// used for another request.
    /// </summary>
    public Dictionary<string, JwwwRequest> JwwwRequests = new Dictionary<string, JwwwRequest>();


    public DBCenterHandler()
    {

    }

    /// <summary>
    /// Lazily creates the one shared instance on first read and calls `Start` on it before
    /// returning, so callers never see an instance that has not been through `Start`.
    /// </summary>
    public static DBCenterHandler Home
    {

        get
		{

            if (_home == null)
            {
                _home = new DBCenterHandler();
                _home.Start();
            }
            return _home;
        }
    }

    /// <summary>
    /// Called once by `Home` right after construction.
    /// </summary>
    public void Start()
    {
        
    }

    /// <summary>
    /// Seconds since the last periodic request round. Starting at 10 rather than 0 makes the very
    /// first `Update` call reach the threshold and send the three polling requests at once instead
    /// of waiting ten seconds.
    /// </summary>
    float timeSpace = 10f;

    /// <summary>
    /// Polls for finished requests with fixed keys and hands each to its reader, then every ten
    /// seconds starts new polling requests. Because each reader removes its key, a new request for
    /// a key only starts after the previous result has been read, so at most one request per key is
    /// ever in flight.
    /// </summary>
    public void Update()
    {
        // Result of a damage update started elsewhere under this key; the returned success flag is
        // discarded, and the call is made mainly so the request is disposed and its key freed.
        if (Home.JwwwRequests.ContainsKey("update_machetemonster_hurt") && Home.JwwwRequests["update_machetemonster_hurt"].isDone)
        {
            Home.UpdatePlayerMacheteMonsterCurrentLifeSucceed("update_machetemonster_hurt");
        }

        // `GetServerTimeData` removes the entry, so the `ContainsKey` check at the timer step lets
        // the next time request start.
        if (Home.JwwwRequests.ContainsKey("Time") && Home.JwwwRequests["Time"].isDone)
        {
            Assets.OO.Script_OO.Culture.SceneInfo.ServerTime = Home.GetServerTimeData("Time");
        }

        // A failed or unparseable reply writes 0 into the local player's province ranking, because
        // `GetProvinceRankingData` returns 0 in those cases.
        if (Home.JwwwRequests.ContainsKey("request_province_rank") && Home.JwwwRequests["request_province_rank"].isDone)
        {
            GameInfo.localPlayer.ProvinceRanking = Home.GetProvinceRankingData("request_province_rank");
        }

        // Unlike the province rank, this reader leaves the existing athletics rank unchanged when
        // the reply cannot be parsed.
        if (Home.JwwwRequests.ContainsKey("request_user_athletics_rank") && Home.JwwwRequests["request_user_athletics_rank"].isDone)
        {
            Home.UserAthleticsRank("request_user_athletics_rank");
        }

        // Adds frame time each call; with `Update` driven once per frame this makes the block
        // below run about once every ten seconds of game time.
        timeSpace += Time.deltaTime;
        // Resetting to 0 rather than subtracting 10 drops any overshoot, so a long frame does not
        // shorten the next interval.
        if ( timeSpace >= 10f )
        {
            timeSpace = 0f;

            // Skipping while the key is present avoids the `ArgumentException` that
            // `Dictionary.Add` inside the coroutine would raise for a request still waiting to be
            // read.
            if (!Home.JwwwRequests.ContainsKey("Time"))
            {
                GameInfo.Instance.StartCoroutine(Home.RequestServerTime("Time"));
            }

            if (!Home.JwwwRequests.ContainsKey("request_province_rank"))
            {
                // Reads `GameInfo.localPlayer` here, so the local player must already be set
                // before `Update` reaches its first timer round.
                GameInfo.Instance.StartCoroutine(Home.RequestProvinceRanking("request_province_rank", GameInfo.localPlayer.Id, GameInfo.localPlayer.Province));
            }

            if (!Home.JwwwRequests.ContainsKey("request_user_athletics_rank"))
            {
                // This coroutine always uses the fixed key "request_user_athletics_rank", which is
                // why the check above tests that exact key.
                GameInfo.Instance.StartCoroutine(Home.RequestUserAthleticsRank());
            }
        }

        // The level-up notice reply is never parsed; the entry is only disposed and removed, so
        // `SaveLvUpNotice` can run again.
        if (Home.JwwwRequests.ContainsKey("request_save_lvUp_Notice") && Home.JwwwRequests["request_save_lvUp_Notice"].isDone)
        {
            this.JwwwRequests["request_save_lvUp_Notice"].Request.Dispose();

            this.JwwwRequests.Remove("request_save_lvUp_Notice");
        }
    }

    /// <summary>
    /// 请求服务器时间
    /// </summary>       
    /// <returns></returns>
    public IEnumerator RequestServerTime(string wsk)
    {
        // The client version goes into the query string along with mode 0, so the handler can see
        // which build is asking.
        var www = new WWW(GameInfo.serverUrl + "GameServerHandler.ashx?mode=0&version=" + GameInfo.version);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        // Registered before the first `yield`, so the entry exists from the moment
        // `StartCoroutine` returns; pollers can then test `ContainsKey` right away, but `isDone`
        // stays false until the download ends.
        JwwwRequests.Add(wsk, jr);

        // Yielding the `WWW` makes Unity resume the coroutine only after the download has finished
        // or failed.
        yield return www;

        // `isDone` and `isError` are both set within the same coroutine step, before control goes
        // back to Unity, so a poller never sees `isDone` true with `isError` not yet set.
        jr.isDone = true;

        // Any non-empty `error` string counts as failure; the body is then ignored by the reader
        // methods.
        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }

    }

    /// <summary>
    /// 验证当前系统时间是否是真的
    /// </summary>    
    /// <param name="time"></param>
    /// <returns></returns>
    public bool IsServerTime(DateTime time)
    {
        // Tests for the exact time of day that `GetServerTimeData` uses as its parse-failure
        // value. Only hour, minute and second are compared, so any date whose time is exactly
        // 05:02:00 gives false, and every other value, including the default `DateTime` returned
        // on a request error, gives true.
        if (time.Hour == 5
            && time.Minute == 2
            && time.Second == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 获取服务器响应时间
    /// </summary>
    /// <param name="wsk"></param>
    /// <returns></returns>
    public DateTime GetServerTimeData(string wsk)
    {
        // Stays at the default `DateTime` (year 1, midnight) when the request failed, which
        // `IsServerTime` does not reject.
        DateTime time = new DateTime();

        if (!JwwwRequests[wsk].isError)
        {

            string data = JwwwRequests[wsk].Request.text;

            try
            {
                // The server sends the time as the text of a `DateTime.ToBinary` value, so
                // `long.Parse` then `FromBinary` restores both the ticks and the kind.
                time = DateTime.FromBinary(long.Parse(data));
            }
            catch 
            {
                // Any parse failure, whether a non-numeric body or an out-of-range binary value,
                // yields this fixed year-1 05:02:00 value, the one `IsServerTime` checks for.
                time = new DateTime(1, 1, 1, 5, 2, 0);
            }
        }
        // Disposal and removal run on both the success and error paths, so the key is always freed
        // for the next polling round.
        JwwwRequests[wsk].Request.Dispose();
        JwwwRequests.Remove(wsk);
        return time;
    }

    //---------------------------------------------------------------------

    /// <summary>
    /// 保存玩家升级公告
    /// </summary>
    /// <param name="playerId"></param>
    /// <param name="pName"></param>
    /// <param name="lv"></param>
    /// <returns></returns>
    public IEnumerator SaveLvUpNotice(string playerId, string pName, int lv)
    {
        // Player ID, name and level are concatenated into the query string as given; the request
        // always uses the fixed key below rather than a caller key.
        var www = new WWW(GameInfo.serverUrl + "SaveLvUpNoticeHandler.ashx?mode=0&playerId=" + playerId + "&pName=" + pName + "&lv=" + lv); 

        Debug.Log("playerId" + www.url);
        
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        // Because the key is fixed, a second call before `Update` has removed the first entry
        // throws from `Add` on the coroutine's first step.
        JwwwRequests.Add("request_save_lvUp_Notice", jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    //---------------------------------------------------------------------
    public IEnumerator RequestUserAthleticsRank()
    {
        // Takes the player ID from `GameInfo.localPlayer` at start time, not from a parameter.
        var www = new WWW(GameInfo.serverUrl + "GameServerStatisticsHandler.ashx?mode=3&pid=" + GameInfo.localPlayer.Id);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add("request_user_athletics_rank", jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    /// <summary>
    /// Copies a plain integer reply into the local player's athletics rank. The body is trimmed
    /// before parsing, so a trailing newline such as "42\n" still yields 42.
    /// </summary>
    public void UserAthleticsRank(string wsk)
    {
        if (!JwwwRequests[wsk].isError)
        {
            string data = JwwwRequests[wsk].Request.text;

            int rank;
            // `TryParse` means an empty or non-numeric body changes nothing and throws nothing;
            // the entry is still disposed below.
            if (int.TryParse(data.Trim(), out rank))
            {
                GameInfo.localPlayer.AthleticsRank = rank;
            }
        }

        JwwwRequests[wsk].Request.Dispose();
        JwwwRequests.Remove(wsk);
    }

    //---------------------------------------------------------------------

    /// <summary>
    /// 请求小队排名
    /// </summary>
    /// <param name="wsk"></param>
    /// <returns></returns>
    public IEnumerator RequestProvinceRanking(string wsk, long pid, string province)
    {
        // Sends both the player ID and the province in mode 2; the province text is appended
        // without encoding.
        var www = new WWW(GameInfo.serverUrl + "GameServerStatisticsHandler.ashx?mode=2&pid=" + pid + "&province=" + province);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    /// <summary>
    /// 获取小队排名
    /// </summary>
    /// <param name="wsk"></param>
    /// <returns></returns>
    public int GetProvinceRankingData(string wsk)
    {
        // Zero is the value returned on request error or on any parse failure, so callers cannot
        // tell "rank 0" from "no rank".
        int ranking = 0;

        if (!JwwwRequests[wsk].isError)
        {
            try
            {
                string data = JwwwRequests[wsk].Request.text.Trim();

                // Inside the try, so a body such as "abc" or one too large for `int` leaves
                // `ranking` at 0 instead of throwing.
                ranking = int.Parse(data);

            }
            catch 
            {
            }
        }

        JwwwRequests[wsk].Request.Dispose();
        JwwwRequests.Remove(wsk);

        return ranking;
    }

    //---------------------------------------------------------------------

    /// <summary>
    /// 请求小队排名集合
    /// </summary> 
    /// <param name="wsk"></param>          
    /// <returns></returns>
    public IEnumerator RequestProvincesRanking(string wsk)
    {
        // Mode 0 takes no player parameters, so the reply is the same list for every caller.
        var www = new WWW(GameInfo.serverUrl + "GameServerStatisticsHandler.ashx?mode=0");
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    /// <summary>
    /// 获取小队排名集合
    /// </summary> 
    /// <param name="wsk"></param>      
    /// <returns></returns>
    public List<ProvincesRanking> GetProvincesRankingData(string wsk)
    {
        // Returned as-is on error, so a failed request yields an empty list, never null.
        List<ProvincesRanking> list = new List<ProvincesRanking>();
        if (!JwwwRequests[wsk].isError)
        {
            try
            {
                // The body is encrypted and must be decrypted with `KeyPwd` before it can be
                // split.
                string data = KeyPwd.Instance.Decrypto(JwwwRequests[wsk].Request.text);

                // Each '|'-separated part is one ranking record in a JSON-like form that
                // `AnalyzeJsonData` turns into a key/value dictionary.
                string[] data_Arr = data.Split('|');

                for (int i = 0; i < data_Arr.Length; i++)
                {
                    Dictionary<string, string> dic = GameInfo.Instance.AnalyzeJsonData(data_Arr[i]);
                    ProvincesRanking pr = new ProvincesRanking();

                    // A missing key or non-numeric field throws into the catch below, which ends
                    // the loop; records already added stay in the list, so a failure on the third
                    // record returns the first two.
                    pr.RankingId = int.Parse(dic["RankingId"]);
                    pr.ProvinceCode = dic["ProvinceCode"];
                    pr.Activity = int.Parse(dic["Activity"]);
                    pr.CombatEffectiveness = int.Parse(dic["CombatEffectiveness"]);
                    pr.CompositeScore = int.Parse(dic["CompositeScore"]);                    

                    list.Add(pr);
                }
            }
            catch 
            {
            }
        }

        JwwwRequests[wsk].Request.Dispose();
        JwwwRequests.Remove(wsk);

        return list;
    }

     /// <summary>
    /// 请求玩家砍山魈妖怪数据  SR         （1）角色ID
    /// </summary>
    /// <param name="wsk"></param>    
    /// <returns></returns>
    public IEnumerator RequestMacheteMonsterInformation(string wsk)
    {
        // Mode 0 with only `pid` fetches the local player's own monster record.
        var www = new WWW(GameInfo.serverUrl + "MacheteMonsterHandler.ashx?mode=0&pid=" + GameInfo.localPlayer.Id);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    /// <summary>
    /// 请求玩家砍山魈妖怪数据  SR         （1）角色ID ,(2)目标ID
    /// </summary>
    /// <param name="wsk"></param>
    /// <param name="playerID"></param>
    /// <returns></returns>
    public IEnumerator RequestMacheteMonsterInformation(string wsk, int playerID)
    {
        // Here `pid` is the other player being helped and `tid` the local player, with `help=1`;
        // the query roles are the reverse of the single-argument overload.
        var www = new WWW(GameInfo.serverUrl + "MacheteMonsterHandler.ashx?mode=0&pid=" + playerID + "&help=1&tid=" + GameInfo.localPlayer.Id);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    /// <summary>
    /// 获取玩家砍山魈妖怪数据
    /// </summary>
    /// <param name="wsk"></param>
    /// <returns></returns>
    public MacheteMonster GetMacheteMonsterData(string wsk)
    {
        // Stays null only when the request failed; a successful request always produces an object,
        // even if parsing goes wrong partway.
        MacheteMonster machetemonster = null;

        if (!JwwwRequests[wsk].isError)
        {

            string data = JwwwRequests[wsk].Request.text;

            // The monster record arrives encrypted, and `GetMacheteMonsterDataEx` expects the
            // decrypted text.
            string monsterData = KeyPwd.Instance.Decrypto(data);

            machetemonster = GetMacheteMonsterDataEx(monsterData);
        }

        JwwwRequests[wsk].Request.Dispose();
        JwwwRequests.Remove(wsk);

        return machetemonster;
    }

    public MacheteMonster GetMacheteMonsterDataEx(string text)
    {
        // Also public, so the same parser can be used on decrypted text obtained from another
        // source.
        MacheteMonster m = null;
        try
        {
            // The object is created before any parsing, so when a field throws, the catch returns
            // a partly filled monster rather than null: fields after the failing one keep their
            // defaults.
            m = new MacheteMonster();
            m.Id = long.Parse(Json_Self.GetVal(text, "Id"));
            m.PlayerID = long.Parse(Json_Self.GetVal(text, "PlayerID"));
            m.Level = int.Parse(Json_Self.GetVal(text, "Level"));
            m.Gold = int.Parse(Json_Self.GetVal(text, "Gold"));
            m.Experience = int.Parse(Json_Self.GetVal(text, "Experience"));
            m.Power = int.Parse(Json_Self.GetVal(text, "Power"));
            m.Atk = int.Parse(Json_Self.GetVal(text, "Atk"));
            m.MaxLife = int.Parse(Json_Self.GetVal(text, "MaxLife"));
            m.CurrentLife = int.Parse(Json_Self.GetVal(text, "CurrentLife"));
            m.DayAttacked = int.Parse(Json_Self.GetVal(text, "DayAttacked"));
            m.FriendsDayAttacked = int.Parse(Json_Self.GetVal(text, "FriendsDayAttacked"));
            // `DateTime.Parse` uses the current culture, so the date text must be in a form that
            // culture accepts.
            m.RefreshTime = DateTime.Parse(Json_Self.GetVal(text, "RefreshTime"));
            m.CoolingTime = DateTime.Parse(Json_Self.GetVal(text, "CoolingTime"));
            m.Locked = int.Parse(Json_Self.GetVal(text, "Locked"));
            m.Cooling = int.Parse(Json_Self.GetVal(text, "Cooling"));
            m.Awarded = int.Parse(Json_Self.GetVal(text, "Awarded"));
            m.SendGift = int.Parse(Json_Self.GetVal(text, "SendGift"));
            // Name and description go through `UTF8DeCode` because they are carried in an encoded
            // form in the reply; numeric fields are not decoded.
            m.Description = InsectsWarDataInterface.Instance.UTF8DeCode(Json_Self.GetVal(text, "Description"));
            m.Name = InsectsWarDataInterface.Instance.UTF8DeCode(Json_Self.GetVal(text, "Name"));
        }
        catch (Exception e)
        {
            // Only the message is logged; the exception is not rethrown, so callers get no sign of
            // failure apart from the log.
            Debug.Log("GetMacheteMonsterDataEx Exception:" + e.Message);
        }
        return m;
    }

    //----------重置砍山魈的状态为未冷却-------
    /// <summary>
    /// 重置玩家砍山魈的状态为未冷却  TCR         （1）角色ID
    /// </summary>
    /// <param name="wsk"></param>    
    /// <returns></returns>
    public IEnumerator RefreshPlayerMacheteMonster(string wsk)
    {
        // Mode 5 with the local player's ID; success is read by
        // `RefreshPlayerMacheteMonsterSucceed`.
        var www = new WWW(GameInfo.serverUrl + "MacheteMonsterHandler.ashx?mode=5&pid=" + GameInfo.localPlayer.Id);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    /// <summary>
    /// 重置玩家砍山魈的状态为未冷却
    /// </summary>
    /// <param name="wsk"></param>
    /// <returns></returns>
    public bool RefreshPlayerMacheteMonsterSucceed(string wsk)
    {
        // The result is true only when the request did not fail and the trimmed body is exactly
        // "Succeed"; the comparison is case-sensitive.
        bool issucceed = false;

        if (!JwwwRequests[wsk].isError && JwwwRequests[wsk].Request.text.Trim() == "Succeed")
        {
            issucceed = true;
        }

        JwwwRequests[wsk].Request.Dispose();
        JwwwRequests.Remove(wsk);

        return issucceed;
    }

    //----------更新砍山魈的生命值
    /// <summary>
    /// 更新玩家砍山魈的生命值  TUR         （1）角色ID，（2）数值

    /// </summary>
    /// <param name="wsk"></param>
    /// <returns></returns>     
    public IEnumerator UpdatePlayerMacheteMonsterCurrentLife(string wsk, int damage, long pid)
    {
        // 0 means the local player is hitting their own monster, 1 means they are helping another
        // player. For example, with local ID 7, `pid` 7 gives `helper=0`, while `pid` 9 gives
        // `helper=1&helperid=7`.
        int helper = (GameInfo.localPlayer.Id == pid) ? 0 : 1;

        WWW www = null;

        // Only the helper form adds `helperid`, so the handler can credit the damage to the local
        // player on someone else's monster.
        if (helper == 0)
        {
            www = new WWW(GameInfo.serverUrl + "MacheteMonsterHandler.ashx?mode=1&pid=" + pid + "&damage=" + damage + "&helper=" + helper);
        }
        else
        {
            www = new WWW(GameInfo.serverUrl + "MacheteMonsterHandler.ashx?mode=1&pid=" + pid + "&damage=" + damage + "&helper=" + helper + "&helperid=" + GameInfo.localPlayer.Id);

        }

        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    /// <summary>
    /// 更新玩家砍山魈的生命值
    /// </summary>
    /// <param name="wsk"></param>
    /// <returns></returns>    
    public bool UpdatePlayerMacheteMonsterCurrentLifeSucceed(string wsk)
    {

        bool issucceed = false;

        // Uses the same trimmed, case-sensitive "Succeed" test; this reader is also the one
        // `Update` calls for the fixed key "update_machetemonster_hurt".
        if (!JwwwRequests[wsk].isError && JwwwRequests[wsk].Request.text.Trim() == "Succeed")
        {
            issucceed = true;
            Debug.Log("UpdatePlayerMacheteMonsterCurrentLifeSucceed");
        }

        JwwwRequests[wsk].Request.Dispose();
        JwwwRequests.Remove(wsk);

        return issucceed;

    }

    //---------------------------------
    /// <summary>
    /// 冷却玩家砍山魈数据  TCR         （1）角色ID
    /// </summary>
    /// <param name="wsk"></param>    
    /// <returns></returns>
    public IEnumerator CoolDowmPlayerMacheteMonster(string wsk)
    {
        // Mode 2 acts on the local player's own monster; there is no overload for another player.
        var www = new WWW(GameInfo.serverUrl + "MacheteMonsterHandler.ashx?mode=2&pid=" + GameInfo.localPlayer.Id);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    public bool CoolDowmPlayerMacheteMonsterSucceed(string wsk)
    {
        bool issucceed = false;

        // A network error and a reply other than "Succeed" both give false, so callers cannot tell
        // the two apart.
        if (!JwwwRequests[wsk].isError && JwwwRequests[wsk].Request.text.Trim() == "Succeed")
        {
            issucceed = true;
        }

        JwwwRequests[wsk].Request.Dispose();
        JwwwRequests.Remove(wsk);

        return issucceed;
    }

    //---------------------------------
    /// <summary>
    /// UnCoolDowmPlayerMacheteMonster  TUC         （1）角色ID
    /// </summary>
    /// <param name="wsk"></param>    
    /// <returns></returns>
    public IEnumerator UnCoolDowmPlayerMacheteMonster(string wsk) 
    {
        // Mode 3 is paired with mode 2 above and likewise sends only the local player's ID.
        var www = new WWW(GameInfo.serverUrl + "MacheteMonsterHandler.ashx?mode=3&pid=" + GameInfo.localPlayer.Id);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    public bool UnCoolDowmPlayerMacheteMonsterSucceed(string wsk)
    {
        bool issucceed = false;

        // Same trimmed, capitalised "Succeed" check as the other monster readers.
        if (!JwwwRequests[wsk].isError && JwwwRequests[wsk].Request.text.Trim() == "Succeed")
        {
            issucceed = true;
        }

        JwwwRequests[wsk].Request.Dispose();
        JwwwRequests.Remove(wsk);

        return issucceed;
    }
    //--------------

    /// <summary>
    /// 邀请好友来帮助
    /// </summary>
    /// <param name="wsk"></param>
    /// <returns></returns>
    public IEnumerator InviteFriendsToHelp(string wsk)
    {
        // Mode 4 sends only the local player's ID; the handler picks which friends are invited.
        var www = new WWW(GameInfo.serverUrl + "MacheteMonsterHandler.ashx?mode=4&pid=" + GameInfo.localPlayer.Id);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }

    }

    /// <summary>
    /// 邀请好友来帮助
    /// </summary>
    /// <param name="wsk"></param>
    /// <returns></returns>
    public bool InviteFriendsToHelpSucceed(string wsk)
    {
        bool issucceed = false;

        // The key is removed whether the result is true or false, so the invite can be sent again
        // under the same key.
        if (!JwwwRequests[wsk].isError && JwwwRequests[wsk].Request.text.Trim() == "Succeed")
        {
            issucceed = true;
        }

        JwwwRequests[wsk].Request.Dispose();
        JwwwRequests.Remove(wsk);

        return issucceed;
    }

    //---------------------------------
    /// <summary>
    /// 请求玩家最新好友数据 STR         （1）角色ID
    /// </summary>
    /// <param name="wsk"></param>    
    /// <returns></returns>
    public IEnumerator RequestFriendsInvitelist(string wsk)
    {
        // Mode 7 of the user-info handler; the key used here is passed straight to
        // `GetFriendsInvitelistData`.
        var www = new WWW(GameInfo.serverUrl + "UserInfoHandleHandler.ashx?mode=7&id=" + GameInfo.localPlayer.Id);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    /// <summary>
    /// 获取玩家最新好友数据
    /// </summary>
    /// <param name="wsk"></param>
    /// <returns></returns>
    public List<UserInfo> GetFriendsInvitelistData(string wsk)
    {
        List<UserInfo> userInfos = new List<UserInfo>();

        if (!JwwwRequests[wsk].isError)
        {

            // Parsing is delegated to `InsectsWarDataInterface`, so the reply format is whatever
            // that parser expects; on error the empty list created above is returned.
            userInfos = InsectsWarDataInterface.Instance.GetUserInfosData(JwwwRequests[wsk].Request.text);


        }

        JwwwRequests[wsk].Request.Dispose();
        JwwwRequests.Remove(wsk);

        return userInfos;
    }

    //-----------------------

    ///<summary>
    ///请求玩家建议或确认好友
    ///</summary>
    ///<param name="wsk"></param>    
    ///<returns></returns>
    public IEnumerator RequestConfirmFriend(string wsk,int targetPlayerID,bool isConfirm) // STR         （1）角色ID 、(2) 目标ID
    {

        // `cv` is 1 when confirming and 2 otherwise, so a single method covers both answers to a
        // friend request.
        var www = new WWW(GameInfo.serverUrl + "UserInfoHandleHandler.ashx?mode=8&id=" + GameInfo.localPlayer.Id + "&tid=" + targetPlayerID + "&cv=" + (isConfirm ? "1" : "2"));
        
        Debug.Log("wwwww="+GameInfo.serverUrl + "UserInfoHandleHandler.ashx?mode=8&id=" + GameInfo.localPlayer.Id + "&tid=" + targetPlayerID + "&cv=" + (isConfirm ? "1" : "2"));

        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }

    }

    /// <summary>
    /// 获取保存玩家建议或确认好友
    /// </summary>
    /// <param name="wsk"></param>
    /// <returns></returns>
    public bool RequestConfirmFriendSucceed(string wsk)
    {
        bool issucceed = false;

        // Success is again the exact trimmed text "Succeed".
        if (!JwwwRequests[wsk].isError && JwwwRequests[wsk].Request.text.Trim() == "Succeed")
        {
            issucceed = true;
        }

        JwwwRequests[wsk].Request.Dispose();
        JwwwRequests.Remove(wsk);

        return issucceed;
    }

    //战力排行榜
    //------------
    /// <summary>
    /// 请求玩家战力排行数据 STR         （1）角色ID
    /// </summary>
    /// <param name="wsk"></param>   
    /// <param name="insectLevel"></param>    
    /// <returns></returns>
    public IEnumerator RequestChallengerPushInformation(string wsk, int insectLevel)
    {
        // Mode 1 of the statistics handler, filtered by the given insect level.
        var www = new WWW(GameInfo.serverUrl + "GameServerStatisticsHandler.ashx?mode=1&pid=" + GameInfo.localPlayer.Id + "&insectLevel=" + insectLevel);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }

    }

    /// <summary>
    /// 获取玩家战力排行数据
    /// </summary>
    /// <param name="wsk"></param>
    /// <returns></returns>
    public List<Player> GetChallengerPushInformationData(string wsk)
    {
        List<Player> players = new List<Player>();

        if (!JwwwRequests[wsk].isError)
        {

            // No "NULL" or empty check is made here, so every reply body goes through decryption.
            string data = JwwwRequests[wsk].Request.text;
           
            data = KeyPwd.Instance.Decrypto(data);

            // Player records are separated by '&' here, not '|', because each record itself may
            // contain '|' separators.
            string[] data_Arr = data.Split('&');



            for (int i = 0; i < data_Arr.Length; i++)
            {

                // Each part, including an empty one from an empty reply, is passed to
                // `GetPlayerServerData`, so the list length equals the number of '&'-separated
                // parts.
                players.Add(InsectsWarDataInterface.Instance.GetPlayerServerData(data_Arr[i]));
            }
        }

        JwwwRequests[wsk].Request.Dispose();
        JwwwRequests.Remove(wsk);

        return players;
    }

    /// <summary>
    /// 获取玩家文本数据
    /// </summary>
    /// <param name="player"></param>
    /// <returns></returns>
    public string GetPlayerTextData(Player player)
    {
        // Builds the full local save string. Scalar fields go into an `APlayer` serialised as
        // JSON, each collection is packed into one delimited string, and all of these are set on a
        // `PlayerInfoPersistence`, serialised again and encrypted. `LoadPlayerTextData` reverses
        // this. Any new field must be added to both methods, in matching formats, or it will not
        // survive a save and load.
        string playerData = string.Empty;

        #region ***文件持久化玩家数据***

        // The outer container whose string fields each hold one packed section; its JSON is what
        // gets encrypted at the end.
        PlayerInfoPersistence playerInfo = new PlayerInfoPersistence();

        APlayer aPlayer = new APlayer();
        aPlayer.Id = player.Id;
        aPlayer.Name = player.Name;
        aPlayer.Sex = player.Sex;
        aPlayer.UserAvatarID = player.UserAvatarID;
        aPlayer.Designation = player.Designation;
        aPlayer.Password = player.Password;
        aPlayer.UniqueNumber = player.UniqueNumber;
        // `APlayer.Encrypt` is called with the coin value and its ID before the plain value is
        // copied; `LoadPlayerTextData` makes the matching calls on load.
        APlayer.Encrypt(player.Coin, APlayer.COIN_ID);
        aPlayer.Coin = player.Coin;
        APlayer.Encrypt(player.Diamond, APlayer.DIAMOND_ID);
        aPlayer.Diamond = player.Diamond;
        aPlayer.Power = aPlayer.Power;
        APlayer.Encrypt(player.Power, APlayer.POWER_ID);
        aPlayer.Power = player.Power;
        aPlayer.Ip = player.Ip;
        aPlayer.Province = player.Province;
        aPlayer.Address = player.Address;
        aPlayer.Summary = player.Summary;
        aPlayer.Integration = player.Integration;
        aPlayer.WinCount = player.WinCount;
        aPlayer.LoseCount = player.LoseCount;
        aPlayer.AthleticsRank = player.AthleticsRank;
        aPlayer.SecrectChip = player.SecrectChip;
        aPlayer.AutoComputerUser = player.AutoComputerUser;
        // The player's scalar fields become one JSON string stored in the `Player` field, and
        // `LoadPlayerTextData` later pulls the fields back out with `Json_Self.GetVal`.
        playerInfo.Player = JsonMapper.ToJson(aPlayer);


        // One accumulator per packed section. Each gathers JSON objects followed by '|', and the
        // trailing '|' is cut off further down.
        string war = string.Empty;
        string equ = string.Empty;
        string pro = string.Empty;
        string sec = string.Empty;
        string skill = string.Empty;
        string userinfos = string.Empty;
        string notices = string.Empty;
        string designations = string.Empty;
        string pushinfos = string.Empty;
        string suits = string.Empty;

        // Insects are copied into `AWarInsect`, a flat form whose dictionary and array members are
        // turned into delimited text fields, since `LoadPlayerTextData` rebuilds those members
        // from that text.
        if (player.PlayerWarInsects != null && player.PlayerWarInsects.Count > 0)
        {
            for (int i = 0; i < player.PlayerWarInsects.Count; i++)
            {
                String attributeData = string.Empty;

                AWarInsect ss = new AWarInsect();
                ss.Active = player.PlayerWarInsects[i].Active;
                ss.AttackForce = player.PlayerWarInsects[i].AttackForce;
                ss.Defense = player.PlayerWarInsects[i].Defense;
                // `isSaveMDNum` is checked here and cleared in the level step below, so only the
                // first insect reached while the flag is true gets both `Encrypt` calls; all later
                // insects in this and later saves get neither, until other code sets the flag
                // again.
                if (APlayer.isSaveMDNum)
                {
                    APlayer.Encrypt(player.PlayerWarInsects[i].Experience, APlayer.EXP_ID);
                }
                ss.Experience = player.PlayerWarInsects[i].Experience;
                ss.Hp = player.PlayerWarInsects[i].Hp;
                ss.Id = player.PlayerWarInsects[i].Id;
                if (APlayer.isSaveMDNum)
                {
                    APlayer.isSaveMDNum = false;
                    APlayer.Encrypt(player.PlayerWarInsects[i].Level, APlayer.LEVEL_ID);
                }
                ss.Level = player.PlayerWarInsects[i].Level;
                ss.Locked = player.PlayerWarInsects[i].Locked;
                ss.PlayerID = player.PlayerWarInsects[i].PlayerID;
                ss.Power = player.PlayerWarInsects[i].Power;
                ss.Speed = player.PlayerWarInsects[i].Speed;
                ss.Type = player.PlayerWarInsects[i].Type;
                ss.UpgradeID = player.PlayerWarInsects[i].UpgradeID;
                ss.Wisdom = player.PlayerWarInsects[i].Wisdom;
                ss.UpgradedVersion = player.PlayerWarInsects[i].UpgradedVersion;
                ss.Designation = player.PlayerWarInsects[i].Designation;
                ss.SoulShard = player.PlayerWarInsects[i].SoulShard;
                ss.SecretariatEnergyDebris = player.PlayerWarInsects[i].SecretariatEnergyDebris;

                // The trials marks keep only their values, joined by '_', in dictionary
                // enumeration order. On load, value n goes back to key n, so this order must match
                // the key order 0, 1, 2 and so on.
                foreach( KeyValuePair<int,int> key in player.PlayerWarInsects[i].InsectsTrialsModeMark)
                {
                    attributeData = attributeData + key.Value + "_";
                }
                
                // Cuts off the trailing '_'. For values 3, 0 and 1 the text "3_0_1_" becomes
                // "3_0_1".
                if( attributeData.Length > 0)
                {
                    attributeData = attributeData.Remove(attributeData.Length - 1);
                }

                ss.TrialsModeMark = attributeData;

                // Exactly three secret abilities are written, cast to `int` and joined with ':',
                // so abilities with values 2, 0 and 5 become "2:0:5" after the trim below. The
                // insect's array must have at least three entries.
                for (int j = 0; j < 3; j++)
                {
                    ss.WarInsectSecretAbilitysText = ss.WarInsectSecretAbilitysText + (int)player.PlayerWarInsects[i].WarInsectSecretAbilitys[j] + ":";
                }

                if (ss.WarInsectSecretAbilitysText.Length > 0)
                {
                    ss.WarInsectSecretAbilitysText = ss.WarInsectSecretAbilitysText.Remove(ss.WarInsectSecretAbilitysText.Length - 1);
                }

                // Suit chips use the same three-slot ':' format as the abilities, and the loader
                // expects exactly that layout.
                for (int j = 0; j < 3; j++)
                {
                    ss.WarInsectSuitChipText = ss.WarInsectSuitChipText + player.PlayerWarInsects[i].WarInsectSuitChips[j] + ":";
                }

                if (ss.WarInsectSuitChipText.Length > 0)
                {
                    ss.WarInsectSuitChipText = ss.WarInsectSuitChipText.Remove(ss.WarInsectSuitChipText.Length - 1);
                }

                // JSON never ends in '|', so the final character cut later is always this
                // separator.
                war += JsonMapper.ToJson(ss) + '|';
            }
        }

        if (player.Equipments != null && player.Equipments.Count > 0)
        {
            for (int i = 0; i < player.Equipments.Count; i++)
            {
                equ += JsonMapper.ToJson(player.Equipments[i]) + '|';
            }
        }

        if (player.Props != null && player.Props.Count > 0)
        {
            for (int i = 0; i < player.Props.Count; i++)
            {
                // Used props are removed from the player's own list during serialisation, so
                // calling this method also changes `player.Props`.
                if (player.Props[i].IsUsed)
                {
                    player.Props.Remove(player.Props[i]);
                    // After `Remove`, the next item shifts into index `i`; stepping back keeps the
                    // loop from skipping it. With items A(used) and B, A is removed, `i` goes back
                    // to 0, and B is then checked at index 0.
                    i--;
                }
                else
                {
                    pro += JsonMapper.ToJson(player.Props[i]) + '|';
                }
            }
        }

        if (player.Skills != null && player.Skills.Count > 0)
        {
            for (int i = 0; i < player.Skills.Count; i++)
            {
                skill += JsonMapper.ToJson(player.Skills[i]) + '|';
            }
        }

        if (player.SecrectSkills != null && player.SecrectSkills.Count > 0)
        {
            for (int i = 0; i < player.SecrectSkills.Count; i++)
            {
                sec += JsonMapper.ToJson(player.SecrectSkills[i]) + '|';
            }
        }

        if (player.UserInfos != null && player.UserInfos.Count > 0)
        {
            for (int i = 0; i < player.UserInfos.Count; i++)
            {
                userinfos += JsonMapper.ToJson(player.UserInfos[i]) + '|';
            }
        }

        // Each non-empty section loses its final '|'; empty sections stay empty, and on load they
        // split into one empty entry that the loaders skip.
        if (war.Length > 0)
        {
            war = war.Remove(war.Length - 1);
        }

        if (equ.Length > 0)
        {
            equ = equ.Remove(equ.Length - 1);
        }

        if (pro.Length > 0)
        {
            pro = pro.Remove(pro.Length - 1);
        }

        if (skill.Length > 0)
        {
            skill = skill.Remove(skill.Length - 1);
        }

        if (sec.Length > 0)
        {
            sec = sec.Remove(sec.Length - 1);
        }

        if (userinfos.Length > 0)
        {
            userinfos = userinfos.Remove(userinfos.Length - 1);
        }

        if (notices.Length > 0)
        {
            notices = notices.Remove(notices.Length - 1);
        }

        // Designation flags become "1" or "0" joined by ':'; order follows enumeration of
        // `PlayerDesignations`, and the loader maps position i back to `(DesignationsType)i`.
        foreach (KeyValuePair<DesignationsType, bool> de in player.PlayerDesignations)
        {
            designations = designations + (de.Value ? "1" : "0") + ":";          
        }

        if (designations.Length > 0)
        {
            designations = designations.Remove(designations.Length - 1);
        }

        // Suit unlock flags use the same 1/0 and ':' format, restored by position over the six
        // default keys from `PlayerSuitUnlockIdentification()`.
        foreach (KeyValuePair<int, bool> de in player.PlayerSuitUnlockIdentification)
        {
            suits = suits + (de.Value ? "1" : "0") + ":";          
        }

        if (suits.Length > 0)
        {
            suits = suits.Remove(suits.Length - 1);
        }

        // Push-information marks use the same format, read back by position over the ten default
        // keys.
        foreach (KeyValuePair<int, bool> de in player.PlayerChallengerPushInformationMark)
        {
            pushinfos = pushinfos + (de.Value ? "1" : "0") + ":";
        }
        if (pushinfos.Length > 0)
        {
            pushinfos = pushinfos.Remove(pushinfos.Length - 1);
        }

        // Store boxes are packed like the other lists, and the loader restores them with
        // `JsonMapper.ToObject`.
        string sk = string.Empty;
        string ps = string.Empty;
        string et = string.Empty;
        

        if (player.SkillStoreBox != null && player.SkillStoreBox.Count > 0)
        {
            for (int i = 0; i < player.SkillStoreBox.Count; i++)
            {
                sk += JsonMapper.ToJson(player.SkillStoreBox[i]) + '|';
            }
        }

        if (player.PropsStoreBox != null && player.PropsStoreBox.Count > 0)
        {
            for (int i = 0; i < player.PropsStoreBox.Count; i++)
            {
                ps += JsonMapper.ToJson(player.PropsStoreBox[i]) + '|';
            }
        }

        if (player.EquipmentStoreBox != null && player.EquipmentStoreBox.Count > 0)
        {
            for (int i = 0; i < player.EquipmentStoreBox.Count; i++)
            {
                et += JsonMapper.ToJson(player.EquipmentStoreBox[i]) + '|';
            }
        }


        if (sk.Length > 0)
        {
            sk = sk.Remove(sk.Length - 1);
        }

        if (ps.Length > 0)
        {
            ps = ps.Remove(ps.Length - 1);
        }

        if (et.Length > 0)
        {
            et = et.Remove(et.Length - 1);
        }

        //每日领取签到
        string dailyPrizeMark = string.Empty;
        // Daily prize marks are written as integers joined by ':'; for 1, 0 and 1 the result after
        // trimming is "1:0:1".
        foreach (int i in player.DailyPrizeMark)
        {
            dailyPrizeMark = dailyPrizeMark + i.ToString() + ":";     
        }

        if (dailyPrizeMark.Length > 0)
        {
            dailyPrizeMark = dailyPrizeMark.Remove(dailyPrizeMark.Length - 1);
        }

        // The section strings are stored on the container in the same shape the loader expects for
        // each one: '|'-separated JSON lists or ':'-separated flags.
        playerInfo.WarInsects = war;
        playerInfo.WarInsectEquipments = equ;
        playerInfo.Props = pro;
        playerInfo.Skills = skill;
        playerInfo.SecretSkills = sec;
        playerInfo.UserInfos = userinfos;
        playerInfo.Notices = notices;

        //成就颁发
        playerInfo.Achievement = JsonMapper.ToJson(player.PlayerAchievement);
        playerInfo.Designations = designations;
        playerInfo.PlayerSuitUnlockIdentification = suits;
        playerInfo.ChallengerPushInformationMark = pushinfos;
        // The monster is serialised whole; on load it is read back through `AnalyzeJsonData`, so
        // its field names must match the keys read there.
        playerInfo.MacheteMonster = JsonMapper.ToJson(player.MacheteMonster);

        // Five timer values joined by '|', in a fixed order the loader reads back as indexes 0 to
        // 4 with `int.Parse`, so each must print as a plain integer.
        playerInfo.OODateTime = player.AdvTime.ToString() + "|"
                                + player.EqStoreTime.ToString() + "|"
                                + player.PrStoreTime.ToString() + "|"
                                + player.TreTime.ToString() + "|"
                                + player.SkStoreTime.ToString();

        playerInfo.OOSkillStore = sk;
        playerInfo.OOPropsStore = ps;
        playerInfo.OOEquipmentStore = et;

        playerInfo.LoginTimes = player.LoginTimes;
        // Stored as a `ToBinary` long in text form so `DateTime.FromBinary` on load restores the
        // exact ticks and kind.
        playerInfo.LastLoginTime = player.LastLoginTime.ToBinary().ToString();

        playerInfo.DailyPrizeMark = dailyPrizeMark;

        // Six flags packed as 1 or 0 separated by '|', for example "1|0|0|1|0|0"; the loader reads
        // indexes 0 to 5 in this same order.
        playerInfo.OOTrueOrFalseMark = (player.OOX2 ? 1 : 0) + "|"
                                       + (player.OOX3 ? 1 : 0) + "|"
                                       + (player.OOVIP1 ? 1 : 0) + "|"
                                       + (player.OOVIP2 ? 1 : 0) + "|"
                                       + (player.AdvReceive ? 1 : 0) + "|"
                                       + (player.TreReceive ? 1 : 0);

        // The container is serialised to JSON and then encrypted, so the returned string is opaque
        // and must go through `LoadPlayerTextData` or `Decrypto` before use.
        string content = JsonMapper.ToJson(playerInfo);

        playerData = KeyPwd.Instance.Encrypto(content);

        #endregion

        return playerData;
    }

    /// <summary>
    /// Rebuilds a `Player` from a string made by `GetPlayerTextData`. It decrypts, pulls each
    /// section out by name, parses scalar fields, then rebuilds the item lists and links each item
    /// to its insect by ID. Nothing is caught, so any missing or malformed field throws out of this
    /// method.
    /// </summary>
    public Assets.InsectsWarGame.Entity.Player LoadPlayerTextData(string playerData)
    {
        Assets.InsectsWarGame.Entity.Player player = null;
        // A null or empty save returns null, with no decryption attempted.
        if (playerData != null && playerData.Length > 0)
        {

            #region ***加载保存的数据并作数据还原转换***

            playerData = KeyPwd.Instance.Decrypto(playerData);

            PlayerInfoPersistence playerInfo = new PlayerInfoPersistence();

            // Each section is pulled from the decrypted JSON by name with `Json_Self.GetVal`
            // instead of deserialising the whole container.
            playerInfo.Player = Json_Self.GetVal(playerData, "Player");
            playerInfo.WarInsects = Json_Self.GetVal(playerData, "WarInsects");
            playerInfo.Skills = Json_Self.GetVal(playerData, "Skills");
            playerInfo.SecretSkills = Json_Self.GetVal(playerData, "SecretSkills");
            playerInfo.Props = Json_Self.GetVal(playerData, "Props");
            playerInfo.WarInsectEquipments = Json_Self.GetVal(playerData, "WarInsectEquipments");
            playerInfo.UserInfos = Json_Self.GetVal(playerData, "UserInfos");
            playerInfo.Notices = Json_Self.GetVal(playerData, "Notices");
            playerInfo.Achievement = Json_Self.GetVal(playerData, "Achievement");
            playerInfo.Designations = Json_Self.GetVal(playerData, "Designations");
            playerInfo.PlayerSuitUnlockIdentification = Json_Self.GetVal(playerData, "PlayerSuitUnlockIdentification");
            playerInfo.ChallengerPushInformationMark = Json_Self.GetVal(playerData, "ChallengerPushInformationMark");
            playerInfo.MacheteMonster = Json_Self.GetVal(playerData, "MacheteMonster");
            playerInfo.OODateTime = Json_Self.GetVal(playerData, "OODateTime");
            playerInfo.OOPropsStore = Json_Self.GetVal(playerData, "OOPropsStore");
            playerInfo.OOSkillStore = Json_Self.GetVal(playerData, "OOSkillStore");
            playerInfo.OOEquipmentStore = Json_Self.GetVal(playerData, "OOEquipmentStore");
            playerInfo.LastLoginTime = Json_Self.GetVal(playerData, "LastLoginTime");
            // `LoginTimes` is the only section field parsed at this stage, since the container
            // stores it as a number.
            playerInfo.LoginTimes = int.Parse(Json_Self.GetVal(playerData, "LoginTimes"));
            playerInfo.OOEquipmentStore = Json_Self.GetVal(playerData, "OOEquipmentStore");
            playerInfo.DailyPrizeMark = Json_Self.GetVal(playerData, "DailyPrizeMark");
            playerInfo.OOTrueOrFalseMark = Json_Self.GetVal(playerData, "OOTrueOrFalseMark");


            // A new `Player` is filled field by field; the lists built below are assigned to it
            // only at the end.
            player = new Player();

            string playerVal = playerInfo.Player;

            // Scalar fields are read from the nested `Player` JSON string. Each `int.Parse` or
            // `long.Parse` throws if its field is absent or not numeric.
            player.Id = long.Parse(Json_Self.GetVal(playerVal, "Id"));
            player.Name = Json_Self.GetVal(playerVal, "Name");
            player.Designation = Json_Self.GetVal(playerVal, "Designation");
            player.Password = Json_Self.GetVal(playerVal, "Password");
            player.UniqueNumber = Json_Self.GetVal(playerVal, "UniqueNumber");
            // The `Encrypt` calls mirror those in `GetPlayerTextData` for coin, diamond and power,
            // each made before the plain value is set.
            APlayer.Encrypt(int.Parse(Json_Self.GetVal(playerVal, "Coin")), APlayer.COIN_ID);
            player.Coin = int.Parse(Json_Self.GetVal(playerVal, "Coin"));
            APlayer.Encrypt(int.Parse(Json_Self.GetVal(playerVal, "Diamond")), APlayer.DIAMOND_ID);
            player.Diamond = int.Parse(Json_Self.GetVal(playerVal, "Diamond"));
            player.Power = player.Power;
            APlayer.Encrypt(int.Parse(Json_Self.GetVal(playerVal, "Power")), APlayer.POWER_ID);
            player.Power = int.Parse(Json_Self.GetVal(playerVal, "Power"));
            player.Ip = Json_Self.GetVal(playerVal, "Ip");

            player.Province = Json_Self.GetVal(playerVal, "Province");
            player.Address = Json_Self.GetVal(playerVal, "Address");
            player.Sex = int.Parse(Json_Self.GetVal(playerVal, "Sex"));
            player.Summary = Json_Self.GetVal(playerVal, "Summary");

            player.Integration = int.Parse(Json_Self.GetVal(playerVal, "Integration"));
            player.WinCount = int.Parse(Json_Self.GetVal(playerVal, "WinCount"));
            player.LoseCount = int.Parse(Json_Self.GetVal(playerVal, "LoseCount"));
            player.AthleticsRank = int.Parse(Json_Self.GetVal(playerVal, "AthleticsRank"));
            player.SecrectChip = int.Parse(Json_Self.GetVal(playerVal, "SecrectChip"));
            player.AutoComputerUser = int.Parse(Json_Self.GetVal(playerVal, "AutoComputerUser"));
            player.UserAvatarID = int.Parse(Json_Self.GetVal(playerVal, "UserAvatarID"));

            // Splitting an empty section on '|' gives one empty string, which is why every loop
            // below skips empty entries.
            string[] scInsectStrArr = playerInfo.WarInsects.Split('|');
            string[] gw6Skills = playerInfo.Skills.Split('|');
            string[] secret = playerInfo.SecretSkills.Split('|');
            string[] gw6Props = playerInfo.Props.Split('|');
            string[] dicEquArr = playerInfo.WarInsectEquipments.Split('|');
            string[] users = playerInfo.UserInfos.Split('|');

            string[] dts = playerInfo.OODateTime.Split('|');

            string[] sks = playerInfo.OOSkillStore.Split('|');
            string[] pss = playerInfo.OOPropsStore.Split('|');
            string[] ets = playerInfo.OOEquipmentStore.Split('|');

            string[] bts = playerInfo.OOTrueOrFalseMark.Split('|');

            // Reads the five timer values by position; a stored string with fewer than five parts
            // throws an `IndexOutOfRangeException`.
            player.AdvTime = int.Parse(dts[0]);
            player.EqStoreTime = int.Parse(dts[1]);
            player.PrStoreTime = int.Parse(dts[2]);
            player.TreTime = int.Parse(dts[3]);
            player.SkStoreTime = int.Parse(dts[4]);

            // Any text other than exactly "0" counts as true, so "1" and any stray value both set
            // the flag.
            player.OOX2 = (bts[0].Equals("0")) ? false : true;
            player.OOX3 = (bts[1].Equals("0")) ? false : true;
            player.OOVIP1 = (bts[2].Equals("0")) ? false : true;
            player.OOVIP2 = (bts[3].Equals("0")) ? false : true;
            player.AdvReceive = (bts[4].Equals("0")) ? false : true;
            player.TreReceive = (bts[5].Equals("0")) ? false : true;

            player.LoginTimes = playerInfo.LoginTimes;
            // Restores the last login time from the binary form written by `GetPlayerTextData`.
            player.LastLoginTime = DateTime.FromBinary(long.Parse(playerInfo.LastLoginTime));

            List<WarInsect> warInsects = new List<WarInsect>();
            List<Equipment> equipments = new List<Equipment>();
            List<Skills> skillses = new List<Skills>();
            List<SecrectSkills> secrecies = new List<SecrectSkills>();
            List<Props> propses = new List<Props>();

            // Props are parsed before insects because the insect loop below attaches props,
            // skills, secret skills and equipment by matching `WarInsectID`.
            for (int i = 0; i < gw6Props.Length; i++)
            {
                if (!string.IsNullOrEmpty(gw6Props[i]))
                {
                    Props props = new Props();
                    props.Id = long.Parse(Json_Self.GetVal(gw6Props[i], "Id"));
                    props.PlayerID = long.Parse(Json_Self.GetVal(gw6Props[i], "PlayerID"));
                    props.Fitted = int.Parse(Json_Self.GetVal(gw6Props[i], "Fitted"));
                    props.LocalPropsId = long.Parse(Json_Self.GetVal(gw6Props[i], "LocalPropsId"));
                    props.WarInsectID = long.Parse(Json_Self.GetVal(gw6Props[i], "WarInsectID"));
                    props.Price = decimal.Parse(Json_Self.GetVal(gw6Props[i], "Price"));
                    props.Type = int.Parse(Json_Self.GetVal(gw6Props[i], "Type"));
                    props.Level = int.Parse(Json_Self.GetVal(gw6Props[i], "Level"));
                    // Only the exact text "False" gives false; any other text, including an empty
                    // value, gives true.
                    props.IsUsed = (Json_Self.GetVal(gw6Props[i], "IsUsed") == "False" ? false : true);
                    props.Name = Json_Self.GetVal(gw6Props[i], "Name");
                    propses.Add(props);
                }
            }

            for (int i = 0; i < gw6Skills.Length; i++)
            {
                if (!string.IsNullOrEmpty(gw6Skills[i]))
                {
                    Skills skills = new Skills();
                    skills.Id = long.Parse(Json_Self.GetVal(gw6Skills[i], "Id"));
                    skills.Level = int.Parse(Json_Self.GetVal(gw6Skills[i], "Level"));
                    skills.LocalSkillId = long.Parse(Json_Self.GetVal(gw6Skills[i], "LocalSkillId"));
                    skills.WarInsectID = long.Parse(Json_Self.GetVal(gw6Skills[i], "WarInsectID"));
                    skills.Price = decimal.Parse(Json_Self.GetVal(gw6Skills[i], "Price"));
                    skills.PlayerID = long.Parse(Json_Self.GetVal(gw6Skills[i], "PlayerID"));
                    skills.Fitted = int.Parse(Json_Self.GetVal(gw6Skills[i], "Fitted"));
                    skills.Name = Json_Self.GetVal(gw6Skills[i], "Name");
                    skillses.Add(skills);
                }
            }

            for (int i = 0; i < secret.Length; i++)
            {
                if (!string.IsNullOrEmpty(secret[i]))
                {
                    SecrectSkills secrect = new SecrectSkills();
                    secrect.Id = long.Parse(Json_Self.GetVal(secret[i], "Id"));
                    secrect.StarCount = int.Parse(Json_Self.GetVal(secret[i], "StarCount"));
                    secrect.WarInsectID = long.Parse(Json_Self.GetVal(secret[i], "WarInsectID"));
                    // The secret skill type is stored as its integer value and cast back to the
                    // enum.
                    secrect.SecrectSkillType = (SecretAbility.SecretAbilityType)(int.Parse(Json_Self.GetVal(secret[i], "SecrectSkillType")));
                    secrect.Fitted = int.Parse(Json_Self.GetVal(secret[i], "Fitted"));
                    secrect.Name = Json_Self.GetVal(secret[i], "Name");
                    secrecies.Add(secrect);
                }
            }

            // Equipment also uses `continue` to skip empty entries, with the same effect as the
            // `if` blocks above.
            for (int i = 0; i < dicEquArr.Length; i++)
            {
                if (string.IsNullOrEmpty(dicEquArr[i]))
                {
                    continue;
                }

                Equipment equipment = new Equipment();
                equipment.Id = long.Parse(Json_Self.GetVal(dicEquArr[i], "Id"));
                equipment.PlayerID = long.Parse(Json_Self.GetVal(dicEquArr[i], "PlayerID"));
                equipment.WarInsectID = long.Parse(Json_Self.GetVal(dicEquArr[i], "WarInsectID"));
                equipment.Type = int.Parse(Json_Self.GetVal(dicEquArr[i], "Type"));
                equipment.Price = decimal.Parse(Json_Self.GetVal(dicEquArr[i], "Price"));
                equipment.Level = int.Parse(Json_Self.GetVal(dicEquArr[i], "Level"));
                equipment.UseLevel = int.Parse(Json_Self.GetVal(dicEquArr[i], "UseLevel"));
                equipment.Quality = int.Parse(Json_Self.GetVal(dicEquArr[i], "Quality"));
                equipment.LocalEquipmentId = long.Parse(Json_Self.GetVal(dicEquArr[i], "LocalEquipmentId"));
                equipment.StrengthenTimes = int.Parse(Json_Self.GetVal(dicEquArr[i], "StrengthenTimes"));
                equipment.StrengthenCounts = int.Parse(Json_Self.GetVal(dicEquArr[i], "StrengthenCounts"));
                equipment.StrengthenSucceed = int.Parse(Json_Self.GetVal(dicEquArr[i], "StrengthenSucceed"));
                equipment.AttackForce = int.Parse(Json_Self.GetVal(dicEquArr[i], "AttackForce"));
                equipment.ExplosionKilledForce = int.Parse(Json_Self.GetVal(dicEquArr[i], "ExplosionKilledForce"));
                equipment.BatterForce = int.Parse(Json_Self.GetVal(dicEquArr[i], "BatterForce"));
                equipment.Defense = int.Parse(Json_Self.GetVal(dicEquArr[i], "Defense"));
                equipment.LifeValue = int.Parse(Json_Self.GetVal(dicEquArr[i], "LifeValue"));
                equipment.SkillsProbability = int.Parse(Json_Self.GetVal(dicEquArr[i], "SkillsProbability"));
                equipment.BatterProbability = int.Parse(Json_Self.GetVal(dicEquArr[i], "BatterProbability"));
                equipment.CritProbability = int.Parse(Json_Self.GetVal(dicEquArr[i], "CritProbability"));
                equipment.Fitted = int.Parse(Json_Self.GetVal(dicEquArr[i], "Fitted"));
                equipment.IsSuit = int.Parse(Json_Self.GetVal(dicEquArr[i], "IsSuit"));
                equipment.RandomSeed = int.Parse(Json_Self.GetVal(dicEquArr[i], "RandomSeed"));
                equipment.Name = Json_Self.GetVal(dicEquArr[i], "Name");
                equipments.Add(equipment);
            }

            // Insects are built last so that every equipment, skill, secret skill and prop list is
            // complete before being linked to an insect.
            for (int i = 0; i < scInsectStrArr.Length; i++)
            {
                if (string.IsNullOrEmpty(scInsectStrArr[i]))
                {
                    continue;
                }

                WarInsect insects = new WarInsect();
                insects.Id = long.Parse(Json_Self.GetVal(scInsectStrArr[i], "Id"));
                insects.Hp = int.Parse(Json_Self.GetVal(scInsectStrArr[i], "Hp"));
                // `Active` is compared lower-cased, so "False" and "false" both read as false.
                insects.Active = (Json_Self.GetVal(scInsectStrArr[i], "Active").ToLower() == "false" ? false : true);

                // The `Encrypt` calls for level and experience run only for active insects, and
                // always before the plain level and experience are set.
                if (insects.Active)
                {
                    APlayer.Encrypt(int.Parse(Json_Self.GetVal(scInsectStrArr[i], "Level")), APlayer.LEVEL_ID);
                    APlayer.Encrypt(long.Parse(Json_Self.GetVal(scInsectStrArr[i], "Experience")), APlayer.EXP_ID);
                }
                insects.Level = int.Parse(Json_Self.GetVal(scInsectStrArr[i], "Level"));
                insects.Type = int.Parse(Json_Self.GetVal(scInsectStrArr[i], "Type"));
                insects.AttackForce = long.Parse(Json_Self.GetVal(scInsectStrArr[i], "AttackForce"));
                insects.Defense = long.Parse(Json_Self.GetVal(scInsectStrArr[i], "Defense"));
                insects.Wisdom = long.Parse(Json_Self.GetVal(scInsectStrArr[i], "Wisdom"));
                insects.Power = long.Parse(Json_Self.GetVal(scInsectStrArr[i], "Power"));
                insects.Speed = long.Parse(Json_Self.GetVal(scInsectStrArr[i], "Speed"));
                insects.Locked = (Json_Self.GetVal(scInsectStrArr[i], "Locked").ToLower() == "false" ? false : true);
                insects.Experience = long.Parse(Json_Self.GetVal(scInsectStrArr[i], "Experience"));
                insects.UpgradeID = int.Parse(Json_Self.GetVal(scInsectStrArr[i], "UpgradeID"));
                insects.UpgradedVersion = int.Parse(Json_Self.GetVal(scInsectStrArr[i], "UpgradedVersion"));
                insects.PlayerID = long.Parse(Json_Self.GetVal(scInsectStrArr[i], "PlayerID"));
                insects.Designation = Json_Self.GetVal(scInsectStrArr[i], "Designation");
                // Quote characters are removed from the trials text before it is split on '_', so
                // a quoted value such as "\"3_0_1\"" still parses.
                insects.TrialsModeMark = Json_Self.GetVal(scInsectStrArr[i], "TrialsModeMark").Replace("\"", string.Empty);
                insects.SoulShard = int.Parse(Json_Self.GetVal(scInsectStrArr[i], "SoulShard"));
                insects.SecretariatEnergyDebris = int.Parse(Json_Self.GetVal(scInsectStrArr[i], "SecretariatEnergyDebris"));
                insects.WarInsectSecretAbilitysText = Json_Self.GetVal(scInsectStrArr[i], "WarInsectSecretAbilitysText");
                insects.WarInsectSuitChipText = Json_Self.GetVal(scInsectStrArr[i], "WarInsectSuitChipText");

                // The ability text must hold at least three ':'-separated integers; "2:0:5" gives
                // the types 2, 0 and 5 in slots 0, 1 and 2.
                string[] Amms = insects.WarInsectSecretAbilitysText.Split(':');

                for (int s = 0; s < 3; s++)
                {
                    insects.WarInsectSecretAbilitys[s] = (SecretAbility.SecretAbilityType)(int.Parse(Amms[s]));
                }

                // Suit chips use the same three-slot layout; fewer than three parts throws.
                string[] ACMs = insects.WarInsectSuitChipText.Split(':');

                for (int m = 0; m < 3; m++)
                {
                    insects.WarInsectSuitChips[m] = int.Parse(ACMs[m]);
                }

                string[] tps = insects.TrialsModeMark.Split('_');
				// Starts from 200 zero entries, so keys not present in the saved text stay 0. A
				// saved "3_0_1" sets keys 0, 1 and 2 to 3, 0 and 1 and leaves the rest at 0.
				insects.InsectsTrialsModeMark = DefaultPlayerTrialsModeMark();
				for(int n = 0;n < tps.Length;n++)
				{
					insects.InsectsTrialsModeMark[n] = int.Parse(tps[n]);
				}

                // Equipment gets a new list here, while skills, secret skills and props are added
                // to lists the `WarInsect` already holds.
                insects.WarInsectEquipments = new List<Equipment>();
                // Linking is by matching `WarInsectID` to this insect's `Id`; an item whose ID
                // matches no insect remains only in the player-level lists assigned at the end.
                for (int m = 0; m < equipments.Count; m++)
                {
                    if (equipments[m].WarInsectID == insects.Id)
                    {
                        insects.WarInsectEquipments.Add(equipments[m]);
                    }
                }

                for (int n = 0; n < skillses.Count; n++)
                {
                    if (skillses[n].WarInsectID == insects.Id)
                    {
                        insects.WarInsectSkills.Add(skillses[n]);
                    }
                }

                for (int p = 0; p < secrecies.Count; p++)
                {
                    if (secrecies[p].WarInsectID == insects.Id)
                    {
                        insects.WarInsectSecrectSkills.Add(secrecies[p]);
                    }
                }

                for (int q = 0; q < propses.Count; q++)
                {
                    if (propses[q].WarInsectID == insects.Id)
                    {
                        insects.WarInsectProps.Add(propses[q]);
                    }
                }

                // Called only after all four kinds of items are attached, so whatever it
                // initialises sees the insect's full set of attachments.
                insects.InitializeData();

                warInsects.Add(insects);
            }


            //获得玩家好友

            for (int i = 0; i < users.Length; i++)
            {
                if (string.IsNullOrEmpty(users[i]))
                {
                    continue;
                }
                // Friends are parsed with `AnalyzeJsonData`; a missing key throws
                // `KeyNotFoundException`.
                Dictionary<string, string> dicUser = GameInfo.Instance.AnalyzeJsonData(users[i]);
                UserInfo userInfo = new UserInfo();
                userInfo.UserID = int.Parse(dicUser["UserID"]);
                userInfo.FirendID = int.Parse(dicUser["FirendID"]);
                userInfo.NickName = dicUser["NickName"];
                userInfo.Sex = int.Parse(dicUser["Sex"]);
                userInfo.UserAvatarID = int.Parse(dicUser["UserAvatarID"]);
                userInfo.Province = dicUser["Province"];
                userInfo.Summary = dicUser["Summary"];
                userInfo.Fate = int.Parse(dicUser["Fate"]);
                userInfo.Ranking = int.Parse(dicUser["Ranking"]);
                userInfo.HelpOrAssistance = int.Parse(dicUser["HelpOrAssistance"]);
                // Friends are added to the new player's existing `UserInfos` list rather than a
                // list built here.
                player.UserInfos.Add(userInfo);
            }

            //获取玩家数据
            string jsonAchievement = playerInfo.Achievement;
            // The achievement JSON must contain every key read below, or the indexer throws.
            Dictionary<string, string> dicAchievement = GameInfo.Instance.AnalyzeJsonData(jsonAchievement);
            Achievement pachievement = new Achievement();
            pachievement.PlayerID = long.Parse(dicAchievement["PlayerID"]);
            pachievement.StartWar = int.Parse(dicAchievement["StartWar"]);
            pachievement.Initialforay = int.Parse(dicAchievement["Initialforay"]);
            pachievement.AbilityUpgrade = int.Parse(dicAchievement["AbilityUpgrade"]);
            pachievement.FriendsAccompanied = int.Parse(dicAchievement["FriendsAccompanied"]);
            pachievement.SecondLogined = int.Parse(dicAchievement["SecondLogined"]);
            pachievement.ReceiveAwards = int.Parse(dicAchievement["ReceiveAwards"]);
            pachievement.UpTheVictory = int.Parse(dicAchievement["UpTheVictory"]);
            pachievement.SetOfPersonalData = int.Parse(dicAchievement["SetOfPersonalData"]);
            pachievement.UnityAndCourage = int.Parse(dicAchievement["UnityAndCourage"]);
            pachievement.TestTask = int.Parse(dicAchievement["TestTask"]);
            pachievement.EnhancedEsoteric = int.Parse(dicAchievement["EnhancedEsoteric"]);
            pachievement.LevelReached = int.Parse(dicAchievement["LevelReached"]);
            pachievement.MagicStart = int.Parse(dicAchievement["MagicStart"]);
            pachievement.SoulShard = int.Parse(dicAchievement["SoulShard"]);
            pachievement.FriendsOfThanks = int.Parse(dicAchievement["FriendsOfThanks"]);
            pachievement.FindSecretary = int.Parse(dicAchievement["FindSecretary"]);
            pachievement.AthleticHotshots = int.Parse(dicAchievement["AthleticHotshots"]);
            pachievement.SoulEvolution = int.Parse(dicAchievement["SoulEvolution"]);
            pachievement.ExtremeDesignation = int.Parse(dicAchievement["ExtremeDesignation"]);
            pachievement.IndianaJones = int.Parse(dicAchievement["IndianaJones"]);

            player.PlayerAchievement = pachievement;

            // Flag i is stored under `(DesignationsType)i` on top of the defaults from
            // `DesignationsHandler.DefaultDesignations()`, so the saved order must match the enum
            // order.
            string[] designArr = playerInfo.Designations.Split(':');
            player.PlayerDesignations = DesignationsHandler.DefaultDesignations();
            for (int i = 0; i < designArr.Length; i++)
            {
                player.PlayerDesignations[(DesignationsType)i] = (designArr[i] == "1" ? true : false);
            }


            // Starts from six false entries and overwrites them by index, so a shorter saved
            // string leaves the remaining suits locked.
            string[] _suitArr = playerInfo.PlayerSuitUnlockIdentification.Split(':');
            player.PlayerSuitUnlockIdentification = PlayerSuitUnlockIdentification();
            for (int i = 0; i < _suitArr.Length; i++)
            {
                player.PlayerSuitUnlockIdentification[i] = (_suitArr[i] == "1" ? true : false);
            }


            // Starts from ten false entries and sets each by position; only "1" counts as true
            // here.
            string[] _ChallengerArr = playerInfo.ChallengerPushInformationMark.Split(':');
            player.PlayerChallengerPushInformationMark = DefaultChallengerPushInformationMark();
            for (int i = 0; i < _ChallengerArr.Length; i++)
            {
                player.PlayerChallengerPushInformationMark[i] = (_ChallengerArr[i] == "1" ? true : false);
            }

            // The monster is parsed from its dictionary form, but the two dates below are read
            // with `Json_Self.GetVal` from the raw JSON instead.
            Dictionary<string, string> dicMacheteMonster = GameInfo.Instance.AnalyzeJsonData(playerInfo.MacheteMonster);
            MacheteMonster machetemonster = new MacheteMonster();
            machetemonster.Id = int.Parse(dicMacheteMonster["Id"]);
            machetemonster.Name = dicMacheteMonster["Name"];
            machetemonster.Description = dicMacheteMonster["Description"];
            machetemonster.Gold = int.Parse(dicMacheteMonster["Gold"]);
            machetemonster.Experience = int.Parse(dicMacheteMonster["Experience"]);
            machetemonster.Atk = int.Parse(dicMacheteMonster["Atk"]);
            machetemonster.MaxLife = int.Parse(dicMacheteMonster["MaxLife"]);
            machetemonster.CurrentLife = int.Parse(dicMacheteMonster["CurrentLife"]);
            machetemonster.DayAttacked = int.Parse(dicMacheteMonster["DayAttacked"]);
            machetemonster.FriendsDayAttacked = int.Parse(dicMacheteMonster["FriendsDayAttacked"]);
            // `DateTime.Parse` uses the current culture, so the stored date text must be readable
            // in it.
            machetemonster.RefreshTime = DateTime.Parse(Json_Self.GetVal(playerInfo.MacheteMonster, "RefreshTime"));
            machetemonster.CoolingTime = DateTime.Parse(Json_Self.GetVal(playerInfo.MacheteMonster, "CoolingTime"));
            machetemonster.Locked = int.Parse(dicMacheteMonster["Locked"]);
            machetemonster.Cooling = int.Parse(dicMacheteMonster["Cooling"]);
            machetemonster.HelperName = dicMacheteMonster["HelperName"];
            machetemonster.Awarded = int.Parse(dicMacheteMonster["Awarded"]);
            machetemonster.SendGift = int.Parse(dicMacheteMonster["SendGift"]);

            player.MacheteMonster = machetemonster;

            // Store-box entries are deserialised directly with LitJson into their store types,
            // skipping empty entries.
            for (int i = 0; i < sks.Length; i++)
            {
                if (!string.IsNullOrEmpty(sks[i]))
                {
                    player.SkillStoreBox.Add(JsonMapper.ToObject<Assets.OO.Script_OO.Culture.SkillStore>(sks[i]));
                }
            }

            for (int i = 0; i < pss.Length; i++)
            {
                if (!string.IsNullOrEmpty(pss[i]))
                {
                    player.PropsStoreBox.Add(JsonMapper.ToObject<Assets.OO.Script_OO.Culture.PropsStore>(pss[i]));
                }
            }
            for (int i = 0; i < ets.Length; i++)
            {
                if (!string.IsNullOrEmpty(ets[i]))
                {
                    player.EquipmentStoreBox.Add(JsonMapper.ToObject<Assets.OO.Script_OO.Culture.EquipmentStore>(ets[i]));
                }
            }

            // Each ':'-separated value is written into the player's existing `DailyPrizeMark` by
            // index; that array must already have at least as many slots as there are stored
            // values, and an empty string gives one empty part that `Convert.ToInt32` cannot
            // parse.
            string[] dpm = playerInfo.DailyPrizeMark.Split(':');

            for (int i = 0; i < dpm.Length; i++)
            {
                player.DailyPrizeMark[i] = System.Convert.ToInt32(dpm[i]);
            }

            // The rebuilt lists replace the player's lists only at the end, after every insect has
            // been linked to its items.
            player.Equipments = equipments;
            player.Props = propses;
            player.Skills = skillses;
            player.SecrectSkills = secrecies;
            player.PlayerWarInsects = warInsects;

            #endregion
        }

        return player;
    }

    //-------------------------
    /// <summary>
    /// 获取玩家数据 (CR)
    /// </summary>
    /// <param name="player"></param>    
    /// <returns></returns>
    public string GetServerPlayerTextData(Player player)
    {
        // Produces a reduced save used for stored challenger data. It covers the scalar player
        // fields, insects without their trial, ability or chip text, equipment, unused props and
        // skills. No `Encrypt` calls are made, and `LoadServerPlayerTextData` reads back only
        // these sections.
        string playerData = string.Empty;

        #region ***文件持久化玩家数据***
        PlayerInfoPersistence playerInfo = new PlayerInfoPersistence();

        APlayer aPlayer = new APlayer();
        aPlayer.Id = player.Id;
        aPlayer.Name = player.Name;
        aPlayer.Sex = player.Sex;
        aPlayer.UserAvatarID = player.UserAvatarID;
        aPlayer.Designation = player.Designation;
        aPlayer.Password = player.Password;
        aPlayer.UniqueNumber = player.UniqueNumber;
        aPlayer.Coin = player.Coin;
        aPlayer.Diamond = player.Diamond;
        aPlayer.Power = aPlayer.Power;
        aPlayer.Power = player.Power;
        aPlayer.Ip = player.Ip;
        aPlayer.Province = player.Province;
        aPlayer.Address = player.Address;
        aPlayer.Summary = player.Summary;
        aPlayer.Integration = player.Integration;
        aPlayer.WinCount = player.WinCount;
        aPlayer.LoseCount = player.LoseCount;
        aPlayer.AthleticsRank = player.AthleticsRank;
        aPlayer.AutoComputerUser = player.AutoComputerUser;
        playerInfo.Player = JsonMapper.ToJson(aPlayer);

        string war = string.Empty;
        string equ = string.Empty;
        string pro = string.Empty;
        string skill = string.Empty;

        // The `AWarInsect` here leaves the trials, secret-ability and suit-chip text unset, and
        // the server loader does not read them.
        if (player.PlayerWarInsects != null && player.PlayerWarInsects.Count > 0)
        {
            for (int i = 0; i < player.PlayerWarInsects.Count; i++)
            {
                AWarInsect ss = new AWarInsect();
                ss.Active = player.PlayerWarInsects[i].Active;
                ss.AttackForce = player.PlayerWarInsects[i].AttackForce;
                ss.Defense = player.PlayerWarInsects[i].Defense;
                ss.Experience = player.PlayerWarInsects[i].Experience;
                ss.Hp = player.PlayerWarInsects[i].Hp;
                ss.Id = player.PlayerWarInsects[i].Id;
                ss.Level = player.PlayerWarInsects[i].Level;
                ss.Locked = player.PlayerWarInsects[i].Locked;
                ss.PlayerID = player.PlayerWarInsects[i].PlayerID;
                ss.Power = player.PlayerWarInsects[i].Power;
                ss.Speed = player.PlayerWarInsects[i].Speed;
                ss.Type = player.PlayerWarInsects[i].Type;
                ss.UpgradeID = player.PlayerWarInsects[i].UpgradeID;
                ss.Wisdom = player.PlayerWarInsects[i].Wisdom;
                ss.UpgradedVersion = player.PlayerWarInsects[i].UpgradedVersion;
                ss.Designation = player.PlayerWarInsects[i].Designation;

                war += JsonMapper.ToJson(ss) + '|';
            }
        }

        if (player.Equipments != null && player.Equipments.Count > 0)
        {
            for (int i = 0; i < player.Equipments.Count; i++)
            {
                equ += JsonMapper.ToJson(player.Equipments[i]) + '|';
            }
        }

        // As in `GetPlayerTextData`, used props are removed from the given player's list while it
        // is being serialised.
        if (player.Props != null && player.Props.Count > 0)
        {
            for (int i = 0; i < player.Props.Count; i++)
            {
                if (player.Props[i].IsUsed)
                {
                    player.Props.Remove(player.Props[i]);
                    i--;
                }
                else
                {
                    pro += JsonMapper.ToJson(player.Props[i]) + '|';
                }
            }
        }

        if (player.Skills != null && player.Skills.Count > 0)
        {
            for (int i = 0; i < player.Skills.Count; i++)
            {
                skill += JsonMapper.ToJson(player.Skills[i]) + '|';
            }
        }

        if (war.Length > 0)
        {
            war = war.Remove(war.Length - 1);
        }

        if (equ.Length > 0)
        {
            equ = equ.Remove(equ.Length - 1);
        }

        if (pro.Length > 0)
        {
            pro = pro.Remove(pro.Length - 1);
        }

        if (skill.Length > 0)
        {
            skill = skill.Remove(skill.Length - 1);
        }

        playerInfo.WarInsects = war;
        playerInfo.WarInsectEquipments = equ;
        playerInfo.Props = pro;
        playerInfo.Skills = skill;

        // The container is serialised and encrypted in the same way as the full save, so
        // `LoadServerPlayerTextData` can use the same `Decrypto` step.
        string content = JsonMapper.ToJson(playerInfo);

        playerData = KeyPwd.Instance.Encrypto(content);

        #endregion

        return playerData;
    }

    /// <summary>
    /// 获取玩家数据
    /// </summary>
    /// <param name="playerData"></param>    
    /// <returns></returns>
    public Assets.InsectsWarGame.Entity.Player LoadServerPlayerTextData(string playerData)
    {
        // Inverse of `GetServerPlayerTextData`. It fills scalar fields, props, skills, equipment
        // and insects, and leaves friends, achievements, flags, timers and the monster at the
        // defaults of a new `Player`.
        Assets.InsectsWarGame.Entity.Player player = null;
        if (playerData != null && playerData.Length > 0)
        {
            #region ***加载保存的数据并作数据还原转换***
            playerData = KeyPwd.Instance.Decrypto(playerData);

            PlayerInfoPersistence playerInfo = new PlayerInfoPersistence();
            // Only five sections are read, matching the five that `GetServerPlayerTextData` fills.
            playerInfo.Player = Json_Self.GetVal(playerData, "Player");
            playerInfo.WarInsects = Json_Self.GetVal(playerData, "WarInsects");
            playerInfo.Skills = Json_Self.GetVal(playerData, "Skills");
            playerInfo.Props = Json_Self.GetVal(playerData, "Props");
            playerInfo.WarInsectEquipments = Json_Self.GetVal(playerData, "WarInsectEquipments");

            player = new Assets.InsectsWarGame.Entity.Player();

            
            string playerVal = playerInfo.Player;
            player.Id = long.Parse(  Json_Self.GetVal(playerVal, "Id") );
            player.Name =Json_Self.GetVal(playerVal, "Name");
            player.Password = Json_Self.GetVal(playerVal, "Password");
            player.UniqueNumber = Json_Self.GetVal(playerVal, "UniqueNumber");
            player.Coin = int.Parse(Json_Self.GetVal(playerVal, "Coin") );
            player.Diamond = int.Parse(Json_Self.GetVal(playerVal, "Diamond" ));
            player.Power = player.Power;
            player.Power =  int.Parse(Json_Self.GetVal(playerVal, "Power"));
            player.Ip = Json_Self.GetVal(playerVal, "Ip");
            player.Province = Json_Self.GetVal(playerVal, "Province");
            player.Address = Json_Self.GetVal(playerVal, "Address");
            player.Sex = int.Parse( Json_Self.GetVal(playerVal, "Sex"));
            player.Summary = Json_Self.GetVal(playerVal, "Summary");

            player.Integration = int.Parse(Json_Self.GetVal(playerVal, "Integration") );
            player.WinCount = int.Parse(Json_Self.GetVal(playerVal, "WinCount"));
            player.LoseCount = int.Parse(Json_Self.GetVal(playerVal, "LoseCount"));
            player.AthleticsRank = int.Parse(Json_Self.GetVal(playerVal, "AthleticsRank"));
            player.AutoComputerUser = int.Parse(Json_Self.GetVal(playerVal, "AutoComputerUser"));
            player.UserAvatarID = int.Parse(Json_Self.GetVal(playerVal, "UserAvatarID"));

            // Empty sections split into one empty string, which the loops skip just as in
            // `LoadPlayerTextData`.
            string[] scInsectStrArr = playerInfo.WarInsects.Split('|');
            string[] gw6Skills = playerInfo.Skills.Split('|');
            string[] gw6Props = playerInfo.Props.Split('|');
            string[] dicEquArr = playerInfo.WarInsectEquipments.Split('|');

            List<WarInsect> warInsects = new List<WarInsect>();
            List<Equipment> equipments = new List<Assets.InsectsWarGame.Entity.Equipment>();
            List<Skills> skillses = new List<Assets.InsectsWarGame.Entity.Skills>();
            List<Props> propses = new List<Assets.InsectsWarGame.Entity.Props>();

            for (int i = 0; i < gw6Props.Length; i++)
            {
                if (!string.IsNullOrEmpty(gw6Props[i]))
                {
                    Props props = new Assets.InsectsWarGame.Entity.Props();
                    props.Id = long.Parse(Json_Self.GetVal(gw6Props[i], "Id"));
                    props.PlayerID = long.Parse(Json_Self.GetVal(gw6Props[i], "PlayerID"));
                    props.Fitted = int.Parse(Json_Self.GetVal(gw6Props[i], "Fitted"));
                    props.LocalPropsId = long.Parse(Json_Self.GetVal(gw6Props[i], "LocalPropsId"));
                    props.WarInsectID = long.Parse(Json_Self.GetVal(gw6Props[i], "WarInsectID"));
                    props.Price = decimal.Parse(Json_Self.GetVal(gw6Props[i], "Price"));
                    props.Type = int.Parse(Json_Self.GetVal(gw6Props[i], "Type"));
                    props.Level = int.Parse(Json_Self.GetVal(gw6Props[i], "Level"));
                    props.IsUsed = (Json_Self.GetVal(gw6Props[i], "IsUsed") == "False" ? false : true);
                    props.Name = Json_Self.GetVal(gw6Props[i], "Name");
                    propses.Add(props);
                }
            }

            for (int i = 0; i < gw6Skills.Length; i++)
            {
                if (!string.IsNullOrEmpty(gw6Skills[i]))
                {
                    Skills skill = new Assets.InsectsWarGame.Entity.Skills();
                    skill.Id = long.Parse(Json_Self.GetVal(gw6Skills[i], "Id"));
                    skill.Level = int.Parse(Json_Self.GetVal(gw6Skills[i], "Level"));
                    skill.LocalSkillId = long.Parse(Json_Self.GetVal(gw6Skills[i], "LocalSkillId"));
                    skill.WarInsectID = long.Parse(Json_Self.GetVal(gw6Skills[i], "WarInsectID"));
                    skill.Price = decimal.Parse(Json_Self.GetVal(gw6Skills[i], "Price"));
                    skill.PlayerID = long.Parse(Json_Self.GetVal(gw6Skills[i], "PlayerID"));
                    skill.Fitted = int.Parse(Json_Self.GetVal(gw6Skills[i], "Fitted"));
                    skill.Name = Json_Self.GetVal(gw6Skills[i], "Name");
                    skillses.Add(skill);
                }
            }

            for (int i = 0; i < dicEquArr.Length; i++)
            {
                if (string.IsNullOrEmpty(dicEquArr[i]))
                {
                    continue;
                }

                Equipment equipment = new Equipment();
                equipment.Id = long.Parse(Json_Self.GetVal(dicEquArr[i], "Id"));
                equipment.PlayerID = long.Parse(Json_Self.GetVal(dicEquArr[i], "PlayerID"));
                equipment.WarInsectID = long.Parse(Json_Self.GetVal(dicEquArr[i], "WarInsectID"));
                equipment.Type = int.Parse(Json_Self.GetVal(dicEquArr[i], "Type"));
                equipment.Price = decimal.Parse(Json_Self.GetVal(dicEquArr[i], "Price"));
                equipment.Level = int.Parse(Json_Self.GetVal(dicEquArr[i], "Level"));
                equipment.UseLevel = int.Parse(Json_Self.GetVal(dicEquArr[i], "UseLevel"));
                equipment.Quality = int.Parse(Json_Self.GetVal(dicEquArr[i], "Quality"));
                equipment.LocalEquipmentId = long.Parse(Json_Self.GetVal(dicEquArr[i], "LocalEquipmentId"));
                equipment.StrengthenTimes = int.Parse(Json_Self.GetVal(dicEquArr[i], "StrengthenTimes"));
                equipment.StrengthenCounts = int.Parse(Json_Self.GetVal(dicEquArr[i], "StrengthenCounts"));
                equipment.StrengthenSucceed = int.Parse(Json_Self.GetVal(dicEquArr[i], "StrengthenSucceed"));
                equipment.AttackForce = int.Parse(Json_Self.GetVal(dicEquArr[i], "AttackForce"));
                equipment.ExplosionKilledForce = int.Parse(Json_Self.GetVal(dicEquArr[i], "ExplosionKilledForce"));
                equipment.BatterForce = int.Parse(Json_Self.GetVal(dicEquArr[i], "BatterForce"));
                equipment.Defense = int.Parse(Json_Self.GetVal(dicEquArr[i], "Defense"));
                equipment.LifeValue = int.Parse(Json_Self.GetVal(dicEquArr[i], "LifeValue"));
                equipment.SkillsProbability = int.Parse(Json_Self.GetVal(dicEquArr[i], "SkillsProbability"));
                equipment.BatterProbability = int.Parse(Json_Self.GetVal(dicEquArr[i], "BatterProbability"));
                equipment.CritProbability = int.Parse(Json_Self.GetVal(dicEquArr[i], "CritProbability"));
                equipment.Fitted = int.Parse(Json_Self.GetVal(dicEquArr[i], "Fitted"));
                equipment.IsSuit = int.Parse(Json_Self.GetVal(dicEquArr[i], "IsSuit"));
                equipment.RandomSeed = int.Parse(Json_Self.GetVal(dicEquArr[i], "RandomSeed"));
                equipment.Name = Json_Self.GetVal(dicEquArr[i], "Name");
                equipments.Add(equipment);
            }

            // Unlike the full loader, this makes no `Encrypt` calls and does not restore trials
            // marks, secret abilities or suit chips.
            for (int i = 0; i < scInsectStrArr.Length; i++)
            {

                if (string.IsNullOrEmpty(scInsectStrArr[i]))
                {
                    continue;
                }

                WarInsect insects = new WarInsect();
                insects.Id = long.Parse(Json_Self.GetVal(scInsectStrArr[i], "Id"));
                insects.Hp = int.Parse(Json_Self.GetVal(scInsectStrArr[i], "Hp"));
                insects.Level = int.Parse(Json_Self.GetVal(scInsectStrArr[i], "Level"));
                insects.Type = int.Parse(Json_Self.GetVal(scInsectStrArr[i], "Type"));
                insects.AttackForce = long.Parse(Json_Self.GetVal(scInsectStrArr[i], "AttackForce"));
                insects.Defense = long.Parse(Json_Self.GetVal(scInsectStrArr[i], "Defense"));
                insects.Wisdom = long.Parse(Json_Self.GetVal(scInsectStrArr[i], "Wisdom"));
                insects.Power = long.Parse(Json_Self.GetVal(scInsectStrArr[i], "Power"));
                insects.Speed = long.Parse(Json_Self.GetVal(scInsectStrArr[i], "Speed"));
                insects.Locked = (Json_Self.GetVal(scInsectStrArr[i], "Locked").ToLower() == "false" ? false : true);
                insects.Active = (Json_Self.GetVal(scInsectStrArr[i], "Active").ToLower() == "false" ? false : true);
                insects.Experience = long.Parse(Json_Self.GetVal(scInsectStrArr[i], "Experience"));
                insects.UpgradeID = int.Parse(Json_Self.GetVal(scInsectStrArr[i], "UpgradeID"));
                insects.UpgradedVersion = int.Parse(Json_Self.GetVal(scInsectStrArr[i], "UpgradedVersion"));
                insects.PlayerID = long.Parse(Json_Self.GetVal(scInsectStrArr[i], "PlayerID"));
                insects.Designation = Json_Self.GetVal(scInsectStrArr[i], "Designation");
                // Equipment, skills and props are linked by `WarInsectID` before `InitializeData`;
                // secret skills are not part of this reduced format.
                insects.WarInsectEquipments = new List<Equipment>();

                for (int m = 0; m < equipments.Count; m++)
                {
                    if (equipments[m].WarInsectID == insects.Id)
                    {
                        insects.WarInsectEquipments.Add(equipments[m]);
                    }
                }
                for (int n = 0; n < skillses.Count; n++)
                {
                    if (skillses[n].WarInsectID == insects.Id)
                    {
                        insects.WarInsectSkills.Add(skillses[n]);
                    }
                }

                for (int p = 0; p < propses.Count; p++)
                {
                    if (propses[p].WarInsectID == insects.Id)
                    {
                        insects.WarInsectProps.Add(propses[p]);
                    }
                }
                insects.InitializeData();

                warInsects.Add(insects);
            }

            player.Equipments = equipments;
            player.Props = propses;
            player.Skills = skillses;
            player.PlayerWarInsects = warInsects;
            #endregion
        }
        return player;
    }

    //------------保存战斗力数据----------
    /// <summary>
    /// 保存挑战排行数据
    /// </summary>   
    /// <returns></returns>
    public void SaveChallengerPushInformationData(List<Player> players)
    {
        string pData = string.Empty;
        for(int i = 0; i < players.Count;i++)
        {
            // Each player is packed into a separate encrypted string, and the strings are joined
            // with '^' so the loader can split them apart again.
            pData = pData + GetServerPlayerTextData(players[i]) + "^";
        }

        if( pData.Length > 0)
        {
            // Cuts off the trailing '^'; an empty list saves an empty string.
            pData = pData.Remove(pData.Length - 1);
        }

        // Stored under "cpdata" plus `GameInfo.UcID`, so each ID keeps its own saved list and
        // loading must use the same `UcID`.
        PlayerPrefs.SetString("cpdata" + GameInfo.UcID,pData);
    }

    //------------读取战斗力数据----------
    /// <summary>
    /// 批量加载发现精灵数据
    /// </summary>    
    /// <returns></returns>
    public List<Player> LoadChallengerPushInformationData()
    {
        //生成玩家数据

        List<Player> players = new List<Assets.InsectsWarGame.Entity.Player>();

        // Reads the string written by `SaveChallengerPushInformationData` for the current `UcID`;
        // a missing key returns an empty string and thus an empty list.
        string pData = PlayerPrefs.GetString("cpdata" + GameInfo.UcID);
        if (!string.IsNullOrEmpty(pData))
        {
            string[] pDataArr = pData.Split('^');

            for (int i = 0; i < pDataArr.Length; i++)
            {
                // Each '^'-separated part goes through the server loader, so the result has one
                // player per saved entry and in the saved order.
                players.Add(LoadServerPlayerTextData(pDataArr[i]));
            }
        }

        return players;
    }

    //---------------------------------------------------

    /// <summary>
    /// 玩家套装解锁标志
    /// </summary>    
    /// <returns></returns>
    public static Dictionary<int, bool> PlayerSuitUnlockIdentification()
    {
        // Six suit slots, keys 0 to 5, all locked; the loader overwrites them from saved flags by
        // index.
        Dictionary<int, bool> dic = new Dictionary<int, bool>();
        for (int i = 0; i < 6; i++)
        {
            dic.Add(i, false);
        }

        return dic;
    }

    /// <summary>
    /// 发现精灵数据重置
    /// </summary>    
    /// <returns></returns>
    public static Dictionary<int, bool> DefaultChallengerPushInformationMark()
    {
        // Ten slots, keys 0 to 9, all false, used as the base before saved push marks are applied.
        Dictionary<int, bool> dic = new Dictionary<int, bool>();

        for (int i = 0; i < 10; i++)
        {
            dic.Add(i, false);
        }

        return dic;
    }

    //---------------

    public static Dictionary<int, int> DefaultPlayerTrialsModeMark()
    {
        // 200 trial entries, keys 0 to 199, all 0; saved values overwrite only the leading keys.
        Dictionary<int, int> dic = new Dictionary<int, int>();

        for (int i = 0; i < 200; i++)
        {
            dic.Add(i, 0);
        }

        return dic;
    }

    //---
    /// <summary>
    /// 请求玩家消息 IRR        （1）角色ID
    /// </summary> 
    /// <param name="wsk"></param>    
    /// <returns></returns>
    public IEnumerator RequestNotices(string wsk)
    {
        // The notice handler takes the player ID under the upper-case parameter `PID`, unlike the
        // lower-case `pid` used by the other handlers.
        var www = new WWW(GameInfo.serverUrl + "NoticeHandler.ashx?mode=3&PID=" + GameInfo.localPlayer.Id);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    /// <summary>
    /// 获取玩家消息
    /// </summary>    
    /// <param name="wsk"></param> 
    /// <returns></returns>
    public IList<Notice> GetNotices(string wsk)
    {
        // A failed request, an empty body or the literal "NULL" all return an empty list.
        IList<Notice> ns = new List<Notice>();
        if (!JwwwRequests[wsk].isError)
        {

            // The whole body is converted once here, and each message is converted again further
            // down.
            string data = TextConverter.UTF8Convert(JwwwRequests[wsk].Request.text);

            // "NULL" is the server's marker for no notices, so it is compared after trimming,
            // before any splitting.
            if (!string.IsNullOrEmpty(data.Trim()) && data.Trim() != "NULL")
            {
                try
                {
                    // Any parse error ends the loop through the catch below, keeping only the
                    // notices parsed before the failing one.
                    string[] noticeData = data.Split('|');

                    for (int i = 0; i < noticeData.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(noticeData[i]))
                        {
                            Notice notice = new Notice();
                            notice.Id = int.Parse(Json_Self.GetVal(noticeData[i], "Id"));
                            notice.PlayerID = int.Parse(Json_Self.GetVal(noticeData[i], "PlayerID"));
                            notice.Message = TextConverter.UTF8Convert(Json_Self.GetVal(noticeData[i], "Message"));
                            notice.IsReader = int.Parse(Json_Self.GetVal(noticeData[i], "IsReader"));
                            notice.SendDate =DateTime.Parse(Json_Self.GetVal(noticeData[i], "SendDate"));
                            notice.Type = int.Parse(Json_Self.GetVal(noticeData[i], "Type"));
                            ns.Add(notice);
                        }
                    }
                }
                catch 
                {

                }
            }
        }

        JwwwRequests[wsk].Request.Dispose();
        JwwwRequests.Remove(wsk);

        return ns;
    }

    //-----
    /// <summary>
    /// 请求战斗统计      IRR         （1）角色ID
    /// </summary> 
    /// <param name="wsk"></param>    
    /// <returns></returns>
    public IEnumerator RequestBattleRecord(string wsk)
    {
        // Mode 5 returns all battle records for the local player; `GetBattleRecordData` reads both
        // this and the mode 6 reply.
        var www = new WWW(GameInfo.serverUrl + "GameServerStatisticsHandler.ashx?mode=5&pid=" + GameInfo.localPlayer.Id);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    /// <summary>
    /// 请求今日战斗统计   IRR         （1）角色ID
    /// </summary> 
    /// <param name="wsk"></param>    
    /// <returns></returns>
    public IEnumerator RequestTodayBattleRecord(string wsk)
    {
        // Same request with mode 6, which differs from mode 5 only in the mode value sent.
        var www = new WWW(GameInfo.serverUrl + "GameServerStatisticsHandler.ashx?mode=6&pid=" + GameInfo.localPlayer.Id);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    /// <summary>
    /// 获取战斗统计
    /// </summary>    
    /// <param name="wsk"></param> 
    /// <returns></returns>
    public List<BattleRecord> GetBattleRecordData(string wsk)
    {
        // Empty when the request failed or the body is exactly "NULL".
        List<BattleRecord> battles = new List<BattleRecord>();

        if (!JwwwRequests[wsk].isError)
        {

            string data = JwwwRequests[wsk].Request.text;

            // Unlike `GetNotices`, this "NULL" check uses the untrimmed body, so "NULL" followed
            // by a newline would still be passed to `Decrypto`.
            if (data != "NULL")
            {
                // Battle records arrive encrypted, '|'-separated, with empty parts skipped below.
                data = KeyPwd.Instance.Decrypto(data);
                string[] battleRecordData = data.Split('|');

                if (battleRecordData.Length > 0)
                {
                    for (int i = 0; i < battleRecordData.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(battleRecordData[i]))
                        {
                            BattleRecord battleRecord = new BattleRecord();
                            battleRecord.Id = long.Parse(Json_Self.GetVal(battleRecordData[i], "Id"));
                            battleRecord.PlayerID = long.Parse(Json_Self.GetVal(battleRecordData[i], "PlayerID"));
                            battleRecord.Time = DateTime.Parse(Json_Self.GetVal(battleRecordData[i], "Time"));
                            battleRecord.WinCount = int.Parse(Json_Self.GetVal(battleRecordData[i], "WinCount"));
                            battleRecord.LoseCount = int.Parse(Json_Self.GetVal(battleRecordData[i], "LoseCount"));
                            battleRecord.Awarded = int.Parse(Json_Self.GetVal(battleRecordData[i], "Awarded"));
                            battles.Add(battleRecord);
                        }
                    }
                }
            }
        }

        JwwwRequests[wsk].Request.Dispose();
        JwwwRequests.Remove(wsk);

        return battles;

    }

    //-----
    /// <summary>
    /// 插入或更新玩家战斗统计 SCR         （1）角色ID （2）结果 winorlose
    /// </summary> 
    /// <param name="wsk"></param>    
    /// <returns></returns>
    public IEnumerator RequestInsertOrUpdateBattleRecord(string wsk,bool winorlose)
    {
        // The result is sent as `winorlose=1` for a win and `winorlose=0` for a loss.
        var www = new WWW(GameInfo.serverUrl + "GameServerStatisticsHandler.ashx?mode=4&pid=" + GameInfo.localPlayer.Id + "&winorlose=" + (winorlose ? 1 : 0).ToString());
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    //-----------------

    /// <summary>
    /// 请求玩家积分收藏数排名
    /// </summary> 
    /// <param name="wsk"></param>    
    /// <returns></returns>
    public IEnumerator RequestUserRankInfo(string wsk)
    {
        // Mode 1 of the game server handler; `GetUserRankInfoData` writes the reply into the local
        // player.
        var www = new WWW(GameInfo.serverUrl + "GameServerHandler.ashx?mode=1&pid=" + GameInfo.localPlayer.Id);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    /// <summary>
    /// Writes athletics rank, win count and loss count into `GameInfo.localPlayer` from the
    /// decrypted reply and returns nothing. A "NULL" body or any parse failure leaves those fields
    /// as they were, or partly updated if the failure happens midway.
    /// </summary>
    public void GetUserRankInfoData(string wsk)
    {
        string data = JwwwRequests[wsk].Request.text;

        // The body is checked for "NULL" before decryption, since the server uses that plain
        // marker for no data.
        if (data != "NULL")
        {
            try
            {
                string userRankInfoData = KeyPwd.Instance.Decrypto(data);
                GameInfo.localPlayer.AthleticsRank = int.Parse(Json_Self.GetVal(userRankInfoData, "AthleticsRank"));
                GameInfo.localPlayer.WinCount = int.Parse( Json_Self.GetVal(userRankInfoData, "WinCount") );
                GameInfo.localPlayer.LoseCount = int.Parse(Json_Self.GetVal(userRankInfoData, "LoseCount"));
            }
            catch 
            {
            }
        }

        JwwwRequests[wsk].Request.Dispose();
        JwwwRequests.Remove(wsk);
    }

    /// <summary>
    /// 确认插入或更新玩家战斗统计
    /// </summary>    
    /// <param name="wsk"></param> 
    /// <returns></returns>
    public Boolean ComfirmInsertOrUpdateBattleRecord(string wsk)
    {
        Boolean isSucceed = false;
        if (!JwwwRequests[wsk].isError)
        {

            String datastr = JwwwRequests[wsk].Request.text;

            // Compares the raw body with lower-case "succeed", without trimming, so any
            // surrounding whitespace gives false.
            if (datastr == "succeed")
            {
                isSucceed = true;
            }
            else
            {
                isSucceed = false;
            }
        }
        else
        {
            Debug.Log("datastr");
            isSucceed = false;
        }

        JwwwRequests[wsk].Request.Dispose();
        JwwwRequests.Remove(wsk);

        return isSucceed;
    }

    //---------------砍山魈好友--------
    /// <summary>
    /// 请求砍山魈好友数据
    /// </summary>
    /// <param name="wsk"></param>    
    /// <returns></returns>
    public IEnumerator RequestMacheteMonsterFateFriends(string wsk)
    {
        // Mode 6 returns the friends list for the monster feature, read by
        // `GetMacheteMonsterFateFriendsData`.
        var www = new WWW(GameInfo.serverUrl + "MacheteMonsterHandler.ashx?mode=6&pid=" + GameInfo.localPlayer.Id);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    /// <summary>
    /// 获取砍山魈好友数据
    /// </summary>    
    /// <param name="wsk"></param> 
    /// <returns></returns>
    public List<MacheteMonsterFateFriends> GetMacheteMonsterFateFriendsData(string wsk)
    {
        List<MacheteMonsterFateFriends> macheteMonsters = new List<MacheteMonsterFateFriends>();

        if (!JwwwRequests[wsk].isError)
        {

            string macheteMonstersData = JwwwRequests[wsk].Request.text;

            // "NULL" means no friends and is checked before decryption; otherwise the records are
            // '|'-separated, with empty parts skipped.
            if (macheteMonstersData != "NULL")
            {
                macheteMonstersData = KeyPwd.Instance.Decrypto(macheteMonstersData);

                string[] macheteMonsters_Arr = macheteMonstersData.Split('|');

                for (int i = 0; i < macheteMonsters_Arr.Length; i++)
                {
                    if (!string.IsNullOrEmpty(macheteMonsters_Arr[i]))
                    {
                        MacheteMonsterFateFriends machete = new MacheteMonsterFateFriends();

                        machete.Id = long.Parse(Json_Self.GetVal(macheteMonsters_Arr[i], "Id"));
                        machete.FirendName = Json_Self.GetVal(macheteMonsters_Arr[i], "FirendName");
                        machete.LocalPlayerID = long.Parse(Json_Self.GetVal(macheteMonsters_Arr[i], "LocalPlayerID"));
                        machete.TargetPlayerID = long.Parse(Json_Self.GetVal(macheteMonsters_Arr[i], "TargetPlayerID")); 
                        machete.HelpOrAssistance = int.Parse(Json_Self.GetVal(macheteMonsters_Arr[i], "HelpOrAssistance"));

                        macheteMonsters.Add(machete);
                    }
                }
            }
        }
        JwwwRequests[wsk].Request.Dispose();
        JwwwRequests.Remove(wsk);

        return macheteMonsters;
    }

    //-------------更新战斗统计是否领取了奖励

    /// <summary>
    /// 更新战斗统计是否领取了奖励
    /// </summary>
    /// <param name="wsk"></param>
    /// <returns></returns>
    public IEnumerator RequestUpdateBattleRecordAward(string wsk)
    {
        // Always sends `award=1`; there is no parameter to send any other value.
        var www = new WWW(GameInfo.serverUrl + "GameServerStatisticsHandler.ashx?mode=7&pid=" + GameInfo.localPlayer.Id + "&award=1");
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    /// <summary>
    /// 更新战斗统计是否领取了奖励
    /// </summary>
    /// <param name="wsk"></param>
    /// <returns></returns>
    public Boolean ComfirmUpdateBattleRecordAward(string wsk)
    {
        Boolean isSucceed = false;

        if (!JwwwRequests[wsk].isError)
        {

            string datastr = JwwwRequests[wsk].Request.text;

            // The battle-record readers expect lower-case "succeed", while the monster readers
            // earlier expect "Succeed".
            if (datastr.Trim() == "succeed")
            {
                isSucceed = true;
            }
        }

        JwwwRequests[wsk].Request.Dispose();
        JwwwRequests.Remove(wsk);

        return isSucceed;
    }

    //-------------领取砍山魈奖励
    /// <summary>
    /// 领取砍山魈奖励
    /// </summary>
    /// <param name="wsk"></param>
    /// <returns></returns>
    public IEnumerator RequestMacheteMonsterAward(string wsk) 
    {
        // Mode 7 of the monster handler for the local player; the result is read by
        // `ComfirmMacheteMonsterAward`.
        var www = new WWW(GameInfo.serverUrl + "MacheteMonsterHandler.ashx?mode=7&pid=" + GameInfo.localPlayer.Id);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }

    }

    /// <summary>
    /// 领取砍山魈奖励成功
    /// </summary>
    /// <param name="wsk"></param>
    /// <returns></returns>
    public Boolean ComfirmMacheteMonsterAward(string wsk)
    {
        Boolean isSucceed = false;

        if (!JwwwRequests[wsk].isError)
        {

            string data = JwwwRequests[wsk].Request.text;

            // Trimmed and compared with lower-case "succeed"; any other reply gives false.
            if (data.Trim() == "succeed")
            {
                isSucceed = true;
            }
        }

        JwwwRequests[wsk].Request.Dispose();
        JwwwRequests.Remove(wsk);

        return isSucceed;
    }

    //---------------
    /// <summary>
    /// 赠送好友援助请求礼品_礼品类型
    /// </summary>
    /// <param name="wsk"></param>
    /// <param name="GiftType"></param>
    /// <param name="type"></param>
    /// <param name="result"></param>
    /// <returns></returns>
    public IEnumerator RequestSendFriendHelpersGift(string wsk,int GiftType,int type,int result)
    {
        // Gift type, type and result are sent as three separate integer parameters under mode 8.
        var www = new WWW(GameInfo.serverUrl + "MacheteMonsterHandler.ashx?mode=8&pid=" + GameInfo.localPlayer.Id + "&GiftType=" + GiftType + "&type=" + type + "&result=" + result);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }
    /// <summary>
    /// ComfirmSendFriendHelpersGift
    /// </summary>
    /// <param name="wsk"></param>
    /// <returns></returns>
    public Boolean ComfirmSendFriendHelpersGift(string wsk)
    {
        Boolean isSucceed = false;

        if (!JwwwRequests[wsk].isError)
        {

            string data = JwwwRequests[wsk].Request.text;

            // Same lower-case trimmed check as the other `Comfirm` readers.
            if (data.Trim() == "succeed")
            {
                isSucceed = true;
            }
        }

        JwwwRequests[wsk].Request.Dispose();
        JwwwRequests.Remove(wsk);

        return isSucceed;
    }
    //------------添加好友
    /// <summary> 
    /// 添加好友 
    /// </summary>
    /// <param name="wsk"></param>
    /// <param name="LocalPlayerID"></param>
    /// <param name="TargetPlayerID"></param>
    /// <returns></returns>
    public IEnumerator AddFriendAsynchronous(string wsk, int LocalPlayerID, int TargetPlayerID)
    {
        // Both IDs come from the caller, so this can add a friend link for a player other than the
        // local one.
        var www = new WWW(GameInfo.serverUrl + "UserInfoHandleHandler.ashx?id=" + LocalPlayerID + "&mode=0&tid=" + TargetPlayerID);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    //-----------
    /// <summary> 
    /// 删除好友
    /// </summary>    
    /// <param name="wsk"></param>
    /// <param name="FriendID"></param>
    /// <returns></returns>
    public IEnumerator DeleteFriendAsynchronous(string wsk, int FriendID)
    {
        // Deletes by friend ID (`fid`), not by target player ID; the local player's ID is always
        // sent as `id`.
        var www = new WWW(GameInfo.serverUrl + "UserInfoHandleHandler.ashx?id=" + GameInfo.localPlayer.Id + "&mode=1&fid=" + FriendID);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    //--------GetUserInfosAsynchronous
    /// <summary>
    /// 请求所有好友 
    /// </summary>
    /// <param name="wsk"></param>
    /// <param name="LocalPlayerID"></param>
    /// <returns></returns>
    public IEnumerator GetUserInfosAsynchronous(string wsk, int LocalPlayerID)
    {
        // Mode 2 asks for every friend at once; the overloads below add paging parameters.
        var www = new WWW(GameInfo.serverUrl + "UserInfoHandleHandler.ashx?id=" + LocalPlayerID + "&mode=2");
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    //--------
    /// <summary>
    /// 分页请求所有好友 
    /// </summary>
    /// <param name="wsk"></param>
    /// <param name="LocalPlayerID"></param>
    /// <param name="PageIndex"></param>
    /// <returns></returns>
    public IEnumerator GetUserInfosAsynchronous(string wsk, int LocalPlayerID, int PageIndex)
    {
        // Mode 3 adds only a page index, so the server picks the page size.
        var www = new WWW(GameInfo.serverUrl + "UserInfoHandleHandler.ashx?id=" + LocalPlayerID + "&mode=3&pi=" + PageIndex);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    //--------
    /// <summary>
    /// 分页请求所有好友 
    /// </summary>
    /// <param name="wsk"></param>
    /// <param name="LocalPlayerID"></param>
    /// <param name="PageIndex"></param>
    /// <param name="PageSize"></param>
    /// <returns></returns>
    public IEnumerator GetUserInfosAsynchronous(string wsk, int LocalPlayerID, int PageIndex, int PageSize)
    {
        // Mode 4 sends both page index and page size.
        var www = new WWW(GameInfo.serverUrl + "UserInfoHandleHandler.ashx?id=" + LocalPlayerID + "&mode=4&pi=" + PageIndex + "&ps=" + PageSize);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    //--------
    /// <summary>
    /// 获取玩家详细信息 
    /// </summary>
    /// <param name="wsk"></param>
    /// <param name="targetPlayerID"></param>
    /// <returns></returns>
    public IEnumerator GetPlayerInfoAsynchronous(string wsk, int targetPlayerID)
    {
        // Mode 5 sends the local player as `id` and the player being viewed as `sid`.
        var www = new WWW(GameInfo.serverUrl + "UserInfoHandleHandler.ashx?id=" + GameInfo.localPlayer.Id + "&mode=5&sid=" + targetPlayerID);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }
    //--------
    /// <summary>
    /// 称号检测请求    SIR         （1）角色ID、（2）称号名称、（3）检测数量值
    /// </summary>
    /// <param name="wsk"></param>
    /// <param name="designation"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public IEnumerator RequestDesignationCheck(string wsk, string designation, int count)
    {
        // The designation name is appended to the query without encoding, together with the count
        // to check.
        var www = new WWW(GameInfo.serverUrl + "GameServerStatisticsHandler.ashx?mode=8&pid=" + GameInfo.localPlayer.Id + "&designation=" + designation + "&count=" + count);
        JwwwRequest jr = new JwwwRequest();
        jr.Request = www;
        JwwwRequests.Add(wsk, jr);

        yield return www;

        jr.isDone = true;

        if (!string.IsNullOrEmpty(www.error))
        {
            jr.isError = true;
        }
    }

    //--------
    /// <summary>
    /// 获取称号检测数据
    /// </summary>    
    /// <param name="wsk"></param> 
    /// <returns></returns>
    public DesignationCheck GetDesignationCheckData(string wsk)
    {
        // A fresh default object is returned when the request failed or the JSON could not be
        // mapped, so callers never receive null.
        DesignationCheck dc = new DesignationCheck();

        if (!JwwwRequests[wsk].isError)
        {

            string designationCheckData = JwwwRequests[wsk].Request.text;
            try
            {
                // LitJson maps the reply straight onto `DesignationCheck`, so the JSON property
                // names must match that type's members.
                dc = JsonMapper.ToObject<DesignationCheck>(designationCheckData);
            }
            catch 
            {
            }
        }

        JwwwRequests[wsk].Request.Dispose();
        JwwwRequests.Remove(wsk);

        return dc;
    }
}

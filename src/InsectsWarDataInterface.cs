/*
 * Holds the opponent Player for the next battle and fills it either from the server or with
 * computer opponents built here. A server fetch runs in a set order: GetTargetPlayer starts the
 * ConnectServer coroutine on GameInfo.Instance, callers poll IswwwDone, and then GetServerData
 * decrypts the reply, parses it with GetPlayerServerData into the target and resets the shared
 * static flags. Server text uses '$' sections and '|'-separated records, with names and summaries
 * in Base64 UTF-8 read through UTF8DeCode. The remaining methods set static mode fields on
 * ControlEngine.
 */
using Assets.InsectsWarGame.Entity;
using UnityEngine;
using System.Collections;
using System;
using Assets.InsectsWarGame;
using System.Collections.Generic;
using Assets.InsectsWarGame.Alt;
using MySecurity;
using System.Text;
using SimpleJson;

public class InsectsWarDataInterface
{
    //static member
    public static String ProvinceCode = "GD";

    //将此对象定义为对象
    private static InsectsWarDataInterface _instance;

    //目标玩家
    private Player _targetPlayer;

    /// <summary>
    /// Request of the latest fetch; GetServerData reads its text after the coroutine ends, and
    /// StopConnectServer disposes it.
    /// </summary>
    private WWW _www;

    //当前正在运行的请求协程
    private IEnumerator _connectRoutine;

    //定义静态变量来判别target数据是否被请求到

    private static bool _iswwwDone = false;

    /// <summary>
    /// Set by ConnectServer when the request reports an error. Like _iswwwDone it is static, so
    /// every caller shares the state, and GetServerData resets it.
    /// </summary>
    private static bool _iswwwError = false;

    //存储玩家的设定值，避免在切换场景的时候将设定值置为默认值的问题。
    public static String DesignationUserData = string.Empty;

    #region property

    /// <summary>
    /// InsectsWarDataInterface的单例 跨场景使用
    /// 创建时初始化本地战虫的相关数据包括战虫的战斗上限值。
    /// </summary>
    public static InsectsWarDataInterface Instance
    {
        // Created lazily on first access without locking. Only at that moment are the unlocked war
        // insects of GameInfo.localPlayer initialized, so if the local player is null then, this
        // step never runs later.
        get 
        {
            if (_instance == null)
            {
                _instance = new InsectsWarDataInterface();
                if (_instance.LocalPlayerInfo != null)
                {
                    //对本地战虫进行初始化
                    for (int i = 0; i < _instance.LocalPlayerInfo.PlayerWarInsects.Count; i++)
                    {
                        if (!_instance.LocalPlayerInfo.PlayerWarInsects[i].Locked)
                        {
                            _instance.LocalPlayerInfo.PlayerWarInsects[i].InitializeData();
                        }
                    }
                }

            }
            return _instance; 
        }
    }

    /// <summary>
    /// 属性LocalPlayerInfo
    /// </summary>
    public Player LocalPlayerInfo
    {
        get 
        {
            // Not cached: each read returns whatever GameInfo.localPlayer holds at that moment.
            return GameInfo.localPlayer; 
        }
    }

    /// <summary>
    /// 属性TargetPlayerInfo
    /// </summary>
    public Player TargetPlayerInfo
    {
        get 
        {
            return _targetPlayer;
        }
        set
        {
            Debug.Log("set assest");
            _targetPlayer = value;
        }
    }

    /// <summary>
    /// 属性IswwwDone
    /// </summary>
    public static bool IswwwDone
    {
        // True only from the end of ConnectServer until GetServerData, GetTargetPlayer or
        // StopConnectServer clears it; callers wait on it before calling GetServerData.
        get { return _iswwwDone; }

    }

    #endregion

    #region 请求服务器数据

    /// <summary>
    /// Request mode read by ConnectServer. Below 2 the query sends the active insect's level, 2 and
    /// above send a level derived from TrialsUIController.TMode, and exactly 2 also costs 5 power.
    /// ConnectServer sets it back to 0 after every request, so it must be set again before each
    /// fetch.
    /// </summary>
    public static int MODE;

    /// <summary>
    /// 保存TargetPlayerID的值
    /// </summary>
    public static long TargetPlayerID;

    /// <summary>
    /// 将用户指定对象转换成Player对象
    /// </summary>
    /// <returns></returns>
    public Boolean GetServerData()
    {
        try
        {
            // Meant to run after IswwwDone turns true, since it reads the finished _www.
            Debug.Log("ConnectServer is done~~~");
            if (_iswwwError)
            {
                Debug.Log("Error:" + _www.error);
            }

            // A reply counts only when there was no error and the body is neither empty nor the
            // literal "NULL"; anything else returns false.
            if (!_iswwwError && !string.IsNullOrEmpty(_www.text) && !_www.text.Equals("NULL"))
            {
                string text = _www.text;

                //解密
                text = KeyPwd.Instance.Decrypto(text);

                APlayer.isEncrypt = false;

                // GetPlayerServerData throws on malformed text; the catch below then returns false
                // and the target is not assigned.
                _targetPlayer = GetPlayerServerData(text);

                _iswwwDone = false;
                _iswwwError = false;
                return true;
            }
            // Both flags are cleared on every exit, so IswwwDone stays false until another fetch
            // completes.
            _iswwwDone = false;
            _iswwwError = false;
            return false;

        }
        catch (Exception ex)
        {
            Debug.Log("GetServerData Exception:" + ex.Message);
            _iswwwDone = false;
            _iswwwError = false;
            return false;
        }
    }

    /// <summary>
    /// 开启服务端取得目标对象的默认数据
    /// </summary>
    public void GetTargetPlayer()
    {
        // Clearing the target and flags before starting keeps a poller from taking the previous
        // fetch's result for this one.
        _targetPlayer = null;
        _iswwwDone = false;
        _iswwwError = false;
        // The routine is kept so StopConnectServer can stop this exact coroutine.
        _connectRoutine = ConnectServer();
        GameInfo.Instance.StartCoroutine(_connectRoutine);
        Debug.Log("ConnectServer~~~");
    }

    /// <summary>
    /// 终止从远程服务器取得数据
    /// </summary>
    public void StopConnectServer()
    {
        if (_connectRoutine != null)
        {
            GameInfo.Instance.StopCoroutine(_connectRoutine);
            _connectRoutine = null;
        }
        // The error flag is not cleared here; the next GetTargetPlayer or GetServerData resets it.
        _targetPlayer = null;
        _iswwwDone = false;
        if (this._www != null)
        {
            this._www.Dispose();
            _www = null;
        }
    }

    /// <summary>
    /// 向服务端发送请求 取得目标玩家数据
    /// </summary>
    /// <returns></returns>
    private IEnumerator ConnectServer()
    {
        if (MODE < 2)
        {
            // The query carries the local player id, insect level, mode, target id and province
            // code; ProvinceCode starts as "GD".
            _www = new WWW(GameInfo.serverUrl + "GetOneBattlePlayer.ashx?id=" + GameInfo.localPlayer.Id
                + "&insectLevel=" + GameInfo.localPlayer.ActiveInsect.Level + "&mode=" + MODE + "&targetID=" + TargetPlayerID + "&pCode=" + ProvinceCode);
        }
        else
        {
            // The level is (TMode + 1) / 2 with integer division, so TMode 3 and 4 both send 2 and
            // TMode 1 sends 1.
            _www = new WWW(GameInfo.serverUrl + "GetOneBattlePlayer.ashx?id=" + GameInfo.localPlayer.Id
                + "&insectLevel=" + ((TrialsUIController.TMode + 1) / 2) + "&mode=" + MODE + "&targetID=" + TargetPlayerID + "&pCode=" + ProvinceCode);
        }

        Debug.Log(_www.url.ToString());

        // Suspends the coroutine until the download completes or fails.
        yield return _www;

        if (!string.IsNullOrEmpty(_www.error))
        {
            _iswwwError = true;
        }
        //切磋是请求任何人的数据是需要扣费
        else if (MODE == 2)
        {
            GameInfo.localPlayer.Power = GameInfo.localPlayer.Power;


            // Both the value recorded through APlayer.Encrypt and Power itself drop by 5, so 20
            // becomes 15; this happens only on a reply without error in mode 2.
            APlayer.Encrypt(GameInfo.localPlayer.Power - 5, APlayer.POWER_ID);   // 切磋销毁5体力 加混淆
            GameInfo.localPlayer.Power = GameInfo.localPlayer.Power - 5;//销毁5个点的体力值
            if (GameObject.Find("loading") != null)
            {
                // Hides the object named "loading" if the scene has one.
                GameObject.Find("loading").SetActiveRecursively(false);
            }
        }
        // The reset happens after errors as well as successes.
        MODE = 0;

        Debug.Log("www have down!");

        // Set last, so by the time pollers see it, the error flag and any power cost are already
        // in place.
        _iswwwDone = true;
    }

    /// <summary>
    /// 获取目标玩家的默认数据
    /// </summary>
    /// <param name="serverDataStr">服务端返回目标玩家的数据字符串</param>
    /// <returns>返回目标玩家对象</returns>
    public Player GetPlayerServerData(string serverDataStr)
    {
        //$Id,Name,Password...$playerInsectID...|playerInsectID...$playerEquipmentID...|playerEquipmentID...$PropsID...|PropsID...$SkillsID....|SkillsID....
        string[] datas = serverDataStr.Split('$');

        /*---拿到Player的相关数据---*/
        Player player;

        // Reply layout by '$' section: 0 player fields, 1 war insects, 2 equipment, 3 props, 4
        // skills, 5 achievement, 6 province ranking, and an optional 7 fate value. Sections 0 to 6
        // must exist, and sections 1 to 7 may read "NULL" to mean empty. Missing sections, missing
        // keys or numbers that fail to parse throw out of this method.
        player = new Player();

        // Section 0 fields are read one by one by key; any numeric field that fails to parse stops
        // the whole parse.
        player.Id = long.Parse(Json_Self.GetVal(datas[0], "Id"));     //id

        // Name, Address and Summary arrive as Base64 UTF-8; a value that fails to decode becomes
        // "XXXX".
        player.Name = UTF8DeCode(Json_Self.GetVal(datas[0], "Name")); //获取name

        player.Password = Json_Self.GetVal(datas[0], "Password");//获取password

        player.UniqueNumber = Json_Self.GetVal(datas[0], "UniqueNumber");   //获取唯一识别数字

        player.Coin = int.Parse(Json_Self.GetVal(datas[0], "Coin"));     //coin

        player.Diamond = int.Parse(Json_Self.GetVal(datas[0], "Diamond"));    //Diamond

        player.Power = int.Parse(Json_Self.GetVal(datas[0], "Power"));   //Power

        player.Ip = Json_Self.GetVal(datas[0], "Ip");// Ip

        player.Province = Json_Self.GetVal(datas[0], "Province").Replace("\"", string.Empty);   //Province

        player.UserAvatarID = int.Parse(Json_Self.GetVal(datas[0], "UserAvatarID"));    //UserAvatarID

        player.Address = UTF8DeCode(Json_Self.GetVal(datas[0], "Address"));  //Address

        player.Summary = UTF8DeCode(Json_Self.GetVal(datas[0], "Summary"));  //Summary

        player.Integration = int.Parse(Json_Self.GetVal(datas[0], "Integration"));   //Integration

        player.WinCount = int.Parse(Json_Self.GetVal(datas[0], "WinCount"));   //WinCount

        player.LoseCount = int.Parse(Json_Self.GetVal(datas[0], "LoseCount"));  //LoseCount

        player.AthleticsRank = int.Parse(Json_Self.GetVal(datas[0], "AthleticsRank"));  //AthleticsRank

        player.AutoComputerUser = int.Parse(Json_Self.GetVal(datas[0], "AutoComputerUser"));//AutoComputerUser
        
        if (datas[1] != "NULL")//判断是否有战虫数据
        {
            //playerinsectData
            string[] temps = datas[1].Split('|');

            List<WarInsect> warInsects = new List<WarInsect>();

            for (int i = 0; i < temps.Length; i++)
            {
                // Empty records, such as the one after a trailing '|', are skipped.
                if (string.IsNullOrEmpty(temps[i]))
                {
                    continue;
                }
                // Insect and achievement records are read into a dictionary by
                // GameInfo.Instance.AnalyzeJsonData, so a missing key throws KeyNotFoundException.
                // The equipment, prop and skill sections instead read each key through
                // Json_Self.GetVal.
                Dictionary<string, string> tempDic = GameInfo.Instance.AnalyzeJsonData(temps[i]);
                WarInsect warInsect = new WarInsect();
                warInsect.Id = int.Parse(tempDic["Id"]);
                warInsect.Hp = int.Parse(tempDic["Hp"]);
                warInsect.Level = int.Parse(tempDic["Level"]);
                warInsect.Type = int.Parse(tempDic["Type"]);
                warInsect.AttackForce = int.Parse(tempDic["AttackForce"]);
                warInsect.Defense = int.Parse(tempDic["Defense"]);
                warInsect.Wisdom = int.Parse(tempDic["Wisdom"]);
                warInsect.Power = int.Parse(tempDic["Power"]);
                warInsect.Speed = int.Parse(tempDic["Speed"]);
                // Only "0" means false; any other text, including "False", gives true.
                warInsect.Locked = tempDic["Locked"].ToString() == "0" ? false : true;
                warInsect.Active = tempDic["Active"].ToString() == "0" ? false : true;
                warInsect.Experience = int.Parse(tempDic["Experience"]);
                warInsect.UpgradeID = int.Parse(tempDic["UpgradeID"]);
                warInsect.PlayerID = int.Parse(tempDic["PlayerID"]);
                warInsect.UpgradedVersion = int.Parse(tempDic["UpgradedVersion"]);
                warInsect.Designation = tempDic["Designation"].Replace("\"", string.Empty);
                // Initialized once here and again below, after equipment, skills and props are
                // attached.
                warInsect.InitializeData();

                warInsects.Add(warInsect);
            }
            player.PlayerWarInsects = warInsects;
        }

        //PlayerEquipment list初始化
        List<Equipment> playerEquipments = new List<Equipment>();
        // The lists are created even when their sections are "NULL", so the attaching loop below
        // finds nothing to attach.
        List<Skills> playerSkills = new List<Skills>();
        List<Props> playerProps = new List<Props>();
        //playerequipment
        if (datas[2] != "NULL")  //判断玩家蓝装备不为空
        {
            string[] temps = datas[2].Split('|');
            for (int i = 0; i < temps.Length; i++)
            {
                //成员变量初始化
                if (string.IsNullOrEmpty(temps[i]))
                {
                    continue;
                }
                Equipment playerEquipment = new Equipment();

                playerEquipment.Id = long.Parse(Json_Self.GetVal(temps[i], "Id"));
                playerEquipment.PlayerID = long.Parse(Json_Self.GetVal(temps[i], "PlayerID"));
                playerEquipment.WarInsectID = long.Parse(Json_Self.GetVal(temps[i], "WarInsectID"));
                playerEquipment.Type = int.Parse(Json_Self.GetVal(temps[i], "Type"));
                playerEquipment.Price = decimal.Parse(Json_Self.GetVal(temps[i], "Price"));
                playerEquipment.Level = int.Parse(Json_Self.GetVal(temps[i], "Level"));
                playerEquipment.UseLevel = int.Parse(Json_Self.GetVal(temps[i], "UseLevel"));
                playerEquipment.Quality = int.Parse(Json_Self.GetVal(temps[i], "Quality"));
                playerEquipment.LocalEquipmentId = long.Parse(Json_Self.GetVal(temps[i], "LocalEquipmentId"));
                playerEquipment.StrengthenTimes = int.Parse(Json_Self.GetVal(temps[i], "StrengthenTimes"));
                playerEquipment.StrengthenCounts = int.Parse(Json_Self.GetVal(temps[i], "StrengthenCounts"));
                playerEquipment.StrengthenSucceed = int.Parse(Json_Self.GetVal(temps[i], "StrengthenSucceed"));
                playerEquipment.AttackForce = int.Parse(Json_Self.GetVal(temps[i], "AttackForce"));
                playerEquipment.ExplosionKilledForce = int.Parse(Json_Self.GetVal(temps[i], "ExplosionKilledForce"));
                playerEquipment.BatterForce = int.Parse(Json_Self.GetVal(temps[i], "BatterForce"));
                playerEquipment.Defense = int.Parse(Json_Self.GetVal(temps[i], "Defense"));
                playerEquipment.LifeValue = int.Parse(Json_Self.GetVal(temps[i], "LifeValue"));
                playerEquipment.SkillsProbability = int.Parse(Json_Self.GetVal(temps[i], "SkillsProbability"));
                playerEquipment.BatterProbability = int.Parse(Json_Self.GetVal(temps[i], "BatterProbability"));
                playerEquipment.CritProbability = int.Parse(Json_Self.GetVal(temps[i], "CritProbability"));
                playerEquipment.Fitted = int.Parse(Json_Self.GetVal(temps[i], "Fitted"));
                playerEquipment.IsSuit = int.Parse(Json_Self.GetVal(temps[i], "IsSuit"));
                playerEquipment.RandomSeed = int.Parse(Json_Self.GetVal(temps[i], "RandomSeed"));
                playerEquipment.Name = Json_Self.GetVal(temps[i], "Name");

                playerEquipments.Add(playerEquipment);
            }
        }

        //playerprops
        if (datas[3] != "NULL")  //判断道具数据不为空
        {
            string[] temps = datas[3].Split('|');
            for (int i = 0; i < temps.Length; i++)
            {
                if (!string.IsNullOrEmpty(temps[i]))
                {
                    Props playerProp = new Props();
                    playerProp.Id = long.Parse(Json_Self.GetVal(temps[i], "Id"));
                    playerProp.PlayerID = long.Parse(Json_Self.GetVal(temps[i], "PlayerID"));
                    playerProp.LocalPropsId = long.Parse(Json_Self.GetVal(temps[i], "LocalPropsId"));
                    playerProp.WarInsectID = long.Parse(Json_Self.GetVal(temps[i], "WarInsectID"));
                    playerProp.Price = decimal.Parse(Json_Self.GetVal(temps[i], "Price"));
                    playerProp.Type = int.Parse(Json_Self.GetVal(temps[i], "Type"));
                    playerProp.Level = int.Parse(Json_Self.GetVal(temps[i], "Level"));
                    // The opposite of the insect flags: only the exact text "False" gives false,
                    // so "0" counts as used.
                    playerProp.IsUsed = Json_Self.GetVal(temps[i], "IsUsed") == "False" ? false : true;
                    playerProp.Name = Json_Self.GetVal(temps[i], "Name");
                    playerProps.Add(playerProp);
                }
            }
        }

        //playerskills
        if (datas[4] != "NULL")  //判断技能数据不为空
        {

            string[] temps = datas[4].Split('|');
            for (int i = 0; i < temps.Length; i++)
            {
                if (!string.IsNullOrEmpty(temps[i]))
                {
                    Skills playerSkill = new Skills();
                    playerSkill.Id = long.Parse(Json_Self.GetVal(temps[i], "Id"));
                    playerSkill.Level = int.Parse(Json_Self.GetVal(temps[i], "Level"));
                    playerSkill.LocalSkillId = long.Parse(Json_Self.GetVal(temps[i], "LocalSkillId"));
                    playerSkill.WarInsectID = long.Parse(Json_Self.GetVal(temps[i], "WarInsectID"));
                    playerSkill.Price = decimal.Parse(Json_Self.GetVal(temps[i], "Price"));
                    playerSkill.PlayerID = long.Parse(Json_Self.GetVal(temps[i], "PlayerID"));
                    playerSkill.Name = Json_Self.GetVal(temps[i], "Name");
                    playerSkills.Add(playerSkill);
                }
            }
        }

        //玩家成就系统
        if (datas[5] != "NULL")
        {
            // Unlike sections 1 to 4, this is a single record, not a '|'-separated list.
            string strAchievement = datas[5];
            Dictionary<string, string> tempDicAchievement = GameInfo.Instance.AnalyzeJsonData(strAchievement);
            Achievement achievement = new Achievement();
            achievement.PlayerID = int.Parse(tempDicAchievement["PlayerID"]);
            achievement.StartWar = int.Parse(tempDicAchievement["StartWar"]);
            achievement.Initialforay = int.Parse(tempDicAchievement["Initialforay"]);
            achievement.AbilityUpgrade = int.Parse(tempDicAchievement["AbilityUpgrade"]);
            achievement.FriendsAccompanied = int.Parse(tempDicAchievement["FriendsAccompanied"]);
            achievement.SecondLogined = int.Parse(tempDicAchievement["SecondLogined"]);
            achievement.ReceiveAwards = int.Parse(tempDicAchievement["ReceiveAwards"]);
            achievement.UpTheVictory = int.Parse(tempDicAchievement["UpTheVictory"]);
            achievement.SetOfPersonalData = int.Parse(tempDicAchievement["SetOfPersonalData"]);
            achievement.UnityAndCourage = int.Parse(tempDicAchievement["UnityAndCourage"]);
            achievement.TestTask = int.Parse(tempDicAchievement["TestTask"]);
            achievement.EnhancedEsoteric = int.Parse(tempDicAchievement["EnhancedEsoteric"]);
            achievement.LevelReached = int.Parse(tempDicAchievement["LevelReached"]);
            achievement.MagicStart = int.Parse(tempDicAchievement["MagicStart"]);
            achievement.SoulShard = int.Parse(tempDicAchievement["SoulShard"]);
            achievement.FriendsOfThanks = int.Parse(tempDicAchievement["FriendsOfThanks"]);
            achievement.FindSecretary = int.Parse(tempDicAchievement["FindSecretary"]);
            achievement.AthleticHotshots = int.Parse(tempDicAchievement["AthleticHotshots"]);
            achievement.SoulEvolution = int.Parse(tempDicAchievement["SoulEvolution"]);
            achievement.ExtremeDesignation = int.Parse(tempDicAchievement["ExtremeDesignation"]);
            achievement.IndianaJones = int.Parse(tempDicAchievement["IndianaJones"]);
            player.PlayerAchievement = achievement;
        }

        // Each item is attached to the insect whose Id equals its WarInsectID; items whose id
        // matches no insect in the list are not kept anywhere.
        for (int i = 0; i < player.PlayerWarInsects.Count; i++)
        {
            for (int j = 0; j < playerEquipments.Count; j++)
            {
                if (playerEquipments[j].WarInsectID == player.PlayerWarInsects[i].Id)
                {
                    player.PlayerWarInsects[i].WarInsectEquipments.Add(playerEquipments[j]);
                }
            }

            //加载playerskill数据
            for (int j = 0; j < playerSkills.Count; j++)
            {
                if (playerSkills[j].WarInsectID == player.PlayerWarInsects[i].Id)
                {
                    player.PlayerWarInsects[i].WarInsectSkills.Add(playerSkills[j]);
                }
            }

            for (int j = 0; j < playerProps.Count; j++)
            {
                if (playerProps[j].WarInsectID == player.PlayerWarInsects[i].Id)
                {
                    player.PlayerWarInsects[i].WarInsectProps.Add(playerProps[j]);
                }
            }
            // Initialization runs again with the insect's equipment, skills and props in place.
            player.PlayerWarInsects[i].InitializeData();//初始化战虫
        }

        //获取jason数据中的玩家排名数据
        if (datas[6] != "NULL") //判断数据是否为空
        {
            player.ProvinceRanking = int.Parse((datas[6].Trim()));   //Ranking
        }

        //新增服务器命运数值获取
        if (datas.Length > 7)
        {
            // Fate is written to the static ControlEngine.FateValue, not to the player. "NULL"
            // stores 0, and with seven or fewer sections the previous value stays.
            int fate = 0;

            if (datas[7] != "NULL")
            {
                fate = int.Parse((datas[7].Trim()));
            }

            ControlEngine.FateValue = fate;
        }

        return player;
    }

    /// <summary>
    /// 转换玩家好友列表中玩家Friendinfoes数据
    /// </summary>
    public List<UserInfo> GetUserInfosData(string text)
    {
        // Returns an empty list when the decrypted text is empty. Otherwise every '|' record
        // becomes one UserInfo, and a bad record throws, because nothing here catches.
        List<UserInfo> userinfo = new List<UserInfo>();
        //解密
        text = KeyPwd.Instance.Decrypto(text);

        if (!string.IsNullOrEmpty(text))
        {
            string[] temps = text.Split('|');
            
            if (temps.Length > 0)
            {
                for (int i= 0; i < temps.Length; i++)
                {
                    // Records are not checked for emptiness here, unlike the loops in
                    // GetPlayerServerData, so every '|' piece is handed to AnalyzeJsonData.
                    Dictionary<string, string> tempDic = GameInfo.Instance.AnalyzeJsonData(temps[i]);
                    UserInfo user = new UserInfo();
                    user.UserID = int.Parse(tempDic["UserID"]);
                    user.FirendID = int.Parse(tempDic["FirendID"]);
                    // NickName and Summary go through UTF8DeCode, while Province is taken as it
                    // is.
                    user.NickName = UTF8DeCode(tempDic["NickName"]);
                    user.Province = tempDic["Province"];
                    user.Sex = int.Parse(tempDic["Sex"]);
                    user.Summary = UTF8DeCode(tempDic["Summary"]);
                    user.UserAvatarID = int.Parse(tempDic["UserAvatarID"]);
                    user.Fate = int.Parse(tempDic["Fate"]);
                    user.Ranking = int.Parse(tempDic["Ranking"]);
                    user.HelpOrAssistance = int.Parse(tempDic["HelpOrAssistance"]);
                    userinfo.Add(user);
                }
            }
        }
        
        return userinfo;
    }

    /// <summary>
    /// 获取玩家信息
    /// </summary>
    public Player GetPlayerInfoData(string text)
    {
        try
        {
            // The target is replaced before parsing, so after a failure it is left as a partly
            // filled Player while the method returns null.
            _targetPlayer = new Player();
            //解密
            text = KeyPwd.Instance.Decrypto(text);

            Dictionary<string, string> tempDic = GameInfo.Instance.AnalyzeJsonData(text);
            _targetPlayer.Id = long.Parse(tempDic["Id"]);
            _targetPlayer.Name = tempDic["Name"];
            _targetPlayer.Designation = UTF8DeCode(tempDic["Designation"]);
            // Name is stored raw above and decoded here, which gives the same result as decoding
            // it on read.
            _targetPlayer.Name = UTF8DeCode(_targetPlayer.Name);
            _targetPlayer.Password = tempDic["Password"];
            _targetPlayer.UniqueNumber = tempDic["UniqueNumber"];
            _targetPlayer.Coin = int.Parse(tempDic["Coin"]);
            _targetPlayer.Power = _targetPlayer.Power;
            _targetPlayer.Power = int.Parse(tempDic["Power"]);

            _targetPlayer.Diamond = int.Parse(tempDic["Diamond"]);
            _targetPlayer.Ip = tempDic["Ip"];
            _targetPlayer.Province = tempDic["Province"];
            _targetPlayer.Sex = int.Parse(tempDic["Sex"]);
            _targetPlayer.Summary = UTF8DeCode(tempDic["Summary"]);
            _targetPlayer.UserAvatarID = int.Parse(tempDic["UserAvatarID"]);
            string tempAddress = tempDic["Address"];
            tempAddress = tempAddress.Replace("\"", string.Empty);
            _targetPlayer.Address = UTF8DeCode(tempAddress);

            return _targetPlayer;
   
        }
        catch
        {
            return null;
        }
    }
    
    /// <summary>
    /// 解码转换
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public string UTF8DeCode(string text)
    {
        string newText = string.Empty;
        try
        {
            // Every double quote is removed, the rest is read as Base64, and the bytes are read as
            // UTF-8: "\"SGk=\"" becomes "SGk=" and then "Hi". Null or invalid Base64 ends in the
            // catch and yields "XXXX".
            newText = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(text = text.Replace("\"", string.Empty)));
        }
        catch
        {
            newText= "XXXX";
        }
        return newText;
    }

    #endregion

    #region 本地所设置的玩家信息

    /// <summary>
    /// 判断竞技场标志变量
    /// </summary>
    public static bool DesignationComputerOrUser=false;


    /*
     * 为每一种称号的玩家动态创建玩家对象信息
     */

    /// <summary>
    /// 动态创建电脑玩家对象
    /// </summary>
    /// <param name="targetDesignationsType">目标称号</param>
    /// <returns></returns>
    public Boolean InitializeChallengeComputerPlayer(DesignationsType targetDesignationsType)
    {
        // There are two paths. When DesignationComputerOrUser is set, the flag is cleared, and the
        // stored DesignationUserData is parsed as a server reply and then emptied; if nothing was
        // stored, the method returns false. Otherwise a computer opponent with one insect is built
        // from the designation's level. Any exception returns false. If parsing throws, the flag
        // is already cleared but the stored text stays.
        Boolean result = true;
        try
        {
            if (DesignationComputerOrUser == true)//判断是否为电脑或者是用户设定值
            {
                DesignationComputerOrUser = false;
                if (!string.IsNullOrEmpty(DesignationUserData))//写入数据
                {
                    _targetPlayer = GetPlayerServerData(DesignationUserData);
                    DesignationUserData = string.Empty;
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                Player playerResult = new Player();
                playerResult.Name = "CN" + DateTime.Now.Ticks; //将用户名换成数字ID
                playerResult.UniqueNumber = Guid.NewGuid().ToString();
                //添加虫子数据
                WarInsect insect = new WarInsect();
                System.Random insectRandom = new System.Random();
                insect.Type = 0;//+++确定对手是谁+++
                insect.PlayerID = 10000;
                // The enum value is the index into designations_level, so it must stay within that
                // array, or the catch returns false.
                insect.Level = DesignationsHandler.designations_level[(int)targetDesignationsType];//电脑的级别设置在这里
                // Stats grow linearly with level: level 15 gives Hp 19 * 15 + 100 = 385 and
                // AttackForce Math.Round(84.5) = 84, because Math.Round rounds midpoints to the
                // even neighbour.
                insect.Hp = 19 * insect.Level + 100; //战虫初始血量
                insect.Locked = false;
                insect.Active = true;
                insect.AttackForce = (long)Math.Round(4.3 * insect.Level + 20, 0);
                // The challenge opponent and the sword-fight opponent both take the first entry of
                // designations_en.
                insect.Designation = DesignationsHandler.designations_en[0];

                playerResult.AutoComputerUser = 0;//设置电脑用户到竞技场科技馆还是战虫营

                // The insect is initialized before it is added, unlike the sword-fight opponent
                // below.
                insect.InitializeData();

                playerResult.PlayerWarInsects.Add(insect);

                _targetPlayer = playerResult;
            }
        }
        catch {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// 初始化computer玩家对象(剑鬼功法调用)，供ControlEngine使用。
    /// </summary>
    public void InitializeSwordfightComputerPlayer(int bossType, int level, int suiteIndex)
    {
        // Builds a computer opponent with the same level formulas as the challenge opponent, but
        // with an insect type given by the caller, a suite enabled and no InitializeData call. The
        // result replaces the target.
        Player playerResult = new Player();
        playerResult.Name = "CN" + DateTime.Now.Ticks; //将用户名换成数字ID
        playerResult.UniqueNumber = Guid.NewGuid().ToString();
        //添加虫子数据
        WarInsect insect = new WarInsect();
        System.Random insectRandom = new System.Random();
        insect.Type = bossType;
        insect.PlayerID = 10000;
        insect.Level = level;//电脑的级别设置在这里
        insect.Hp = 19 * insect.Level + 100; //战虫初始血量
        insect.Locked = false;
        insect.Active = true;
        insect.AttackForce = (long)Math.Round(4.3 * insect.Level + 20, 0);
        insect.Designation = DesignationsHandler.designations_en[0];
        //修改添加供剑鬼功法使用的难度组合套装 
        insect.HaveSuite = true;
        playerResult.AutoComputerUser = 0;//设置电脑用户到竞技场科技馆还是战虫营
        //boss战虫套装在此处选择
        switch (suiteIndex)
        {
            // Maps suiteIndex 1 to 6 onto 5 down to 0, the same as 6 - suiteIndex, so 2 becomes 4;
            // any other value passes through unchanged.
            case 1:
                suiteIndex = 5;
                break;
            case 2:
                suiteIndex = 4;
                break;
            case 3:
                suiteIndex = 3;
                break;
            case 4:
                suiteIndex = 2;
                break;
            case 5:
                suiteIndex = 1;
                break;
            case 6:
                suiteIndex = 0;
                break;
        }
        insect.SuiteIndex = suiteIndex;
        playerResult.PlayerWarInsects.Add(insect);

        _targetPlayer = playerResult;
    }

    public void InitializeMacheteMonster()
    {
        // Turns the local player's MacheteMonster into the target: its player id, level, current
        // and max life and attack carry over, with insect type 4 and designation entry 17.
        // GameInfo.localPlayer.MacheteMonster must be set, and the insect's PlayerID here is 1.
        Player playerResult = new Player();
        playerResult.Id = GameInfo.localPlayer.MacheteMonster.PlayerID;
        playerResult.Name = "MacheteMonster";
        playerResult.UniqueNumber = Guid.NewGuid().ToString();
        //添加虫子数据
        WarInsect insect = new WarInsect();
        System.Random insectRandom = new System.Random();
        insect.Type = 4;
        insect.PlayerID = 1;
        insect.Level =GameInfo.localPlayer.MacheteMonster.Level;//电脑的级别设置在这里
        insect.Hp =GameInfo.localPlayer.MacheteMonster.CurrentLife; //战虫初始血量
        insect.MaxHp = GameInfo.localPlayer.MacheteMonster.MaxLife; 
        Debug.Log("insect.MaxHp:" + insect.MaxHp);
        insect.Locked = false;
        insect.Active = true;
        insect.AttackForce = GameInfo.localPlayer.MacheteMonster.Atk;
        insect.Designation = DesignationsHandler.designations_en[17];
        playerResult.PlayerWarInsects.Add(insect);

        _targetPlayer = playerResult;
    }

    public void InitializeMacheteMonster(MacheteMonster macheteMonster)
    {
        // Works like the overload above but takes its stats from the argument. The insect's
        // PlayerID still comes from GameInfo.localPlayer.MacheteMonster, so that must be set as
        // well.
        Player playerResult = new Player();
        playerResult.Id = macheteMonster.PlayerID;
        playerResult.Name = "MacheteMonster";
        playerResult.UniqueNumber = Guid.NewGuid().ToString();
        //添加虫子数据
        WarInsect insect = new WarInsect();
        System.Random insectRandom = new System.Random();
        insect.Type = 4;
        insect.PlayerID = GameInfo.localPlayer.MacheteMonster.PlayerID;
        insect.Level = macheteMonster.Level;//电脑的级别设置在这里
        insect.Hp = macheteMonster.CurrentLife; //战虫初始血量
        insect.MaxHp = macheteMonster.MaxLife; 
        insect.Locked = false;
        insect.Active = true;
        insect.AttackForce = macheteMonster.Atk;
        insect.Designation = DesignationsHandler.designations_en[17];
        playerResult.PlayerWarInsects.Add(insect);

        _targetPlayer = playerResult;
    }

    /// <summary>
    /// 转换当前控制引擎为试炼
    /// </summary>
    /// <param name="trialsMode">试炼模式</param>
    public void ControlEngineConvertTrialsMode(int trialsMode)
    {
        // Only static ControlEngine fields change; nothing on this object is touched.
        ControlEngine.Mode = InsectsWarMode.TrialsMode;
        ControlEngine.TrialsMode = trialsMode;

    }

    /// <summary>
    /// 转换当前控制引擎为挑战
    /// </summary>
    /// <param name="challengeType">挑战的称号类型</param>
    public void ControlEngineConvertChallenge(DesignationsType challengeType)
    {
        ControlEngine.Mode = InsectsWarMode.Challenge;
        ControlEngine.TargetChallengeDesignationsType = challengeType;
    }

    /// <summary>
    /// 初始化搓一顿界面
    /// </summary>
    public void InitializeMatch()
    {
        ControlEngine.Mode = InsectsWarMode.Carnage;
    }

    /// <summary>
    /// 开启战斗场景
    /// </summary>
    public void InitializeBattleScene()
    {
        ControlEngine.Mode = InsectsWarMode.Ordinary;
    }


    #endregion
}

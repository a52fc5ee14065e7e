/*
 * Holds one player's game state: insects, loose items, achievements, shop stock, reward flags and
 * timers. It saves that state in two stages. Save starts a coroutine that writes the text from
 * DBCenterHandler.Home.GetPlayerTextData to PlayerPrefs only when it differs from the last written
 * text; 0.2 s later, if that write happened, it builds a PlayerSaveData snapshot and posts it,
 * encrypted and gzipped, to the server. An item either sits in the player's loose lists or, when
 * its Fitted is 1, in the matching WarInsect's lists, and the Add and Remove methods route by that
 * flag and by local id. SceneInfo.isLoad is raised before the upload and lowered when the request
 * finishes.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using Assets.InsectsWarGame.Entity;
using Assets.OO.Script_OO.Culture;

namespace Assets.InsectsWarGame.Entity
{
    /// <summary>
    /// 玩家
    /// </summary>
    [System.Serializable]
    public class Player : APlayer
    {
        /// <summary>
        /// Set by SaveHere when the fresh text differed from _oldData; InnerSave reads it to decide
        /// whether to upload, then clears it.
        /// </summary>
        bool _isChange;
        /// <summary>
        /// Last text written to PlayerPrefs. SaveHere compares fresh text against it, so unchanged
        /// state is neither rewritten nor uploaded.
        /// </summary>
        string _oldData = string.Empty;

        /// <summary>
        /// 存储玩家称号本地化文字
        /// </summary>
        string _DesignationSurface;
        public string DesignationSurface
        {
            // Recomputed from Designation on every read; the backing field only holds the last
            // result.
            get
            {
                _DesignationSurface = DesignationsHandler.DesignationsTypeUTF8DeCode(Designation);
                return _DesignationSurface;
            }
        }


        /// <summary>
        /// 存储玩家的称号 这个称号已经不用文字了 而是用对应的数字代替 见 DesignationsHandler脚本事都
        /// </summary>
        public DesignationsType DesignationsType
        {
            // Designation is stored as text and the enum is derived from it on every read. Setting
            // the enum writes designations_en at the enum's integer value, so the enum order must
            // match that array's order.
            get
            {
                return DesignationsHandler.GetTypeFromText(Designation);
            }
            set
            {
                Designation = DesignationsHandler.designations_en[(int)value];
            }
        }

        public int AdventureTimes { get; set; }

        List<WarInsect> _playerWarInsects;
        /// <summary>
        /// Like the other list properties here, a null backing list is replaced by an empty one on
        /// read, so the getter never returns null even after null is assigned.
        /// </summary>
        public List<WarInsect> PlayerWarInsects
        {
            get
            {
                if (_playerWarInsects == null)
                {
                    _playerWarInsects = new List<WarInsect>();
                }

                return _playerWarInsects;
            }
            set
            {
                _playerWarInsects = value;
            }

        }

        List<Equipment> _equipments;
        public List<Equipment> Equipments
        {
            get
            {
                if (_equipments == null)
                {
                    _equipments = new List<Equipment>();
                }
                return _equipments;
            }
            set
            {
                _equipments = value;
            }
        }

        List<Skills> _skills;
        public List<Skills> Skills
        {
            get
            {
                if (_skills == null)
                {
                    _skills = new List<Skills>();
                }
                return _skills;
            }
            set
            {
                _skills = value;
            }
        }

        List<SecrectSkills> _secrectSkills;
        public List<SecrectSkills> SecrectSkills
        {
            get
            {
                if (_secrectSkills == null)
                {
                    _secrectSkills = new List<SecrectSkills>();
                }
                return _secrectSkills;
            }
            set
            {
                _secrectSkills = value;
            }
        }

        List<Props> _props;
        public List<Props> Props
        {
            get
            {
                if (_props == null)
                {
                    _props = new List<Props>();
                }
                return _props;
            }
            set
            {
                _props = value;
            }
        }

        /// <summary>
        /// Returns the first insect in list order whose Active is true, or null when none is
        /// active.
        /// </summary>
        public WarInsect ActiveInsect
        {
            get
            {
                return PlayerWarInsects.Find(f => { bool p = true; return f.Active == p; });
            }
        }

        List<UserInfo> _userInfos;
        public List<UserInfo> UserInfos
        {
            get
            {
                if (_userInfos == null)
                {
                    _userInfos = new List<UserInfo>();
                }
                return _userInfos;
            }
            set
            {
                _userInfos = value;
            }
        }

        List<Notice> _notices;
        public List<Notice> Notices
        {
            get
            {
                if (_notices == null)
                {
                    _notices = new List<Notice>();
                }
                return _notices;
            }
            set
            {
                _notices = value;
            }
        }
        /// <summary>
        /// 玩家成就
        /// </summary>
        public Achievement _playerAchievement;

        /// <summary>
        /// Serialized into the upload and updated from the server's reply in SavePlayerInfoAdvance;
        /// the public field and this property share the same storage.
        /// </summary>
        public Achievement PlayerAchievement
        {
            get { return _playerAchievement; }
            set { _playerAchievement = value; }
        }

        /// <summary>
        /// 玩家称号的获得情况
        /// </summary>
        Dictionary<DesignationsType, bool> _playerDesignations;
        /// <summary>
        /// Unlike the list properties, this and the following dictionaries are not created on read
        /// and stay null until assigned.
        /// </summary>
        public Dictionary<DesignationsType, bool> PlayerDesignations
        {
            get { return _playerDesignations; }
            set { _playerDesignations = value; }
        }

        /// <summary>
        /// 玩家的近斗赛推送信息
        /// 玩家+ 昆虫+ 次数
        /// </summary>
        Dictionary<int, bool> _playerChallengerPushInformationMark;
        public Dictionary<int, bool> PlayerChallengerPushInformationMark
        {
            get { return _playerChallengerPushInformationMark; }
            set { _playerChallengerPushInformationMark = value; }
        }

        /// <summary>
        /// 玩家的套装解锁标识
        /// </summary>
        Dictionary<int, bool> _playerSuitUnlockIdentification;
        public Dictionary<int, bool> PlayerSuitUnlockIdentification
        {
            get { return _playerSuitUnlockIdentification; }
            set { _playerSuitUnlockIdentification = value; }
        }

        /// <summary>
        /// 砍刀怪信息
        /// </summary>
        public MacheteMonster MacheteMonster { get; set; }

        /// <summary>
        /// 进行某些活动开始后是否已经领取地图开启17-5的奖励
        /// 0 为未领取 
        /// 1 为已领取
        /// </summary>
        public bool OOX2;
        /// <summary>
        /// 进行某些活动开始后是否已经领取地图开启17-6的奖励
        /// 0 为未领取 
        /// 1 为已领取
        /// </summary>
        public bool OOX3;
        public bool OOVIP1;
        public bool OOVIP2;

        /// <summary>
        /// 玩家省排名
        /// </summary>
        public int ProvinceRanking { get; set; }

        /// <summary>
        /// 存储一个关于广告双宝奖励是否领取，
        /// 如果>现在时间 代表已领取
        /// </summary>
        public int AdvTime { get; set; }

        /// <summary>
        /// 存储一个额外装备商店的每日刷新时间
        /// </summary>
        public int EqStoreTime { get; set; }

        /// <summary>
        /// 存储一个额外道具商店的每日刷新时间
        /// </summary>
        public int PrStoreTime { get; set; }

        /// <summary>
        /// 存储一个免费双宝是否已领取 0为未领取 1为已领取
        /// </summary>
        public bool AdvReceive;
        /// <summary>
        /// 存储一个关于免费双宝奖励是否领取，
        /// 如果>现在时间 代表已领取
        /// </summary>
        public int TreTime { get; set; }
        //0为未领取 1为已领取
        public bool TreReceive;
        /// <summary>
        /// 存储一个额外技能商店的每日刷新时间
        /// </summary>
        public int SkStoreTime { get; set; }
        /// <summary>
        /// 存储额外技能商店物品，道具商店物品，装备商店物品
        /// </summary>
        List<SkillStore> _skillStoreBox = new List<SkillStore>();
        /// <summary>
        /// The three store boxes start as empty lists at construction, but their setters accept any
        /// value, null included.
        /// </summary>
        public List<SkillStore> SkillStoreBox
        {
            get { return _skillStoreBox; }
            set { _skillStoreBox = value; }
        }
        List<PropsStore> _propsStoreBox = new List<PropsStore>();
        public List<PropsStore> PropsStoreBox
        {
            get { return _propsStoreBox; }
            set { _propsStoreBox = value; }
        }
        List<EquipmentStore> _equipmentStoreBox = new List<EquipmentStore>();
        public List<EquipmentStore> EquipmentStoreBox
        {
            get { return _equipmentStoreBox; }
            set { _equipmentStoreBox = value; }
        }

        /// <summary>
        /// Four slots, all 0 at construction.
        /// </summary>
        public int[] DailyPrizeMark = new int[4];

        /// <summary>
        /// 登陆砍刀怪的次数
        /// </summary>
        public int LoginTimes { get; set; }
        /// <summary>
        /// 最后登陆的时间
        /// </summary>
        public System.DateTime LastLoginTime { get; set; }

        #region - 存储玩家信息到des中并保存到PlayerPrefs文件中 -

        /// <summary>
        /// 存储玩家信息到des中并保存到PlayerPrefs文件中
        /// </summary>
        /// <param name="UcID"></param>
        /// <returns></returns>
        public bool Save(int UcID, string url)
        {
            // Returns true as soon as the coroutine is started on GameInfo.Instance; the local and
            // server writes happen later, so the result says nothing about their outcome.
            GameInfo.Instance.StartCoroutine(InnerSave(UcID, url));
            return true;
        }

        System.Collections.IEnumerator InnerSave(int UcID, string url)
        {
            // The flag is copied right after SaveHere because another Save during the 0.2 s wait
            // would run SaveHere again and reset _isChange; the copy keeps this call's own result.
            bool sb = SaveHere(UcID);
            bool changed = _isChange;
            yield return new WaitForSeconds(0.2f);

            if (changed && sb)
            {
                // Raised here and lowered at the end of SavePlayerInfoAdvance once the request
                // completes.
                SceneInfo.isLoad = true;
                _isChange = false;

                #region - 发送情况改变的玩家数据到服务器 -
                Debug.Log("SaveServer");
                SaveServer(url);
                Debug.Log("SaveServer!");
                #endregion
            }
        }

        /// <summary>
        /// 原来的存档 改成在本地也先存一份
        /// </summary>
        /// <param name="UcID"></param>
        /// <returns></returns>
        public bool SaveHere(int UcID)
        {
            // Cleared first so that the flag reflects only this call.
            _isChange = false;

            string data = DBCenterHandler.Home.GetPlayerTextData(this);

            string readSave = PlayerPrefs.GetString(UcID + "UDX01");

            // Example: when nothing changed since the last save, data equals _oldData, nothing is
            // written, _isChange stays false and InnerSave skips the upload.
            if (!data.Equals(_oldData))
            {
                try
                {
                    _isChange = true;
                    _oldData = data;
                    // The same text goes under two per-user keys built from UcID. _oldData and
                    // _isChange are updated before the writes, and any exception is swallowed, so
                    // the method still returns true.
                    PlayerPrefs.DeleteKey(UcID + "UDX02");
                    PlayerPrefs.SetString(UcID + "UDX02", data);
                    PlayerPrefs.DeleteKey(UcID + "UDX01");
                    PlayerPrefs.SetString(UcID + "UDX01", data);
                    Debug.Log("SaveHere!");
                }
                catch { }
            }

            return true;
        }

        /// <summary>
        /// 不同的更新方式 改变了以上data数据
        /// 就会想服务器发送请求来保存玩家变化后的状态
        /// </summary>
        /// <returns></returns>
        public void SaveServer(string url)
        {
            // The upload runs only while APlayer.isEx is false.
            if (!APlayer.isEx)
            {
                GameInfo.Instance.StartCoroutine(SavePlayerInfoAdvance(url));
            }
        }

        System.Collections.IEnumerator SavePlayerInfoAdvance(string url)
        {
            // A plain APlayer copy carries only the profile fields listed here into the PlayerInfo
            // JSON, leaving out the lists held by Player.
            PlayerSaveData psa = new PlayerSaveData();

            APlayer ap = new APlayer();
            ap.Id = Id;
            ap.Name = Name;
            ap.Sex = Sex;
            ap.Designation = Designation;
            ap.Password = Password;
            ap.UniqueNumber = UniqueNumber;

            APlayer.Encrypt(Coin, APlayer.COIN_ID);
            ap.Coin = Coin;

            APlayer.Encrypt(Diamond, APlayer.DIAMOND_ID);
            ap.Diamond = Diamond;

            APlayer.Encrypt(Power, APlayer.POWER_ID);
            ap.Power = Power;

            ap.Ip = Ip;
            ap.Province = Province;
            ap.Address = Address;
            ap.Summary = Summary;
            ap.Integration = Integration;
            ap.UserAvatarID = UserAvatarID;

            psa.PlayerInfo = LitJson.JsonMapper.ToJson(ap);

            psa.PlayerAchievement = LitJson.JsonMapper.ToJson(PlayerAchievement);

            // Each insect is copied into an AWarInsect, serialized, and joined with '|'; the
            // result stays an empty string when there are no insects.
            string playerWarInsects = string.Empty;
            if (PlayerWarInsects != null && PlayerWarInsects.Count > 0)
            {
                for (int i = 0; i < PlayerWarInsects.Count; i++)
                {
                    string player_trialsmode_mark = string.Empty;

                    AWarInsect aw = new AWarInsect();
                    aw.Active = PlayerWarInsects[i].Active;
                    aw.AttackForce = PlayerWarInsects[i].AttackForce;
                    aw.Defense = PlayerWarInsects[i].Defense;
                    aw.Experience = PlayerWarInsects[i].Experience;
                    aw.Hp = PlayerWarInsects[i].Hp;
                    aw.Id = PlayerWarInsects[i].Id;
                    aw.Level = PlayerWarInsects[i].Level;
                    aw.Locked = PlayerWarInsects[i].Locked;
                    aw.PlayerID = PlayerWarInsects[i].PlayerID;
                    aw.Power = PlayerWarInsects[i].Power;
                    aw.Speed = PlayerWarInsects[i].Speed;
                    aw.Type = PlayerWarInsects[i].Type;
                    aw.UpgradeID = PlayerWarInsects[i].UpgradeID;
                    aw.Wisdom = PlayerWarInsects[i].Wisdom;
                    aw.Designation = PlayerWarInsects[i].Designation;
                    aw.SoulShard = PlayerWarInsects[i].SoulShard;
                    aw.SecretariatEnergyDebris = PlayerWarInsects[i].SecretariatEnergyDebris;
                    // Only the values are kept, in dictionary enumeration order, joined with '_'.
                    // For example, values 3, 0 and 5 give "3_0_5" after the trailing separator is
                    // removed.
                    foreach (KeyValuePair<int, int> p in PlayerWarInsects[i].InsectsTrialsModeMark)
                    {
                        player_trialsmode_mark += p.Value + "_";
                    }

                    if (player_trialsmode_mark.Length > 0) player_trialsmode_mark = player_trialsmode_mark.Remove(player_trialsmode_mark.Length - 1, 1);

                    aw.TrialsModeMark = player_trialsmode_mark;

                    // Exactly three chip slots are read, so WarInsectSuitChips must hold at least
                    // three entries. For example, chips 1, 0 and 4 give "1:0:4".
                    for (int ce = 0; ce < 3; ce++)
                    {
                        aw.WarInsectSuitChipText += PlayerWarInsects[i].WarInsectSuitChips[ce] + ":";
                    }

                    if (aw.WarInsectSuitChipText.Length > 0) aw.WarInsectSuitChipText = aw.WarInsectSuitChipText.Remove(aw.WarInsectSuitChipText.Length - 1, 1);

                    // The three secret abilities are written as their integer enum values and
                    // joined with ':' in the same way.
                    for (int ce = 0; ce < 3; ce++)
                    {
                        aw.WarInsectSecretAbilitysText += ((int)PlayerWarInsects[i].WarInsectSecretAbilitys[ce]) + ":";
                    }

                    if (aw.WarInsectSecretAbilitysText.Length > 0) aw.WarInsectSecretAbilitysText = aw.WarInsectSecretAbilitysText.Remove(aw.WarInsectSecretAbilitysText.Length - 1, 1);

                    playerWarInsects += LitJson.JsonMapper.ToJson(aw) + '|';
                }
                // Removes the trailing '|'. The count check above guarantees at least one entry
                // was appended.
                playerWarInsects = playerWarInsects.Remove(playerWarInsects.Length - 1, 1);
            }
            psa.PlayerWarInsects = playerWarInsects;

            string equimentsdata = string.Empty;
            // Equipment, skills and props are taken only from each insect's fitted lists, not from
            // the player's loose lists. Items from all insects are flattened into one '|'-joined
            // string per kind.
            for (int i = 0; i < PlayerWarInsects.Count; i++)
            {
                if (PlayerWarInsects[i].WarInsectEquipments != null && PlayerWarInsects[i].WarInsectEquipments.Count > 0)
                    for (int e = 0; e < PlayerWarInsects[i].WarInsectEquipments.Count; e++)
                    {
                        equimentsdata += LitJson.JsonMapper.ToJson(PlayerWarInsects[i].WarInsectEquipments[e]) + '|';
                    }
            }
            if (equimentsdata.Length > 0) equimentsdata = equimentsdata.Remove(equimentsdata.Length - 1, 1);
            psa.PlayerEquipment = equimentsdata;

            string skillsdata = string.Empty;
            for (int i = 0; i < PlayerWarInsects.Count; i++)
            {
                if (PlayerWarInsects[i].WarInsectSkills != null && PlayerWarInsects[i].WarInsectSkills.Count > 0)
                    for (int s = 0; s < PlayerWarInsects[i].WarInsectSkills.Count; s++)
                    {
                        skillsdata += LitJson.JsonMapper.ToJson(PlayerWarInsects[i].WarInsectSkills[s]) + '|';
                    }
            }
            if (skillsdata.Length > 0) skillsdata = skillsdata.Remove(skillsdata.Length - 1, 1);
            psa.PlayerSkills = skillsdata;

            string propsdata = string.Empty;
            for (int i = 0; i < PlayerWarInsects.Count; i++)
            {
                if (PlayerWarInsects[i].WarInsectProps != null && PlayerWarInsects[i].WarInsectProps.Count > 0)
                    for (int p = 0; p < PlayerWarInsects[i].WarInsectProps.Count; p++)
                    {
                        // A used prop is dropped instead of uploaded: it is removed from
                        // GameInfo.localPlayer.Props by LocalPropsId and from this insect. p is
                        // decremented so the element that shifts into slot p is not skipped.
                        // Example: with [A used, B], A is removed, p returns to 0, and B is then
                        // serialized.
                        if (PlayerWarInsects[i].WarInsectProps[p].IsUsed)
                        {
                            GameInfo.localPlayer.Props.Remove(GameInfo.localPlayer.Props.Find(f => { return f.LocalPropsId == PlayerWarInsects[i].WarInsectProps[p].LocalPropsId; }));
                            PlayerWarInsects[i].WarInsectProps.Remove(PlayerWarInsects[i].WarInsectProps[p]);
                            p--;
                        }
                        else
                        {
                            propsdata += LitJson.JsonMapper.ToJson(PlayerWarInsects[i].WarInsectProps[p]) + '|';
                        }
                    }
            }
            if (propsdata.Length > 0) propsdata = propsdata.Remove(propsdata.Length - 1, 1);
            psa.PlayerProps = propsdata;

            // The snapshot goes JSON, then Encrypto, then UTF-8 bytes, then gzip. Close must come
            // before ToArray so the gzip stream is finished in the buffer.
            string input_data = MySecurity.KeyPwd.Instance.Encrypto(LitJson.JsonMapper.ToJson(psa));
            byte[] post_data = Encoding.UTF8.GetBytes(input_data);

            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            ICSharpCode.SharpZipLib.GZip.GZipOutputStream gzip = new ICSharpCode.SharpZipLib.GZip.GZipOutputStream(ms);
            gzip.Write(post_data, 0, post_data.Length);
            gzip.Close();
            byte[] press = ms.ToArray();

            // Passing a body makes WWW send a POST; the query string is fixed and the payload
            // travels in the body.
            WWW www = new WWW(url + "SavePlayerDataHandler.ashx?mode=3&Content=XXOO", press);
            yield return www;

            Debug.Log("GameInfo.DeGame");
            // The reply is read as '$'-separated fields. Example: "ok$3" gives 3, which is at
            // least 2, so SecondLogined goes from 0 to 1. A missing field or a non-numeric value
            // is swallowed by the catch.
            if (string.IsNullOrEmpty(www.error))
            {
                if (!string.IsNullOrEmpty(www.text) && www.text.Contains("$"))
                {
                    try
                    {
                        string[] backdata = www.text.Split('$');
                        if (int.Parse(backdata[1]) >= 2 && PlayerAchievement.SecondLogined == 0)
                        {
                            PlayerAchievement.SecondLogined = 1;
                        }
                        Debug.Log("SavePlayerDataHandler" + www.text);
                    }
                    catch { }
                }
            }

            // Runs whether or not the request failed, so isLoad is lowered in both cases.
            www.Dispose();
            SceneInfo.isLoad = false;
        }
        #endregion

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <returns>bool</returns>
        public bool Update()
        {
            return true;
        }

        /// <summary>
        /// 提交
        /// </summary>
        /// <returns></returns>
        public bool Commit()
        {
            return true;
        }

        /// <summary>
        /// A prop with Fitted 1 is appended to the first insect whose Id equals its WarInsectID,
        /// with no duplicate check, and is dropped if no insect matches. Any other prop joins the
        /// loose Props unless one with the same LocalPropsId is already there.
        /// </summary>
        public void AddProp(Props prop)
        {
            if (prop.Fitted == 1)
            {
                for (int i = 0; i < PlayerWarInsects.Count; i++)
                {
                    if (PlayerWarInsects[i].Id == prop.WarInsectID)
                    {
                        PlayerWarInsects[i].WarInsectProps.Add(prop);
                        break;
                    }
                }
            }
            else
            {
                bool isFalse = false;
                for (int i = 0; i < Props.Count; i++)
                {
                    if (Props[i].LocalPropsId == prop.LocalPropsId)
                    {
                        isFalse = true;
                        break;
                    }
                }

                if (!isFalse)
                {
                    Props.Add(prop);
                }
            }

        }

        /// <summary>
        /// Same routing as AddProp, with duplicates among loose skills detected by LocalSkillId.
        /// </summary>
        public void AddSkill(Skills skill)
        {
            if (skill.Fitted == 1)
            {
                for (int i = 0; i < PlayerWarInsects.Count; i++)
                {
                    if (PlayerWarInsects[i].Id == skill.WarInsectID)
                    {
                        PlayerWarInsects[i].WarInsectSkills.Add(skill);
                        break;
                    }
                }
            }
            else
            {

                bool isFalse = false;
                for (int i = 0; i < Skills.Count; i++)
                {
                    if (Skills[i].LocalSkillId == skill.LocalSkillId)
                    {
                        isFalse = true;
                        break;
                    }
                }

                if (!isFalse)
                {
                    Skills.Add(skill);
                }
            }

        }

        /// <summary>
        /// Same routing as AddProp, with duplicates among loose equipment detected by
        /// LocalEquipmentId.
        /// </summary>
        public void AddEquipment(Equipment equipment)
        {
            if (equipment.Fitted == 1)
            {
                for (int i = 0; i < PlayerWarInsects.Count; i++)
                {
                    if (PlayerWarInsects[i].Id == equipment.WarInsectID)
                    {
                        PlayerWarInsects[i].WarInsectEquipments.Add(equipment);
                        break;
                    }
                }
            }
            else
            {
                bool isFalse = false;
                for (int i = 0; i < Equipments.Count; i++)
                {
                    if (Equipments[i].LocalEquipmentId == equipment.LocalEquipmentId)
                    {
                        isFalse = true;
                        break;
                    }
                }

                if (!isFalse)
                {
                    Equipments.Add(equipment);
                }
            }

        }


        /// <summary>
        /// Removes only the first loose prop with this local id and does nothing if none matches;
        /// insect lists are not touched.
        /// </summary>
        public void RemoveProp(int localID)
        {
            for (int i = 0; i < Props.Count; i++)
            {
                if (Props[i].LocalPropsId == localID)
                {
                    Props.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Same as RemoveProp, for the loose skills list, matched by LocalSkillId.
        /// </summary>
        public void RemoveSkill(int localID)
        {
            for (int i = 0; i < Skills.Count; i++)
            {
                if (Skills[i].LocalSkillId == localID)
                {
                    Skills.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Same as RemoveProp, for loose equipment, matched by LocalEquipmentId.
        /// </summary>
        public void RemoveEquipment(int localID)
        {
            for (int i = 0; i < Equipments.Count; i++)
            {
                if (Equipments[i].LocalEquipmentId == localID)
                {
                    Equipments.RemoveAt(i);
                    break;
                }
            }

        }

        /// <summary>
        /// Finds the first insect whose Id equals prop.WarInsectID and removes its first fitted
        /// prop with the same LocalPropsId. The search stops after that insect even if nothing was
        /// removed, and the prop is not added back to the loose list.
        /// </summary>
        public void RemovePropFromWarInsect(Props prop)
        {
            for (int i = 0; i < PlayerWarInsects.Count; i++)
            {
                if (PlayerWarInsects[i].Id == prop.WarInsectID)
                {
                    for (int j = 0; j < PlayerWarInsects[i].WarInsectProps.Count; j++)
                    {
                        if (PlayerWarInsects[i].WarInsectProps[j].LocalPropsId == prop.LocalPropsId)
                        {
                            PlayerWarInsects[i].WarInsectProps.RemoveAt(j);
                            break;
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Same pattern as RemovePropFromWarInsect, matched on WarInsectID and LocalSkillId.
        /// </summary>
        public void RemoveSkillFromWarInsect(Skills skill)
        {
            for (int i = 0; i < PlayerWarInsects.Count; i++)
            {
                if (PlayerWarInsects[i].Id == skill.WarInsectID)
                {
                    for (int j = 0; j < PlayerWarInsects[i].WarInsectSkills.Count; j++)
                    {
                        if (PlayerWarInsects[i].WarInsectSkills[j].LocalSkillId == skill.LocalSkillId)
                        {
                            PlayerWarInsects[i].WarInsectSkills.RemoveAt(j);
                            break;
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Same pattern as RemovePropFromWarInsect, matched on WarInsectID and LocalEquipmentId.
        /// </summary>
        public void RemoveEquipmentFromWarInsect(Equipment equipment)
        {
            for (int i = 0; i < PlayerWarInsects.Count; i++)
            {
                if (PlayerWarInsects[i].Id == equipment.WarInsectID)
                {
                    for (int j = 0; j < PlayerWarInsects[i].WarInsectEquipments.Count; j++)
                    {
                        if (PlayerWarInsects[i].WarInsectEquipments[j].LocalEquipmentId == equipment.LocalEquipmentId)
                        {
                            PlayerWarInsects[i].WarInsectEquipments.RemoveAt(j);
                            break;
                        }
                    }
                    break;
                }
            }
        }

    }

    /// <summary>
    /// Upload payload filled by SavePlayerInfoAdvance. Each property holds one JSON text or several
    /// JSON texts joined with '|', and the whole object is serialized again before encryption.
    /// </summary>
    public class PlayerSaveData
    {
        public string PlayerInfo { get; set; }

        public string PlayerAchievement { get; set; }

        public string PlayerWarInsects { get; set; }

        public string PlayerEquipment { get; set; }

        public string PlayerSkills { get; set; }

        public string PlayerSecretSkills { get; set; }

        public string PlayerProps { get; set; }
    }
	
	public class WorldInfo
	{
		public long playerID;
		public long Id;
		public long Time;
		public string Information;
	}
	
	public class ServerInfo
	{
		public int serverID;
		public string serverUrl;
		public string serverName;
	}
}

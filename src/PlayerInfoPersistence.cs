/// <summary>
/// 类PlayerInfoPersistence用来存储玩家战虫的基本信息
/// </summary>
public class PlayerInfoPersistence
{
    /// <summary>
    /// Plain holder of the player's stored data; every member except the two scalars is a string,
    /// so any structure inside is parsed elsewhere.
    /// </summary>
    public PlayerInfoPersistence()
    { }

    /// <summary>
    /// IsUpdate:判断客户端程序是否有新版本
    /// </summary>
    public bool IsUpdate { get; set; }
    /// <summary>
    /// LoginTimes:当前玩家登陆次数
    /// </summary>
    public int LoginTimes { get; set; }
    /// <summary>
    /// Player:当前玩家信息
    /// </summary>
    public string Player { get; set; }
    /// <summary>
    /// WarInsects:取得当前玩家战虫信息
    /// </summary>
    public string WarInsects { get; set; }
    /// <summary>
    /// Props:取得当前玩家拥有的道具
    /// </summary>
    public string Props { get; set; }
    /// <summary>
    /// Skills:取得当前玩家具备技能
    /// </summary>
    public string Skills { get; set; }
    /// <summary>
    /// SecretSkills:取得当前玩家具备技能
    /// </summary>
    public string SecretSkills { get; set; }
    /// <summary>
    /// WarInsectEquipments:取得当前玩家穿戴装备
    /// </summary>
    public string WarInsectEquipments { get; set; }
    /// <summary>
    /// UserInfos:取得当前玩家好友信息
    /// </summary>
    public string UserInfos { get; set; }
    /// <summary>
    /// Notices:取得个人和公共公告
    /// </summary>
    public string Notices { get; set; }

    /// <summary>
    /// From here on the members carry no descriptions; they are all strings, so parsing and format
    /// live with whoever reads or writes them.
    /// </summary>
    public string Achievement { get; set; }
    public string Designations { get; set; }
    public string PlayerSuitUnlockIdentification { get; set; }
    public string ChallengerPushInformationMark { get; set; }
    public string MacheteMonster { get; set; }
    public string OODateTime { get; set; }
    public string OOSkillStore { get; set; }
    public string OOPropsStore { get; set; }
    public string OOEquipmentStore { get; set; }
    public string LastLoginTime { get; set; }
    public string DailyPrizeMark { get; set; }
    public string OOTrueOrFalseMark { get; set; }
}

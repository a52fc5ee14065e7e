/// <summary>
/// Static Chinese UI text: labels for rank, athletics, victory and defeat, fate and player, the
/// eight SAE00–SAE07 labels plus SAENONE for "none", and message and friend-request notices. As
/// const strings, they are compiled into each place that uses them.
/// </summary>
public class ChineseCharactersStore
{
    public const string RANK = "排名：";
    public const string RANK2 = "竞技：";
    public const string WINSIGH = "胜利！";
    public const string LOSESIGH = "失败！";
    public const string SAE00 = "多重";
    public const string SAE01 = "减速";
    public const string SAE02 = "攻助";
    public const string SAE03 = "爆助";
    public const string SAE04 = "连助";
    public const string SAE05 = "技助";
    public const string SAE06 = "幸运";
    public const string SAE07 = "增幅";
    public const string SAENONE = "无";
    public const string FATE = "缘分：";
    public const string USERID = "玩家";
    public const string SENDCONTENT = "发送消息：";
    public const string SENDFRIEND = "给你发送好友请求！";
    public const string ADDFRIEND = "已经把你添加为好友！";
}

/*
 * Declares the profile record through which player data is exchanged; IUserInfoHandle returns
 * lists of it, covering ids, nickname, avatar, province, ranking and similar fields.
 */
#region using


#endregion

namespace InsectsWarGame.Interface
{
    /// <summary>
    /// 玩家个人信息类
    /// 包含玩家常用基础信息
    /// </summary>
    public interface IUserInfo
    {
        int UserID { get; set; }

        int FirendID { get; set; }

        string NickName { get; set; }

        int UserAvatarID { get; set; }

        int Sex { get; set; }

        string Summary { get; set; }

        int Fate { get; set; }

        string Province { get; set; }

        int Ranking { get; set; }

        int HelpOrAssistance { get; set; }
    }
}

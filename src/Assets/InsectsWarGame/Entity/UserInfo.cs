using InsectsWarGame.Interface;


namespace Assets.InsectsWarGame.Entity
{
    /// <summary>
    /// 类UserInfo用来存储玩家基本信息
    /// </summary>
    public class UserInfo : IUserInfo
    {

        /// <summary>
        /// Plain data holder for a player or friend entry shown in lists; no validation of any
        /// field.
        /// </summary>
        public UserInfo()
        { }
        /// <summary>
        /// UserID:玩家ID
        /// </summary>
        public int UserID { get; set; }
        /// <summary>
        /// FirendID:玩家好友uid
        /// </summary>
        public int FirendID { get; set; }
        /// <summary>
        /// NickName:玩家昵称
        /// </summary>
        public string NickName { get; set; }
        /// <summary>
        /// UserAvatarID:玩家头像
        /// </summary>
        public int UserAvatarID { get; set; }
        /// <summary>
        /// Sex:玩家性别
        /// </summary>
        public int Sex { get; set; }
        /// <summary>
        /// Summary:玩家擂主宣言
        /// </summary>
        public string Summary { get; set; }
        /// <summary>
        /// Fate:玩家缘分值
        /// </summary>
        public int Fate { get; set; }
        /// <summary>
        /// Province:玩家位置
        /// </summary>
        public string Province { get; set; }
        /// <summary>
        /// Ranking:玩家排名
        /// </summary>
        public int Ranking { get; set; }
        /// <summary>
        /// HelpOrAssistance:玩家状态【0：正常；1：支援】
        /// </summary>
        public int HelpOrAssistance { get; set; }
    }
}

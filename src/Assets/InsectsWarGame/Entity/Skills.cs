/*
 * Data record for a skill owned by a player's war insect, plus static helpers that work on
 * GameInfo.localPlayer. InsertSkill hands a skill to the local player. DeleteSkill removes one
 * from an insect's skill list by local id and then saves the player. GetPlayerEquipments returns
 * an insect's skill list. LocalSkillId, not Id, is the key DeleteSkill matches on.
 */
using System.Collections.Generic;

namespace Assets.InsectsWarGame.Entity
{
    /// <summary>
    /// 类Skills用来存储玩家战虫技能基本信息
    /// </summary>
    public class Skills
    {
        private long _Id;
        /// <summary>
        /// skillId
        /// </summary>
        public long Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
        private string _Name;
        /// <summary>
        ///skill名称
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private decimal _Price;
        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price
        {
            get { return _Price; }
            set { _Price = value; }
        }
        private int _Level;
        /// <summary>
        /// 等级
        /// </summary>
        public int Level
        {
            get { return _Level; }
            set { _Level = value; }
        }

        private long _PlayerID;
        /// <summary>
        /// 归属玩家ID
        /// </summary>
        public long PlayerID
        {
            get { return _PlayerID; }
            set { _PlayerID = value; }
        }
        private long _WarInsectID;
        /// <summary>
        /// 归属战虫ID
        /// </summary>
        public long WarInsectID
        {
            get { return _WarInsectID; }
            set { _WarInsectID = value; }
        }
        /// <summary>
        /// 本地技能ID
        /// </summary>
        private long _localSkillId;

        /// <summary>
        /// DeleteSkill removes entries by this value; if two entries in one insect's list share it,
        /// only the first is removed.
        /// </summary>
        public long LocalSkillId
        {
            get { return _localSkillId; }
            set { _localSkillId = value; }
        }

        private int _Fitted;
        /// <summary>
        /// 是否已装备
        /// </summary>
        public int Fitted
        {
            get { return _Fitted; }
            set { _Fitted = value; }
        }
        /// <summary>
        /// 玩家掠夺技能
        /// </summary>
        /// <param name="skill">待插入技能</param>
        /// <returns>成功/失败</returns>
        public static bool InsertSkill(Skills skill)
        {
            // Always reports true and saves nothing; of these helpers, only DeleteSkill calls
            // Save.
            GameInfo.localPlayer.AddSkill(skill);
            return true;
        }
        /// <summary>
        /// 玩家丢弃技能
        /// </summary>
        /// <param name="playerID">玩家ID</param>
        /// <returns>成功/失败</returns>
        public static bool DeleteSkill(long playerID, long warInsectID, long localSkillId)
        {
            // playerID is not used. Every insect whose Id matches warInsectID is searched, and in
            // each one only the first skill with the given LocalSkillId is removed.
            for (int i = 0; i < GameInfo.localPlayer.PlayerWarInsects.Count; i++)
            {
                if (GameInfo.localPlayer.PlayerWarInsects[i].Id == warInsectID)
                {
                    for (int j = 0; j < GameInfo.localPlayer.PlayerWarInsects[i].WarInsectSkills.Count; j++)
                    {
                        if (GameInfo.localPlayer.PlayerWarInsects[i].WarInsectSkills[j].LocalSkillId == localSkillId)
                        {
                            // Skills does not override Equals, so Remove matches this exact
                            // instance; the break right after ends the scan at the first match.
                            GameInfo.localPlayer.PlayerWarInsects[i].WarInsectSkills.Remove(GameInfo.localPlayer.PlayerWarInsects[i].WarInsectSkills[j]);
                            break;
                        }
                    }
                }
            }
            // Saves even when nothing matched, and the method returns whatever Save returns.
            return GameInfo.localPlayer.Save(GameInfo.UcID, GameInfo.serverUrl);
        }
        /// <summary>
        /// 读取指定战虫的技能
        /// </summary>
        /// <param name="playerID">玩家ID</param>
        /// <param name="warInsectID">战虫ID</param>
        /// <returns>技能集合</returns>
        public static IList<Skills> GetPlayerEquipments(long playerID, long warInsectID)
        {
            IList<Skills> skills = new List<Skills>();
            // Find returns null for an unknown warInsectID; the new list made above is then
            // returned empty. playerID is not used.
            var warInsect = GameInfo.localPlayer.PlayerWarInsects.Find(fid => fid.Id == warInsectID);
            if (warInsect != null)
            {
                // Returns the insect's own list, not a copy, so changes the caller makes to it
                // change the insect's skills.
                skills = warInsect.WarInsectSkills;
            }
            return skills;
        }
    }
}

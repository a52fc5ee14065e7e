/*
 * Plain data record for one secret skill: id, name, star count, the war insect it belongs to, a
 * fitted value and its SecretAbilityType. Each is kept in a backing field behind a get/set
 * property with no checks.
 */
namespace Assets.InsectsWarGame.Entity
{
    /// <summary>
    /// 类SecrectSkills用来存储战虫秘技基本信息
    /// </summary>
    public class SecrectSkills
    {
        private long _Id;
        /// <summary>
        /// id
        /// </summary>
        public long Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
        private string _Name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        private int _StarCount;
        /// <summary>
        /// 星
        /// </summary>
        public int StarCount
        {
            get { return _StarCount; }
            set { _StarCount = value; }
        }
        /// <summary>
        /// A new record starts with -1 here instead of 0; every other field starts at its type
        /// default.
        /// </summary>
        private long _WarInsectID = -1;
        /// <summary>
        /// 战虫id
        /// </summary>
        public long WarInsectID
        {
            get { return _WarInsectID; }
            set { _WarInsectID = value; }
        }
        /// <summary>
        /// Kept as an int rather than a bool; the setter accepts any value.
        /// </summary>
        private int _Fitted;
        /// <summary>
        /// 装备
        /// </summary>
        public int Fitted
        {
            get { return _Fitted; }
            set { _Fitted = value; }
        }

        private SecretAbility.SecretAbilityType _SecrectSkillType;
        /// <summary>
        /// 私密类型
        /// </summary>
        public SecretAbility.SecretAbilityType SecrectSkillType
        {
            get { return _SecrectSkillType; }
            set { _SecrectSkillType = value; }
        }
    }
}

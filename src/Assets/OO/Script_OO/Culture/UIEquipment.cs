/*
 * Holds one piece of equipment's data for the culture UI as a mutable property bag. Each public
 * property reads and writes its own private field with no checks, conversion or events. Nothing
 * ties one value to another. The property set matches the EquipmentTable fields that the selection
 * code in this document copies to and from the game's Equipment entity.
 */
namespace Assets.OO.Script_OO.Culture
{
    public class UIEquipment
    {
        private long _id;
        /// <summary>
        /// 获取或设置标识ID
        /// </summary>
        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _name;
        /// <summary>
        /// 获取或设置名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// Price is kept as decimal; the entity copy elsewhere in this document assigns it across
        /// unchanged.
        /// </summary>
        private decimal _price;
        /// <summary>
        /// 获取或设置价格
        /// </summary>
        public decimal Price
        {
            get { return _price; }
            set { _price = value; }
        }
        /// <summary>
        /// No range is enforced here. On the matching EquipmentTable value, the list code shows a
        /// green name for 1 or 4, a blue name for 2 and a red name for 3, and shows no name for any
        /// other value.
        /// </summary>
        private int _level;
        /// <summary>
        /// 获取或设置品级
        /// </summary>
        public int Level
        {
            get { return _level; }
            set { _level = value; }
        }
        /// <summary>
        /// No range is enforced here. On the matching EquipmentTable value, the equip code treats 1
        /// as the single attack slot and 2 as one of the remaining slots.
        /// </summary>
        private int _type;
        /// <summary>
        /// 获取或设置类型
        /// </summary>
        public int Type
        {
            get { return _type; }
            set { _type = value; }
        }
        /// <summary>
        /// Stored separately from StrengthenCount; the class keeps no rule linking the two counts.
        /// </summary>
        private int _strengthentime;
        /// <summary>
        /// 获取或设置强化次数
        /// </summary>
        public int StrengthenTime
        {
            get { return _strengthentime; }
            set { _strengthentime = value; }
        }
        private int _strengthencount;
        /// <summary>
        /// 获取或设置已强化次数
        /// </summary>
        public int StrengthenCount
        {
            get { return _strengthencount; }
            set { _strengthencount = value; }
        }
        private int _attack;
        /// <summary>
        /// 获取或设置攻击力
        /// </summary>
        public int Attack
        {
            get { return _attack; }
            set { _attack = value; }
        }
        private int _defense;
        /// <summary>
        /// 获取或设置防御力
        /// </summary>
        public int Defense
        {
            get { return _defense; }
            set { _defense = value; }
        }
        /// <summary>
        /// Stored only. Nothing in this document reads it beyond copying it to and from the
        /// Equipment entity.
        /// </summary>
        private int _randomseed;
        /// <summary>
        /// 获取或设置随机种子
        /// </summary>
        public int RandomSeed
        {
            get { return _randomseed; }
            set { _randomseed = value; }
        }
        private string _texName;
        /// <summary>
        /// 获取或设置icon 贴图名称
        /// </summary>
        public string TexName
        {
            get { return _texName; }
            set { _texName = value; }
        }

        /// <summary>
        /// 战虫 唯一ID
        /// </summary>
        private long _insectID;
        public long InsectID
        {
            get { return _insectID; }
            set { _insectID = value; }
        }
        /// <summary>
        ///  爆杀力
        /// </summary>
        private int _burstingForce;
        public int BurstingForce
        {
            get { return _burstingForce; }
            set { _burstingForce = value; }
        }
        /// <summary>
        /// 连击力
        /// </summary>
        private int _batterForce;
        public int BatterForce
        {
            get { return _batterForce; }
            set { _batterForce = value; }
        }

        /// <summary>
        /// 爆击率
        /// </summary>
        private int _burstingProbability;
        public int BurstingProbability
        {
            get { return _burstingProbability; }
            set { _burstingProbability = value; }
        }
        /// <summary>
        ///  连击率
        /// </summary>
        private int _battergProbability;
        public int BattergProbability
        {
            get { return _battergProbability; }
            set { _battergProbability = value; }
        }
        /// <summary>
        /// 技能
        /// </summary>
        private int _skillsProbability;
        public int SkillsProbability
        {
            get { return _skillsProbability; }
            set { _skillsProbability = value; }
        }
        /// <summary>
        /// 生命
        /// </summary>
        private int _life;
        public int Life
        {
            get { return _life; }
            set { _life = value; }
        }
        /// <summary>
        /// 强化成功率
        /// </summary>
        private int _strengthenScucess;
        public int StrengthenScucess
        {
            get { return _strengthenScucess; }
            set { _strengthenScucess = value; }
        }
        /// <summary>
        /// 是否套装
        /// </summary>
        private bool _isSuit;
        public bool IsSuit
        {
            get { return _isSuit; }
            set { _isSuit = value; }
        }
        /// <summary>
        /// 使用 等级
        /// </summary>
        private int _useLevel;
        public int UseLevel
        {
            get { return _useLevel; }
            set { _useLevel = value; }
        }
    }
}

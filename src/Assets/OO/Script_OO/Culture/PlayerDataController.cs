/*
 * Builds and keeps a static view of the local player's insects, and turns queued rewards into
 * owned items. InitialAllInfo must run first: it loads the six texture sets, splits the player's
 * insect entries into InsectData lists by lock state, attaches each insect's textures by type,
 * then grants whatever names PrizeInfo has queued. PrizeInfo, declared in this file outside the
 * namespace, rolls equipment, props and skills from the XML tables with weighted chances. It parks
 * their names in static lists until CreatePrize consumes and clears them. Both classes find the
 * selected insect through BeginUIController.ScrollItem.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.InsectsWarGame.Entity;
using Assets.OO.Script_OO.Culture;
using System.Security;

//数据类
namespace Assets.OO.Script_OO.Culture
{
    public class PlayerDataController
    {
        /// <summary>
        /// Rebuilt from scratch by GetUnLockInsectData. CreateSkill and the PrizeInfo rolls index
        /// it with BeginUIController.ScrollItem, which must be below its Count.
        /// </summary>
        public static List<InsectData> UnLockInsect; //已解锁昆虫
        public static List<InsectData> LockInsect;   //未解锁昆虫
        public static List<InsectData> Insect;   //昆虫
        /// <summary>
        /// One shared instance, created by InitialAllInfo and overwritten in place by
        /// GetTargetInsectData, so fields that call does not set keep their earlier values.
        /// </summary>
        public static InsectData TargetInsect;   //对方昆虫
        /// <summary>
        /// All six texture groups use the same order: index n-1 holds the asset with suffix n from
        /// AddTexture. GetRoleImage relies on the six lists lining up index for index.
        /// </summary>
        public static List<Texture> RoleNameTexGroup = new List<Texture>();   //昆虫名
        public static List<Texture> Begin_RoleImageTexGroup = new List<Texture>();  //第一个场景昆虫
        public static List<Texture> GBegin_RoleImageTexGroup = new List<Texture>(); //第一个场景昆虫灰边
        public static List<Texture> OldBegin_RoleImageTexGroup = new List<Texture>();//老虫第一个场景昆虫灰角
        public static List<Texture> Upgraded_RoleImageTexGroup = new List<Texture>();  //进阶第一个场景昆虫
        public static List<Texture> UpgradedOld_RoleImageTexGroup = new List<Texture>();//进阶虫步兵第一个场景昆虫

        public static int ScrollItem = 0;
        public static long PlayerID;       //当前玩家ID
        /// <summary>
        /// Running unlock-level counter, used only inside GetLockInsectData, which resets it to 60
        /// on each call.
        /// </summary>
        static int level = 0;
        public static int Gold = 0;      //金币
        public static int Diamond = 0;     //钻石
        public long Time;
        //实例化当前场景必要信息
        public static void InitialAllInfo()
        {
            // The insect lists and TargetInsect are replaced by new objects on each call, so
            // references to the old ones held elsewhere stop being updated.
            UnLockInsect = new List<InsectData>();
            LockInsect = new List<InsectData>();
            TargetInsect = new InsectData();

            // Loads suffixes 1 to 6 into indices 0 to 5. The groups are never cleared, so a second
            // InitialAllInfo appends six more entries to each list. GetRoleImage reads only
            // indices 0 to 5, so the first set stays in use.
            for (int i = 1; i < 7; ++i)
                AddTexture(i);

            // Textures must be loaded before these two calls. Both call GetRoleImage, which
            // indexes the groups and would throw on empty lists for any of the six mapped types.
            GetUnLockInsectData();
            GetLockInsectData();

            CreatePrize();

            PlayerID = InsectsWarDataInterface.Instance.LocalPlayerInfo.Id;
        }

        /// <summary>
        /// 玩家获取装备、物品、技能
        /// </summary>
        public static void CreatePrize()
        {
            if (PrizeInfo.EquipmentStr.Count > 0)         //如果获取的装备信息存在
            {
                // Each queued equipment name is searched in all three tier tables, and each XML
                // file is re-read for every name. The tables are checked independently: a name
                // present in two tiers is granted from both, and the first match in a table ends
                // only that table's search.
                for (int i = 0; i < PrizeInfo.EquipmentStr.Count; ++i)     //遍历装备信息链表
                {
                    SecurityElement root = XMLRead.MonoXMLRead("LowEquipment");
                    foreach (SecurityElement Element in root.Children)    //遍历低级装备
                    {
                        // Exact, case-sensitive comparison between the row's EN text and the
                        // queued name. A name that matches no row in any table is skipped without
                        // notice.
                        if (Element.SearchForChildByTag("EN").Text == PrizeInfo.EquipmentStr[i])     //如果该装备名称匹配
                        {
                            SetLowEquipmentInfo(Element.SearchForChildByTag("EN").Text); //设置该装备信息
                            break;
                        }
                    }
                    SecurityElement midroot = XMLRead.MonoXMLRead("MidEquipment");
                    foreach (SecurityElement midElement in midroot.Children)    //遍历中级装备
                    {
                        if (midElement.SearchForChildByTag("EN").Text == PrizeInfo.EquipmentStr[i])    //如果该装备名称匹配
                        {
                            SetMidEquipmentInfo(midElement.SearchForChildByTag("EN").Text);//设置该装备信息
                            break;
                        }
                    }
                    SecurityElement highroot = XMLRead.MonoXMLRead("HighEquipment");
                    foreach (SecurityElement highElement in highroot.Children)    //遍历高级装备
                    {
                        if (highElement.SearchForChildByTag("EN").Text == PrizeInfo.EquipmentStr[i])    //如果该装备名称匹配 
                        {
                            SetHighEquipmentInfo(highElement.SearchForChildByTag("EN").Text); //设置该装备信息
                            break;
                        }
                    }
                }
                // Cleared after the whole list is granted, as the props and skills below.
                PrizeInfo.EquipmentStr.Clear();

            }
            // Props and skills go straight to their table lookups by name, with no tier search.
            if (PrizeInfo.PropstStr.Count > 0)        //如果获取的物品信息存在
            {
                for (int i = 0; i < PrizeInfo.PropstStr.Count; ++i)    //遍历物品列表
                {
                    SetPropsInfo(PrizeInfo.PropstStr[i]);   //设置该物品信息
                }
                PrizeInfo.PropstStr.Clear();
            }
            if (PrizeInfo.SkillStr.Count > 0)           //如果获取的技能信息存在
            {
                for (int i = 0; i < PrizeInfo.SkillStr.Count; ++i)      //遍历技能信息
                    SetSkillInfo(PrizeInfo.SkillStr[i]);  //设置该技能信息
                PrizeInfo.SkillStr.Clear();
            }
        }

        /// <summary>
        /// 对应虫名、头像
        /// </summary>
        /// <param name="n"></param>
        public static void AddTexture(int n)
        {
            // Paths are built from the suffix; n = 3 gives RoleImageGroup/Name_3 but
            // RoleImageGroup/Begin_Role3, with no underscore before the number. A missing asset
            // becomes null through the as cast and is still added, which keeps the six lists
            // aligned.
            RoleNameTexGroup.Add(Resources.Load("RoleImageGroup/Name_" + n.ToString()) as Texture);
            Begin_RoleImageTexGroup.Add(Resources.Load("RoleImageGroup/Begin_Role" + n.ToString()) as Texture);
            GBegin_RoleImageTexGroup.Add(Resources.Load("RoleImageGroup/GBegin_Role" + n.ToString()) as Texture);
            OldBegin_RoleImageTexGroup.Add(Resources.Load("RoleImageGroup/OldBegin_Role" + n.ToString()) as Texture);
            Upgraded_RoleImageTexGroup.Add(Resources.Load("RoleImageGroup/Upgraded_Role" + n.ToString()) as Texture);
            UpgradedOld_RoleImageTexGroup.Add(Resources.Load("RoleImageGroup/UpgradedOld_Role" + n.ToString()) as Texture);
        }

        /// <summary>
        /// 已解锁昆虫
        /// </summary>
        /// 
        public static void GetUnLockInsectData()
        {
            // Clearing first lets the method be called again to rebuild the list rather than
            // append duplicates.
            UnLockInsect.Clear();  //清空已解锁昆虫信息

            // FindAll returns a new list in source order. UnLockInsect therefore keeps the order
            // of PlayerWarInsects, and ScrollItem indices follow that order.
            List<WarInsect> targetList = InsectsWarDataInterface.Instance.LocalPlayerInfo.PlayerWarInsects.FindAll(f => f.Locked == false);   //遍历玩家拥有昆虫，只提取已经解锁昆虫
            for (int i = 0; i < targetList.Count; ++i)  //遍历玩家拥有昆虫
            {
                InsectData targetInsect = new InsectData();  //创建已解锁成员新信息
                targetInsect.Level = targetList[i].Level;   //昆虫级别
                targetInsect.Experience = targetList[i].Experience;   //当前经验
                targetInsect.AttackForce = targetList[i].AttackForce;  //攻击力
                targetInsect.Type = targetList[i].WarInsectType;    //所属昆虫类

                targetInsect.ID = targetList[i].Id;   //昆虫唯一编号

                // CurrentLevelMaxExperience, Hp and Defense are read only after InitializeData
                // runs on the source entry, while the fields above are copied before it. Moving a
                // read across this call changes which value is captured.
                targetList[i].InitializeData();    //初始化昆虫
                targetInsect.CurrentLevelMaxExperience = targetList[i].CurrentLevelMaxExperience;  //本级最大经验
                targetInsect.Hp = targetList[i].Hp;     //当前生命值
                targetInsect.Defense = targetList[i].Defense;  //防御值
                targetInsect.UnlockLevel = 0;  //已解锁的不用读取解锁等级
                targetInsect.UpgradedVersion = targetList[i].UpgradedVersion;   //进化版本

                GetRoleImage(targetInsect.Type, targetInsect);  //获取昆虫头像

                UnLockInsect.Add(targetInsect); //添加到已解锁昆虫链表
            }
        }

        /// <summary>
        /// 未解锁昆虫
        /// </summary>
        public static void GetLockInsectData()
        {
            LockInsect.Clear();  //清空未解锁昆虫信息

            // Same copy sequence as GetUnLockInsectData, for entries whose Locked is true.
            // UnlockLevel stays at its default 0 here and is assigned in the loop below.
            List<WarInsect> targetList = InsectsWarDataInterface.Instance.LocalPlayerInfo.PlayerWarInsects.FindAll(f => f.Locked == true);   //遍历玩家拥有昆虫，只提取未解锁昆虫
            for (int i = 0; i < targetList.Count; ++i)  //遍历玩家拥有昆虫
            {
                InsectData targetInsect = new InsectData();  //创建未解锁成员新信息
                targetInsect.Level = targetList[i].Level;   //昆虫级别
                targetInsect.Experience = targetList[i].Experience;   //当前经验
                targetInsect.AttackForce = targetList[i].AttackForce;  //攻击力
                targetInsect.Type = targetList[i].WarInsectType;    //所属昆虫类

                targetInsect.ID = targetList[i].Id;   //昆虫唯一编号
                targetList[i].InitializeData();    //初始化昆虫
                targetInsect.CurrentLevelMaxExperience = targetList[i].CurrentLevelMaxExperience;  //本级最大经验
                targetInsect.Hp = targetList[i].Hp;     //当前生命值
                targetInsect.Defense = targetList[i].Defense;  //防御值

                targetInsect.UpgradedVersion = targetList[i].UpgradedVersion;   //进化版本
                GetRoleImage(targetInsect.Type, targetInsect);  //获取昆虫头像

                LockInsect.Add(targetInsect); //添加到未解锁昆虫链表

            }
            // Walks the list from its end and gives each insect other than Alternatus and Wasp an
            // unlock level that drops by 20 per insect. Example, with locked Mantis, Scorpion,
            // Locust, Butterfly in that order: Butterfly 60, Locust 40, Scorpion 20, Mantis 0, and
            // a fifth would get -20. Alternatus and Wasp keep 0. The result depends on list order,
            // not on type.
            level = 60;
            for (int i = LockInsect.Count - 1; i >= 0; --i)  //给未解锁昆虫赋予初始等级解锁条件
            {
                //将初始昆虫除外
                if (LockInsect[i].Type != WarInsectType.Alternatus && LockInsect[i].Type != WarInsectType.Wasp)
                {
                    LockInsect[i].UnlockLevel = level;
                    level = level - 20;
                }

            }
        }

        /// <summary>
        /// 获取昆虫头像
        /// </summary>
        /// <param name="Type"></param>
        /// <param name="obj"></param>
        public static void GetRoleImage(WarInsectType Type, InsectData obj)
        {
            // Each type maps to one fixed index into all six groups: Locust 0, Scorpion 1, Mantis
            // 2, Alternatus 3, Wasp 4, Butterfly 5, which is the file suffix minus one. Any other
            // type falls to default and leaves obj's textures unchanged: null on a new InsectData,
            // or the previous opponent's on the reused TargetInsect.
            switch (Type)  //添加昆虫头像
            {
                case WarInsectType.Mantis:    //螳螂
                    {
                        obj.Begin_RoleImage = Begin_RoleImageTexGroup[2];
                        obj.GBegin_RoleImage = GBegin_RoleImageTexGroup[2];
                        obj.OldBegin_RoleImage = OldBegin_RoleImageTexGroup[2];
                        obj.Upgraded_RoleImage = Upgraded_RoleImageTexGroup[2];
                        obj.UpgradedOld_RoleImage = UpgradedOld_RoleImageTexGroup[2];
                        obj.RoleName = RoleNameTexGroup[2];
                        break;
                    }
                case WarInsectType.Scorpion:   //蝎子
                    {
                        obj.Begin_RoleImage = Begin_RoleImageTexGroup[1];
                        obj.GBegin_RoleImage = GBegin_RoleImageTexGroup[1];
                        obj.OldBegin_RoleImage = OldBegin_RoleImageTexGroup[1];
                        obj.Upgraded_RoleImage = Upgraded_RoleImageTexGroup[1];
                        obj.UpgradedOld_RoleImage = UpgradedOld_RoleImageTexGroup[1];
                        obj.RoleName = RoleNameTexGroup[1];
                        break;
                    }
                case WarInsectType.Locust:   //蝗虫
                    {

                        obj.Begin_RoleImage = Begin_RoleImageTexGroup[0];
                        obj.GBegin_RoleImage = GBegin_RoleImageTexGroup[0];
                        obj.OldBegin_RoleImage = OldBegin_RoleImageTexGroup[0];
                        obj.Upgraded_RoleImage = Upgraded_RoleImageTexGroup[0];
                        obj.UpgradedOld_RoleImage = UpgradedOld_RoleImageTexGroup[0];
                        obj.RoleName = RoleNameTexGroup[0];
                        break;
                    }
                case WarInsectType.Alternatus:  //锹甲
                    {
                        obj.Begin_RoleImage = Begin_RoleImageTexGroup[3];
                        obj.GBegin_RoleImage = GBegin_RoleImageTexGroup[3];
                        obj.OldBegin_RoleImage = OldBegin_RoleImageTexGroup[3];
                        obj.Upgraded_RoleImage = Upgraded_RoleImageTexGroup[3];
                        obj.UpgradedOld_RoleImage = UpgradedOld_RoleImageTexGroup[3];
                        obj.RoleName = RoleNameTexGroup[3];
                        break;
                    }
                case WarInsectType.Wasp:       //马蜂
                    {
                        obj.Begin_RoleImage = Begin_RoleImageTexGroup[4];
                        obj.GBegin_RoleImage = GBegin_RoleImageTexGroup[4];
                        obj.OldBegin_RoleImage = OldBegin_RoleImageTexGroup[4];
                        obj.Upgraded_RoleImage = Upgraded_RoleImageTexGroup[4];
                        obj.UpgradedOld_RoleImage = UpgradedOld_RoleImageTexGroup[4];
                        obj.RoleName = RoleNameTexGroup[4];
                        break;
                    }
                case WarInsectType.Butterfly:    //蝴蝶     
                    {
                        obj.Begin_RoleImage = Begin_RoleImageTexGroup[5];
                        obj.GBegin_RoleImage = GBegin_RoleImageTexGroup[5];
                        obj.OldBegin_RoleImage = OldBegin_RoleImageTexGroup[5];
                        obj.Upgraded_RoleImage = Upgraded_RoleImageTexGroup[5];
                        obj.UpgradedOld_RoleImage = UpgradedOld_RoleImageTexGroup[5];
                        obj.RoleName = RoleNameTexGroup[5];
                        break;
                    }
                // A new case using an index above 5 would also need AddTexture to have loaded that
                // suffix, or the list lookup throws.
                default:
                    break;
            }
        }

        /// <summary>
        /// Refreshes the shared TargetInsect from the opponent's active insect, so InitialAllInfo
        /// must have created TargetInsect first. Hp, Defense, UnlockLevel and UpgradedVersion are
        /// not touched and keep their earlier values. The newly copied type decides the textures.
        /// </summary>
        public static void GetTargetInsectData()
        {
            int Level = InsectsWarDataInterface.Instance.TargetPlayerInfo.ActiveInsect.Level;                         //创建目标昆虫
            long Experience = InsectsWarDataInterface.Instance.TargetPlayerInfo.ActiveInsect.Experience;
            long AttackForce = InsectsWarDataInterface.Instance.TargetPlayerInfo.ActiveInsect.AttackForce;
            WarInsectType type = InsectsWarDataInterface.Instance.TargetPlayerInfo.ActiveInsect.WarInsectType;
            long CurrentLevelMaxExperience = InsectsWarDataInterface.Instance.TargetPlayerInfo.ActiveInsect.CurrentLevelMaxExperience;
            long ID = InsectsWarDataInterface.Instance.TargetPlayerInfo.ActiveInsect.Id;

            TargetInsect.Level = Level;
            TargetInsect.Experience = Experience;
            TargetInsect.AttackForce = AttackForce;
            TargetInsect.Type = type;
            TargetInsect.ID = ID;
            TargetInsect.CurrentLevelMaxExperience = CurrentLevelMaxExperience;

            GetRoleImage(TargetInsect.Type, TargetInsect);
        }
        #region 获取并设置装备、物品、技能的信息
        //获取装备信息
        public static void SetHighEquipmentInfo(string name)
        {
            // Each tier setter looks the name up only in its own tier. CreatePrize calls the
            // setter that matches the table where the name was found.
            EquipmentTable targetEquipmentInfo = EquipmentTable.GetHighEquipmentInfo(name);
            EquipmentTable.CreateEquipment(targetEquipmentInfo);

        }
        public static void SetLowEquipmentInfo(string name)
        {
            EquipmentTable targetEquipmentInfo = EquipmentTable.GetLowEquipmentInfo(name);
            EquipmentTable.CreateEquipment(targetEquipmentInfo);

        }
        public static void SetMidEquipmentInfo(string name)
        {
            EquipmentTable targetEquipmentInfo = EquipmentTable.GetMidEquipmentInfo(name);
            EquipmentTable.CreateEquipment(targetEquipmentInfo);
        }
        //获取道具信息
        public static void SetPropsInfo(string name)
        {
            // Props have a single table, so the lookup is by name alone.
            PropsTable targetPropsInfo = PropsTable.GetPropsInfo(name);
            PropsTable.CreateProps(targetPropsInfo);

        }
        //创建雨合技能
        public static void CreateSkill()
        {
            // Guards against granting YuHe twice. The flag turns true if any owned skill already
            // has exactly that name; the loop keeps scanning after a hit, which does not change
            // the result.
            bool skill = false;
            for (int i = 0; i < GameInfo.localPlayer.Skills.Count; ++i)
            {
                if (GameInfo.localPlayer.Skills[i].Name == "YuHe")
                    skill = true;
            }
            if (!skill)
            {
                SkillTable skistable = new SkillTable();
                skistable = SkillTable.GetSkillInfo("YuHe");
                //取得该技能的完整信息
                Assets.InsectsWarGame.Entity.Skills skis = new Assets.InsectsWarGame.Entity.Skills();
                //将信息赋予InsectsWarGame.Entity.Skill类
                skis.Id = skistable.Id;
                skis.Name = skistable.Name;
                skis.Price = skistable.Price;
                skis.Level = skistable.Level;
                skis.WarInsectID = skistable.InsectID;
                //添加技能
                GameInfo.localPlayer.Skills.Add(skis);
                GameInfo.localPlayer.ActiveInsect.WarInsectSkills.Add(skis);

                // Marks every owned skill with the new skill's Id as fitted to the unlocked insect
                // at BeginUIController.ScrollItem, so an earlier skill sharing that Id is updated
                // too. UnLockInsect must hold an entry at that index.
                for (int i = 0; i < GameInfo.localPlayer.Skills.Count; ++i)
                {
                    if (GameInfo.localPlayer.Skills[i].Id == skis.Id)
                    {
                        GameInfo.localPlayer.Skills[i].WarInsectID = PlayerDataController.UnLockInsect[BeginUIController.ScrollItem].ID;
                        GameInfo.localPlayer.Skills[i].Fitted = 1;
                    }
                }
            }
        }

        public static void SetSkillInfo(string name)
        {
            // Unlike CreateSkill, this does no duplicate check and does not attach or fit the
            // skill to an insect. Each call appends a new entry, so a name queued twice is owned
            // twice.
            SkillTable targetInfo = new SkillTable();
            targetInfo = SkillTable.GetSkillInfo(name);
            //取得该技能的完整信息
            Assets.InsectsWarGame.Entity.Skills skis = new Assets.InsectsWarGame.Entity.Skills();
            //将信息赋予InsectsWarGame.Entity.Skill类
            skis.Id = targetInfo.Id;
            skis.Name = targetInfo.Name;
            skis.Price = targetInfo.Price;
            skis.Level = targetInfo.Level;
            skis.WarInsectID = targetInfo.InsectID;
            //添加技能
            GameInfo.localPlayer.Skills.Add(skis);
        }

        #endregion
    }
}


/// <summary>
/// Static queues shared with PlayerDataController: the AddUse methods append names, and CreatePrize
/// reads and then clears them. The MonoBehaviour callbacks are empty, so all behaviour lives in the
/// static members.
/// </summary>
public class PrizeInfo : MonoBehaviour
{

    public static List<string> EquipmentStr = new List<string>();   //获取的装备名称
    public static List<string> PropstStr = new List<string>();     //获取的物品名称
    public static List<string> SkillStr = new List<string>();      //获取的技能名称

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 装备执行机制
    /// </summary>
    public static EquipmentTable GetEquipmentCN()
    {
        string probabilityName = string.Empty;   //概率作用域名称
        // The level comes from the unlocked insect at BeginUIController.ScrollItem, so
        // UnLockInsect must be filled and that index valid before this is called.
        int level = Assets.OO.Script_OO.Culture.PlayerDataController.UnLockInsect[BeginUIController.ScrollItem].Level;  //当前玩家昆虫的等级     
        #region 低级

        List<string> low = new List<string>();    //获取低级装备
        // Names come back prefixed L, M or H so the tier survives the random pick. The filter is
        // RandomSeed <= level + 10; level 5, for example, admits rows up to 15.
        low = ReturnEquipmentName("Low", level);   //等级要求不超过此虫等级+10的低级装备

        // Only the ratios of the three weights count after they are normalised; with no low item
        // the weights are worked out as for one.
        double lowPro = 100.0 / System.Math.Max(low.Count, 1);     //当前能获取低级装备的概率

        double allPro = 0;      //全部概率

        if (low.Count > 0)
            allPro += lowPro;
        #endregion

        #region  中级
        List<string> mid = new List<string>();   //获取中级装备                    
        mid = ReturnEquipmentName("Mid", level);   //等级要求不超过此虫等级+10的中级装备
        // Mid weight is five times low and high ten times mid: 1 : 5 : 50 when all three tiers
        // have items, so high equipment dominates when available.
        double midPri = 5 * lowPro;      //获取该虫获取中级装备的概率
        if (mid.Count > 0)
            allPro += midPri;
        #endregion

        #region  高级
        List<string> high = new List<string>();    //获取高级装备
        high = ReturnEquipmentName("High", level);  //等级要求不超过此虫等级+10的高级装备

        double highPri = 10 * midPri;       //获取高级装备的概率
        if (high.Count > 0)
            allPro += highPri;
        #endregion

        string resultName = string.Empty;

        //将各个区间概率归一化
        // A tier with no item keeps no share, so no roll lands on an empty list.
        lowPro = low.Count > 0 ? lowPro / allPro : 0;
        midPri = mid.Count > 0 ? midPri / allPro : 0;
        highPri = highPri / allPro;


        // Each pass builds a new System.Random and draws one value in [0, 1). The cumulative
        // shares choose the tier, then a uniform index chooses the item within it. The loop ends
        // once a non-empty name is chosen.
        while (resultName == string.Empty)
        {
            System.Random ran = new System.Random();    //用系统自带方法产生随机概率
            double pri = ran.NextDouble();

            if (pri < lowPro)   //如果概率小于低级装备的概率
            {
                int r = ran.Next(0, low.Count);   //获取一个小于低级装备数量的随机序列
                if (!resultName.Contains(low[r]))   //如果当前链表中没有要获取的装备
                    resultName = low[r];
            }
            else if (pri >= lowPro && pri < lowPro + midPri)   //如果概率大于等于低级装备的概率小于低级装备概率和中级装备概率之和
            {

                int r = ran.Next(0, mid.Count);
                if (!resultName.Contains(mid[r]))
                    resultName = mid[r];

            }
            else if (pri >= lowPro + midPri && pri < 1)   //如果概率大于等于低级装备概率与中级装备概率之和且小于1
            {
                int r = ran.Next(0, high.Count);
                if (!resultName.Contains(high[r]))  //如果当前链表中没有要获取的装备
                    resultName = high[r];
            }
        }

        string state = string.Empty;
        string name = string.Empty;

        // The first character is the tier tag added by ReturnEquipmentName. The rest is the EN
        // name passed to the matching tier lookup.
        if (resultName.Length > 0)                //如果该装备名存在
        {
            state = resultName.Substring(0, 1);        //根据截取的首字母匹配装备有相关属性
            name = resultName.Substring(1, resultName.Length - 1);
        }
        else
        {
            Debug.Log("result is null!!!!!");
        }
        // If the tag is none of L, M or H, the caller gets this newly constructed EquipmentTable
        // rather than a looked-up row.
        EquipmentTable Eq = new EquipmentTable();
        if (state == "L")         //如果首字母为L，则为低级装备
        {

            Eq = EquipmentTable.GetLowEquipmentInfo(name);

        }
        else if (state == "M")  //如果首字母为M，则为中级装备
        {
            Eq = EquipmentTable.GetMidEquipmentInfo(name);
        }
        else if (state == "H")  //如果首字母为H，则为高级装备
        {
            Eq = EquipmentTable.GetHighEquipmentInfo(name);
        }

        return Eq;

    }
    /// <summary>
    /// 物品执行机制
    /// </summary>
    public static PropsTable GetPropsCN()
    {
        string probabilityName = string.Empty;   //概率作用域名称

        int level = Assets.OO.Script_OO.Culture.PlayerDataController.UnLockInsect[BeginUIController.ScrollItem].Level;  //当前玩家昆虫的等级     

        //标准化概率和
        double BlackPro = 3.85;

        List<string> p1_5Name = new List<string>();
        List<string> p2_5Name = new List<string>();
        List<string> p3_2Name = new List<string>();
        List<string> p5_name = new List<string>();
        List<string> p10_name = new List<string>();
        List<string> p20_name = new List<string>();

        //存取对应的概率
        SecurityElement root = XMLRead.MonoXMLRead("Props");
        foreach (SecurityElement Element in root.Children)  //遍历物品数据库
        {
            // Only rows whose Level is at most the insect level + 30 are eligible. Each is
            // bucketed by its ShopsProbability, parsed with invariant culture; a row with any
            // value other than the six listed is never picked.
            if (int.Parse(Element.SearchForChildByTag("Level").Text) <= level + 30)   //如果该物品主需昆虫等级小于等于玩家昆虫等级+30
            {
                if (double.Parse(Element.SearchForChildByTag("ShopsProbability").Text, System.Globalization.CultureInfo.InvariantCulture) == 0.05)  //如果该昆虫获取物品基础概率为0.05
                {
                    p1_5Name.Add(Element.SearchForChildByTag("EN").Text);  //添加1:5的物品
                }
                else if (double.Parse(Element.SearchForChildByTag("ShopsProbability").Text, System.Globalization.CultureInfo.InvariantCulture) == 0.1)   //如果该昆虫获取物品基础概率为0.1
                {
                    p2_5Name.Add(Element.SearchForChildByTag("EN").Text);   //添加2:5的物品
                }
                else if (double.Parse(Element.SearchForChildByTag("ShopsProbability").Text, System.Globalization.CultureInfo.InvariantCulture) == 0.2)   //如果该昆虫获取物品基础概率为0.2
                {
                    p3_2Name.Add(Element.SearchForChildByTag("EN").Text);   //添加3:2的物品
                }
                else if (double.Parse(Element.SearchForChildByTag("ShopsProbability").Text, System.Globalization.CultureInfo.InvariantCulture) == 0.5)  //如果该昆虫获取物品基础概率为0.5
                {
                    p5_name.Add(Element.SearchForChildByTag("EN").Text);   //添加5:0的物品
                }
                else if (double.Parse(Element.SearchForChildByTag("ShopsProbability").Text, System.Globalization.CultureInfo.InvariantCulture) == 1)   //如果该昆虫获取物品基础概率为1
                {
                    p10_name.Add(Element.SearchForChildByTag("EN").Text);   //添加1:0的物品
                }
                else if (double.Parse(Element.SearchForChildByTag("ShopsProbability").Text, System.Globalization.CultureInfo.InvariantCulture) == 2)  //如果该昆虫获取物品基础概率为2
                {
                    p20_name.Add(Element.SearchForChildByTag("EN").Text);   //添加1:0的物品
                }
            }
        }

        // Cumulative thresholds are p1 ≈ 0.013, p2 ≈ 0.039, p3 ≈ 0.091, p4 ≈ 0.221, p5 ≈ 0.481 and
        // p6 ≈ 1.0, so each bucket's chance is its base value over 3.85. The bucket with base
        // value 2, for example, covers about 52% of rolls.
        double p1 = 0.05 / BlackPro;
        double p2 = 0.1 / BlackPro + p1;
        double p3 = 0.2 / BlackPro + p2;
        double p4 = 0.5 / BlackPro + p3;
        double p5 = 1 / BlackPro + p4;
        double p6 = 2 / BlackPro + p5;

        string resultName = string.Empty;

        // A roll that lands in an empty bucket matches no branch, and the loop draws again. Empty
        // buckets' shares are thus spread over the non-empty ones in proportion to their weights.
        // Within a bucket every item is equally likely.
        while (resultName == string.Empty)      //如果没获取到
        {
            System.Random ran = new System.Random();     //用系统自带方法产生随即概率
            double pri = ran.NextDouble();

            if (pri < p1 && p1_5Name.Count > 0)            //如果该获取概率小于该等级物品概率
            {
                int r = ran.Next(0, p1_5Name.Count);
                resultName = p1_5Name[r];
            }
            else if (pri >= p1 && pri < p2 && p2_5Name.Count > 0)   //如果物品概率大于等于等级概率小于等级概率以上部分
            {
                int r = ran.Next(0, p2_5Name.Count);
                resultName = p2_5Name[r];
            }
            else if (pri >= p2 && pri < p3 && p3_2Name.Count > 0)   //如果物品概率大于等于等级概率小于等级概率以上部分 
            {
                int r = ran.Next(0, p3_2Name.Count);
                resultName = p3_2Name[r];
            }
            else if (pri >= p3 && pri < p4 && p5_name.Count > 0)   //如果物品概率大于等于等级概率小于等级概率以上部分
            {
                int r = ran.Next(0, p5_name.Count);
                resultName = p5_name[r];
            }
            else if (pri >= p4 && pri < p5 && p10_name.Count > 0)   //如果物品概率大于等于等级概率小于等级概率以上部分
            {
                int r = ran.Next(0, p10_name.Count);
                resultName = p10_name[r];
            }
            else if (pri >= p5 && pri < p6 && p20_name.Count > 0)   //如果物品概率大于等于等级概率小于等级概率以上部分
            {
                int r = ran.Next(0, p20_name.Count);
                resultName = p20_name[r];
            }
        }

        // The lookup uses the EN text collected from the Props table above.
        PropsTable pt = PropsTable.GetPropsInfo(resultName);    //根据匹配的该首字母匹配到的物品，从数据表中获取该物品完整信息

        return pt;
    }

    /// <summary>
    /// 技能获取执行机制
    /// </summary>
    public static SkillTable GetSkillCN()
    {
        string name = string.Empty;

        //技能概率调整系数
        double BlackRate = 3.53;

        double p0 = 0.6 / BlackRate;
        double p1d = 1 / BlackRate + p0;
        double p2d = 0.5 / BlackRate + p1d;
        double p3d = 0.8 / BlackRate + p2d;
        double p4d = 0.4 / BlackRate + p3d;
        double p5d = 0.05 / BlackRate + p4d;
        double p6d = 0.03 / BlackRate + p5d;
        double p7d = 0.05 / BlackRate + p6d;
        double p8d = 0.1 / BlackRate + p7d;

        // One draw only, with no retry. A value of 0.3, for example, falls between p0 ≈ 0.170 and
        // p1d ≈ 0.453 and asks ReturnName for the skill with base chance 1.
        System.Random ran = new System.Random();    //用系统自带方法产生随机概率
        double pri = ran.NextDouble();

        string sName = string.Empty;

        // Each band yields one fixed skill, the first Skill row with that chance, not a random
        // pick among equals. The value 0.05 has two bands, so its skill gets about 0.10 / 3.53 ≈
        // 2.8% of draws.
        if (pri < p0)
        {

            sName = ReturnName(0.6);
        }
        else if (pri > p0 && pri < p1d)
        {
            sName = ReturnName(1);
        }
        else if (pri >= p1d && pri < p2d)
        {
            sName = ReturnName(0.5);
        }
        else if (pri >= p2d && pri < p3d)
        {
            sName = ReturnName(0.8);
        }
        else if (pri >= p3d && pri < p4d)
        {
            sName = ReturnName(0.4);
        }
        else if (pri >= p4d && pri < p5d)
        {
            sName = ReturnName(0.05);
        }
        else if (pri >= p5d && pri < p6d)
        {
            sName = ReturnName(0.03);
        }
        else if (pri >= p6d && pri < p7d)
        {
            sName = ReturnName(0.05);
        }
        else if (pri >= p7d && pri < p8d)
        {
            sName = ReturnName(0.1);
        }

        SkillTable st = SkillTable.GetSkillInfo(sName);

        return st;
    }

    public static string ReturnName(double p)
    {
        string name = string.Empty;
        // Re-reads the Skill table on each call and returns the EN text of the first row whose
        // ShopsProbability equals p exactly. With no such row it returns an empty string.
        SecurityElement root = XMLRead.MonoXMLRead("Skill");
        foreach (SecurityElement Element in root.Children)
        {
            if (double.Parse(Element.SearchForChildByTag("ShopsProbability").Text, System.Globalization.CultureInfo.InvariantCulture) == p)
            {
                name = Element.SearchForChildByTag("EN").Text;
                break;
            }
        }
        return name;
    }



    /// <summary>
    /// 返回对应名称部分装备名称
    /// </summary>
    /// <param name="name"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static List<string> ReturnEquipmentName(string name, int level)
    {
        List<string> targetName = new List<string>();    //装备名称
        // name must be Low, Mid or High, since it picks both the resource XMLFile/<name>Equipment
        // and the tag letter. Any other value whose file loads yields an empty list, because no
        // branch adds to it.
        SecurityElement root = XMLRead.MonoXMLRead(name + "Equipment");   //获取对应名称的装备

        foreach (SecurityElement Element in root.Children)    //遍历对应名称的装备
        {
            if (int.Parse(Element.SearchForChildByTag("RandomSeed").Text) <= level + 10)   //如果该装备要求的等级小于等于(玩家昆虫等级+10)
            {
                if (name == "Low")    //如果为低级装备
                {
                    targetName.Add("L" + Element.SearchForChildByTag("EN").Text);  //添加名字标签为低级
                }
                else if (name == "Mid")  //如果为中级装备
                {
                    targetName.Add("M" + Element.SearchForChildByTag("EN").Text);  //添加名字标签为中级 
                }
                else if (name == "High")  //如果为高级装备
                {
                    targetName.Add("H" + Element.SearchForChildByTag("EN").Text);   //添加名字标签为高级 
                }
            }
        }
        return targetName;   //返回对应名称的装备
    }


    /// <summary>
    /// 添加新的技能信息
    /// </summary>
    /// <param name="st"></param>
    public static void AddUseSkill(SkillTable st)
    {
        // Only the name is queued; CreatePrize later looks the full row up again by that name.
        SkillStr.Add(st.Name);
    }

    /// <summary>
    /// 添加新的物品信息
    /// </summary>
    /// <param name="pt"></param>
    public static void AddUseProps(PropsTable pt)
    {
        PropstStr.Add(pt.Name);
    }

    /// <summary>
    /// 添加新的装备信息
    /// </summary>
    /// <param name="et"></param>
    public static void AddUseEquipment(EquipmentTable et)
    {
        // CreatePrize matches this against each equipment table's EN text, so Name must equal that
        // text for the item to be granted.
        EquipmentStr.Add(et.Name);
    }
}

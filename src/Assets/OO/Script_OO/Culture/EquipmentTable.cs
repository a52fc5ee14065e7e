/*
 * Builds equipment pieces from XML tables and adds them to the local player's inventory. Each
 * Get*EquipmentInfo method finds the row whose EN child matches the given name in its tier's table
 * (LowEquipment, MidEquipment, HighEquipment or SuitEquipment) and gives the piece a fresh id from
 * NewId. All but the suit builder then look up a price in the Income table by RandomSeed, and
 * every builder uses a seeded System.Random to choose which stats to fill. CreateEquipment turns a
 * built EquipmentTable into an Equipment record, and AddEquipment appends that record to
 * GameInfo.localPlayer.Equipments. GetEquipmentChineseInfo and GetEquipmentIconTex supply the
 * display name and the icon; the icon is found by the TexName that the builders set to the EN
 * name.
 */
using UnityEngine;
using System;
using System.Security;
using System.Collections.Generic;
using Assets.InsectsWarGame.Entity;

namespace Assets.OO.Script_OO.Culture
{
    /// <summary>
    /// Instances carry one piece's stats from the static builders below to CreateEquipment; the
    /// properties set on them (Id, Name, Attack and the rest) are not declared in this class.
    /// </summary>
    public class EquipmentTable:UIEquipment
    {
        public EquipmentTable()
        {
        }

        /// <summary>
        /// Last id handed out by NewId, shared by every caller in the process; it starts at 0, so
        /// the first call returns the time value unchanged.
        /// </summary>
        private static long lastId;

        /// <summary>
        /// An id from the time (yyMMddHHmmssfff), raised above the last one given, so that items and
        /// skills made within one millisecond still differ.
        /// </summary>
        internal static long NewId()
        {
            // The invariant culture keeps the digits fixed, and the 15-digit result fits easily in
            // a long.
            long id = long.Parse(DateTime.Now.ToString("yyMMddHHmmssfff", System.Globalization.CultureInfo.InvariantCulture));
            // When two calls land in the same millisecond, or the clock reads earlier than before,
            // the new id becomes last plus one: if the last id was N and the clock still gives N,
            // this returns N+1, and a third call in that millisecond returns N+2.
            if (id <= lastId)
            {
                id = lastId + 1;
            }
            lastId = id;
            return id;
        }

        /// <summary>
        /// 增加装备属性
        /// 08-16
        /// </summary>
        public static void AddEquipment(long id, string name, decimal price,int level,int type,int strengthenTime,int strengthenCount,int attcak,int defense,int randomSeed,string texname,int life,int burstingForce,int batterForce,int burstingProbability,int battergProbability,int skillsProbability,int strengthenScucess,bool isSuit,int uselevel)
        {
            // Copies the arguments into the inventory record, whose field names differ from
            // EquipmentTable's: burstingProbability goes to CritProbability, burstingForce to
            // ExplosionKilledForce, life to LifeValue and strengthenScucess to StrengthenSucceed.
            Equipment equipment = new Equipment();
            equipment.Id = id;
            equipment.Name = name;
            equipment.Price = price;
            equipment.Level = level;
            equipment.Type = type;
            equipment.StrengthenTimes = strengthenTime;
            equipment.StrengthenCounts = strengthenCount;
            equipment.AttackForce = attcak;
            equipment.Defense = defense;
            equipment.RandomSeed = randomSeed;
            // Every new record starts with WarInsectID -1, matching the InsectID of -1 that the
            // builders give each piece.
            equipment.WarInsectID = -1;
            equipment.ExplosionKilledForce = burstingForce;
            equipment.BatterForce = batterForce;
            equipment.CritProbability = burstingProbability;
            equipment.BatterProbability = battergProbability;
            equipment.SkillsProbability = skillsProbability;
            equipment.LifeValue = life;
            equipment.StrengthenSucceed = strengthenScucess;
            // The record stores the suit flag as an int, so true becomes 1 and false becomes 0.
            if (isSuit)
            {
                equipment.IsSuit = 1;
            }
            else
            {
                equipment.IsSuit = 0;
            }
            equipment.UseLevel = uselevel;
            // Nothing here checks for an existing id, so calling this twice with the same data
            // adds two entries to the list.
            GameInfo.localPlayer.Equipments.Add(equipment);
        }
        public static void CreateEquipment(EquipmentTable et)
        {
            // Reads each property into a local and passes them by position. Most parameters are
            // int, so swapping two arguments still compiles but stores a stat in the wrong field;
            // the order must match AddEquipment's signature.
            long id = et.Id;
            string name = et.Name;
            decimal price = et.Price;
            int level = et.Level;
            int type = et.Type;
            int strengthenTime = et.StrengthenTime;
            int strengthenCount = et.StrengthenCount;
            int attcak = et.Attack;
            int defense = et.Defense;
            int randomSeed = et.RandomSeed;
            string texname = et.TexName;
            int life = et.Life;
            int burstingForce = et.BurstingForce;
            int batterForce = et.BatterForce;
            int burstingProbability = et.BurstingProbability;
            int battergProbability = et.BattergProbability;
            int skillsProbability = et.SkillsProbability;
            int strengthenScucess = et.StrengthenScucess;
            bool isSuit = et.IsSuit;
            int uselevel = et.UseLevel;
            AddEquipment(id, name, price, level, type, strengthenTime, strengthenCount, attcak, defense, randomSeed, texname, life, burstingForce, batterForce, burstingProbability, battergProbability, skillsProbability, strengthenScucess, isSuit,uselevel);
        }
        #region 挑选装备
        /// <summary>
        /// 低级武器装备
        /// 08-16
        /// </summary>
        /// <param name="EquipmentName">武器名称</param>
        /// <returns>返回武器实体</returns>
        public static EquipmentTable GetLowEquipmentInfo(string EquipmentName)
        {
            // The piece is returned even when no row matches. In that case Id is never set,
            // RandomSeed and Type keep what the new object held, and neither stat branch runs
            // unless Type is 1 or 2.
            EquipmentTable equipmentInfo=new EquipmentTable();
            equipmentInfo.InsectID = -1;
            SecurityElement element = XMLRead.MonoXMLRead("LowEquipment");
            foreach (SecurityElement item in element.Children)
            {
                // Compares the EN child text exactly, and the break keeps the first matching row.
                // A row without an EN child throws NullReferenceException here, because
                // SearchForChildByTag returns null.
                if (item.SearchForChildByTag("EN").Text == EquipmentName)
                {
                    // The id is the last two year digits followed by zero-padded month, day, hour,
                    // minute, second and millisecond, 15 digits in all, raised above the previous
                    // id when needed so that each id is distinct.
                    long id = NewId();
                    equipmentInfo.Id = id;
                    equipmentInfo.Name = item.SearchForChildByTag("EN").Text;
                    // int.Parse throws FormatException on non-numeric text, which ends the whole
                    // build.
                    equipmentInfo.Level = int.Parse(item.SearchForChildByTag("Level").Text);
                    equipmentInfo.Type = int.Parse(item.SearchForChildByTag("Type").Text);
                    // Low pieces allow 5 strengthenings (mid 7, high 12, suit 5) and start with
                    // none done. That is why StrengthenCount adds 0 in the stat formulas below.
                    equipmentInfo.StrengthenTime = 5;
                    equipmentInfo.StrengthenCount = 0;
                    equipmentInfo.StrengthenScucess = 0;
                    equipmentInfo.RandomSeed = int.Parse(item.SearchForChildByTag("RandomSeed").Text);
                    equipmentInfo.TexName = item.SearchForChildByTag("EN").Text;
                    equipmentInfo.IsSuit = false;
                    equipmentInfo.UseLevel =int.Parse(item.SearchForChildByTag("RandomSeed").Text);
                    break;
                }
            }

            // Price comes from the Income row whose Level equals the piece's RandomSeed, not its
            // Level. Weapons (Type 1) take LowWeaponsPrice and every other type takes
            // LowArmorPrice; without a matching row, Price keeps its earlier value.
            SecurityElement incomeElement= XMLRead.MonoXMLRead("Income");
            foreach (SecurityElement item in incomeElement.Children)
            {
                if (int.Parse(item.SearchForChildByTag("Level").Text) == equipmentInfo.RandomSeed)
                {
                    if (equipmentInfo.Type == 1)
                    {
                        equipmentInfo.Price = int.Parse(item.SearchForChildByTag("LowWeaponsPrice").Text);
                    }
                    else
                    {
                        equipmentInfo.Price = int.Parse(item.SearchForChildByTag("LowArmorPrice").Text);
                    }
                    break;
                }
            }
            // The draws must stay in this order: for a given seed, Random yields a fixed sequence,
            // so reordering them changes which stat a piece gets. Next(1, 4) gives 1 to 3 and
            // Next(1, 3) gives 1 or 2, so the default cases never run.
            System.Random random = new System.Random(StarControl.GetRandomSeed());
            double chance=random.NextDouble();
            int weapon = random.Next(1, 4);
            int defence = random.Next(1, 3);
            int probability = random.Next(1, 4);
            
            if (equipmentInfo.Type == 1)//武器
            {
               // Only the one chosen stat is set. With RandomSeed 10: attack is 10*4 + 0 = 40,
               // bursting force is (int)(63/3) = 21, and batter force is (int)(63/2 = 31.5) = 31.
               switch (weapon)
                {
                   case 1://攻击
                        equipmentInfo.Attack = equipmentInfo.RandomSeed*4 + equipmentInfo.StrengthenCount * (2 + equipmentInfo.Level);
                        break;
                   case 2://爆炸伤害
                        equipmentInfo.BurstingForce = (int)((4.3*equipmentInfo.RandomSeed+20) / 3);
                        break;
                   case 3://猛击
                        equipmentInfo.BatterForce = (int)((4.3 * equipmentInfo.RandomSeed + 20) / 2);
                        break;
                   default:
                        break;
               }
              
            }
            else if(equipmentInfo.Type == 2)//防具
            {
                // Armor gets either defense or life. With RandomSeed 10, defense is (int)(0.5*40)
                // = 20 and life is 40.
                switch (defence)
                {
                    case 1://防御
                        equipmentInfo.Defense = (int)(0.5*(equipmentInfo.RandomSeed * 4 + equipmentInfo.StrengthenCount * equipmentInfo.Level));
                        break;
                    case 2://生命
                        equipmentInfo.Life = 4 * equipmentInfo.RandomSeed;
                        break;
                   default:
                        break;
               }
               // chance lies in [0, 1), so pre runs from 5 up to just under RandomSeed/5 + 5. With
               // RandomSeed 10 that is (int) of a value in [5, 7), i.e. 5 or 6, added to one of
               // three probabilities; in this tier only Type 2 gets it.
               int pre = (int)(chance*equipmentInfo.RandomSeed/5+5);
               switch (probability)
               {
                   case 1://爆炸杀伤
                       equipmentInfo.BurstingProbability = equipmentInfo.BurstingProbability + pre;
                       break;
                   case 2://猛击
                       equipmentInfo.BattergProbability = equipmentInfo.BattergProbability + pre;
                       break;
                   case 3://技能
                       equipmentInfo.SkillsProbability = equipmentInfo.SkillsProbability + pre;
                       break;
                   default:
                       break;
               }
            }
            return equipmentInfo;
        }
        /// <summary>
        /// 中级武器装备
        /// 08-16
        /// </summary>
        /// <param name="EquipmentName">武器名称</param>
        /// <returns>返回武器实体</returns>
        public static EquipmentTable GetMidEquipmentInfo(string EquipmentName)
        {
            // Same steps as the low tier, with 7 strengthenings and a single price column.
            EquipmentTable equipmentInfo = new EquipmentTable();
            equipmentInfo.InsectID = -1;
            SecurityElement element = XMLRead.MonoXMLRead("MidEquipment");
            foreach (SecurityElement item in element.Children)
            {
                if (item.SearchForChildByTag("EN").Text == EquipmentName)
                {
                    long id = NewId();
                    equipmentInfo.Id = id;
                    equipmentInfo.Name = item.SearchForChildByTag("EN").Text;
                    equipmentInfo.Level = int.Parse(item.SearchForChildByTag("Level").Text);
                    equipmentInfo.Type = int.Parse(item.SearchForChildByTag("Type").Text);
                    equipmentInfo.StrengthenTime = 7;
                    equipmentInfo.StrengthenCount = 0;
                    equipmentInfo.StrengthenScucess = 0;
                    equipmentInfo.RandomSeed = int.Parse(item.SearchForChildByTag("RandomSeed").Text);
                    equipmentInfo.TexName = item.SearchForChildByTag("EN").Text;
                    equipmentInfo.IsSuit = false;
                    equipmentInfo.UseLevel = int.Parse(item.SearchForChildByTag("RandomSeed").Text);
                    break;
                }
            }
            SecurityElement incomeElement = XMLRead.MonoXMLRead("Income");
            foreach (SecurityElement item in incomeElement.Children)
            {
                if (int.Parse(item.SearchForChildByTag("Level").Text) == equipmentInfo.RandomSeed)
                {
                        // One MidPrice column serves weapons and armor alike; the Income row is
                        // still matched on RandomSeed.
                        equipmentInfo.Price = int.Parse(item.SearchForChildByTag("MidPrice").Text);
                    break;
                }
            }
            System.Random random = new System.Random(StarControl.GetRandomSeed());
            double chance = random.NextDouble();
            int weapon = random.Next(1, 4);
            int defence = random.Next(1, 3);
            int probability = random.Next(1, 4);
            if (equipmentInfo.Type == 1)//武器
            {
                switch (weapon)
                {
                    case 1://攻击
                        equipmentInfo.Attack = equipmentInfo.RandomSeed*4 + equipmentInfo.StrengthenCount * (2 + equipmentInfo.Level);
                        break;
                    case 2://爆炸伤害
                        equipmentInfo.BurstingForce = (int)((4.3 * equipmentInfo.RandomSeed + 20) / 3);
                        break;
                    case 3://猛击
                        equipmentInfo.BatterForce = (int)((4.3 * equipmentInfo.RandomSeed + 20) / 2);
                        break;
                    default:
                        break;
                }
            }
            else//防具
            {
                // Unlike the low tier, any Type other than 1 lands here, including a piece whose
                // name matched no row; with RandomSeed 0 both formulas give 0.
                switch (defence)
                {
                    case 1://防御
                        equipmentInfo.Defense = (int)(0.5 * (equipmentInfo.RandomSeed * 4 + equipmentInfo.StrengthenCount * equipmentInfo.Level));
                        break;
                    case 2://生命
                        equipmentInfo.Life = 4 * equipmentInfo.RandomSeed;
                        break;
                    default:
                        break;
                }
            }
            // This sits outside the type branch, so mid weapons and armor both get the bonus, in
            // the same range as the low tier (5 or 6 at RandomSeed 10).
            int pre = (int)(chance * equipmentInfo.RandomSeed / 5 + 5);
            switch (probability)
            {
                case 1://爆炸杀伤
                    equipmentInfo.BurstingProbability = equipmentInfo.BurstingProbability + pre;
                    break;
                case 2://猛击
                    equipmentInfo.BattergProbability = equipmentInfo.BattergProbability + pre;
                    break;
                case 3://技能
                    equipmentInfo.SkillsProbability = equipmentInfo.SkillsProbability + pre;
                    break;
                default:
                    break;
            }
            return equipmentInfo;
        }
        /// <summary>
        /// 高级武器装备
        /// 08-16
        /// </summary>
        /// <param name="EquipmentName">武器名称</param>
        /// <returns>返回武器实体</returns>
        public static EquipmentTable GetHighEquipmentInfo(string EquipmentName)
        {
            // High pieces differ further: weapons get a main stat plus a second, different stat at
            // 30%, armor gets both defense and life, and every piece gets one probability bonus
            // chosen by the defence roll.
            EquipmentTable equipmentInfo = new EquipmentTable();
            equipmentInfo.InsectID = -1;
            SecurityElement element = XMLRead.MonoXMLRead("HighEquipment");
            foreach (SecurityElement item in element.Children)
            {
                if (item.SearchForChildByTag("EN").Text == EquipmentName)
                {
                    long id = NewId();
                    equipmentInfo.Id = id;
                    equipmentInfo.Name = item.SearchForChildByTag("EN").Text;
                    equipmentInfo.Level = int.Parse(item.SearchForChildByTag("Level").Text);
                    equipmentInfo.Type = int.Parse(item.SearchForChildByTag("Type").Text);
                    equipmentInfo.StrengthenTime = 12;
                    equipmentInfo.StrengthenCount = 0;
                    equipmentInfo.StrengthenScucess = 0;
                    equipmentInfo.RandomSeed = int.Parse(item.SearchForChildByTag("RandomSeed").Text);
                    equipmentInfo.TexName = item.SearchForChildByTag("EN").Text;
                    equipmentInfo.IsSuit = false;
                    equipmentInfo.UseLevel = int.Parse(item.SearchForChildByTag("RandomSeed").Text);
                    break;
                }
            }
            SecurityElement incomeElement= XMLRead.MonoXMLRead("Income");
            foreach (SecurityElement item in incomeElement.Children)
            {
                if (int.Parse(item.SearchForChildByTag("Level").Text) == equipmentInfo.RandomSeed)
                {
                        equipmentInfo.Price = int.Parse(item.SearchForChildByTag("HighPrice").Text);
                    break;
                }
            }

            System.Random random = new System.Random(StarControl.GetRandomSeed());
            double chance = random.NextDouble();
            int weapon = random.Next(1, 4);
            // Here defence is drawn from 1 to 3 and picks the probability bonus, not an armor
            // stat. The probability draw comes later and only for weapons, so the random sequence
            // differs from the other tiers.
            int defence = random.Next(1, 4);
           
            if (equipmentInfo.Type == 1)//武器
            {
                switch (weapon)
                {
                    case 1://攻击
                        equipmentInfo.Attack = equipmentInfo.RandomSeed*4 + equipmentInfo.StrengthenCount * (2 + equipmentInfo.Level);
                        break;
                    case 2://爆炸伤害
                        equipmentInfo.BurstingForce = (int)((4.3 * equipmentInfo.RandomSeed + 20) / 3);
                        break;
                    case 3://猛击
                        equipmentInfo.BatterForce = (int)((4.3 * equipmentInfo.RandomSeed + 20) / 2);
                        break;
                    default:
                        break;
                }
                // Redrawn until it differs from weapon, so the 30% stat never overwrites the main
                // one; each draw has a 2 in 3 chance of ending the loop. Example with RandomSeed
                // 10, weapon 1 and probability 3: Attack 40 and BatterForce (int)(31.5*0.3) =
                // (int)9.45 = 9.
                int probability = random.Next(1, 4);
                while (probability == weapon)
                {
                    probability = random.Next(1, 4);
                }
                switch (probability)
                {
                    case 1://攻击
                        equipmentInfo.Attack = (int)((equipmentInfo.RandomSeed*4 + equipmentInfo.StrengthenCount * (2 + equipmentInfo.Level))*0.3);
                        break;
                    case 2://爆炸伤害
                        equipmentInfo.BurstingForce = (int)(((4.3 * equipmentInfo.RandomSeed + 20) / 3)*0.3);
                        break;
                    case 3://猛击
                        equipmentInfo.BatterForce = (int)(((4.3 * equipmentInfo.RandomSeed + 20) / 2)*0.3);
                        break;
                    default:
                        break;
                }
            }
            else//防具
            {
                // Both armor stats are set here; RandomSeed 10 gives defense 20 and life 40.
                equipmentInfo.Defense = (int)(0.5*(equipmentInfo.RandomSeed*4+equipmentInfo.StrengthenCount*equipmentInfo.Level));
                equipmentInfo.Life = 4 *equipmentInfo.RandomSeed;
            }
            // The bonus applies to every type, in the same range as the other tiers, and goes to
            // the probability picked by defence.
            int pre = (int)(chance * equipmentInfo.RandomSeed / 5 + 5);
            switch (defence)
            {
                case 1://爆炸杀伤
                    equipmentInfo.BurstingProbability = equipmentInfo.BurstingProbability + pre;
                    break;
                case 2://猛击
                    equipmentInfo.BattergProbability = equipmentInfo.BattergProbability + pre;
                    break;
                case 3://技能
                    equipmentInfo.SkillsProbability = equipmentInfo.SkillsProbability + pre;
                    break;
                default:
                    break;
            }
            return equipmentInfo;
        }
        /// <summary>
        /// 套装武器装备
        /// 08-16
        /// </summary>
        /// <param name="EquipmentName">武器名称</param>
        /// <returns>返回武器实体</returns>
        public static EquipmentTable GetSuitEquipmentInfo(string EquipmentName)
        {
            // Suit pieces always take Level 4 and read UseLevel from their own column. No Income
            // price is looked up, so Price stays as the new object had it.
            EquipmentTable equipmentInfo = new EquipmentTable();
            equipmentInfo.InsectID = -1;
            SecurityElement element = XMLRead.MonoXMLRead("SuitEquipment");
            foreach (SecurityElement item in element.Children)
            {
                // There is no break, so every row is scanned; if several rows share the name, the
                // last one's values stand and NewId runs once per match.
                if (item.SearchForChildByTag("EN").Text == EquipmentName)
                {
                    long id = NewId();
                    equipmentInfo.Id = id;
                    equipmentInfo.Name = item.SearchForChildByTag("EN").Text;
                    equipmentInfo.Level = 4;
                    equipmentInfo.Type = int.Parse(item.SearchForChildByTag("Type").Text);
                    equipmentInfo.StrengthenTime = 5;
                    equipmentInfo.StrengthenCount = 0;
                    equipmentInfo.StrengthenScucess = 0;
                    equipmentInfo.RandomSeed = int.Parse(item.SearchForChildByTag("RandomSeed").Text);
                    equipmentInfo.TexName = item.SearchForChildByTag("EN").Text;
                    equipmentInfo.IsSuit = true;
                    equipmentInfo.UseLevel =int.Parse(item.SearchForChildByTag("UseLevel").Text);
                    
                }
            }

            System.Random random = new System.Random(StarControl.GetRandomSeed());
            double chance = random.NextDouble();
            int weapon = random.Next(1, 4);
            int defence = random.Next(1, 3);
            int probability = random.Next(1, 4);

            // Stats follow the low tier's rules: Type 1 gets one weapon stat, Type 2 gets one
            // armor stat plus a probability bonus, and other types get nothing. Level 4 never
            // changes the formulas, because StrengthenCount is 0.
            if (equipmentInfo.Type == 1)//武器
            {
                switch (weapon)
                {
                    case 1://攻击
                        equipmentInfo.Attack = equipmentInfo.RandomSeed*4 + equipmentInfo.StrengthenCount * (2 + equipmentInfo.Level);
                        break;
                    case 2://爆炸伤害
                        equipmentInfo.BurstingForce = (int)((4.3*equipmentInfo.RandomSeed+20) / 3);
                        break;
                    case 3://猛击
                        equipmentInfo.BatterForce = (int)((4.3 * equipmentInfo.RandomSeed+20) /2);
                        break;
                    default:
                        break;
                }

            }
            else if (equipmentInfo.Type == 2)//防具
            {
                switch (defence)
                {
                    case 1://防御
                        equipmentInfo.Defense = (int)(0.5*(equipmentInfo.RandomSeed * 4 + equipmentInfo.StrengthenCount * equipmentInfo.Level));
                        break;
                    case 2://生命
                        equipmentInfo.Life = 4 * equipmentInfo.RandomSeed;
                        break;
                    default:
                        break;
                }
                int pre = (int)(chance * equipmentInfo.RandomSeed / 5 + 5);
                switch (probability)
                {
                    case 1://爆炸杀伤
                        equipmentInfo.BurstingProbability = equipmentInfo.BurstingProbability + pre;
                        break;
                    case 2://猛击
                        equipmentInfo.BattergProbability = equipmentInfo.BattergProbability + pre;
                        break;
                    case 3://技能
                        equipmentInfo.SkillsProbability = equipmentInfo.SkillsProbability + pre;
                        break;
                    default:
                        break;
                }
            }
            return equipmentInfo;
        }
        #endregion
        /// <summary>
        /// 根据英文名称获取中文
        /// 08-16
        /// </summary>
        /// <param name="equipmentName">英文名称</param>
        /// <returns>返回一个装备的列表</returns>
        public static List<string> GetEquipmentChineseInfo(string equipmentName,int type,int level)
        {
            List<string> cNname = new List<string>();
            string ename = string.Empty;
            // Levels 1 to 4 pick the same tables the builders read: Low, Mid, High and Suit.
            switch (level)
            {
                case 1:
                    ename = "Low";
                    break;
                case 2:
                    ename = "Mid";
                    break;
                case 3:
                    ename = "High";
                    break;
                case 4:
                    ename = "Suit";
                    break;
                default:
                    break;
            }
            SecurityElement element = XMLRead.MonoXMLRead(ename+"Equipment");
            foreach (SecurityElement item in element.Children)
            {
                // On a match the CN text is added twice, so the list holds three entries: CN, CN,
                // then the type label. With no match it holds only the label.
                if (item.SearchForChildByTag("EN").Text == equipmentName)
                {
                    cNname.Add(item.SearchForChildByTag("CN").Text);
                    cNname.Add(item.SearchForChildByTag("CN").Text);
                    break;
                }

            }
            // Type 1 is labelled 武器 (weapon) and every other value 防具 (armor).
            if (type == 1)
            {
                cNname.Add("武器");
            }
            else
            {
                cNname.Add("防具");
            }
            return cNname;
        }
        /// <summary>
        /// 根据装备名称获取装备图标
        /// 08-16
        /// </summary>
        /// <param name="TexName">装备名称</param>
        public static Texture GetEquipmentIconTex(string TexName)
        {
            Texture tex=null;
            // Loads an asset named after TexName from an EquipmentTex folder under Resources; the
            // builders set TexName to the EN name, so icon files must carry that name. A missing
            // asset gives null, and an asset that is not a Texture makes the cast throw
            // InvalidCastException.
            tex =(Texture)Resources.Load("EquipmentTex/" + TexName);
                
            return tex;
        }
    }
}

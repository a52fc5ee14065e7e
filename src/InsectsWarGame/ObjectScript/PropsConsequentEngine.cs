/*
 * Turns a prop name into a PropData and computes a skill's effect values from a skill type and an
 * integer level. GetPropData splits the name into a base name, which picks the skill type, and a
 * final digit, which becomes PropInnerType. PropConsequentValue takes a skill type and such a
 * level and returns a two-slot float array. One shared instance is created lazily through
 * Instance.
 */
using UnityEngine;
using Assets.InsectsWarGame.Entity;

namespace InsectsWarGame.ObjectScript
{
    public class PropsConsequentEngine
    {

        /// <summary>
        /// Creates the shared instance on first read and returns that same object on every later
        /// read.
        /// </summary>
        public static PropsConsequentEngine Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PropsConsequentEngine();
                }

                return _instance;
            }
        }

        private static PropsConsequentEngine _instance;

        public PropsConsequentEngine()
        {
        }

/// <summary>
/// 通过propName获取道具对象
/// </summary>
/// <param name="propName"></param>
/// <returns></returns>
public PropData GetPropData(string propName)
{
    // The last character is the level and everything before it is the base name, so "FuYin2" gives
    // "FuYin" and "2". An empty name makes Remove get a negative index and throw.
    string[] str = new string[2];
    str[0] = propName.Remove(propName.Length - 1, 1);
    str[1] = propName.Remove(0, propName.Length - 1);
    
    PropData propData = new PropData();
    // A base name with no matching case leaves WarInsectSkillType at PropData's default value.
    switch(str[0])
    {
        case "EMoGuoShi":
            propData.WarInsectSkillType = WST.DemonicPossession;
            break;
        case "ZhiMingDuSu":
            propData.WarInsectSkillType = WST.HighlyToxic;
            break;
        case "XinXueGuiZhiWen":
            propData.WarInsectSkillType = WST.Vampire;
            break;
        case "ZiRanZhongZi":
            propData.WarInsectSkillType = WST.Heal;
            break;
        case "JingJiJingHua":
            propData.WarInsectSkillType = WST.Rebound;
            break;
        case "FuYin":
            propData.WarInsectSkillType = WST.Regeneration;
            break;
        case "RongYanZhiXin":
            propData.WarInsectSkillType = WST.SupperCrit;
            break;
        case "JinGangZhou":
            propData.WarInsectSkillType = WST.Shield;
            break;
        case "WeiLiYaoJi":
            propData.WarInsectSkillType = WST.Attack;
            break;
        case "HuoYanYaoJi":
            propData.WarInsectSkillType = WST.Crit;
            break;
        case "AnShangYaoJi":
            propData.WarInsectSkillType = WST.Batter;
            break;
        case "JianRenYaoJi":
            propData.WarInsectSkillType = WST.Defense;
            break;
        default:break;
    }
    // Only a single character is parsed, so levels run from 0 to 9. A non-digit final character
    // makes int.Parse throw FormatException.
    propData.PropInnerType = int.Parse(str[1]);
    return propData;
}
        
        public float[] PropConsequentValue(WarInsect wi,WST wst,int type)
        {
            // Slot 0 holds the main effect value. Slot 1 stays 0 for every skill except Rebound.
            float[] proValue = new float[2];
            proValue[1] = 0;//default 
            switch(wst)
            {
                // None, Disperse and SupperCrit leave both slots at 0.
                case WST.None: break; 
                case WST.DemonicPossession: proValue[0] = 0.05f * type;
                    break;
                case WST.HighlyToxic: proValue[0] = 1f * type;
                    break;
                case WST.Vampire: proValue[0] = 0.1f * type;
                    break; 
                case WST.Disperse: //none damage
                    break;
                case WST.Attack: proValue[0] = 0.4f * type;
                    break; 
                case WST.Heal: proValue[0] = 0.1f * type;
                    break;
                // With type 2 this gives 0.6 and 0.4, and the two slots always add up to 1.
                case WST.Rebound: proValue[0] = 0.5f + 0.05f * type ;proValue[1] = 0.5f - 0.05f * type; 
                    break;
                // The value starts from a 0.1 base, so type 1 gives 0.15 rather than 0.05.
                case WST.Regeneration: proValue[0] = 0.1f + 0.05f * type;
                    break;
                case WST.Crit: proValue[0] = 0.01f * type;
                    break; 
                case WST.SupperCrit: break;
                case WST.Shield: proValue[0] = 0.4f * type;
                    break; 
                case WST.Batter: proValue[0] = 0.2f * type;
                    break; 
                case WST.Defense: proValue[0] = 0.4f * type;
                    break; 
                default: break;
            }
         
            return proValue;
        }
         
        private static System.Collections.Generic.Dictionary<string, int> ct;
    }
}

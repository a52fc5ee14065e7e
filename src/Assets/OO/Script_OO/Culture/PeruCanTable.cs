/*
 * PeruCan is a plain record holding a PeruCan item's id, name, texture name, required star count,
 * insect ID and SecretAbilityType, each exposed as a get/set property over a private field.
 * PeruCanTable inherits it and adds static helpers. GetPeruCanInfo builds a record from a name,
 * GetPeruCanChineseInfo returns display text for a fixed set of names, and GetPeruCanIconTex loads
 * an icon from Resources. Because GetPeruCanInfo copies the name into TexName, the icon for such a
 * record loads from "PeruCanTex/" followed by that same name.
 */
using Assets.InsectsWarGame.Entity;
using Assets.InsectsWarGame.Model;
using Assets.OO.Script_OO.Culture;
using System;
using System.Collections.Generic;
namespace Assets.OO.Script_OO.Culture
{
    public class PeruCan
    {
        //秘卷id
        private long _id;
        //秘卷名稱
        private string _name;
        //秘卷貼圖名稱
        private string _texName;
        //所需星贏數量
        private int _starCount;
        //昆虫的ID
        private long _insectID;
        private SecretAbility.SecretAbilityType _SecrectSkillType;
        public SecretAbility.SecretAbilityType SecrectSkillType
        {
            get { return _SecrectSkillType; }
            set { _SecrectSkillType = value; }
        }
        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string TexName
        {
            get { return _texName; }
            set { _texName = value; }
        }
        public int StarCount
        {
            get { return _starCount; }
            set { _starCount = value; }
        }
        public long InsectID
        {
            get { return _insectID; }
            set { _insectID = value; }
        }
    }
    public class PeruCanTable : PeruCan
    {
        //通过秘卷名稱,獲取秘卷信息
        public static PeruCanTable GetPeruCanInfo(string PeruCanName)
        {
            PeruCanTable p = new PeruCanTable();
            string year = DateTime.Now.Year.ToString();
            // The id is built from the digits of the current local time: a two-digit year, then
            // month, day, hour, minute and second as two digits each, then three-digit
            // milliseconds. That gives 15 digits, which fits in a long.
            string id = year.Substring(year.Length-2)+DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00") + DateTime.Now.Hour.ToString("00") + DateTime.Now.Minute.ToString("00") + DateTime.Now.Second.ToString("00") + DateTime.Now.Millisecond.ToString("000");
            p.Id = long.Parse(id); //工具帶有遞增LONG型ID 
            p.Name = PeruCanName;
            p.TexName = PeruCanName;
            // StarCount starts at zero; InsectID and SecrectSkillType are not set here and keep
            // their default values.
            p.StarCount = 0 ;
            return p;
        }
        /// <summary>
        /// 获取该秘籍的信息：0.名称  1.功能
        /// </summary>
        public static List<string> GetPeruCanChineseInfo(string pctname)
        {
            //静态加载秘卷信息
            List<string> list = new List<string>();
            // A name not listed below leaves the list empty, so callers reading index 0 or 1 would
            // get an ArgumentOutOfRangeException.
            switch (pctname)
            {
                case "BaoZhu":
                    list.Add("爆助");
                    list.Add("除爆击类型的星星外，其他星星变小");
                    break;
                case "DuoChong":
                    list.Add("多重");
                    list.Add("喷射次数为2");
                    break;
                case "JianSu":
                    list.Add("减速");
                    list.Add("重力减轻，星星移动速度变慢");
                    break;
                case "JiZhu":
                    list.Add("技助");
                    list.Add("除攻技能类型的星星外，其他星星变小");
                    break;
                case "LianZhu":
                    list.Add("连助");
                    list.Add("除连击类型的星星外，其他星星变小");
                    break;
                case "XingYun":
                    list.Add("幸运");
                    list.Add("出现通配星");
                    break;

                case "ZengFu":
                    list.Add("增幅");
                    list.Add("出现增幅星");
                    break;
                case "ZhuGong":
                    list.Add("攻助");
                    list.Add("除攻击类型的星星外，其他星星变小");
                    break;
                
            }
            return list;
        }
        //获取秘卷的贴图
        public static UnityEngine.Texture GetPeruCanIconTex(string TexName)
        {
            // Resources.Load returns null when no asset exists at PeruCanTex/<TexName>, so callers
            // may receive a null texture.
            var tex = (UnityEngine.Texture)UnityEngine.Resources.Load("PeruCanTex/" + TexName);
            return tex;
        }
    }
}

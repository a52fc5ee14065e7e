/*
 * Holds item data and the static lookups that build it. GetPropsInfo finds an item by its EN name
 * in the Props XML table, gives it a clock-based Id and takes its price from the Income row with
 * the same level. GetPropsChineseInfo reads the display strings for that item from the same table,
 * and CreateProps with AddProps turns a PropsTable into an entity appended to the local player's
 * Props. UIProps is the plain holder that PropsTable extends, and PropsStore is a separate holder
 * written in the same style.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.OO.Script_OO.Culture
{
    /// <summary>
    /// Plain mutable holder: each property reads and writes its backing field with no checks, so a
    /// new instance has Id 0, null strings and InsectID 0 until something sets them.
    /// </summary>
    public class UIProps
    {
        #region Field
        private long _id;
        private string _name;
        private decimal _price;
        private int _level;
        private string _texName;
        private int _type;
        private double _shopsProbability;
        private long _insectID;
        #endregion

        public UIProps()
        {
        }



        #region Property
        public long Id
        {
            set { _id = value; }
            get { return _id; }

        }
        public string Name
        {
            set { _name = value; }
            get { return _name; }

        }
        public decimal Price
        {
            set { _price = value; }
            get { return _price; }

        }
        public int Level
        {
            set { _level = value; }
            get { return _level; }

        }
        public string TexName
        {
            set { _texName = value; }
            get { return _texName; }

        }
        public int Type
        {
            set { _type = value; }
            get { return _type; }

        }
        public double ShopsProbability
        {
            set { _shopsProbability = value; }
            get { return _shopsProbability; }

        }
        public long InsectID
        {
            set { _insectID = value; }
            get { return _insectID; }

        }
        #endregion
    }



    public class PropsTable : UIProps
    {


        public PropsTable()
        {
        }
        #region Method


        /// <summary>
        /// Builds a new entity Props from the arguments and appends it to the local player's Props
        /// list, with WarInsectID -1 so the item starts out assigned to no insect.
        /// </summary>
        public static void AddProps(long id, string name, decimal price, int level,string texname,int type,double shopsProbability)
        {
            Assets.InsectsWarGame.Entity.Props p = new Assets.InsectsWarGame.Entity.Props();
            p.Id = id;
            p.Name = name;
            p.Price = price;
            p.Level = level;
            p.WarInsectID = -1;
            p.Type = type;
            GameInfo.localPlayer.Props.Add(p);
        }

        /// <summary>
        /// Unpacks the fields of pr and forwards them to AddProps, so the new entity gets pr's Id,
        /// Name, Price, Level and Type.
        /// </summary>
        public static void CreateProps(PropsTable pr)
        {
            long id = pr.Id;
            string name = pr.Name;
            decimal price = pr.Price;
            int level = pr.Level;
            string texname = pr.TexName;
            int type = pr.Type;
            double shopsProbability = pr.ShopsProbability;
            AddProps(id, name, price, level, texname, type, shopsProbability);
        }

        /// <summary>
        ///  通过道具的名字获取具体的信息并且返回值
        /// </summary>
        /// <param PropsName="PropsName">道具的名字</param>
        /// <returns>道具的封装对象 PropsTable</returns>
        public static PropsTable GetPropsInfo(string PropsName)
        {

            // Starts with InsectID -1. If no row matches, the name, level and type stay unset, and
            // the price lookup below runs with Level 0.
            PropsTable temp = new PropsTable();
            temp.InsectID = -1;
            System.Security.SecurityElement x = XMLRead.MonoXMLRead("Props");
            foreach (System.Security.SecurityElement c in x.Children)
            {
                // The first row whose EN text equals PropsName wins, and the break stops the
                // search there.
                if (c.SearchForChildByTag("EN").Text == PropsName)//要找对应名字的道具
                {
                    //根据当前时间生成ID
                    string number = System.DateTime.Now.Year.ToString();
                    //换句话说是今年的最后两位数
                    string id = number.Substring(number.Length - 2) + System.DateTime.Now.Month.ToString("00") + System.DateTime.Now.Day.ToString("00") + System.DateTime.Now.Hour.ToString("00") + System.DateTime.Now.Minute.ToString("00") + System.DateTime.Now.Second.ToString("00") + System.DateTime.Now.Millisecond.ToString("000");
                    // The Id is built from the clock: the last two year digits, then month, day,
                    // hour, minute, second and millisecond, each zero-padded. For example,
                    // 2024-03-05 14:07:09.123 gives 240305140709123. Two items made within the same
                    // millisecond get the same Id.
                    long tempid = long.Parse(id);
                    temp.Id = tempid;
                    temp.Name = c.SearchForChildByTag("EN").Text;
                    temp.Level = int.Parse(c.SearchForChildByTag("Level").Text);
                    temp.Type = int.Parse(c.SearchForChildByTag("Type").Text);
                    // TexName is the EN name as well, so GetPropsIconTex later loads the icon from
                    // PropsTex/ under the item's name.
                    temp.TexName = c.SearchForChildByTag("EN").Text;
                    // Parsed as a float with the invariant culture, so a value such as 0.25 reads
                    // the same under any device locale, then widened to double.
                    temp.ShopsProbability = float.Parse(c.SearchForChildByTag("ShopsProbability").Text, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                }
            }

            //读取数值表 添加道具价格部分
            System.Security.SecurityElement xincome = XMLRead.MonoXMLRead("Income");
            foreach (System.Security.SecurityElement c in xincome.Children)
            {
                // Takes PropsPrice from the Income row whose Level equals the item's level; for
                // example, a level-3 item reads the level-3 row. When no row matches, Price stays
                // 0.
                if (int.Parse(c.SearchForChildByTag("Level").Text) == temp.Level)
                {
                    temp.Price = int.Parse(c.SearchForChildByTag("PropsPrice").Text);
                    break;
                }
            }
            return temp;
        }

        /// <summary>
        /// 根据道具名字获取对应中文的信息
        /// </summary>
        /// <param PropsName="PropsName">道具的名字</param>
        /// <returns>需要的信息</returns>
        public static List<string> GetPropsChineseInfo(string PropsName)
        {
            // The list holds the CN name at index 0 and the Description at index 1. When the EN
            // name ends in 1 to 5, a size label goes at index 2, which PropsSelection.Start reads.
            List<string> str = new List<string>();
			string EN=string.Empty;
            System.Security.SecurityElement x = XMLRead.MonoXMLRead("Props");
            foreach (System.Security.SecurityElement c in x.Children)
            {
                if (c.SearchForChildByTag("EN").Text == PropsName)//要找对应名字的道具
                {

                    str.Add(c.SearchForChildByTag("CN").Text);
                    str.Add(c.SearchForChildByTag("Description").Text);
				 	 EN = c.SearchForChildByTag("EN").Text;
                    break;
                }
            }
		// Only the last character of the EN name picks the label. A name ending in 3 adds 中型, and
		// any other ending adds nothing, leaving two entries.
		EN = EN.Substring(EN.Length - 1);
            switch (EN)
            {
                case "1":
                    str.Add("微型");
                    break;
                case "2":
                    str.Add("小型");
                    break;
                case "3":
                    str.Add("中型");
                    break;
                case "4":
                    str.Add("大型");
                    break;
                case "5":
                    str.Add("特效");
                    break;
                default:
                    break;

            }
            return str;
        }

        /// <summary>
        /// 用来获得图片
        /// </summary>
        /// <param PropsName="TexName">传入一个道具的图片名字</param>
        /// <returns>返回一个图片</returns>
        public static Texture GetPropsIconTex(string TexName)
        {
            Texture tex = null;
            // Resources.Load searches the PropsTex folder inside a Resources directory and returns
            // null when no asset has that name, so callers can receive a null texture.
            tex = (Texture)Resources.Load("PropsTex/" + TexName);
            return tex;
        }
        #endregion
    }

    /// <summary>
    ///道具池
    /// </summary>
    public class PropsStore
    {
        private string _name;
        private int _price;
        private bool _isGold;
        private bool _isDiamond;
        private bool _isUse;

        public PropsStore()
        {

        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public bool IsGold
        {
            get { return _isGold; }
            set { _isGold = value; }
        }

        public bool IsDiamond
        {
            get { return _isDiamond; }
            set { _isDiamond = value; }
        }

        public bool IsUse
        {
            get { return _isUse; }
            set { _isUse = value; }
        }
    }
}

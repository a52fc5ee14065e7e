/*
 * Skill holds a skill's catalogue data: id, name, price, level, texture name, shop probability and
 * insect id. SkillTable adds static helpers that look a skill up by its "EN" name in the "Skill"
 * XML and take its price from the "Income" XML row with the matching level. It also appends entity
 * Skills to the local player's list and loads skill icons from Resources. SkillStore is a separate
 * record for a shop entry, holding a name, a price and flags for currency and use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security;
using Assets.InsectsWarGame.Entity;

namespace Assets.OO.Script_OO.Culture
{
	//Skill 基类
	public class Skill
	{
		//ID、名字、价钱、等级、图片名字、出现概率、昆虫编码
		private long _id;
		private string _name;
		private decimal _price;
		private int _level;
		private string _texName;
		/// <summary>
		/// Filled from the XML "ShopsProbability" tag in GetSkillInfo.
		/// </summary>
		private double _shopsProbability;
		private long _insectID;
		
		//构造器
		public Skill (){}
		
		#region 基本属性设置
		//ID
		public long Id
		{
			get{return _id;}
			set{_id=value;}
		}
		//名字
		public string Name
		{
			get{return _name;}
			set{_name=value;}
		}
		//钱
		public decimal Price
		{
			get{return _price;}
			set{_price=value;}
		}
		//等级
		public int Level
		{
			get{return _level;}
			set{_level=value;}
		}
		//图片名字
		public string TexName
		{
			get{return _texName;}
			set{_texName=value;}
		}
		//概率
		public double ShopsProbability
		{
			get{return _shopsProbability;}
			set{_shopsProbability=value;}
		}
		//昆虫编码
		public long InsectID
		{
			get{return _insectID;}
			set{_insectID=value;}
		}
		#endregion
	}
	//创建Skill
	public class SkillTable : Skill
	{
		public SkillTable(){}
		
		//增加技能方法
		public static void AddSkill(long id,string name,decimal price,int level,string tex,double shopsProbability/*出现概率*/)
		{
			// A new skill is added unassigned: WarInsectID -1 makes the selection lists offer it
			// to any insect.
			Skills skills = new Skills();
			skills.Id       = id;
			skills.Name     = name;
			skills.Price    = price;
			skills.Level    = level;
			skills.WarInsectID = -1;
			GameInfo.localPlayer.Skills.Add(skills);
		}

		//按技能表增加技能
		public static void CreateSkill(SkillTable sk)
		{
			// Unpacks the table fields and hands them to AddSkill.
			long id = sk.Id;
			string name = sk.Name;
			decimal price = sk.Price;
			int level = sk.Level;
			string tex = sk.TexName;
			double shopsProbability= sk.ShopsProbability;
			AddSkill(id,name,price,level,tex,shopsProbability);
		}
		
		/// 按技能名字获取技能信息
		public static SkillTable GetSkillInfo(string SkillName)
		{
			SkillTable skillTable = new SkillTable();
			// If no XML entry matches, Id, Name and Level keep their defaults, and the price
			// lookup below uses Level 0.
			skillTable.InsectID = -1;
			
			SecurityElement xsse = XMLRead.MonoXMLRead("Skill");
			foreach(SecurityElement se in xsse.Children)
			{
				if(se.SearchForChildByTag("EN").Text==SkillName)
				{
					//时间戳
					long id = EquipmentTable.NewId();
					
					// Each call takes a fresh id from EquipmentTable.NewId, so two lookups of the
					// same skill give different ids.
					skillTable.Id = id;
					skillTable.Name = se.SearchForChildByTag("EN").Text;
					skillTable.Level = int.Parse(se.SearchForChildByTag("Level").Text);
					// The texture name is the English name, the key GetSkillIconTex loads by.
					skillTable.TexName =se.SearchForChildByTag("EN").Text;
					// Parsing with the invariant culture keeps the decimal point independent of
					// the device locale; the float result is widened to double.
					skillTable.ShopsProbability =float.Parse(se.SearchForChildByTag("ShopsProbability").Text, CultureInfo.InvariantCulture);
					break;
				}
			}
			
			SecurityElement xsc = XMLRead.MonoXMLRead("Income");
			foreach(SecurityElement se in xsc.Children)
			{
				// The first Income row whose Level equals the skill's level supplies the price,
				// read as an int.
				if(int.Parse(se.SearchForChildByTag("Level").Text)==skillTable.Level)
				{
					skillTable.Price =(decimal)int.Parse(se.SearchForChildByTag("SkillsPrice").Text);
					break;
				}
			}
			
			return skillTable;
		}
		
		/// 获取技能信息，包括中文名字和描述
		public static List<string> GetSkillChineseInfo(string skname)
		{
			// If the name is not found the list comes back empty. Otherwise it holds the Chinese
			// name at index 0 and the description at index 1.
			List<string> info = new List<string>();
			SecurityElement xsse = XMLRead.MonoXMLRead("Skill");
			foreach(SecurityElement se in xsse.Children)
			{
				if(se.SearchForChildByTag("EN").Text == skname)
				{
					info.Add(se.SearchForChildByTag("CN").Text);
					info.Add(se.SearchForChildByTag("Description").Text);
					break;
				}
			}
			return info;
		}
		
		/// 获取技能图片，直接按图片名字读取
		public static Texture GetSkillIconTex(string TexName)
		{
			// Loads Resources/SkillTex/<TexName>; Resources.Load gives null when no such asset
			// exists.
			Texture icon = (Texture)Resources.Load("SkillTex/"+TexName);
			return icon;
		}
	}
	//skill在商店记录类
	public class SkillStore
	{
		private string _name;
		private int _price;
		private bool _isGold;
		private bool _isDiamond;
		private bool _isUse;
		
		public SkillStore(){}
		//名字
		public string Name
		{ 
			get{return _name;}
			set{_name=value;}
		}
		//价钱
		public int Price
		{ 
			get{return _price;}
			set{_price=value;}
		}
		//是否金币
		public bool IsGold 
		{ 
			get{return _isGold;}
			set{_isGold=value;}
		}
		//是否钻石
		public bool IsDiamond
		{ 
			get{return _isDiamond;}
			set{_isDiamond=value;}
		}
		//是否有技能
		public bool IsUse 
		{ 
			get{return _isUse;}
			set{_isUse=value;}
		}
	}
}

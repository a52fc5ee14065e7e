/*
 * Maps two-letter region codes to encoded display names and to texture names, using two static
 * dictionaries. Both dictionaries stay empty until Handle is first read, which creates the single
 * instance and fills them once. The dictionary properties and ProvinceChineseCharacters therefore
 * expect Handle to be the way in. ProvinceChineseCharacters strips quotes from a code, looks up
 * its encoded name and converts it with TextConverter.
 */
using UnityEngine;
using System.Collections.Generic;


public class InformationConvert
{
	/// <summary>
	/// This stays null until the first Handle access, and that null check keeps the Add calls below
	/// from running twice, where a repeated key would throw.
	/// </summary>
	private static InformationConvert _handle;
	/// <summary>
	/// Starts empty and is filled only by InitializeProvinceCode.
	/// </summary>
	private static Dictionary<string, string> provinceCodeDict = new Dictionary<string, string>()
	{
		
	};
	private static Dictionary<string, string> provinceCodeTextureNameDict = new Dictionary<string, string>()
	{
	
	};

	public static InformationConvert Handle
	{
		get 
		{
			if (_handle == null)
			{
				_handle = new InformationConvert();
				// Both fills run right after creation, so any caller of Handle sees all 34 codes
				// in each dictionary.
				InitializeProvinceCode();
				InitializeProvinceCodeTextureName();
			}
			return _handle;
		}
	}

    /// <summary>
    /// Returns the shared static dictionary itself, so any change a caller makes is seen by every
    /// later lookup.
    /// </summary>
    public Dictionary<string, string> ProvinceCodeDict
    {
        get { return provinceCodeDict; }
    }

    public Dictionary<string, string> ProvinceCodeTextureNameDict
    {
        get { return provinceCodeTextureNameDict; }
    }

	static void InitializeProvinceCode()
	{
        // The values are encoded text, and they become readable only through
        // TextConverter.UTF8Convert in ProvinceChineseCharacters.
        provinceCodeDict.Add("BJ", "5YyX5Lqs");
        provinceCodeDict.Add("SH", "5LiK5rW3");
        provinceCodeDict.Add("TJ", "5aSp5rSl");
        provinceCodeDict.Add("CQ", "6YeN5bqG");
        provinceCodeDict.Add("HE", "5rKz5YyX");
        provinceCodeDict.Add("SX", "5bGx6KW/");
        provinceCodeDict.Add("NM", "5YaF6JKZ5Y+k");
        provinceCodeDict.Add("LN", "6L695a6B");
        provinceCodeDict.Add("JL", "5ZCJ5p6X");
        provinceCodeDict.Add("HL", "6buR6b6Z5rGf");
        provinceCodeDict.Add("JS", "5rGf6IuP");
        provinceCodeDict.Add("AH", "5a6J5b69");
        provinceCodeDict.Add("FJ", "56aP5bu6");
        provinceCodeDict.Add("JX", "5rGf6KW/");
        provinceCodeDict.Add("SD", "5bGx5Lic");
        provinceCodeDict.Add("HA", "5rKz5Y2X");
        provinceCodeDict.Add("HB", "5rmW5YyX");
        provinceCodeDict.Add("HN", "5rmW5Y2X");
        provinceCodeDict.Add("GD", "5bm/5Lic");
        provinceCodeDict.Add("GX", "5bm/6KW/");
        provinceCodeDict.Add("HI", "5rW35Y2X");
        provinceCodeDict.Add("SC", "5Zub5bed");
        provinceCodeDict.Add("GZ", "6LS15bee");
        provinceCodeDict.Add("YN", "5LqR5Y2X");
        provinceCodeDict.Add("XZ", "6KW/6JeP");
        provinceCodeDict.Add("SN", "6ZmV6KW/");
        provinceCodeDict.Add("GS", "55SY6IKD");
        provinceCodeDict.Add("GH", "6Z2S5rW3");
        provinceCodeDict.Add("NX", "5a6B5aSP");
        provinceCodeDict.Add("XJ", "5paw55aG");
        provinceCodeDict.Add("TW", "5Y+w5rm+");
        provinceCodeDict.Add("HK", "6aaZ5riv");
        provinceCodeDict.Add("MO", "5r6z6Zeo");
        provinceCodeDict.Add("ZJ", "5rWZ5rGf");
	}

	static void InitializeProvinceCodeTextureName()
	{
		// Uses the same 34 keys as provinceCodeDict, so a code that is valid in one dictionary is
		// valid in the other.
		provinceCodeTextureNameDict.Add("BJ", "BeiJing");
        provinceCodeTextureNameDict.Add("SH", "ShangHai");
        provinceCodeTextureNameDict.Add("TJ", "TianJin");
        provinceCodeTextureNameDict.Add("CQ", "ChongQing");
        provinceCodeTextureNameDict.Add("HE", "HeBei");
        // SX and SN are told apart only by the trailing digit in their texture names.
        provinceCodeTextureNameDict.Add("SX", "ShanXi2");
        provinceCodeTextureNameDict.Add("NM", "NeiMengGu");
        provinceCodeTextureNameDict.Add("LN", "LiaoNing");
        provinceCodeTextureNameDict.Add("JL", "JiLin");
        provinceCodeTextureNameDict.Add("HL", "HeiLongJiang");
        provinceCodeTextureNameDict.Add("JS", "JiangSu");
        provinceCodeTextureNameDict.Add("AH", "AnHui");
        provinceCodeTextureNameDict.Add("FJ", "FuJian");
        provinceCodeTextureNameDict.Add("JX", "JiangXi");
        provinceCodeTextureNameDict.Add("SD", "ShanDong");
        provinceCodeTextureNameDict.Add("HA", "HeNan");
        provinceCodeTextureNameDict.Add("HB", "HuBei");
        provinceCodeTextureNameDict.Add("HN", "HuNan");
        provinceCodeTextureNameDict.Add("GD", "GuangDong");
        provinceCodeTextureNameDict.Add("GX", "GuangXi");
        provinceCodeTextureNameDict.Add("HI", "HaiNan");
        provinceCodeTextureNameDict.Add("SC", "SiChuan");
        provinceCodeTextureNameDict.Add("GZ", "GuiZhou");
        provinceCodeTextureNameDict.Add("YN", "YunNan");
        provinceCodeTextureNameDict.Add("XZ", "XiZang");
        provinceCodeTextureNameDict.Add("SN", "ShanXi1");
        provinceCodeTextureNameDict.Add("GS", "GanSu");
        provinceCodeTextureNameDict.Add("GH", "QingHai");
        provinceCodeTextureNameDict.Add("NX", "NingXia");
        provinceCodeTextureNameDict.Add("XJ", "XinJiang");
        provinceCodeTextureNameDict.Add("TW", "TaiWan");
        // HK and MO both map to GangAo, so the two codes share one texture.
        provinceCodeTextureNameDict.Add("HK", "GangAo");
        provinceCodeTextureNameDict.Add("MO", "GangAo");
        provinceCodeTextureNameDict.Add("ZJ", "ZheJiang");
	}

	public string ProvinceChineseCharacters(string provinceCode)
	{
		// Removes every double quote, so a code passed with its quotes, such as "BJ", still
		// matches the key BJ.
		provinceCode = provinceCode.Replace("\"", string.Empty);
		// A code missing from the dictionary throws KeyNotFoundException instead of returning a
		// default.
		return TextConverter.UTF8Convert(provinceCodeDict[provinceCode]);
	}
}

using UnityEngine;
using System.Collections.Generic;
using Assets.OO.Script_OO.Culture;

/// <summary>
/// The item page (ItemIfo/ItemInfo_UI/ItemInfo_Controller) that an entry of the equipment, props
/// or skill list opens: it writes the item's icon, name, use level and figures or description to
/// its children Icon, Name, Level, Info and Strengthen (the last for equipment only).
/// </summary>
public class ItemInfoController : MonoBehaviour
{
	void Start()
	{

	}

	void Update()
	{

	}

	/// <summary>
	/// 显示技能信息: name and description from the "Skill" table.
	/// </summary>
	public void SetSkillInfo(SkillTable st)
	{
		List<string> info = SkillTable.GetSkillChineseInfo(st.Name);
		SetInfo(SkillTable.GetSkillIconTex(st.TexName),
			info.Count > 0 ? info[0] : st.Name,
			st.Level,
			info.Count > 1 ? info[1] : string.Empty);
		ShowStrengthen(null);
	}

	/// <summary>
	/// 显示道具信息: name, size and description from the "Props" table.
	/// </summary>
	public void SetPropsInfo(PropsTable pt)
	{
		List<string> info = PropsTable.GetPropsChineseInfo(pt.Name);
		string name = info[0];
		if (info.Count > 2)
		{
			name += " (" + info[2] + ")";
		}
		SetInfo(PropsTable.GetPropsIconTex(pt.TexName), name, pt.Level, info[1]);
		ShowStrengthen(null);
	}

	/// <summary>
	/// 显示装备信息: name and kind (weapon or armour), use level, figures, and the strengthenings
	/// left.
	/// </summary>
	public void SetEquipmentInfo(EquipmentTable et)
	{
		List<string> info = EquipmentTable.GetEquipmentChineseInfo(et.Name, et.Type, et.Level);
		// The name is missing when the table has no such equipment; the kind is always there.
		string name = info.Count > 2 ? info[0] + " (" + info[2] + ")" : et.Name;
		SetInfo(EquipmentTable.GetEquipmentIconTex(et.TexName), name, et.UseLevel, CultureDataController.EquipmentFigures(et));
		ShowStrengthen("可强化次数: " + (et.StrengthenTime - et.StrengthenCount));
	}

	private void SetInfo(Texture icon, string name, int level, string info)
	{
		transform.FindChild("Icon").renderer.material.SetTexture("_MainTex", icon);
		transform.FindChild("Name").GetComponent<SpriteText>().Text = name;
		transform.FindChild("Level").GetComponent<SpriteText>().Text = "使用等级 " + level + "级";
		transform.FindChild("Info").GetComponent<SpriteText>().Text = info;
	}

	/// <summary>
	/// Shows text on the Strengthen line, or hides the line when text is null.
	/// </summary>
	private void ShowStrengthen(string text)
	{
		Transform strengthen = transform.FindChild("Strengthen");
		if (text == null)
		{
			strengthen.localScale = new Vector3(0, 0, 0);
		}
		else
		{
			strengthen.localScale = new Vector3(1, 1, 1);
			strengthen.GetComponent<SpriteText>().Text = text;
		}
	}
}

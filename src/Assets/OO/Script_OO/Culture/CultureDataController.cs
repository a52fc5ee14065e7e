using UnityEngine;
using System.Collections.Generic;
using Assets.InsectsWarGame.Entity;

namespace Assets.OO.Script_OO.Culture
{
	/// <summary>
	/// Builds the "already fitted" bars of the culture pages (the three slots above each list),
	/// from what the active fighter wears.
	/// Each Create*Selected runs right after its *SelectionController has rebuilt its list: it
	/// empties the slots left from the last time, then, for every list entry the fighter wears,
	/// marks the entry in use and puts its icon in a slot (the entry's own DisplaySelected), so
	/// that pressing the entry or the slot's delete takes it off again.
	/// </summary>
	public static class CultureDataController
	{
		/// <summary>
		/// 创建已经装备的装备条
		/// </summary>
		public static void CreateEquipmentSelected()
		{
			Transform ui = GameObject.Find("Culture").transform.Find("Equipment_UI");
			EquipmentSelectedController selected = ui.Find("Equipment_Selected_Controller").GetComponent<EquipmentSelectedController>();
			EquipmentSelectionController selection = ui.Find("Equipment_Selection_Controller").GetComponent<EquipmentSelectionController>();

			if (selected.SelectedGroup != null)
			{
				for (int i = 0; i < selected.SelectedGroup.Count; i++)
				{
					selected.SelectedGroup[i].GetComponent<EquipmentSelected>().HideSelected();
				}
			}
			EquipmentSelectedController.CurrentSelectObj.Clear();

			List<Equipment> fitted = GameInfo.localPlayer.ActiveInsect.WarInsectEquipments;
			for (int i = 0; i < selection.SelectionItem.Count; i++)
			{
				EquipmentSelection entry = selection.SelectionItem[i].transform.Find("Item").GetComponent<EquipmentSelection>();
				for (int j = 0; j < fitted.Count; j++)
				{
					if (fitted[j].Id == entry.ET.Id)
					{
						entry.IsUsingEquipment(true);
						entry.DisplaySelected();
						break;
					}
				}
			}
		}

		/// <summary>
		/// 创建已经选择的道具条
		/// </summary>
		public static void CreatePropsSelected()
		{
			Transform ui = GameObject.Find("Culture").transform.Find("Props_UI");
			PropsSelectedController selected = ui.Find("Props_Selected_Controller").GetComponent<PropsSelectedController>();
			PropsSelectionController selection = ui.Find("Props_Selection_Controller").GetComponent<PropsSelectionController>();

			if (selected.SelectedGroup != null)
			{
				for (int i = 0; i < selected.SelectedGroup.Count; i++)
				{
					selected.SelectedGroup[i].GetComponent<PropsSelected>().HideSelected();
				}
			}
			PropsSelectedController.CurrentSelectObj.Clear();

			List<Props> fitted = GameInfo.localPlayer.ActiveInsect.WarInsectProps;
			for (int i = 0; i < selection.SelectionItem.Count; i++)
			{
				PropsSelection entry = selection.SelectionItem[i].transform.Find("Item").GetComponent<PropsSelection>();
				for (int j = 0; j < fitted.Count; j++)
				{
					if (fitted[j].Id == entry.PT.Id)
					{
						entry.IsUsingEquipment(true);
						entry.DisplaySelected();
						break;
					}
				}
			}
		}

		/// <summary>
		/// 创建已经选择的技能条
		/// </summary>
		public static void CreateSkillSelected()
		{
			Transform ui = GameObject.Find("Culture").transform.Find("Skill_UI");
			SkillSelectedController selected = ui.Find("Skill_Selected_Controller").GetComponent<SkillSelectedController>();
			SkillSelectionController selection = ui.Find("Skill_Selection_Controller").GetComponent<SkillSelectionController>();

			if (selected.SelectedGroup != null)
			{
				for (int i = 0; i < selected.SelectedGroup.Count; i++)
				{
					selected.SelectedGroup[i].GetComponent<SkillSelected>().HideSelected();
				}
			}
			SkillSelectedController.CurrentSelectObj.Clear();

			List<Skills> fitted = GameInfo.localPlayer.ActiveInsect.WarInsectSkills;
			for (int i = 0; i < selection.SelectionItem.Count; i++)
			{
				SkillSelection entry = selection.SelectionItem[i].transform.Find("Item").GetComponent<SkillSelection>();
				for (int j = 0; j < fitted.Count; j++)
				{
					if (fitted[j].Id == entry.ST.Id)
					{
						entry.IsUsingSkill(true);
						entry.DisplaySelected();
						break;
					}
				}
			}
		}

		/// <summary>
		/// 创建已经选择的秘卷条
		/// </summary>
		public static void CreatePeruCanSelected()
		{
			Transform ui = GameObject.Find("Culture").transform.Find("PeruCan_UI");
			PeruCanSelectedController selected = ui.Find("PeruCan_Selected_Controller").GetComponent<PeruCanSelectedController>();
			PeruCanSelectionController selection = ui.Find("PeruCan_Selection_Controller").GetComponent<PeruCanSelectionController>();

			if (selected.SelectedGroup != null)
			{
				for (int i = 0; i < selected.SelectedGroup.Count; i++)
				{
					selected.SelectedGroup[i].GetComponent<PeruCanSelected>().HideSelected();
				}
			}
			PeruCanSelectedController.CurrentSelectObj.Clear();

			List<SecrectSkills> fitted = GameInfo.localPlayer.ActiveInsect.WarInsectSecrectSkills;
			for (int i = 0; i < selection.SelectionItem.Count; i++)
			{
				PeruCanSelection entry = selection.SelectionItem[i].transform.Find("Item").GetComponent<PeruCanSelection>();
				for (int j = 0; j < fitted.Count; j++)
				{
					if (fitted[j].Id == entry.PC.Id)
					{
						entry.IsUsingPeruCan(true);
						entry.DisplaySelected();
						break;
					}
				}
			}
		}

		/// <summary>
		/// An equipment's figures on one line, as the equipment list rows write them: a weapon's
		/// nonzero attack, burst and combo forces; an armour's defence and life and its nonzero
		/// combo, burst and skill rates.
		/// </summary>
		public static string EquipmentFigures(EquipmentTable et)
		{
			string figures = string.Empty;
			if (et.Type == 1)
			{
				if (et.Attack > 0)
				{
					figures += "攻击力： " + et.Attack + " ";
				}
				if (et.BurstingForce > 0)
				{
					figures += "爆杀力： " + et.BurstingForce + " ";
				}
				if (et.BatterForce > 0)
				{
					figures += "连击力： " + et.BatterForce + " ";
				}
			}
			else
			{
				if (et.Defense > 0)
				{
					figures += "防御力： " + et.Defense + " ";
				}
				if (et.Life > 0)
				{
					figures += "生命值： " + et.Life + " ";
				}
				if (et.BattergProbability > 0)
				{
					figures += "连：+ " + et.BattergProbability + "% ";
				}
				if (et.BurstingProbability > 0)
				{
					figures += "爆：+ " + et.BurstingProbability + "% ";
				}
				if (et.SkillsProbability > 0)
				{
					figures += "技：+ " + et.SkillsProbability + "% ";
				}
			}
			return figures.Trim();
		}
	}
}

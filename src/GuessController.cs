using UnityEngine;
using System.Collections.Generic;
using Assets.OO.Script_OO.Culture;

/// <summary>
/// The result panel of a strengthening try (Strengthening_UI's sibling Guess/GuessController).
/// StrengtheningController.ClickDone sets IsFailure from the roll, shows the panel and calls
/// Loading with the equipment as it is after the try; its children Success or Failure, Icon,
/// Name and Info show the outcome.
/// </summary>
public class GuessController : MonoBehaviour
{
	/// <summary>
	/// True when the last try failed (the equipment is unchanged), false when it succeeded.
	/// </summary>
	public bool IsFailure = false;

	void Start()
	{

	}

	void Update()
	{

	}

	/// <summary>
	/// 显示强化结果
	/// </summary>
	public void Loading(EquipmentTable et)
	{
		if (IsFailure)
		{
			transform.FindChild("Success").localScale = new Vector3(0, 0, 0);
			transform.FindChild("Failure").localScale = new Vector3(1, 1, 1);
		}
		else
		{
			transform.FindChild("Success").localScale = new Vector3(1, 1, 1);
			transform.FindChild("Failure").localScale = new Vector3(0, 0, 0);
		}

		transform.FindChild("Icon").renderer.material.SetTexture("_MainTex", EquipmentTable.GetEquipmentIconTex(et.TexName));
		List<string> info = EquipmentTable.GetEquipmentChineseInfo(et.Name, et.Type, et.Level);
		transform.FindChild("Name").GetComponent<SpriteText>().Text = info.Count > 2 ? info[0] : et.Name;
		transform.FindChild("Info").GetComponent<SpriteText>().Text = CultureDataController.EquipmentFigures(et);
	}
}

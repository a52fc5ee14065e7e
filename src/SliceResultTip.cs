/*
 * Shows the result of a slice as a short popup. Start hides all eight display objects, then by
 * SliceStarType shows one number label with SliceCount plus the x and type sprites, or, for a
 * purple star, a skill tip or skill icon. StartWave then scales the object from 1.2 to TargetScale
 * in 0.24 s and calls Disappear, which plays a sound and fades the object out. SliceCount,
 * SliceStarType, Wst and IsRandomWst must be set before Start runs.
 */
using UnityEngine;
using InsectsWarGame.ObjectScript;

public class SliceResultTip : MonoBehaviour
{
	private int _sliceCount;
	
	public GameObject number1;
	public GameObject number2;
	public GameObject number3;
	public GameObject type;
	public GameObject x;
	public GameObject skill;
	public GameObject skilltip;
	public GameObject skilltype;
	private StarType _sliceStarType;
	
	public int SliceCount {
		get {
			return _sliceCount;
		}
		set {
			_sliceCount = value;
		}
	}
	
	public StarType SliceStarType {
		get {
			return _sliceStarType;
		}
		set {
			_sliceStarType = value;
		}
	}
	
	public Vector3 TargetScale {
		get ;
		set ;
	}
	
	public WST Wst {
		get ;
		set ;
	}
	
	public bool IsRandomWst {
		get ;
		set ;
	}
	
	public void StartWave ()
	{
		gameObject.transform.localScale = new Vector3 (1.2f, 1.2f, 1f);
		// Disappear is found by name as the tween's oncomplete message.
		iTween.ScaleTo (gameObject, iTween.Hash ("scale", TargetScale, "time", 0.24f, "easetype", Wave, "oncomplete", "Disappear"));
	}
	
	/// <summary>
	/// Ease used by both the wave and the fade.
	/// </summary>
	public iTween.EaseType Wave = iTween.EaseType.linear;
	void Disappear ()
	{
		Sound.Instance.PlayOneShot ("Sounds/StarSlice/pu");
		// Waits 0.8 s, then fades to alpha 0 over 0.5 s; the object itself is not destroyed here.
		iTween.FadeTo (gameObject, iTween.Hash ("alpha", 0, "time", 0.5f, "delay", 0.8f, "easetype", Wave));
	}
	
	void Over ()
	{
		
		Destroy (gameObject);
	}
	// Use this for initialization
	void Start ()
	{
		x.SetActiveRecursively (false);
		type.SetActiveRecursively (false);
		number1.SetActiveRecursively (false);
		number2.SetActiveRecursively (false);
		number3.SetActiveRecursively (false);
		skill.SetActiveRecursively (false);
		skilltip.SetActiveRecursively (false);
		skilltype.SetActiveRecursively(false);
		switch (_sliceStarType) {
		case StarType.BlueStar:
			number1.SetActiveRecursively (true);
			number1.GetComponent<SpriteText> ().Text = _sliceCount.ToString ();
			iTween.FadeTo (number1, 0.9f, 0f);
			break;
		case StarType.RedStar:
			number2.SetActiveRecursively (true);
			number2.GetComponent<SpriteText> ().Text = _sliceCount.ToString ();
			iTween.FadeTo (number2, 0.9f, 0f);
			break;
		case StarType.GreenStar:
			number3.SetActiveRecursively (true);
			number3.GetComponent<SpriteText> ().Text = _sliceCount.ToString ();
			iTween.FadeTo (number3, 0.9f, 0f);
			break;
		case StarType.PurpleStar:
			// Counts 1 to 4 pick frames 0 to 3; for example, 3 picks frame 2.
			if (_sliceCount <= 4) {
				skilltip.SetActiveRecursively (true);
				skilltip.GetComponent<PackedSprite> ().PlayAnim (_sliceCount - 1);
			} else {
				// Above 4, frame 3 is reused when the skill is random or not set (WST.None).
				// Otherwise the specific skill icon is shown.
				if (IsRandomWst || Wst == WST.None) {
					skilltip.SetActiveRecursively (true);
					skilltip.GetComponent<PackedSprite> ().PlayAnim (3);
				} else {
					skilltype.SetActiveRecursively (true);
					skilltype.GetComponent<PackedSprite> ().PlayAnim (GetSkillTypeIndex (Wst));
				}
			}
			iTween.FadeTo (skilltip, 0.9f, 0f);
			break;
		}

		// Blue, red and green stars share the x and type sprites; the frame is the star type's
		// numeric value.
		if (_sliceStarType != StarType.PurpleStar) {
			x.SetActiveRecursively (true);
			iTween.FadeTo (x, 0.9f, 0f);
			type.SetActiveRecursively (true);
			iTween.FadeTo (type, 0.9f, 0f);
			x.GetComponent<PackedSprite> ().PlayAnim ((int)_sliceStarType);
			type.GetComponent<PackedSprite> ().PlayAnim ((int)_sliceStarType);
		}
		
		
		StartWave ();
		
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		
	}
	
	/// <summary>
	/// Gets the type of the skill.
	/// </summary>
	/// <returns>
	/// The skill type index.
	/// </returns>
	/// <param name='wst'>
	/// Wst.
	/// </param>
	private int GetSkillTypeIndex (WST wst)
	{
		// Values not listed, such as WST.None, fall back to 0, the same frame as
		// DemonicPossession.
		int _index = 0;
		switch (wst) {
		case WST.DemonicPossession:
			_index = 0;
			break;
		case WST.HighlyToxic:
			_index = 3;
			break;
		case WST.Vampire:
			_index = 8;
			break;
		case WST.Disperse:
			_index = 1;
			break;
		case WST.Heal:
			_index = 2;
			break;
		case WST.Rebound:
			_index = 4;
			break;
		case WST.Regeneration:
			_index = 5;
			break;
		case WST.SupperCrit:
			_index = 7;
			break;
		case WST.Shield:
			_index = 6;
			break;
		case WST.AlternatusSpecialSkill:
			_index = 9;
			break;
		case WST.ButterflySpecialSkill:
			_index = 10;
			break;
		case WST.LocustSpecialSkill:
			_index = 11;
			break;
		case WST.MantisSpecialSkill:
			_index = 12;
			break;
		case WST.ScorpionSpecialSkill:
			_index = 13;
			break;
		case WST.WaspSpecialSkill:
			_index = 14;
			break;
		}
		return _index;
	}
}

/*
 * Builds a clickable panel of up to three secret ability slots for the local player's active
 * insect. Start copies the insect's non-SAENONE skills into a snapshot list, puts the panel just
 * past the left or right screen edge, slides each slot's five children 50 units inward and
 * schedules a fade of each slot's NX03 child. Update raycasts on each left click, and a hit on a
 * slot's NX03 spends that slot once: the slot slides back out, its ability is pushed onto
 * StarSliceEngine's SecretAbilityStack and is removed from the player's fitted skills. Slot index
 * i ties together SA01/SA02/SA03, SAT[i], SAUsed[i] and _temp_secret_abilitys[i].
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SecretAbility : MonoBehaviour
{
	/// <summary>
	/// Slot roots; each must have children named NX01 to NX05, looked up by name in Start, the Hide
	/// and ShowWordTip methods, and Update.
	/// </summary>
	public GameObject SA01;
	public GameObject SA02;
	public GameObject SA03;
	/// <summary>
	/// Easing used for every slide in and out.
	/// </summary>
	public iTween.EaseType AppearType = iTween.EaseType.linear;
	/// <summary>
	/// With Left true, slots slide in by +50 on x and out by -50; with Left false, both signs flip.
	/// </summary>
	public bool Left = true;
	/// <summary>
	/// Overwritten in Start with the number of collected abilities.
	/// </summary>
	private int SACount = 3;
	/// <summary>
	/// Holds each slot's ability as an int, the form GetSecretAbilityIcon takes.
	/// </summary>
	private int[] SAT= new int[3];
	/// <summary>
	/// Set on the first accepted click of a slot, so later clicks on that slot are ignored.
	/// </summary>
	private bool[] SAUsed = new bool[3];
 
	public GameObject StarSlice;
	private bool have_sas = false;
	/// <summary>
	/// SAE00 to SAE07 cast to ints 0 to 7, which GetSecretAbilityIcon maps to icon names; SAENONE
	/// marks an empty skill and is filtered out in Start.
	/// </summary>
	public enum SecretAbilityType
	{
		SAE00,
		SAE01,
		SAE02,
		SAE03,
		SAE04,
		SAE05,
		SAE06, // lucky
		SAE07,
		SAENONE,// for null secret ability
	}
	/// <summary>
	/// Snapshot of the insect's abilities in list order; its index is the slot index, and it is not
	/// shrunk when an ability is removed, so later clicks still find their ability.
	/// </summary>
	private List<SecretAbilityType> _temp_secret_abilitys = new List<SecretAbilityType>();
	void Start()
	{
		// Kept so Update can reach the StarSliceEngine stack.
		this.StarSlice = GameObject.Find("StarSlice").gameObject;
		have_sas = false;
		_temp_secret_abilitys.Clear(); 
		for(int i = 0 ; i < GameInfo.localPlayer.ActiveInsect.WarInsectSecrectSkills.Count; ++i)
		{
			if(GameInfo.localPlayer.ActiveInsect.WarInsectSecrectSkills[i].SecrectSkillType!=SecretAbilityType.SAENONE)
			{
				if(!have_sas)
					have_sas = true;
				this._temp_secret_abilitys.Add(GameInfo.localPlayer.ActiveInsect.WarInsectSecrectSkills[i].SecrectSkillType);
			}			
		}
		
		// If no abilities were found, SACount is 0 and the slot loops below do nothing.
		this.SACount = this._temp_secret_abilitys.Count;
		
		if(!have_sas)
		{
			// Deactivates the panel, but the rest of Start still runs.
			this.gameObject.SetActiveRecursively(false);
		}
		for(int i = 0 ; i < SACount; ++i)
		{
			SAT[i]=  (int)this._temp_secret_abilitys[i];
		}		
		#region show by position. end on left
		// With Left true, screen point (0,0,0) becomes a world point and is shifted 49 units
		// further left, so the panel starts just beyond the left edge; with Left false, the point
		// at Screen.width is shifted 49 units right. Only x changes.
		Vector3 v_temp = Left?new Vector3(0, 0, 0):new Vector3(Screen.width, 0, 0 );
		v_temp = Camera.main.ScreenToWorldPoint(v_temp);
		v_temp = Left?(v_temp+new Vector3(-49, 0, 0)):(v_temp+new Vector3(49, 0, 0));
		this.gameObject.transform.position = new Vector3(v_temp.x, this.gameObject.transform.position.y, this.gameObject.transform.position.z);
		#endregion
		
		// Slots get staggered NX03 fades at 3.0, 3.2 and 3.4 seconds.
		for(int i = 0; i < SACount; ++i)
		{
			GameObject go1 = null;
			GameObject go2 = null;
			GameObject go3 = null;
			GameObject go4 = null;
			GameObject go5 = null;
			switch(i)
			{
			case 0 :
			{
				this.Invoke("Hide0", 3.0f);
				go1 = this.SA01.transform.FindChild("NX01").gameObject;
				go2 = this.SA01.transform.FindChild("NX02").gameObject;
				go3 = this.SA01.transform.FindChild("NX03").gameObject;
				go4 = this.SA01.transform.FindChild("NX04").gameObject;
				go5 = this.SA01.transform.FindChild("NX05").gameObject;
				// For example, SAT[0] = 6 loads the texture "SAIcon/XingYun". The NX05 child
				// starts hidden; ShowWordTip0 reactivates it.
				go4.renderer.material.mainTexture = Resources.Load("SAIcon/"+SecretAbility.GetSecretAbilityIcon(this.SAT[0])) as Texture;
				go5.SetActiveRecursively(false);
				break;
			}
				case 1:
			{
				this.Invoke("Hide1", 3.2f);
				go1 = this.SA02.transform.FindChild("NX01").gameObject;
				go2 = this.SA02.transform.FindChild("NX02").gameObject;
				go3 = this.SA02.transform.FindChild("NX03").gameObject;
				go4 = this.SA02.transform.FindChild("NX04").gameObject;
				go5 = this.SA02.transform.FindChild("NX05").gameObject;
				go4.renderer.material.mainTexture = Resources.Load("SAIcon/"+SecretAbility.GetSecretAbilityIcon(this.SAT[1])) as Texture;
				go5.SetActiveRecursively(false);
				break;
			}
			case 2:
			{
				this.Invoke("Hide2", 3.4f);
				go1 = this.SA03.transform.FindChild("NX01").gameObject;
				go2 = this.SA03.transform.FindChild("NX02").gameObject;
				go3 = this.SA03.transform.FindChild("NX03").gameObject;
				go4 = this.SA03.transform.FindChild("NX04").gameObject;
				go5 = this.SA03.transform.FindChild("NX05").gameObject;
				go4.renderer.material.mainTexture = Resources.Load("SAIcon/"+SecretAbility.GetSecretAbilityIcon(this.SAT[2])) as Texture;
				go5.SetActiveRecursively(false);
				break;
			}
			default:break;
			}
			
			
			// NX01 moves at once over 0.5 s; NX02 to NX05 wait 0.5 s, then take 1, 2, 1.5 and 1.5
			// s.
			iTween.MoveTo(go1,iTween.Hash(
			"position", new Vector3((Left?(go1.transform.position.x+50):(go1.transform.position.x-50)),go1.transform.position.y,go1.transform.position.z),
			"time",0.5,
			"delay",0f,
			"easetype",AppearType));		
			iTween.MoveTo(go2,iTween.Hash(
			"position", new Vector3((Left?(go2.transform.position.x+50):(go2.transform.position.x-50)),go2.transform.position.y,go2.transform.position.z),
			"time",1,
			"delay",0.5f,
			"easetype",AppearType));		
			iTween.MoveTo(go3,iTween.Hash(
			"position", new Vector3((Left?(go3.transform.position.x+50):(go3.transform.position.x-50)),go3.transform.position.y,go3.transform.position.z),
			"time",2,
			"delay",0.5f,
			"easetype",AppearType));		
			iTween.MoveTo(go4,iTween.Hash(
			"position", new Vector3((Left?(go4.transform.position.x+50):(go4.transform.position.x-50)),go4.transform.position.y,go4.transform.position.z),
			"time",1.5,
			"delay",0.5f,
			"easetype",AppearType));		
			iTween.MoveTo(go5,iTween.Hash(
			"position", new Vector3((Left?(go5.transform.position.x+50):(go5.transform.position.x-50)),go5.transform.position.y,go5.transform.position.z),
			"time",1.5,
			"delay",0.5f,
			"easetype",AppearType));
		}
	}
	/// <summary>
	/// Started by Invoke from Start; fades the slot's NX03 to alpha 0.1 over 0.5 s.
	/// </summary>
	private void Hide0()
	{
		GameObject go3 = this.SA01.transform.FindChild("NX03").gameObject;
		iTween.FadeTo(go3, 0.1f, 0.5f);
	}
	private void ShowWordTip0()
	{
		GameObject go5 = this.SA01.transform.FindChild("NX05").gameObject;
		go5.SetActiveRecursively(true);
	}
	private void Hide1()
	{
		GameObject go3 = this.SA02.transform.FindChild("NX03").gameObject;
		iTween.FadeTo(go3, 0.1f, 0.5f);
	}
	private void ShowWordTip1()
	{
		GameObject go5 = this.SA02.transform.FindChild("NX05").gameObject;
		go5.SetActiveRecursively(true);
	}
	private void Hide2()
	{
		GameObject go3 = this.SA03.transform.FindChild("NX03").gameObject;
		iTween.FadeTo(go3, 0.1f, 0.5f);
	}
	private void ShowWordTip2()
	{
		GameObject go5 = this.SA03.transform.FindChild("NX05").gameObject;
		go5.SetActiveRecursively(true);
	}
	/// <summary>
	/// Handles only the first fitted skill matching sat, and then only the first matching entry in
	/// the player's skill list. That entry is unfitted, unlinked from the insect (WarInsectID -1)
	/// and loses 20 stars, clamped at 0: 50 becomes 30 and 15 becomes 0. If there is no match,
	/// nothing changes.
	/// </summary>
	private void RemoveSecretAbility(SecretAbilityType sat)
	{
		// remove from ActiveInsect.WarInsectSecrectSkills
		for(int i = 0 ; i < GameInfo.localPlayer.ActiveInsect.WarInsectSecrectSkills.Count; ++i )
		{
			if(GameInfo.localPlayer.ActiveInsect.WarInsectSecrectSkills[i].SecrectSkillType ==sat)
			{
				// change the attribute of player's
				for(int k =0 ; k < GameInfo.localPlayer.SecrectSkills.Count; ++k)
				{
					if(GameInfo.localPlayer.SecrectSkills[k].SecrectSkillType == sat)
					{						
						GameInfo.localPlayer.SecrectSkills[k].Fitted=0;
						GameInfo.localPlayer.SecrectSkills[k].WarInsectID= -1;
						GameInfo.localPlayer.SecrectSkills[k].StarCount-= 20;
						if (GameInfo.localPlayer.SecrectSkills[k].StarCount<0)
							GameInfo.localPlayer.SecrectSkills[k].StarCount =0;
						break;
					}
				}
				// remove from GameInfo.localPlayer.ActiveInsect.WarInsectSecrectSkills
				GameInfo.localPlayer.ActiveInsect.WarInsectSecrectSkills.RemoveAt(i);
				break;
			}			
		}	
	}
	void Update ()
	{
		if(Input.GetMouseButtonDown(0))
		{
			// Casts from the main camera through the click point; only NX03 colliders act, and the
			// collider's parent name picks the slot.
			Ray ray = Camera.mainCamera.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			
			// if object hit
			if (Physics.Raycast (ray, out hit)) {
				// Always true; each branch below also needs its slot not to have been used yet.
				bool param_ec = true;
				if(hit.collider.name=="NX03")
				{					
					if(hit.collider.gameObject.transform.parent.gameObject.name=="SA01")
					{
						//put this sa01 to Left side , it is offside to show up
						if(param_ec && !SAUsed[0])
						{
							SAUsed[0] = true;
							Debug.Log("Click SA01");
							GameObject go = this.SA01.transform.FindChild("NX04").gameObject;
							iTween.FadeTo(go, 0.0f, 0.5f);
							// The icon fades out over 0.5 s while the whole slot waits 1 s, then
							// slides 50 units back off screen in 0.5 s.
							iTween.MoveTo(this.SA01,iTween.Hash(
							"position", new Vector3((Left?(SA01.transform.position.x-50):(SA01.transform.position.x+50)),SA01.transform.position.y,this.SA01.transform.transform.position.z),
							"time",0.5f,
							"delay",1f,
							"easetype",AppearType));
							// The ability is pushed before it is removed, and both read the
							// unchanged snapshot entry for this slot.
							StarSlice.GetComponent<StarSliceEngine>().SecretAbilityStack.Push(this._temp_secret_abilitys[0]);
							this.RemoveSecretAbility(this._temp_secret_abilitys[0]);
						}
					}else if(hit.collider.gameObject.transform.parent.gameObject.name=="SA02")
					{
						//put this sa02 to Left side , it is offside to show up
						if(param_ec && !SAUsed[1])
						{
							SAUsed[1] = true;
							Debug.Log("Click SA02");
							GameObject go = this.SA02.transform.FindChild("NX04").gameObject;
							iTween.FadeTo(go, 0.0f, 0.5f);
							iTween.MoveTo(this.SA02,iTween.Hash(
							"position", new Vector3((Left?(SA02.transform.position.x-50):(SA02.transform.position.x+50)),SA02.transform.position.y,this.SA02.transform.transform.position.z),
							"time",0.5f,
							"delay",1f,
							"easetype",AppearType));
							StarSlice.GetComponent<StarSliceEngine>().SecretAbilityStack.Push(this._temp_secret_abilitys[1]);
							this.RemoveSecretAbility(this._temp_secret_abilitys[1]);
						}
					}else if(hit.collider.gameObject.transform.parent.gameObject.name=="SA03")
					{
						//put this sa03 to Left side , it is offside to show up
						if(param_ec && !SAUsed[2])
						{
							SAUsed[2] = true;
							Debug.Log("Click SA03");
							GameObject go = this.SA03.transform.FindChild("NX04").gameObject;
							iTween.FadeTo(go, 0.0f, 0.5f);
							iTween.MoveTo(this.SA03,iTween.Hash(
							"position", new Vector3((Left?(SA03.transform.position.x-50):(SA03.transform.position.x+50)),SA03.transform.position.y,this.SA03.transform.transform.position.z),
							"time",0.5f,
							"delay",1f,
							"easetype",AppearType));
							StarSlice.GetComponent<StarSliceEngine>().SecretAbilityStack.Push(this._temp_secret_abilitys[2]);
							this.RemoveSecretAbility(this._temp_secret_abilitys[2]);
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Maps ints 0 to 7 to icon resource names under SAIcon; any other value returns string.Empty.
	/// </summary>
	public static string GetSecretAbilityIcon(int sat)
	{
		string temp_str = string.Empty;
		switch(sat)
		{
		case 0:
		{
			temp_str+="DuoChong";break;
		}
		case 1:
		{
			temp_str+= "JianSu";break;
		}
		case 2:
		{
			temp_str+= "ZhuGong";break;
		}
		case 3:
		{
			temp_str+= "BaoZhu";break;
		}
		case 4:
		{
			temp_str+= "LianZhu";break;
		}
		case 5:
		{
			temp_str+= "JiZhu";break;
		}
		case 6:
		{
			temp_str+= "XingYun";break;
		}
		case 7:
		{
			temp_str+= "ZengFu";break;
		}
		default: break;
		}
		
		return temp_str;
	}
	/// <summary>
	/// Returns a display name for each enum member, including SAENONE; a value outside the enum
	/// returns string.Empty.
	/// </summary>
	public static string GetSAChianeseName(SecretAbilityType sat)
	{
		string temp_str = string.Empty;
		switch(sat)
		{
		case SecretAbilityType.SAE00:
		{
			temp_str+="多重";break;
		}
		case SecretAbilityType.SAE01:
		{
			temp_str+="减速";break;
		}
		case SecretAbilityType.SAE02:
		{
			temp_str+="攻助";break;
		}
		case SecretAbilityType.SAE03:
		{
			temp_str+="爆助";break;
		}
		case SecretAbilityType.SAE04:
		{
			temp_str+="连助";break;
		}
		case SecretAbilityType.SAE05:
		{
			temp_str+="技助";break;
		}
		case SecretAbilityType.SAE06:
		{
			temp_str+="幸运";break;
		}
		case SecretAbilityType.SAE07:
		{
			temp_str+="增幅";break;
		}
		case SecretAbilityType.SAENONE:
		{
			temp_str+="无";break;
		}		
		}
		return temp_str;
	}
}

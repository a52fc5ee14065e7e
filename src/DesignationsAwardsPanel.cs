/*
 * Shows a designation award panel for the designation held in DT. Start turns on four fixed
 * objects, hides the first 18 entries of NAMES, writes DT to the local player's active insect and
 * reveals that designation's child. It then slides the panel in with iTween. When the slide ends,
 * iTween calls Stop, which schedules SetOver three seconds later, so Over turns true about 3.8
 * seconds after Start and other code can poll it to know the panel has finished.
 */
using UnityEngine;

public class DesignationsAwardsPanel : MonoBehaviour {
	public DesignationsType DT;
	public GameObject GameObject0;
	public GameObject GameObject1;
	public GameObject GameObject2;
	public GameObject GameObject3;
	/// <summary>
	/// Starts empty, but Start indexes entries 0 to 17, so at least 18 objects must be assigned in
	/// the Inspector before the panel starts or the loop throws.
	/// </summary>
	public GameObject[] NAMES = new GameObject[0];
	// Use this for initialization
	void Start () {
		GameObject0.SetActiveRecursively(true);
		GameObject1.SetActiveRecursively(true);
		GameObject2.SetActiveRecursively(true);
		GameObject3.SetActiveRecursively(true);
		// Hides every name object first; if the child revealed below is also in NAMES, calling
		// SetTargetDT after this loop is what leaves it visible.
		for (int i = 0; i < 18; i++)
		{
			NAMES[i].SetActiveRecursively(false);
		}
		SetTargetDT(true);
		// Slides to (0, -20) over 0.8 seconds with spring easing, keeping the current local z;
		// "oncomplete" names Stop, which iTween calls by message on this object when the tween
		// ends.
		iTween.MoveTo(this.gameObject,iTween.Hash("position", new Vector3(0f, -20f,gameObject.transform.localPosition.z),"time",0.8f,"easetype",iTween.EaseType.spring,
			"oncomplete","Stop"));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Writes DT into GameInfo.localPlayer.ActiveInsect.DesignationsType and sets the matching
	/// child active or inactive according to showorvisible. Child names do not follow enum order:
	/// DT000 maps to "A3", DT001 to "A17" and DT008 to "A0". A DT outside DT000 to DT017 falls to
	/// default and changes nothing, not even the player's designation.
	/// </summary>
	private void SetTargetDT(bool showorvisible)
	{
		switch (DT)
		{
			case DesignationsType.DT000:
				GameInfo.localPlayer.ActiveInsect.DesignationsType = DesignationsType.DT000;
				transform.FindChild("A3").gameObject.SetActiveRecursively(showorvisible);
				break;
			case DesignationsType.DT001:
				GameInfo.localPlayer.ActiveInsect.DesignationsType = DesignationsType.DT001;
				transform.FindChild("A17").gameObject.SetActiveRecursively(showorvisible);
				break;
			case DesignationsType.DT002:
				GameInfo.localPlayer.ActiveInsect.DesignationsType = DesignationsType.DT002;
				transform.FindChild("A14").gameObject.SetActiveRecursively(showorvisible);
				break;
			case DesignationsType.DT003:
				GameInfo.localPlayer.ActiveInsect.DesignationsType = DesignationsType.DT003;
				transform.FindChild("A16").gameObject.SetActiveRecursively(showorvisible);
				break;
			case DesignationsType.DT004:
				GameInfo.localPlayer.ActiveInsect.DesignationsType = DesignationsType.DT004;
				transform.FindChild("A10").gameObject.SetActiveRecursively(showorvisible);
				break;
			case DesignationsType.DT005:
				GameInfo.localPlayer.ActiveInsect.DesignationsType = DesignationsType.DT005;
				transform.FindChild("A4").gameObject.SetActiveRecursively(showorvisible);
				break;
			case DesignationsType.DT006:
				GameInfo.localPlayer.ActiveInsect.DesignationsType = DesignationsType.DT006;
				transform.FindChild("A12").gameObject.SetActiveRecursively(showorvisible);
				break;
			case DesignationsType.DT007:
				GameInfo.localPlayer.ActiveInsect.DesignationsType = DesignationsType.DT007;
				transform.FindChild("A7").gameObject.SetActiveRecursively(showorvisible);
				break;
			case DesignationsType.DT008:
				GameInfo.localPlayer.ActiveInsect.DesignationsType = DesignationsType.DT008;
				transform.FindChild("A0").gameObject.SetActiveRecursively(showorvisible);
				break;
			case DesignationsType.DT009:
				GameInfo.localPlayer.ActiveInsect.DesignationsType = DesignationsType.DT009;
				transform.FindChild("A15").gameObject.SetActiveRecursively(showorvisible);
				break;
			case DesignationsType.DT010:
				GameInfo.localPlayer.ActiveInsect.DesignationsType = DesignationsType.DT010;
				transform.FindChild("A1").gameObject.SetActiveRecursively(showorvisible);
				break;
			case DesignationsType.DT011:
				GameInfo.localPlayer.ActiveInsect.DesignationsType = DesignationsType.DT011;
				transform.FindChild("A9").gameObject.SetActiveRecursively(showorvisible);
				break;
			case DesignationsType.DT012:
				GameInfo.localPlayer.ActiveInsect.DesignationsType = DesignationsType.DT012;
				transform.FindChild("A6").gameObject.SetActiveRecursively(showorvisible);
				break;
			case DesignationsType.DT013:
				GameInfo.localPlayer.ActiveInsect.DesignationsType = DesignationsType.DT013;
				transform.FindChild("A8").gameObject.SetActiveRecursively(showorvisible);
				break;
			case DesignationsType.DT014:
				GameInfo.localPlayer.ActiveInsect.DesignationsType = DesignationsType.DT014;
				transform.FindChild("A11").gameObject.SetActiveRecursively(showorvisible);
				break;
			case DesignationsType.DT015:
				GameInfo.localPlayer.ActiveInsect.DesignationsType = DesignationsType.DT015;
				transform.FindChild("A13").gameObject.SetActiveRecursively(showorvisible);
				break;
			case DesignationsType.DT016:
				GameInfo.localPlayer.ActiveInsect.DesignationsType = DesignationsType.DT016;
				transform.FindChild("A2").gameObject.SetActiveRecursively(showorvisible);
				break;
			case DesignationsType.DT017:
				GameInfo.localPlayer.ActiveInsect.DesignationsType = DesignationsType.DT017;
				transform.FindChild("A5").gameObject.SetActiveRecursively(showorvisible);
				break;
			default:
				break;
		}
	}
	
	private void Stop()
	{
		// Keeps the panel up three more seconds after the slide ends before raising Over.
		Invoke("SetOver",3f);
	}
	
	private void SetOver()
	{
		Over = true;
	}
	
	public bool Over {get; set;}
}

/*
 * While IsStop is set, each frame resets the scale of JWin's "rightRounded" child to 1. StartMove
 * flags the WinBarHandle on the given object and on JWin's "move" child. After a 0.5 second delay
 * it slides the object 78 units right over 2 seconds, ending with a "Destory" callback.
 */
using UnityEngine;

public class JWinHandle : MonoBehaviour {
			
		public bool IsStop = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
				if (IsStop) {
						GameObject re = GameObject.Find ("JWin").gameObject;
						re.transform.FindChild ("rightRounded").gameObject.transform.localScale = new Vector3 (1, 1, 1);		
				}
	}
	
	private void StartMove(GameObject move)
	{
		move.GetComponent<WinBarHandle>().IsMoveTo = true;  
		GameObject.Find("JWin").gameObject.transform.FindChild("move").gameObject.GetComponent<WinBarHandle>().IsMoveTo = true; 
		iTween.MoveTo(move,iTween.Hash("position",new Vector3(move.transform.position.x + 78, move.transform.position.y, move.transform.position.z),"delay",0.5f,"time",2f,"easetype",iTween.EaseType.easeInOutQuad,
			"oncomplete","Destory","oncompleteparams",move));
	}
}

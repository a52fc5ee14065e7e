/*
 * Slides a game-over help panel to (0, -105) and offers two exits that set SceneInfo.JumpType, 1
 * for GoQH and 2 for GoShop, before calling Jump on the ControlEngine of the object named
 * "Camera".
 */
using UnityEngine;
using Assets.OO.Script_OO.Culture;

public class GameOverHelp : MonoBehaviour {
	// Use this for initialization
	void Start () {
		  iTween.MoveTo(this.gameObject,iTween.Hash("position",new Vector3(0f, -105f,gameObject.transform.localPosition.z),"time",0.8f,"easetype",iTween.EaseType.spring));
	}
	
	// Update is called once per frame
	void Update () {
	}

	private void GoQH()
	{
		SceneInfo.JumpType = 1;
		GameObject.Find("Camera").GetComponent<ControlEngine>().Jump();
	}
	
	private void GoShop()
	{
		SceneInfo.JumpType = 2;
		GameObject.Find("Camera").GetComponent<ControlEngine>().Jump();
	}
}

/*
 * On start, scales the Stage object's x by (width/960)/(height/640), so a 960x640 layout fills the
 * screen; 1136x640 gives 1.183.
 */
using UnityEngine;

public class ScreenFit : MonoBehaviour{
	// Use this for initialization
	void Start () {
		SolutionFit();
	}
	
	private void SolutionFit()
	{
		GameObject gameObj = GameObject.Find("Stage");
		float width = Camera.main.GetScreenWidth();
		float height = Camera.main.GetScreenHeight();
		gameObj.transform.localScale = new Vector3(width / 960.0f / (height / 640.0f), gameObj.transform.localScale.y , gameObj.transform.localScale.z);
	}
}

/*
 * Floats an action tip 50 units upward over 0.5 seconds with easeOutBack, then passes the same
 * object to DestoryActionTip through iTween's completion callback to destroy it.
 */
using UnityEngine;

public class InsectWarActionTip : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void DestoryActionTip(GameObject obj)
	{
		Destroy(obj);	
	}
	
	private void MoveUp(GameObject obj)
	{
		iTween.MoveTo(obj, iTween.Hash("position",new Vector3(obj.transform.position.x, obj.transform.position.y + 50, obj.transform.position.z),"time",0.5f,"easetype",iTween.EaseType.easeOutBack, 
			"oncomplete","DestoryActionTip","oncompleteparams",obj));
	}
}

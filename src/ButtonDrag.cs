/*
 * Drags the object with the mouse in screen space. On mouse-down it stores the gap between the
 * object's screen point and the pointer in offset. Each later drag event moves the object so that
 * this gap stays the same, and keeps its depth from cam.
 */
using UnityEngine;

public class ButtonDrag : MonoBehaviour {
	public Camera cam;
	Vector3 offset;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void MouseDrag()
	{
		if(Event.current.type==EventType.MouseDown)
		{
			Vector3 pos=Input.mousePosition;
			Vector3 cpos=cam.WorldToScreenPoint(transform.position);
			offset=cpos-pos;
		}
		if(Event.current.type==EventType.MouseDrag)
		{
			Vector3 cpos=cam.WorldToScreenPoint(transform.position);
			Vector3 curscreenposition=new Vector3(Input.mousePosition.x+offset.x,Input.mousePosition.y+offset.y,cpos.z);
			transform.localPosition=cam.ScreenToWorldPoint(curscreenposition);
			
		}
	}
	void OnGUI()
	{
		MouseDrag();
	}
}

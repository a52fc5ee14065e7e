/*
 * Handles mouse input with raycasts against the scene's colliders. TestPS turns a left-click on an
 * object into a pixel position in that object's main texture and logs the alpha found there.
 * DragPS moves the clicked object to the mouse's world point plus an offset. OnGUI calls TestDrag
 * once per GUI event, and TestDrag tests each event for mouse-down and drag.
 */
using UnityEngine;

public class ButtonController : MonoBehaviour {
	public Camera cam;
	public UIButton B_Store;
	public UIButton B_Store1;
	public PackedSprite PS;
	Vector3 offset;
	Vector3 screenSpace;
	
	// Use this for initialization
	void Start () {
	
	}
	// Update is called once per frame
	void Update () {
			
	}
	void TestPS()
	{
		RaycastHit hit;
        hit = new RaycastHit();
        Ray ray=cam.ScreenPointToRay(Input.mousePosition);
        // Only a left-button press this frame that also hits a collider goes on. The hit object is
        // then fetched again by name through GameObject.Find, so if several objects share that
        // name a different one may be found.
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(ray,out hit))
        {
            Vector3 pos2=camera.ScreenToWorldPoint(Input.mousePosition);    //屏幕坐标鼠标世界坐标
			Vector3 obj2=GameObject.Find(hit.collider.gameObject.name).transform.position;   //存储游戏物体的位置
			Debug.Log("按钮屏幕坐标: " + obj2);     //按下物体的位置      
            Debug.Log("鼠标屏幕坐标: " + pos2);	
			Texture2D tex2=(Texture2D)GameObject.Find(hit.collider.gameObject.name).transform.renderer.material.GetTexture("_MainTex");  //得到游戏物体的图片数据
			float tempx=Mathf.Abs(obj2.x);
			float tempy=Mathf.Abs(obj2.y);
			float temp=73;
			float temp2=29;
			// Texture size is divided by the fixed divisors 73 and 29 to give texels per world
			// unit; for example, a 146-pixel-wide texture gives texratiow = 2.
			float texratiow=tex2.width/temp;   //sprite的宽度
			float texratioh=tex2.height/temp2;	  //sprite的高度	
			int co=0;
			int co2=0;
            // The quadrant of the object's position decides how the mouse's distance from it is
            // measured with absolute values. For example, an object at (2,3), a mouse at (2.5,3.5)
            // and texratiow 2 give co = 1 and co2 = 1. An object with x or y exactly 0 matches no
            // branch, so co and co2 stay 0.
            if(obj2.x<0 && obj2.y<0 )
			{//第三象限
				co=(int)((tempx-Mathf.Abs(pos2.x))*texratiow);
				co2=(int)((tempy-Mathf.Abs(pos2.y))*texratiow);
				
			}
			if(obj2.x>0 && obj2.y>0 )
			{//第一象限
				co=(int)((Mathf.Abs(pos2.x)-tempx)*texratiow);
				co2=(int)((Mathf.Abs(pos2.y)-tempy)*texratiow);
			}
			if(obj2.x<0 && obj2.y>0 )
			{//第二象限
				co=(int)((tempx-Mathf.Abs(pos2.x))*texratiow);
				co2=(int)((Mathf.Abs(pos2.y)-tempy)*texratiow);
			}
			if(obj2.x>0 && obj2.y<0)
			{//第四象限
				co=(int)((Mathf.Abs(pos2.x)-tempx)*texratiow);
				co2=(int)((tempy-Mathf.Abs(pos2.y))*texratiow);
			}
			Debug.Log("DistanceX:"+tempx+"   DistanceY:"+tempy);
			Debug.Log("TexRatioW:" + texratiow+"   TexRatioH:"+texratioh);
			// Texture2D.GetPixel needs the texture to be readable; coordinates outside the texture
			// are clamped or wrapped according to its wrap mode.
			Color myc=tex2.GetPixel(co,co2);
			Debug.Log("("+co+" ,  "+co2+")cl:"+myc.a);
		}
	}
	//--------------------------
	void ClickB_Store()
	{
	}
	void ClickB_Store1()
	{
	}
	//鼠标拖拽某个对象
	void DragPS()
	{
		RaycastHit hit;
        hit = new RaycastHit();
        Ray ray=cam.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButtonDown(0) && Physics.Raycast(ray,out hit))
        {
			 Vector3 pos2 = camera.ScreenToWorldPoint(Input.mousePosition);    //屏幕坐标鼠标世界坐标
			 // This offset is the gap between the object and the main camera's mouse world point.
			 // The new local position adds it to pos2 and fixes z at 1.
			 Vector3 offset =GameObject.Find(hit.collider.gameObject.name).transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
             GameObject.Find(hit.collider.gameObject.name).transform.localPosition = new Vector3(pos2.x+offset.x,pos2.y+offset.y,1);
		}
	}
	
	void TestDrag()
	{
	    if (Event.current.type==EventType.MouseDown)
        {
        }
		if(Event.current.type==EventType.MouseDrag)
		{
		}
	}
	
	void OnGUI()
	{
	    TestDrag();
        
	}
	
}

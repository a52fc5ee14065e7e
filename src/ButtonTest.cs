/*
 * Draws tex through the immediate-mode GUI and places an invisible 1×1 button over every pixel
 * whose alpha is not zero, so clicks register only on the image's opaque area. The GUI matrix is
 * built from the transform first, so the image and its buttons follow the object's position,
 * rotation and scale.
 */
using UnityEngine;

public class ButtonTest : MonoBehaviour
{
	public PackedSprite obj;     //物品对象
    public Texture2D tex;      //获取tex图片
    public GUISkin myskin;
    // Use this for initialization
    void Start()
    {
 	  
    }

    // Update is called once per frame
    void Update()
    {
 	   
    }
    void test()
    {
        for (int i = 0; i < obj.width; i++)
        {
            for (int j = 0; j < obj.height; j++)
            {
                float alpha = obj.color.a;
                if (alpha != 0)
                {
					GUI.Button(new Rect(Screen.width / 2 - 120 / 2, Screen.height / 2 - 60 / 2, i, j), "123456");
                }
            }
        }
    }
    //------------------------------
    void testtex()
    {
		GUI.DrawTexture(new Rect(Screen.width / 2 - 120/ 2, Screen.height / 2 - 60 / 2, tex.width, tex.height), tex);
		for (int i = 0; i < tex.width; i++)
		{
			for (int j = 0; j < tex.height; j++)
			{
				Color color=tex.GetPixel(i,j);
				if (color.a != 0)           //透明度不为0的像素
				{
						
					// GetPixel counts rows from the bottom, but GUI rects count from the top, so
					// row j is drawn at tex.height-1-j. In a 60-pixel-high texture, row 0 lands 59
					// pixels down. Every opaque pixel adds one button per GUI event, so cost grows
					// with image area.
					if(GUI.Button(new Rect(Screen.width / 2 - 120/ 2 + i, Screen.height / 2 - 60 / 2 + tex.height - 1 - j, 1, 1), GUIContent.none, GUIStyle.none))
					{
						Debug.Log("button");
						
					}
				}
			}
		}
	}
	//-----------------------------------------
    void OnGUI()
    {
		GUI.matrix = Matrix4x4.TRS(transform.position, transform.localRotation, transform.localScale);
 		testtex(); //给整个图片创建按钮
		GUI.skin=myskin;
		if (GUI.Button(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 100 ,100,100), string.Empty))
        {   //用来测试自动创建皮肤,和点击区域  GUI.Button()

        }
    }
}

/*
 * Drags the map group while it is zoomed in. On mouse down, it stores the screen offset between
 * the object and the pointer; on drag, it clamps the pointer and places the object so that offset
 * is kept.
 */
using UnityEngine;

public class MapGroupZoom : MonoBehaviour
{
    public Camera cam;
    private Vector3 offset;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
    }


    void MouseDrag()
    {
        // Dragging applies only while the shared zoom level DragCount is above zero.
        if (MapController.DragCount > 0)
        {
            if (Event.current.type == EventType.MouseDown)
            {
                Vector3 mousePos = Input.mousePosition;
                Vector3 pos = cam.WorldToScreenPoint(this.transform.position);
                offset = pos - mousePos;
            }

            if (Event.current.type == EventType.MouseDrag)
            {
                Vector3 pos = cam.WorldToScreenPoint(transform.position);

                Vector3 mousePos = Input.mousePosition;
                int Game_Width = 480;
                int Game_High = 320;
                //左右边界
                if (mousePos.x > Game_Width - 60)
                {
                    // Clamps the pointer to a 60-pixel margin inside a 480 × 320 area, so x 450
                    // becomes 420 and y 10 becomes 60.
                    mousePos.x = Game_Width - 60;
                }
                else if (mousePos.x < 60)
                {
                    mousePos.x = 60;
                }
                //上下边界
                if (mousePos.y > Game_High - 60)
                {
                    mousePos.y = Game_High - 60;
                }
                else if (mousePos.y < 60)
                {
                    mousePos.y = 60;
                }
                // Keeps the object's own screen depth pos.z, so ScreenToWorldPoint returns a point
                // in its plane.
                Vector3 temp = new Vector3(mousePos.x + offset.x, mousePos.y + offset.y, pos.z);
                transform.localPosition = cam.ScreenToWorldPoint(temp);
            }
        }

    }
}

/*
 * Lets the player drag the map horizontally with the left mouse button, keeping its local x
 * between -711 and 0.
 */
using Assets.OO.Script_OO.Culture;
using UnityEngine;

public class MapPosControl : MonoBehaviour
{

    private Event e;
    private bool isDrag;
    private float startX;

    private void Start()
    {
    }

    private void Update()
    {
        if (!SceneInfo.EnterNextTrial && !SceneInfo.CantDrag)
        {
            // e is assigned only in OnGUI, so no drag is handled until the first OnGUI call.
            if (e != null)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    startX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
                    isDrag = true;
                }

                if (Input.GetMouseButtonUp(0))
                {
                    isDrag = false;
                }

                if (isDrag)
                {
                    var curX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
                    // startX moves to the current point every frame, so the map follows the
                    // per-frame change rather than the total drag distance.
                    var distance = curX - startX;
                    startX = curX;

                    // For example, x -700 with distance -20 gives -720, which snaps to -711;
                    // clamping also resets y to 0 and z to 2.
                    if (this.transform.localPosition.x + distance < -711)
                    {
                        this.transform.localPosition = new Vector3(-711, 0, 2);
                    }
                    else if (this.transform.localPosition.x + distance > 0)
                    {
                        this.transform.localPosition = new Vector3(0, 0, 2);
                    }
                    else
                    {
                        this.transform.localPosition = this.transform.localPosition + new Vector3(distance, 0, 0);
                    }
                }
            }
        }

        // Clamps again even while dragging is disabled, so a position changed by other code is
        // pulled back into range.
        if (this.transform.localPosition.x < -711)
        {
            this.transform.localPosition = new Vector3(-711, 0, 2);
        }
        else if (this.transform.localPosition.x > 0)
        {
            this.transform.localPosition = new Vector3(0, 0, 2);
        }
    }

    void OnGUI()
    {
        e = Event.current;
    }
}

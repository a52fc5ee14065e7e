/// <summary>
/// Finds the children tr0 and tr1 under the scene object named TR at start. On each left-button
/// press it casts a ray from the main camera through the mouse position. When the first collider
/// hit is named tr1, tr1 scales to (1,1,0) over one second and fades to alpha 0 over half a second.
/// </summary>
public class TRHandle : UnityEngine.MonoBehaviour
{
    UnityEngine.GameObject tr0;
    UnityEngine.GameObject tr1;
    // Use this for initialization
    void Start()
    {
        tr0 = UnityEngine.GameObject.Find("TR").transform.FindChild("tr0").gameObject;
        tr1 = UnityEngine.GameObject.Find("TR").transform.FindChild("tr1").gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        ClickCheck();
    }

    /// <summary>
    /// 检测点击小图片
    /// </summary>
    private void ClickCheck()
    {
        //如果触碰到屏幕
        if (UnityEngine.Input.GetMouseButtonDown(0))
        {
            UnityEngine.Ray clickRay = UnityEngine.Camera.mainCamera.ScreenPointToRay(UnityEngine.Input.mousePosition);
            UnityEngine.RaycastHit clickHit;
            //如果点击的是小图片上的物体
            if (UnityEngine.Physics.Raycast(clickRay, out clickHit) && clickHit.collider.name == "tr1")
            {
                iTween.ScaleTo(tr1, new UnityEngine.Vector3(1.0f, 1.0f, 0.0f), 1f);
                iTween.FadeTo(tr1, 0.0f, 0.5f);
            }

        }
    }
}

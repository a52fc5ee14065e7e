/*
 * Once, on Awake, replaces the x scale with the screen's width-to-height ratio divided by 1.5,
 * e.g. 1920×1080 gives 1.78 / 1.5 ≈ 1.19; y and z are kept.
 */
using UnityEngine;

/// <summary>
/// 自动适配（依据宽高比适配）
/// </summary>
public class AutoAdapt : MonoBehaviour
{
    float adaptSpace = 0;           //适配空间

    void Awake()
    {
        adaptSpace = (float)Screen.width / (float)Screen.height / 1.5f;

        gameObject.transform.localScale = new Vector3(adaptSpace,
            gameObject.transform.localScale.y,
            gameObject.transform.localScale.z);
    }

    void Start()
    {

    }

    void Update()
    {

    }
}

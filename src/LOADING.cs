/*
 * Keeps a static camera reference for the current scene and creates a fresh copy of the
 * Prefabs/UI/NoNetwork prefab on each request.
 */
using System;
using UnityEngine;

public class LOADING : MonoBehaviour
{

    /// <summary>
    /// 当前场景的摄像机
    /// </summary>
    public static Camera CurrentSceneCamera { get; set; }

    /// <summary>
    /// 得到没有网络显示的UI界面
    /// </summary>
    /// <returns>返回没有网络显示的UI界面</returns>
    public static GameObject GetNoNetworkObject()
    {
        return UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UI/NoNetwork")) as GameObject;
    }
}

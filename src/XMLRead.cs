using UnityEngine;
using System.Security;
using Mono.Xml;


/// <summary>
/// 通过静态方法读XML相关表格信息
/// </summary>
public class XMLRead : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// 读对应名称相关文件以XML格式返回
    /// </summary>
    /// <param name="_FileName">文件名</param>
    /// <returns></returns>
    public static SecurityElement MonoXMLRead(string _FileName)
    {
        SecurityParser sp = new SecurityParser();
        // Resources.Load returns a TextAsset, whose ToString gives the file text; a missing file
        // makes this call throw.
        sp.LoadXml( Resources.Load("XMLFile/" + _FileName).ToString());   //加载对应名称路径轮回表格
        SecurityElement reel = sp.ToXml();
        return reel;
    }
}

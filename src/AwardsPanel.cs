/*
 * On Start the panel springs to (0, -20) over 0.8 s. iTween then calls Stop, which sets Over three
 * seconds later. ChipCount writes its value into the text of the child named number.
 */
using UnityEngine;

/// <summary>
/// 奖励区板块
/// </summary>
public class AwardsPanel : MonoBehaviour
{
    public bool Over                //是否结束
    {
        get;
        set;
    }

    public int ChipCount            //芯片数量
    {
        set { transform.FindChild("number").GetComponent<SpriteText>().Text = value + ""; }
    }

    void Start()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position",
            new Vector3(0, -20, gameObject.transform.localPosition.z), "time", 0.8f, "easetype",
            iTween.EaseType.spring, "oncomplete", "Stop"));      
    }

    void Update()
    {

    }

    void Stop()
    {
        Invoke("SetOver", 3.0f);
    }

    void SetOver()
    {
        Over = true;
    }
}

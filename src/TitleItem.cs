/*
 * Shows one title entry as locked, unlocked or open to challenge by scaling exactly one of its
 * three child objects to 1 and the other two to 0; choosing its challenge hands its level to the
 * title controller and opens the power dialog.
 */
using UnityEngine;

public class TitleItem : MonoBehaviour {

    public GameObject TitleBP_Challenge;//任务窗口
    public GameObject TitleBP_Lock;//锁定
    public GameObject TitleBP_Unlock;//已解锁

    /// <summary>
    /// Assigned by the title controller when this entry opens for challenge; the controller treats
    /// 0 as not yet open.
    /// </summary>
    public int level;//开放等级

    void Start () {
    
    }
	
	void Update () {
	
	}

    /// <summary>
    /// 锁定
    /// </summary>
    public void SetLock()
    {
        TitleBP_Lock.transform.localScale = new Vector3(1, 1, 1);
        TitleBP_Unlock.transform.localScale = new Vector3(0, 0, 0);
        TitleBP_Challenge.transform.localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// 解锁
    /// </summary>
    public void SetUnlock()
    {
        TitleBP_Unlock.transform.localScale = new Vector3(1, 1, 1);
        TitleBP_Lock.transform.localScale = new Vector3(0, 0, 0);
        TitleBP_Challenge.transform.localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// 解锁 可挑战
    /// </summary>
    public void SetChallenge()
    {
        TitleBP_Challenge.transform.localScale = new Vector3(1, 1, 1);
        TitleBP_Lock.transform.localScale = new Vector3(0, 0, 0);
        TitleBP_Unlock.transform.localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// 挑战
    /// </summary>
    void Challenge()
    {
        // Both lookups walk the same path under Parent; CurLevel is set before the dialog opens so
        // the confirm step reads this entry's level.
        GameInfo.CheckData();
        GameObject.Find("Parent").transform.Find("UIPanelManager").transform.Find("TitleUI").transform.Find("TitleUIController")
                                       .GetComponent<TitleUIController>().CurLevel = this.level;
        GameObject.Find("Parent").transform.Find("UIPanelManager").transform.Find("TitleUI").transform.Find("TitleUIController")
                                       .GetComponent<TitleUIController>().ShowPowerDialog();
    }

}

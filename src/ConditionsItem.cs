/*
 * Shows one trial level entry as either locked or unlocked with up to three stars. On challenge it
 * turns its level number and the current trial floor into a level id and passes it to the trials
 * UI controller, which then shows a power dialog or starts the level.
 */
using Assets.OO.Script_OO.Culture;
using UnityEngine;

public class ConditionsItem : MonoBehaviour
{
    public GameObject ConditionsBP1;
    public GameObject StarGroup;
    public int type;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Child 0 of StarGroup stays visible while children 1 to 3 are hidden, then the first
    /// starcount of them are shown; for example, starcount 2 shows children 1 and 2 only.
    /// </summary>
    public void SetUnlock(int starcount)
    {
        ConditionsBP1.transform.localScale = new Vector3(0, 0, 0);
        StarGroup.transform.GetChild(0).transform.localScale = new Vector3(1, 1, 1);
        for (int i = 0; i < 3; i++)
        {
            StarGroup.transform.GetChild(i + 1).transform.localScale = new Vector3(0, 0, 0);
        }

        for (int i = 0; i < starcount; i++)
        {
            StarGroup.transform.GetChild(i + 1).transform.localScale = new Vector3(1, 1, 1);
        }
    }

    public void SetLock()
    {
        ConditionsBP1.transform.localScale = new Vector3(1, 1, 1);
        for (int i = 0; i < 4; i++)
        {
            StarGroup.transform.GetChild(i).transform.localScale = new Vector3(0, 0, 0);
        }
    }

    private void Challenge()
    {
        var levelno = int.Parse(transform.GetChild(0).GetChild(0).name);
        // Floor 2 with level 4 gives (2 - 1) * 10 + 4 = 14.
        type = ((SceneInfo.TrialFloor - 1) * 10) + levelno;

        var trialsUIController = GameObject.Find("Parent").transform.Find("UIPanelManager").transform.Find("TrialsUI").
            transform.Find("TrialsUIController").GetComponent<TrialsUIController>();
        trialsUIController.CurType = type;

        if (GameInfo.localPlayer.PlayerAchievement.StartWar > 0)
        {
            transform.parent.parent.parent.FindChild("FlashGroup").localPosition = new Vector3(transform.localPosition.x + 50, transform.localPosition.y, -7f);
        }

        if (levelno == 10)
        {
            trialsUIController.ShowPowerDialog();
        }
        else
        {
            trialsUIController.B_Yes();
        }
    }
}

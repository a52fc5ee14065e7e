/*
 * Drives one trial entry. SetLock and SetUnLock show or hide its ConditionsBP1 cover by scale.
 * SetNextFloor opens the step list for the floor number shown in the entry's text. That floor's
 * marks are collected up to the first unset one, and the buttons are unlocked or locked to match.
 * The next step's button keeps spinning in FixedUpdate.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UpConditionItem : MonoBehaviour
{

    GameObject curDownBt;
    float rotate;
    public GameObject ConditionsBP1;
    int index;
    public GameObject Btn_blue;
    public static bool isDown = false;

    // Use this for initialization
    void Start()
    {
        index = int.Parse( transform.GetChild(1).GetChild(0).GetComponent<SpriteText>().Text);
    }

    void Update()
    {
    }

    void FixedUpdate()
    {
        if (curDownBt != null)
        {
            RotateIn();
        }
    }

    //设置闯天关入口
    public void SetUnLock()
    {
        ConditionsBP1.transform.localScale = new Vector3(0, 0, 0);
    }

    public void SetLock()
    {
        ConditionsBP1.transform.localScale = new Vector3(1, 1, 1);
    }

    void RotateIn()
    {
        // Adds 180 degrees per second, wraps back to 0 at 360, and sets the button's z rotation to
        // the negative of that angle.
        rotate += Time.deltaTime * 180;

        if (rotate >= 360)
        {
            rotate = 0;
        }
        iTween.RotateTo(curDownBt, iTween.Hash("rotation", new Vector3(0, 0, -rotate), "time", 0, "easetype", iTween.EaseType.linear));
    }

    public void SetNextFloor()
    {
        isDown = true;
        GameInfo.CheckData();
        SpriteText net_hp = (SpriteText)GameObject.Find("Parent").transform.Find("UIPanelManager").transform.Find("TrialsUI").transform.Find("Front").transform.Find("NextS").transform.Find("SumBP_HP").transform.Find("F_Hp").GetComponent<SpriteText>();
        net_hp.Text = GameInfo.localPlayer.Power.ToString();

        index = int.Parse(transform.GetChild(1).GetChild(0).GetComponent<SpriteText>().Text);

        // Only the first entry opened records its floor. While EnterNextTrial stays true, later
        // calls leave TrialFloor alone.
        if (!Assets.OO.Script_OO.Culture.SceneInfo.EnterNextTrial)
        {
            Assets.OO.Script_OO.Culture.SceneInfo.EnterNextTrial = true;
            Assets.OO.Script_OO.Culture.SceneInfo.TrialFloor = index;
        }
        Dictionary<int, int> dicMode = GameInfo.localPlayer.ActiveInsect.InsectsTrialsModeMark;
        List<int> ValueList = new List<int>();
        // Floor n covers mark keys (n - 1) * 10 + 1 to n * 10, so floor 3 reads 21 to 30, stopping
        // at the first mark that is not positive.
        int first = (index - 1) * 10;
        for (int i = 0; i < 10; i++)
        {
            if (dicMode[first + i + 1] > 0)
            {
                ValueList.Add(dicMode[first + i + 1]);
            }
            else
            {
                break;
            }
        }
        ShowNextFloor(ValueList);
    }

    void ShowNextFloor(List<int> ValueList)
    {
        iTween.ScaleTo(Btn_blue.transform.parent.gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 1, "easetype", iTween.EaseType.spring));
        iTween.MoveTo(Btn_blue.transform.parent.gameObject, iTween.Hash("x", 0, "time", 1, "easetype", iTween.EaseType.spring));

        Btn_blue.transform.FindChild("Down_Btn_1").GetComponent<ConditionsItem>().SetUnlock(0);
        curDownBt = Btn_blue.transform.FindChild("Down_Btn_1").gameObject;
        // Buttons before ValueList.Count show their marks, the button at Count is unlocked with 0,
        // and the rest are locked. curDownBt ends on that unlocked button, or on Down_Btn_10 when
        // all ten are filled. Example: four marks unlock buttons 1 to 4, unlock and spin button 5,
        // and lock buttons 6 to 10.
        for (int i = 0; i < 10; i++)
        {
            if (i < ValueList.Count)
            {
                Btn_blue.transform.FindChild("Down_Btn_" + (i+1)).GetComponent<ConditionsItem>().SetUnlock(ValueList[i]);
                curDownBt = Btn_blue.transform.FindChild("Down_Btn_" + (i + 1)).gameObject;
            }else if (i == ValueList.Count)
            {
                Btn_blue.transform.FindChild("Down_Btn_" + (i+1)).GetComponent<ConditionsItem>().SetUnlock(0);
                curDownBt = Btn_blue.transform.FindChild("Down_Btn_" + (i + 1)).gameObject;
            }
            else
            {
                Btn_blue.transform.FindChild("Down_Btn_" + (i+1)).GetComponent<ConditionsItem>().SetLock();
            }
        }
        RotateIn();
    }
}

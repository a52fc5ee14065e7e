/*
 * Drives one slot of a selection bar: AddSelected puts an icon in the slot, shows its Delete_Min
 * button, and remembers the source selection object and PeruCanTable. ClickDelete_Min reverses
 * that: it resets the slot, tells PeruCanSelectedController to remove it, marks the source
 * selection as unused, and clears the PeruCan from the local player's secret-skill list and active
 * insect by matching Id. AddSelected has to run before ClickDelete_Min, because the latter uses
 * CurrentSelection.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.InsectsWarGame.Entity;
using Assets.OO.Script_OO.Culture;
public class PeruCanSelected : MonoBehaviour
{
    public SimpleSprite IconObj;
    public Texture Sktex;
    public PeruCanTable PC = new PeruCanTable();
    public GameObject CurrentSelection;
    public bool ThisIsHide = true;
    // Use this for initialization
    void Start()
    {
        // Scaling Delete_Min to zero hides it while the slot is empty; Sktex is the placeholder
        // icon that HideSelected also restores.
        transform.Find("Delete_Min").transform.localScale = new Vector3(0, 0, 0);
        transform.Find("Icon").renderer.material.SetTexture("_MainTex", Sktex);
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 添加秘卷到选择栏中
    /// </summary>
    public void AddSelected(UnityEngine.Texture icon, GameObject current, PeruCanTable pc)
    {
        IconObj.renderer.material.SetTexture("_MainTex", icon);
        transform.Find("Delete_Min").transform.localScale = new Vector3(1, 1, 1);
        ThisIsHide = false;
        CurrentSelection = current;
        PC = pc;
    }
    /// <summary>
    /// 隐藏该UI
    /// </summary>
    public void HideSelected()
    {
        transform.Find("Delete_Min").transform.localScale = new Vector3(0, 0, 0);
        IconObj.renderer.material.SetTexture("_MainTex", Sktex);
        ThisIsHide = true;
    }
    public void ClickDelete_Min()
    {
        HideSelected();
        GameObject.Find("Culture").transform.Find("PeruCan_UI").transform.Find("PeruCan_Selected_Controller").GetComponent<PeruCanSelectedController>().RemoveSelected(this.gameObject);
        CurrentSelection.GetComponent<PeruCanSelection>().IsUsingPeruCan(false);
        //删除自己的战器的秘卷
        for (int i = 0; i < GameInfo.localPlayer.SecrectSkills.Count; i++)
        {
            // Matching is by Id only; a WarInsectID of -1 together with a Fitted of 0 marks the
            // entry as not equipped.
            if (GameInfo.localPlayer.SecrectSkills[i].Id == PC.Id)
            {
                GameInfo.localPlayer.SecrectSkills[i].WarInsectID = -1;
                //卸下后，设置为未装配
                GameInfo.localPlayer.SecrectSkills[i].Fitted = 0;
            }
        }
        //删除自己昆虫的秘技数据
        for (int i = 0; i < GameInfo.localPlayer.ActiveInsect.WarInsectSecrectSkills.Count; i++)
        {
            if (GameInfo.localPlayer.ActiveInsect.WarInsectSecrectSkills[i].Id == PC.Id)
            {
                GameInfo.localPlayer.ActiveInsect.WarInsectSecrectSkills.Remove(GameInfo.localPlayer.ActiveInsect.WarInsectSecrectSkills[i]);
            }

        }
    }
}

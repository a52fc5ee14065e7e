/*
 * Represents one filled slot in the equipment selection bar. AddSelected shows an icon and a
 * delete button, and records which selection object and EquipmentTable entry the slot holds.
 * ClickDelete_Min undoes that: it empties the slot, notifies the selection controller and the
 * source selection, unequips the item in the player's data and refreshes the role display.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security;

public class EquipmentSelected : MonoBehaviour {
    public SimpleSprite IconObj;
    public GameObject CurrentSelection;
    public Texture Eqtex;
    public Assets.OO.Script_OO.Culture.EquipmentTable ET = new Assets.OO.Script_OO.Culture.EquipmentTable();

    /// <summary>
    /// True while the slot shows the empty texture Eqtex.
    /// </summary>
    public bool ThisIsHide=true;
	void Start () {
        
	}
	void Update () {
	
	}

    public void AddSelected(Texture icon,GameObject current,Assets.OO.Script_OO.Culture.EquipmentTable et) {
        IconObj.renderer.material.SetTexture("_MainTex",icon);
        transform.Find("Delete_Min").transform.localScale = new Vector3(1f, 1f, 1f);
        ThisIsHide = false;
        CurrentSelection = current;
        ET = et;
    }

    public void HideSelected() {
        transform.Find("Delete_Min").transform.localScale = new Vector3(0f, 0f, 0f);
        IconObj.renderer.material.SetTexture("_MainTex", Eqtex);
        ThisIsHide = true;
    }
    //Clear the button
    public void ClickDelete_Min() 
    {
        // CurrentSelection must be a live object with an EquipmentSelection component, as passed
        // to AddSelected.
        HideSelected();
        
        GameObject.Find("Culture").transform.Find("Equipment_UI").transform.Find("Equipment_Selected_Controller").transform.GetComponent<EquipmentSelectedController>().RemoveSelected(gameObject);
        CurrentSelection.GetComponent<EquipmentSelection>().IsUsingEquipment(false);
        //删除玩家装备
        for(int i=0;i<GameInfo.localPlayer.Equipments.Count;i++)
        {
            // Every player equipment with the same Id is unfitted, not only the first.
            if(GameInfo.localPlayer.Equipments[i].Id==ET.Id)
            {
                GameInfo.localPlayer.Equipments[i].WarInsectID=-1L;
                GameInfo.localPlayer.Equipments[i].Fitted=0;
            }
        }
        //删除昆虫穿戴的装备
        for (int i = 0; i < GameInfo.localPlayer.ActiveInsect.WarInsectEquipments.Count;i++ )
        {
            if (GameInfo.localPlayer.ActiveInsect.WarInsectEquipments[i].Id == ET.Id)
            {
                GameInfo.localPlayer.ActiveInsect.WarInsectEquipments.Remove(GameInfo.localPlayer.ActiveInsect.WarInsectEquipments[i]);
            }
        }
        // Refreshes the role panel after the player's data changes; each name on this path must
        // exist, or Find returns null and the chain throws.
        GameObject.Find("Parent").transform.Find("OtherUI").transform.Find("Culture_UI").transform.Find("Role").transform.GetComponent<RoleInfo>().SetRoleData();
    }
}

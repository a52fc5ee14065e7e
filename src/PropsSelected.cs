/*
 * One slot in the props selected bar. AddSelected fills it with an item's icon and marks it taken,
 * and HideSelected restores the Prtex icon and marks it free. ClickDelete_Min frees the slot,
 * tells PropsSelectedController and the source PropsSelection, then unassigns the item in the
 * player data.
 */
using UnityEngine;
using Assets.OO.Script_OO.Culture;

public class PropsSelected : MonoBehaviour {
	public SimpleSprite IconObj;
	public GameObject CurrentSelection;
	public Texture Prtex;
	public PropsTable PT = new PropsTable();//道具表
	public bool ThisIsHide=true;

	void Start () {
		GameObject Icon = transform.Find ("Icon").gameObject;
		// Prtex is the empty-slot icon. It shows until AddSelected replaces it and is restored by
		// HideSelected.
		Icon.renderer.material.SetTexture("_MainTex",Prtex);
	}

	void Update () {

	}

	public void AddSelected(Texture icon,GameObject current,PropsTable pt){
		transform.Find ("Delete_Min").transform.localScale = new Vector3 (1f, 1f, 1f);
		IconObj.renderer.material.SetTexture("_MainTex",icon);
		ThisIsHide = false;
		CurrentSelection = current;
		PT = pt;
	}

	public void HideSelected(){
		transform.Find ("Delete_Min").transform.localScale = new Vector3 (0f, 0f, 0f);
		IconObj.renderer.material.SetTexture("_MainTex",Prtex);
		ThisIsHide = true;
	}
	
	public void ClickDelete_Min(){
		HideSelected ();
		GameObject.Find ("Culture").transform.Find ("Props_UI").Find("Props_Selected_Controller").GetComponent<PropsSelectedController> ().RemoveSelected (this.gameObject);
		CurrentSelection.GetComponent<PropsSelection> ().IsUsingEquipment (false);
		// Every player item with the slot's Id goes back to unassigned (WarInsectID -1, Fitted 0),
		// and matching entries are removed from the active insect's WarInsectProps.
		for(int i = 0;i<GameInfo.localPlayer.Props.Count;i++){
			if(GameInfo.localPlayer.Props[i].Id == PT.Id){
				GameInfo.localPlayer.Props[i].WarInsectID = -1;
				GameInfo.localPlayer.Props[i].Fitted = 0;				
			}
		}
		for(int i=0;i<GameInfo.localPlayer.ActiveInsect.WarInsectProps.Count;i++){
			if(GameInfo.localPlayer.ActiveInsect.WarInsectProps[i].Id==PT.Id)
			{
				GameInfo.localPlayer.ActiveInsect.WarInsectProps.Remove(GameInfo.localPlayer.ActiveInsect.WarInsectProps[i]);
			}
		}
	}
}

/*
 * Switches a task reward row between its unclaimed and received looks by setting sprite scales to
 * 1 or 0; Start shows the unclaimed look.
 */
using UnityEngine;

public class TaskRewardItem : MonoBehaviour {

    public UIButton Button;
    public SpriteText F_Bonus;
    public SpriteText F_Bonus_G;
    public SpriteText F_Received;
    public PackedSprite Item_BP1;
    public PackedSprite Item_BP2;
    public PackedSprite Received;

	void Start () {
        SetReceive(false);
	}

	void Update () {
	    
	}

    public void SetReceive(bool rec) {
        // Received look: the button, normal sprite and bonus are hidden, and the grey bonus,
        // received text and received sprites are shown; only scale changes, so no object is
        // deactivated.
        if (rec) {
        Button.transform.localScale = new Vector3(0f, 0f, 0f);
        Item_BP1.transform.localScale = new Vector3(0f, 0f, 0f);
        F_Bonus.transform.localScale = new Vector3(0f, 0f, 0f);
        F_Bonus_G.transform.localScale = new Vector3(1f, 1f, 1f);          
        F_Received.transform.localScale = new Vector3(1f, 1f, 1f);
        Item_BP2.transform.localScale = new Vector3(1f, 1f, 1f);
        Received.transform.localScale = new Vector3(1f, 1f, 1f);
        }else{
        Button.transform.localScale = new Vector3(1f, 1f, 1f);
        Item_BP1.transform.localScale = new Vector3(1f, 1f, 1f);
        F_Bonus.transform.localScale = new Vector3(1f, 1f, 1f);
        F_Bonus_G.transform.localScale = new Vector3(0f, 0f, 0f);          
        F_Received.transform.localScale = new Vector3(0f, 0f, 0f);
        Item_BP2.transform.localScale = new Vector3(0f, 0f, 0f);
        Received.transform.localScale = new Vector3(0f, 0f, 0f);
        }
    }
}

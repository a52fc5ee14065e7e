/*
 * When both TargetUIButton1 and TargetUIButton2 are enabled, ChangeState disables TargetUIButton
 * and loads scene index 1 two seconds later.
 */
using UnityEngine;

public class CardHandle : MonoBehaviour 
{
    public GameObject TargetUIButton;
    public GameObject TargetUIButton1;
    public GameObject TargetUIButton2;

    private void Start () 
    {
    
    }
    
    private void Update () 
    {
    
    }

    public void ChangeState()
    {
        // If either other button is disabled, nothing happens and no load is scheduled.
        if (TargetUIButton1.GetComponent<UIButton>().controlState != UIButton.CONTROL_STATE.DISABLED
            && TargetUIButton2.GetComponent<UIButton>().controlState != UIButton.CONTROL_STATE.DISABLED)
        {
            TargetUIButton.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
            Invoke("Jump", 2);
        }
    }

    private void Jump()
    {
        Application.LoadLevel(1);
    }


}

/*
 * While OOUIControl.Battle2_UI_Show is set, counts frames whose squared acceleration exceeds 6.
 * The fourth such frame resets the count, shows loading, starts the battle on the Camera's
 * ControlEngine and clears the flag.
 */
using UnityEngine;

public class BattleUIShakeStart : MonoBehaviour
{
    private int Count;
    void Start()
    {
    }

    void Update()
    {
        if (OOUIControl.Battle2_UI_Show)
        {
            if (Input.acceleration.sqrMagnitude > 6)
            {
                Count++;
            }

            if(Count>3)
            {
                Count=0;
                ControlEngine mControlEngine = GameObject.Find("Camera").GetComponent<ControlEngine>();
                mControlEngine.ShowLoading(true, string.Empty);
                mControlEngine.StartBattle();
                OOUIControl.Battle2_UI_Show = false;
            }
        }
    }
}

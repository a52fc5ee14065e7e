/*
 * Shows four login-streak reward slots and pays their coin bonus. On Start, CheckReceivedState
 * puts each slot's DailyAwardItem into a display state based on GameInfo.localPlayer.LoginTimes
 * and the matching DailyPrizeMark entry. The ContinuousLanding_* methods pay a slot's BonusNum
 * into the player's coins, mark the slot as claimed and start its gold flash. SetAnimationStop
 * later settles claimed slots into their final look and resets their flashes. Slots CL1, CL2, CL7
 * and CL30 map to DailyPrizeMark indices 0 to 3 and need at least 1, 2, 3 and 7 logins.
 */
using UnityEngine;

public class DailyAwardController : MonoBehaviour {
    public GameObject CL1;
    public GameObject CL2;
    public GameObject CL7;
    public GameObject CL30;
    private bool Can1;
    private bool Can2;
    private bool Can3;
    private bool Can4;

    /// <summary>
    /// Gold flash groups, one per slot, in the same order as CL1, CL2, CL7 and CL30.
    /// </summary>
    public GameObject GoldGroup1;
    public GameObject GoldGroup2;
    public GameObject GoldGroup3;
    public GameObject GoldGroup4;
    /// <summary>
    /// Labels that receive each slot's paid amount, in the same slot order as the gold groups.
    /// </summary>
    public SpriteText F_Cost1;
    public SpriteText F_Cost2;
    public SpriteText F_Cost3;
    public SpriteText F_Cost4;

	void Start () 
    {
        CheckReceivedState();
	}

	void Update () 
    {
	
	}

    private void ContinuousLanding_1()
    {
        // Pays only when the login count reaches this slot's threshold and the mark is still 0, so
        // a second call after the mark is set does nothing.
        if (GameInfo.localPlayer.LoginTimes >= 1 && GameInfo.localPlayer.DailyPrizeMark[0] == 0)
        {
            // State 3 starts the item's first-claim sequence of halo fade, lighting, then the
            // received look.
            CL1.GetComponent<DailyAwardItem>().SetReceive(3);
            F_Cost1.Text = CL1.GetComponent<DailyAwardItem>().BonusNum.ToString();
            // Encrypt is given the total after the bonus, keyed by COIN_ID, before Coin itself is
            // raised; for example, Coin 500 and BonusNum 200 pass 700, and then Coin becomes 700.
            Assets.InsectsWarGame.APlayer.Encrypt(GameInfo.localPlayer.Coin + CL1.GetComponent<DailyAwardItem>().BonusNum, Assets.InsectsWarGame.APlayer.COIN_ID);
            GameInfo.localPlayer.Coin += CL1.GetComponent<DailyAwardItem>().BonusNum;
            GoldGroup1.GetComponent<TittleFlashGroup>().StartState();
            // Setting the mark after paying is what makes CheckReceivedState and SetAnimationStop
            // treat this slot as claimed.
            GameInfo.localPlayer.DailyPrizeMark[0] = 1;
            // The achievement flag is set once, by whichever slot is claimed first.
            if (GameInfo.localPlayer.PlayerAchievement.ReceiveAwards == 0)
            {
                Debug.Log("ReceiveAwards");
                GameInfo.localPlayer.PlayerAchievement.ReceiveAwards = 1;
            }
        }
    }

    private void ContinuousLanding_2()
    {
        if (GameInfo.localPlayer.LoginTimes >= 2 && GameInfo.localPlayer.DailyPrizeMark[1] == 0)
        {
            CL2.GetComponent<DailyAwardItem>().SetReceive(3);
            F_Cost2.Text = CL2.GetComponent<DailyAwardItem>().BonusNum.ToString();
            Assets.InsectsWarGame.APlayer.Encrypt(GameInfo.localPlayer.Coin + CL2.GetComponent<DailyAwardItem>().BonusNum, Assets.InsectsWarGame.APlayer.COIN_ID);
            GameInfo.localPlayer.Coin += CL2.GetComponent<DailyAwardItem>().BonusNum;
            GoldGroup2.GetComponent<TittleFlashGroup>().StartState();
            GameInfo.localPlayer.DailyPrizeMark[1] = 1;
            if (GameInfo.localPlayer.PlayerAchievement.ReceiveAwards == 0)
            {
                GameInfo.localPlayer.PlayerAchievement.ReceiveAwards = 1;
            }

        }
    }

    private void ContinuousLanding_7() 
    {
        // This slot uses DailyPrizeMark index 2 and a threshold of 3 logins.
        if (GameInfo.localPlayer.LoginTimes >= 3 && GameInfo.localPlayer.DailyPrizeMark[2] == 0)
        {
            CL7.GetComponent<DailyAwardItem>().SetReceive(3);
            F_Cost3.Text = CL7.GetComponent<DailyAwardItem>().BonusNum.ToString();
            Assets.InsectsWarGame.APlayer.Encrypt(GameInfo.localPlayer.Coin + CL7.GetComponent<DailyAwardItem>().BonusNum, Assets.InsectsWarGame.APlayer.COIN_ID);
            GameInfo.localPlayer.Coin += CL7.GetComponent<DailyAwardItem>().BonusNum;
            GoldGroup3.GetComponent<TittleFlashGroup>().StartState();
            GameInfo.localPlayer.DailyPrizeMark[2] = 1;
            if (GameInfo.localPlayer.PlayerAchievement.ReceiveAwards == 0)
            {
                GameInfo.localPlayer.PlayerAchievement.ReceiveAwards = 1;
            }
        }
    }

    private void ContinuousLanding_30() 
    {
        // This slot uses index 3 and a threshold of 7 logins.
        if (GameInfo.localPlayer.LoginTimes >= 7 && GameInfo.localPlayer.DailyPrizeMark[3] == 0)
        {
            CL30.GetComponent<DailyAwardItem>().SetReceive(3);
            F_Cost4.Text = CL30.GetComponent<DailyAwardItem>().BonusNum.ToString();
            Assets.InsectsWarGame.APlayer.Encrypt(GameInfo.localPlayer.Coin + CL30.GetComponent<DailyAwardItem>().BonusNum, Assets.InsectsWarGame.APlayer.COIN_ID);
            GameInfo.localPlayer.Coin += CL30.GetComponent<DailyAwardItem>().BonusNum;
            GoldGroup4.GetComponent<TittleFlashGroup>().StartState();
            GameInfo.localPlayer.DailyPrizeMark[3] = 1;
            if (GameInfo.localPlayer.PlayerAchievement.ReceiveAwards == 0)
            {
                GameInfo.localPlayer.PlayerAchievement.ReceiveAwards = 1;
            }
        }
    }


    private void CheckReceivedState()
    {
        // Every slot starts in state 2 (viewable only), so a slot that is neither claimable nor
        // claimed keeps that look.
        CL1.GetComponent<DailyAwardItem>().SetReceive(2);
        CL2.GetComponent<DailyAwardItem>().SetReceive(2);
        CL7.GetComponent<DailyAwardItem>().SetReceive(2);
        CL30.GetComponent<DailyAwardItem>().SetReceive(2);
        
        // Example: LoginTimes 2 with marks [1,0,0,0] gives CL1 state 4 (received look) and CL2
        // state 1 (claimable), while CL7 and CL30 stay at 2.
        if (GameInfo.localPlayer.LoginTimes >= 1 && GameInfo.localPlayer.DailyPrizeMark[0] == 0)
        {
            CL1.GetComponent<DailyAwardItem>().SetReceive(1);
        }
        else if (GameInfo.localPlayer.DailyPrizeMark[0] == 1)
        {
            CL1.GetComponent<DailyAwardItem>().SetReceive(4);
        }
        if (GameInfo.localPlayer.LoginTimes >= 2 && GameInfo.localPlayer.DailyPrizeMark[1] == 0)
        {
            CL2.GetComponent<DailyAwardItem>().SetReceive(1);
        }
        else if (GameInfo.localPlayer.DailyPrizeMark[1] == 1)
        {
            CL2.GetComponent<DailyAwardItem>().SetReceive(4);
        }
        if (GameInfo.localPlayer.LoginTimes >= 3 && GameInfo.localPlayer.DailyPrizeMark[2] == 0)
        {
            CL7.GetComponent<DailyAwardItem>().SetReceive(1);
        }
        else if (GameInfo.localPlayer.DailyPrizeMark[2] == 1)
        {
            CL7.GetComponent<DailyAwardItem>().SetReceive(4);
        }
        if (GameInfo.localPlayer.LoginTimes >= 7 && GameInfo.localPlayer.DailyPrizeMark[3] == 0)
        {
            CL30.GetComponent<DailyAwardItem>().SetReceive(1);
        }
        else if (GameInfo.localPlayer.DailyPrizeMark[3] == 1)
        {
            CL30.GetComponent<DailyAwardItem>().SetReceive(4);
        }
    }

    public void SetAnimationStop()
    {
        // Only slots already marked 1 switch to the received look and have their gold flash reset;
        // the other slots keep their current state.
        if (GameInfo.localPlayer.LoginTimes >= 1 && GameInfo.localPlayer.DailyPrizeMark[0] == 1)
        {
            CL1.GetComponent<DailyAwardItem>().SetReceive(4);
            GoldGroup1.GetComponent<TittleFlashGroup>().Reset();
        }
        if (GameInfo.localPlayer.LoginTimes >= 2 && GameInfo.localPlayer.DailyPrizeMark[1] == 1)
        {
            CL2.GetComponent<DailyAwardItem>().SetReceive(4);
            GoldGroup2.GetComponent<TittleFlashGroup>().Reset();
        }
        if (GameInfo.localPlayer.LoginTimes >= 3 && GameInfo.localPlayer.DailyPrizeMark[2] == 1)
        {
            CL7.GetComponent<DailyAwardItem>().SetReceive(4);
            GoldGroup3.GetComponent<TittleFlashGroup>().Reset();
        }
        if (GameInfo.localPlayer.LoginTimes >= 7 && GameInfo.localPlayer.DailyPrizeMark[3] == 1)
        {
            CL30.GetComponent<DailyAwardItem>().SetReceive(4);
            GoldGroup4.GetComponent<TittleFlashGroup>().Reset();
        }
    }

}

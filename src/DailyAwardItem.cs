/*
 * Drives one reward slot's look and works out its coin bonus. Start finds the highest Level among
 * unlocked insects, looks up that level's TotalIncome in the "Income" XML and scales it by the
 * object's name; the controller reads the result from BonusNum. SetReceive switches which sprites
 * are visible by setting their scale to 1 or 0. State 3 chains timed calls to PlayLighting and
 * HideLighting, while Update keeps Tab_Receive matching IsReceive on every frame.
 */
using UnityEngine;

public class DailyAwardItem : MonoBehaviour {

    public SpriteText Bonus;
    public SpriteText Bonus_G;
    public PackedSprite CanReceive;
    public PackedSprite Item_BP1;
    public PackedSprite Item_BP2;
    public PackedSprite LV_Gold;
    public PackedSprite LV_Gold_G;
    public PackedSprite Received;
    public UIPanelTab Tab_Receive;
    public SimpleSprite Halo;
    public PackedSprite lighting;
    /// <summary>
    /// Coin amount paid on claim; set in Start, and left at its Inspector value if no XML row
    /// matches.
    /// </summary>
    public int BonusNum;
    private bool IsReceive;
	void Start () {
        // Highest unlocked insect level; stays 0 if the list is empty.
        int level = 0;
        for (int i = 0; i < Assets.OO.Script_OO.Culture.PlayerDataController.UnLockInsect.Count;i++ ) {
            if (Assets.OO.Script_OO.Culture.PlayerDataController.UnLockInsect[i].Level > level) {
                level = Assets.OO.Script_OO.Culture.PlayerDataController.UnLockInsect[i].Level;
            }
        }

        Received.transform.localScale = new Vector3(0f, 0f, 0f);
        System.Security.SecurityElement securityElement = XMLRead.MonoXMLRead("Income");
        foreach (System.Security.SecurityElement element in securityElement.Children)
        {
            // int.Parse throws if a Level or TotalIncome text is not a whole number; the first
            // matching row wins.
            if (int.Parse(element.SearchForChildByTag("Level").Text) == level)
            {
                BonusNum = int.Parse(element.SearchForChildByTag("TotalIncome").Text);
                break;
            }
        }
        // The int cast truncates fractions: TotalIncome 1234 gives 246, 493 and 740 for the 0.2,
        // 0.4 and 0.6 slots. Any name without a case keeps the full value and leaves the labels
        // untouched.
        switch (transform.name) {
            case "ContinuousLanding_1":
                BonusNum = (int)(BonusNum * 0.2);
                Bonus.Text = "+" + BonusNum.ToString();
                Bonus_G.Text = "+" + BonusNum.ToString();
                break;
            case "ContinuousLanding_2":
                BonusNum = (int)(BonusNum * 0.4);
                Bonus.Text = "+" + BonusNum.ToString();
                Bonus_G.Text = "+" + BonusNum.ToString();
                break;
            case "ContinuousLanding_3":
                BonusNum = (int)(BonusNum*0.6);
                Bonus.Text = "+" + BonusNum.ToString();
                Bonus_G.Text = "+" + BonusNum.ToString();
                break;
            case "ContinuousLanding_7":
                Bonus.Text = "+" + BonusNum.ToString();
                Bonus_G.Text = "+" + BonusNum.ToString();
                break;
            default:
                break;
        }
        
	}

	void Update () {
        // Reapplies the tab state every frame, so any other SetState call on Tab_Receive is
        // overridden on the next frame.
        if (IsReceive) {
            Tab_Receive.SetState(1);
        }
        else {
            Tab_Receive.SetState(0);
        }
	}

    public void SetReceive(int n) 
    {
        //1为能领,2为可查看,3为第一次领取
        switch (n) 
        {
            // Shows the normal sprites plus the halo and CanReceive marker, and hides the received
            // variants and the lighting.
            case 1:
                Item_BP2.transform.localScale = new Vector3(0f, 0f, 0f);
                LV_Gold_G.transform.localScale = new Vector3(0f, 0f, 0f);
                Received.transform.localScale = new Vector3(0f, 0f, 0f);
                Bonus_G.transform.localScale = new Vector3(0f, 0f, 0f);

                lighting.transform.localScale = new Vector3(0f, 0f, 0f);
                Halo.transform.localScale = new Vector3(1f, 1f, 1f);
                CanReceive.transform.localScale = new Vector3(1f, 1f, 1f);
                Item_BP1.transform.localScale = new Vector3(1f, 1f, 1f);
                LV_Gold.transform.localScale = new Vector3(1f, 1f, 1f);
                Bonus.transform.localScale = new Vector3(1f, 1f, 1f);
                Tab_Receive.SetState(0);
                IsReceive = false;
                break;
            // Shows the normal sprites without the halo or CanReceive, and locks the tab to state
            // 1.
            case 2:
                Item_BP2.transform.localScale = new Vector3(0f, 0f, 0f);
                LV_Gold_G.transform.localScale = new Vector3(0f, 0f, 0f);
                Received.transform.localScale = new Vector3(0f, 0f, 0f);
                CanReceive.transform.localScale = new Vector3(0f, 0f, 0f);
                Bonus_G.transform.localScale = new Vector3(0f, 0f, 0f);
                Halo.transform.localScale = new Vector3(0f, 0f, 0f);
                lighting.transform.localScale = new Vector3(0f, 0f, 0f);
                Item_BP1.transform.localScale = new Vector3(1f, 1f, 1f);
                LV_Gold.transform.localScale = new Vector3(1f, 1f, 1f);
                Bonus.transform.localScale = new Vector3(1f, 1f, 1f);
                Tab_Receive.SetState(1);
                IsReceive = true;
                break;
            case 3:
                Halo.transform.localScale = new Vector3(1f, 1f, 1f);
                // Setting fade0 before FadeOut0 ends Halo's pulse loop, so the halo fades to 0 and
                // stays there.
                Halo.transform.GetComponent<Halo>().fade0 = true;
                Halo.transform.GetComponent<Halo>().FadeOut0();
                lighting.transform.GetComponent<Lighting>().PlayLighting();
                // Timeline: the lighting grows for 1 s, then PlayLighting runs its animation, and
                // HideLighting swaps to the received look 2 s later, 3 s after the claim.
                Invoke("PlayLighting", 1f);
                Tab_Receive.SetState(1);
                IsReceive = true;
                break;
            // State 4 jumps straight to the received look with no animation.
            case 4:
                Tab_Receive.SetState(1);
                IsReceive = true;
                HideLighting();
                break;
            default:
                break;
        }
    }

    private void PlayLighting() 
    {
        lighting.PlayAnim("lighting");
        Invoke("HideLighting", 2f);
    }

    /// <summary>
    /// Shows the greyed received variants and hides the claimable sprites and the lighting.
    /// </summary>
    private void HideLighting() 
    {
        lighting.StopAnim();
        Item_BP2.transform.localScale = new Vector3(1f, 1f, 1f);
        LV_Gold_G.transform.localScale = new Vector3(1f, 1f, 1f);
        Received.transform.localScale = new Vector3(1f, 1f, 1f);
        Bonus_G.transform.localScale = new Vector3(1f, 1f, 1f);
        CanReceive.transform.localScale = new Vector3(0f, 0f, 0f);
        Item_BP1.transform.localScale = new Vector3(0f, 0f, 0f);
        LV_Gold.transform.localScale = new Vector3(0f, 0f, 0f);
        Bonus.transform.localScale = new Vector3(0f, 0f, 0f);
        lighting.transform.localScale = new Vector3(0f, 0f, 0f);
    }
}

/*
 * Refreshes the achievement list. It scrolls the list back to its first item, then reads twenty
 * values from the local player's PlayerAchievement. For each value equal to 2, it unlocks the
 * matching Item1 to Item20 entry. Nothing here ever locks an item, so an entry unlocked by an
 * earlier call stays unlocked.
 */
using UnityEngine;

public class AchievementUIController : MonoBehaviour 
{
    /// <summary>
    /// Each ItemN pairs by position with the Nth value read in GetAchievement, from StartWar for
    /// Item1 to IndianaJones for Item20. Each must carry an AchievementItem component on the same
    /// GameObject.
    /// </summary>
    public GameObject Item1;
    public GameObject Item2;
    public GameObject Item3;
    public GameObject Item4;
    public GameObject Item5;
    public GameObject Item6;
    public GameObject Item7;
    public GameObject Item8;
    public GameObject Item9;
    public GameObject Item10;
    public GameObject Item11;
    public GameObject Item12;
    public GameObject Item13;
    public GameObject Item14;
    public GameObject Item15;
    public GameObject Item16;
    public GameObject Item17;
    public GameObject Item18;
    public GameObject Item19;
    public GameObject Item20;


    /// <summary>
    /// Scroll list that holds the twenty items; it is reset to item 0 on every refresh.
    /// </summary>
    public UIScrollList ScrollList;

	// Use this for initialization
	void Start () 
    {

	}

    /// <summary>
    /// Reads GameInfo.localPlayer directly, so the local player and its PlayerAchievement must
    /// already be set when this is called.
    /// </summary>
    public void GetAchievement()
    {
        ScrollList.ScrollToItem(0, 0);
        // type is reused for each achievement in turn. Only the value 2 unlocks; any other value,
        // such as 0 or 1, leaves that item's current look as it is.
        int type;

        type = GameInfo.localPlayer.PlayerAchievement.StartWar;
        if (type == 2)
        {
            // GetComponent through transform finds the AchievementItem on the same GameObject. If
            // that component is absent, the call on the null result throws a
            // NullReferenceException and the remaining checks do not run.
            Item1.transform.GetComponent<AchievementItem>().UnLockItem();
        }
            type = GameInfo.localPlayer.PlayerAchievement.Initialforay;
        if (type == 2)
        {
            Item2.transform.GetComponent<AchievementItem>().UnLockItem();
        }
            type = GameInfo.localPlayer.PlayerAchievement.AbilityUpgrade;
        if (type == 2)
        {
            Item3.transform.GetComponent<AchievementItem>().UnLockItem();
        }
            type = GameInfo.localPlayer.PlayerAchievement.FriendsAccompanied;
        if (type == 2)
        {
            Item4.transform.GetComponent<AchievementItem>().UnLockItem();
        }
            type = GameInfo.localPlayer.PlayerAchievement.SecondLogined;
        if (type == 2)
        {
            Item5.transform.GetComponent<AchievementItem>().UnLockItem();
        }
            type = GameInfo.localPlayer.PlayerAchievement.ReceiveAwards;
        if (type == 2)
        {
            Item6.transform.GetComponent<AchievementItem>().UnLockItem();
        }
            type = GameInfo.localPlayer.PlayerAchievement.UpTheVictory;
        if (type == 2)
        {
            Item7.transform.GetComponent<AchievementItem>().UnLockItem();
        }
            // The twenty checks are independent of one another, so one achieved value never
            // affects another item. Adding an entry means another ItemN field and another block in
            // this same pattern.
            type = GameInfo.localPlayer.PlayerAchievement.SetOfPersonalData;
        if (type == 2)
        {
            Item8.transform.GetComponent<AchievementItem>().UnLockItem();

        }
            type = GameInfo.localPlayer.PlayerAchievement.UnityAndCourage;
        if (type == 2)
        {
            Item9.transform.GetComponent<AchievementItem>().UnLockItem();
        }
            type = GameInfo.localPlayer.PlayerAchievement.TestTask;
        if (type == 2)
        {
            Item10.transform.GetComponent<AchievementItem>().UnLockItem();
        }
            type = GameInfo.localPlayer.PlayerAchievement.EnhancedEsoteric;
        if (type == 2)
        {
            Item11.transform.GetComponent<AchievementItem>().UnLockItem();
        }
            type = GameInfo.localPlayer.PlayerAchievement.LevelReached;
        if (type == 2)
        {
            Item12.transform.GetComponent<AchievementItem>().UnLockItem();
        }
            type = GameInfo.localPlayer.PlayerAchievement.MagicStart;
        if (type == 2)
        {
            Item13.transform.GetComponent<AchievementItem>().UnLockItem();
        }
            type = GameInfo.localPlayer.PlayerAchievement.SoulShard;
        if (type == 2)
        {
            Item14.transform.GetComponent<AchievementItem>().UnLockItem();
        }
            type = GameInfo.localPlayer.PlayerAchievement.FriendsOfThanks;
        if (type == 2)
        {
            Item15.transform.GetComponent<AchievementItem>().UnLockItem();
        }
            type = GameInfo.localPlayer.PlayerAchievement.FindSecretary;
        if (type == 2)
        {
            Item16.transform.GetComponent<AchievementItem>().UnLockItem();
        }
            type = GameInfo.localPlayer.PlayerAchievement.AthleticHotshots;
        if (type == 2)
        {
            Item17.transform.GetComponent<AchievementItem>().UnLockItem();
        }
            type = GameInfo.localPlayer.PlayerAchievement.SoulEvolution;
        if (type == 2)
        {
            Item18.transform.GetComponent<AchievementItem>().UnLockItem();

        }
            type = GameInfo.localPlayer.PlayerAchievement.ExtremeDesignation;
        if (type == 2)
        {
            Item19.transform.GetComponent<AchievementItem>().UnLockItem();
        }
            // Last of the twenty checks; Item20 follows the same rule as the others.
            type = GameInfo.localPlayer.PlayerAchievement.IndianaJones;
        if (type == 2)
        {
            Item20.transform.GetComponent<AchievementItem>().UnLockItem();
        }





    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}

/*
 * Runs the suit treasure screen. GetSuitState derives the current tier, 1 to 6, from the count of
 * unlocked flags. SetState then marks the six SuitItem entries, the visible suit image and the
 * three suit piece panels for that tier, storing Level and SuitUseLevel for later calls. Each
 * frame, Update applies any pending scroll and refreshes the challenge cooldown display. When all
 * three panels reach 10, Suit grants the tier's equipment and starts a timed chain (SetChallenge,
 * PlayEvolution, PlayPart2, StopPlay, SetUnlocking, Reset) that ends by recomputing the state for
 * the next tier.
 */
using Assets.OO.Script_OO.Culture;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TreasuresUIController : MonoBehaviour
{
    /// <summary>
    /// One image per tier, indexed by tier - 1.
    /// </summary>
    public List<GameObject> SuitImageGroup = new List<GameObject>();
    public GameObject B_Challenge;
    public GameObject G_Challenge;
    public GameObject Suit_1;
    public GameObject Suit_2;
    public GameObject Suit_3;
    /// <summary>
    /// One SuitItem entry per tier; SetState indexes 0 to 5 directly, so the list needs at least
    /// six entries.
    /// </summary>
    public List<GameObject> SuitItemGroup = new List<GameObject>();
    public SpriteText F_CT_Minute;
    public SpriteText F_CT_Seconds;
    public GameObject CoolingTime;
    public GameObject ReceivePackage;
    public GameObject ReceiveSuccessDialog;
    public UIScrollList ScrollList;
    public PackedSprite Evolution;
    /// <summary>
    /// Set by SetState and consumed by the next Update, which scrolls to ScrollListTo once.
    /// </summary>
    private bool IsMove;
    private float ScrollListTo;
    /// <summary>
    /// Current tier, 1 to 6; Level - 1 indexes this tier's item and image, and Level indexes the
    /// next tier's.
    /// </summary>
    private int Level;
    private int SuitUseLevel;
    /// <summary>
    /// These hold the three pieces of the current tier; GetSuitInfo replaces them and they are
    /// passed to the panels and to CreateEquipment.
    /// </summary>
    private EquipmentTable SuitInfo1 = new EquipmentTable();
    private EquipmentTable SuitInfo2 = new EquipmentTable();
    private EquipmentTable SuitInfo3 = new EquipmentTable();
    public Material M_Upgrade;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (IsMove == true)
        {
            ScrollList.ScrollListTo(ScrollListTo);
            IsMove = false;
        }
        Countdown();
    }

    public void Initial()
    {
        GetSuitState();
    }

    private void GetSuitState()
    {
        // Counts only true flags, so keys present with false do not advance the tier.
        int UnlcokCount = 0;
        Dictionary<int, bool> unlock = GameInfo.localPlayer.PlayerSuitUnlockIdentification;
        foreach (KeyValuePair<int, bool> SuitUnlock in unlock)
        {
            if (SuitUnlock.Value == true)
            {
                UnlcokCount++;
            }
        }

        // The tier is one past the unlocked count, so 2 unlocked flags give SetState(3); at 6,
        // SetState is skipped, Level keeps its previous value and all suit panels and images are
        // hidden.
        if (UnlcokCount < 6)
        {
            SetState(UnlcokCount + 1);
            Suit_1.transform.localScale = new Vector3(1, 1, 1);
            Suit_2.transform.localScale = new Vector3(1, 1, 1);
            Suit_3.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            Suit_1.transform.localScale = new Vector3(0, 0, 0);
            Suit_2.transform.localScale = new Vector3(0, 0, 0);
            Suit_3.transform.localScale = new Vector3(0, 0, 0);
            for(int i=0;i<SuitImageGroup.Count;i++)
            {
                SuitImageGroup[i].transform.localScale = new Vector3(0, 0, 0);
            }
        }

        // ReceivePackage shows only when each of the three chip counts is exactly 10.
        if (GameInfo.localPlayer.ActiveInsect.WarInsectSuitChips[0] == 10 && GameInfo.localPlayer.ActiveInsect.WarInsectSuitChips[1] == 10 && GameInfo.localPlayer.ActiveInsect.WarInsectSuitChips[2] == 10)
        {
            ReceivePackage.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            ReceivePackage.transform.localScale = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Entries before the tier are shown completed, the tier's own entry unlocked and later ones
    /// locked. The scroll target grows with the tier, and tier 1 schedules no scroll. A level
    /// outside 1 to 6 matches no case and leaves Level as it was.
    /// </summary>
    private void SetState(int level)
    {
        switch (level)
        {
            case 1:
                Level = 1;
                SuitUseLevel = 30;
                SuitItemGroup[0].GetComponent<SuitItem>().SetUnlock();
                SuitItemGroup[1].GetComponent<SuitItem>().SetLock();
                SuitItemGroup[2].GetComponent<SuitItem>().SetLock();
                SuitItemGroup[3].GetComponent<SuitItem>().SetLock();
                SuitItemGroup[4].GetComponent<SuitItem>().SetLock();
                SuitItemGroup[5].GetComponent<SuitItem>().SetLock();
                SetSuitImage(0);
                break;
            case 2:
                Level = 2;
                SuitUseLevel = 40;
                IsMove = true;
                ScrollListTo = 0.17f;
                SuitItemGroup[0].GetComponent<SuitItem>().SetHaveChallenge();
                SuitItemGroup[1].GetComponent<SuitItem>().SetUnlock();
                SuitItemGroup[2].GetComponent<SuitItem>().SetLock();
                SuitItemGroup[3].GetComponent<SuitItem>().SetLock();
                SuitItemGroup[4].GetComponent<SuitItem>().SetLock();
                SuitItemGroup[5].GetComponent<SuitItem>().SetLock();
                SetSuitImage(1);
                break;
            case 3:
                Level = 3;
                SuitUseLevel = 50;
                IsMove = true;
                ScrollListTo = 0.68f;
                SuitItemGroup[0].GetComponent<SuitItem>().SetHaveChallenge();
                SuitItemGroup[1].GetComponent<SuitItem>().SetHaveChallenge();
                SuitItemGroup[2].GetComponent<SuitItem>().SetUnlock();
                SuitItemGroup[3].GetComponent<SuitItem>().SetLock();
                SuitItemGroup[4].GetComponent<SuitItem>().SetLock();
                SuitItemGroup[5].GetComponent<SuitItem>().SetLock();
                SetSuitImage(2);
                break;
            case 4:
                Level = 4;
                SuitUseLevel = 60;
                IsMove = true;
                ScrollListTo = 0.75f;
                SuitItemGroup[0].GetComponent<SuitItem>().SetHaveChallenge();
                SuitItemGroup[1].GetComponent<SuitItem>().SetHaveChallenge();
                SuitItemGroup[2].GetComponent<SuitItem>().SetHaveChallenge();
                SuitItemGroup[3].GetComponent<SuitItem>().SetUnlock();
                SuitItemGroup[4].GetComponent<SuitItem>().SetLock();
                SuitItemGroup[5].GetComponent<SuitItem>().SetLock();
                SetSuitImage(3);
                break;
            case 5:
                Level = 5;
                SuitUseLevel = 70;
                IsMove = true;
                ScrollListTo = 0.95f;
                SuitItemGroup[0].GetComponent<SuitItem>().SetHaveChallenge();
                SuitItemGroup[1].GetComponent<SuitItem>().SetHaveChallenge();
                SuitItemGroup[2].GetComponent<SuitItem>().SetHaveChallenge();
                SuitItemGroup[3].GetComponent<SuitItem>().SetHaveChallenge();
                SuitItemGroup[4].GetComponent<SuitItem>().SetUnlock();
                SuitItemGroup[5].GetComponent<SuitItem>().SetLock();
                SetSuitImage(4);
                break;
            case 6:
                Level = 6;
                SuitUseLevel = 80;
                IsMove = true;
                ScrollListTo = 1.1f;
                SuitItemGroup[0].GetComponent<SuitItem>().SetHaveChallenge();
                SuitItemGroup[1].GetComponent<SuitItem>().SetHaveChallenge();
                SuitItemGroup[2].GetComponent<SuitItem>().SetHaveChallenge();
                SuitItemGroup[3].GetComponent<SuitItem>().SetHaveChallenge();
                SuitItemGroup[4].GetComponent<SuitItem>().SetHaveChallenge();
                SuitItemGroup[5].GetComponent<SuitItem>().SetUnlock();
                SetSuitImage(5);
                break;
        }

        // GetSuitInfo replaces the three SuitInfo fields, so it must run before SetSuitInfo reads
        // them.
        GetSuitInfo(Level);
        SetSuitInfo();
    }

    private void SetSuitInfo()
    {
        Suit_1.GetComponent<SuitInfo>().SetSuitInfo(SuitInfo1);
        Suit_2.GetComponent<SuitInfo>().SetSuitInfo(SuitInfo2);
        Suit_3.GetComponent<SuitInfo>().SetSuitInfo(SuitInfo3);

        // Chip counts 0, 1 and 2 pair with Suit_1, Suit_2 and Suit_3 in that order.
        Suit_1.GetComponent<SuitInfo>().SetCollectState(GameInfo.localPlayer.ActiveInsect.WarInsectSuitChips[0]);
        Suit_2.GetComponent<SuitInfo>().SetCollectState(GameInfo.localPlayer.ActiveInsect.WarInsectSuitChips[1]);
        Suit_3.GetComponent<SuitInfo>().SetCollectState(GameInfo.localPlayer.ActiveInsect.WarInsectSuitChips[2]);
    }

    /// <summary>
    /// Shows only the image at index num; a num past the end hides every image.
    /// </summary>
    private void SetSuitImage(int num)
    {
        for(int i=0;i<SuitImageGroup.Count;i++)
        {
            if (i == num)
            {
                SuitImageGroup[i].transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                SuitImageGroup[i].transform.localScale = new Vector3(0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Sets up the computer opponent from SuitUseLevel and Level, switches to Swordfight mode and
    /// loads scene 4 with LoadLevel 2. It then marks TreReceive and restarts the cooldown.
    /// </summary>
    private void Challenge()
    {
        var type = 0;
        InsectsWarDataInterface.Instance.InitializeSwordfightComputerPlayer(type, SuitUseLevel, Level);
        ControlEngine.Mode = InsectsWarMode.Swordfight;
        GameInfo.LoadLevel = 2;
        Application.LoadLevelAsync(4);
        if (!GameInfo.localPlayer.TreReceive)
        {
            GameInfo.localPlayer.TreReceive = true;
        }

        // StartTime is a time of day taken from the current clock, and SleepSeconds restarts at 0.
        CountdownController.Tre.StartTime = DateTime.Now.TimeOfDay;
        CountdownController.Tre.IsRefreshTime = true;
        CountdownController.Tre.SleepSeconds = 0;
    }

    /// <summary>
    /// The B_Challenge button shows while TreReceive is false or no refresh is running; during a
    /// refresh with TotalSeconds at 0 or more, G_Challenge and the timer show instead. A negative
    /// TotalSeconds during a refresh matches no branch and leaves the last display in place.
    /// </summary>
    private void Countdown()
    {
        if (!GameInfo.localPlayer.TreReceive)
        {
            B_Challenge.transform.localScale = new Vector3(1, 1, 1);
            G_Challenge.transform.localScale = new Vector3(0, 0, 0);
            CoolingTime.transform.localScale = new Vector3(0, 0, 0);
            F_CT_Minute.transform.localScale = new Vector3(0, 0, 0);
            F_CT_Seconds.transform.localScale = new Vector3(0, 0, 0);
        }
        else if (!CountdownController.Tre.IsRefreshTime)
        {
            B_Challenge.transform.localScale = new Vector3(1, 1, 1);
            G_Challenge.transform.localScale = new Vector3(0, 0, 0);
            CoolingTime.transform.localScale = new Vector3(0, 0, 0);
            F_CT_Minute.transform.localScale = new Vector3(0, 0, 0);
            F_CT_Seconds.transform.localScale = new Vector3(0, 0, 0);
        }
        else if (CountdownController.Tre.TotalSeconds >= 0)
        {
            CoolingTime.transform.localScale = new Vector3(1, 1, 1);
            F_CT_Minute.transform.localScale = new Vector3(1, 1, 1);
            F_CT_Seconds.transform.localScale = new Vector3(1, 1, 1);

            G_Challenge.transform.localScale = new Vector3(1, 1, 1);
            B_Challenge.transform.localScale = new Vector3(0, 0, 0);

            // For example, 125 seconds gives minute 2 and seconds 5, shown as 02 and 05.
            int minute = CountdownController.Tre.TotalSeconds / 60;
            int seconds = CountdownController.Tre.TotalSeconds % 60;

            if (minute < 10)
            {
                F_CT_Minute.Text = "0" + minute.ToString();
            }
            else
                F_CT_Minute.Text = minute.ToString();

            if (seconds < 10)
            {
                F_CT_Seconds.Text = "0" + seconds.ToString();
            }
            else
                F_CT_Seconds.Text = seconds.ToString();
        }
    }

    /// <summary>
    /// Loads the same scene 4 as Challenge, but with LoadLevel 1.
    /// </summary>
    private void TreReturn()
    {
        GameInfo.LoadLevel = 1;
        Application.LoadLevelAsync(4);
    }

    /// <summary>
    /// Acts only when each panel's Count is 10. It then zeroes the chip counts, sets the
    /// IndianaJones achievement if it is still 0, starts the panel animations, creates the three
    /// equipment items and flags the tier as unlocked.
    /// </summary>
    private void Suit()
    {
        if (Suit_1.GetComponent<SuitInfo>().Count == 10 && Suit_2.GetComponent<SuitInfo>().Count == 10 && Suit_3.GetComponent<SuitInfo>().Count == 10)
        {
            if (GameInfo.localPlayer.PlayerAchievement.IndianaJones == 0)
            {
                GameInfo.localPlayer.PlayerAchievement.IndianaJones = 1;
            }

            for (int i = 0; i < 3; i++)
            {
                GameInfo.localPlayer.ActiveInsect.WarInsectSuitChips[i] = 0;
            }
            Suit_1.GetComponent<SuitInfo>().StartState();
            Suit_2.GetComponent<SuitInfo>().StartState();
            Suit_3.GetComponent<SuitInfo>().StartState();
            // SetChallenge runs at 1 second and PlayEvolution at 1.9 seconds, both while Level
            // still holds the finished tier.
            Invoke("PlayEvolution", 1.9f);
            Invoke("SetChallenge", 1f);
            EquipmentTable.CreateEquipment(SuitInfo1);
            EquipmentTable.CreateEquipment(SuitInfo2);
            EquipmentTable.CreateEquipment(SuitInfo3);
            // Flag keys are zero-based, so tier 1 sets key 0; the extra true flag makes the later
            // GetSuitState move on to the next tier.
            GameInfo.localPlayer.PlayerSuitUnlockIdentification[Level - 1] = true;
        }
    }

    /// <summary>
    /// Maps tier n to a name prefix and looks up its three pieces by appending 1, 2 and 3, so tier
    /// 2 reads Jing1, Jing2 and Jing3.
    /// </summary>
    private void GetSuitInfo(int n)
    {
        string str=string.Empty;

        switch (n)
        {
            case 1:
                str = "Mo";
                break;
            case 2:
                str = "Jing";
                break;
            case 3:
                str = "GuaiSheng";
                break;
            case 4:
                str = "Xian";
                break;
            case 5:
                str = "Xia";
                break;
            case 6:
                str = "Sheng";
                break;
        }

        SuitInfo1 = EquipmentTable.GetSuitEquipmentInfo(str + "1");
        SuitInfo2 = EquipmentTable.GetSuitEquipmentInfo(str + "2");
        SuitInfo3 = EquipmentTable.GetSuitEquipmentInfo(str + "3");
    }

    /// <summary>
    /// Loads the M_Upgrade texture, which StopPlay unloads, and chains PlayPart2 to the end of
    /// Part1.
    /// </summary>
    public void PlayEvolution()
    {
        TexturesManager.LoadTex(M_Upgrade);
		
        Evolution.transform.localScale = new Vector3(1, 1, 1);
        Evolution.PlayAnim("Part1", 0);
        Evolution.SetAnimCompleteDelegate(PlayPart2);
    }

    void PlayPart2(SpriteBase sprite)
    {
        // Fades out the finished tier's image over 0.5 seconds while Part2 plays.
        iTween.FadeTo(SuitImageGroup[Level - 1], iTween.Hash("alpha", 0f, "time", .5f, "easetype", iTween.EaseType.linear));
        Evolution.PlayAnim("Part2", 0);
		
		
        Evolution.SetAnimCompleteDelegate(StopPlay);
        if (Level < SuitImageGroup.Count)
        {
            // Makes the next tier's image full size but transparent, so StopPlay can fade it in.
            iTween.FadeTo(SuitImageGroup[Level], iTween.Hash("alpha", 0f, "time", 0.0f, "easetype", iTween.EaseType.linear));
            iTween.ScaleTo(SuitImageGroup[Level], iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.0f, "easetype", iTween.EaseType.linear));
        }
    }

    void StopPlay(SpriteBase sprite)
    {
        Evolution.StopAnim();
        Evolution.transform.localScale = new Vector3(0, 0, 0);
        TexturesManager.UnloadAsset(M_Upgrade.name);
        // The dialog grows over 0.5 seconds and shrinks again after a 2 second delay.
        iTween.ScaleTo(ReceiveSuccessDialog, iTween.Hash("scale", new Vector3(1, 1, 1), "time", .5f, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(ReceiveSuccessDialog, iTween.Hash("scale", new Vector3(0, 0, 0), "time", .5f, "easetype", iTween.EaseType.linear, "delay", 2f));
        // SuitImageGroup[Level] is the next tier's image; after tier 6 there is none to show.
        if (Level < SuitImageGroup.Count)
        {
            iTween.FadeTo(SuitImageGroup[Level], iTween.Hash("alpha", 1f, "time", 1.0f, "easetype", iTween.EaseType.linear, "delay", 3.0f));
        }
        // SetUnlocking at 3 seconds runs before Reset at 4 seconds, so it still sees the old
        // Level; Reset then recomputes the tier from the unlock flags.
        Invoke("Reset", 4f);
        Invoke("SetUnlocking", 3f);
    }

    /// <summary>
    /// Resets the three panels and rebuilds all state through GetSuitState.
    /// </summary>
    private void Reset()
    {
        Suit_1.GetComponent<SuitInfo>().Reset();
        Suit_2.GetComponent<SuitInfo>().Reset();
        Suit_3.GetComponent<SuitInfo>().Reset();

        GetSuitState();
    }

    private void SetUnlocking()
    {
        // Level is still the old tier here, so Level indexes the following tier's item; after
        // tier 6 there is none.
        if (Level < SuitItemGroup.Count) SuitItemGroup[Level].GetComponent<SuitItem>().SetUnlocking();
    }

    /// <summary>
    /// Runs 1 second after Suit, before Reset changes Level, so it animates the finished tier's
    /// entry.
    /// </summary>
    private void SetChallenge()
    {
        SuitItemGroup[Level - 1].GetComponent<SuitItem>().SetChallenge();
    }
}

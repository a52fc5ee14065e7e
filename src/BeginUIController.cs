/*
 * Drives the Begin_UI screen. It fills Begin_ScrollList with one RoleList card per insect,
 * unlocked ones first from PlayerDataController.UnLockInsect and then locked ones from LockInsect,
 * and keeps the arrow, start and stat labels in step with the card in view. The static ScrollItem
 * holds the index in view and is shared with BeginRole, which reads it when a card is chosen and
 * sets it after an unlock. TurnLeft, TurnRight and ScrollToItem move the list and call the card's
 * SetActive so the player's ActiveInsect matches it. They then fill the labels from that
 * ActiveInsect, or show masks for a locked card.
 */
using UnityEngine;
using Assets.InsectsWarGame.Entity;
using Assets.InsectsWarGame.Entity.Goods;
using Assets.OO.Script_OO.Culture;
using System;

public class BeginUIController : MonoBehaviour {
    public SimpleSprite Name;
    public SpriteText F_Diamond;
    public SpriteText F_Gold;
    public SpriteText F_ID;
    public SpriteText F_Level;
    public SpriteText F_Hp;
    public SpriteText Attack;
    public SpriteText Batter;
    public SpriteText Bursting;
    public SpriteText Defense;
    public SpriteText Hp;
    public SpriteText AttackProbability;
    public SpriteText BattergProbability;
    public SpriteText BurstingProbability;
    public SpriteText SkillsProbability;
    public UIScrollList Begin_ScrollList;
    public GameObject RoleList;
    private int LockID = -1;
    private int UnLockID;
    /// <summary>
    /// IsActive and SetButtonUnlock show one of these two start buttons and hide the other:
    /// Button_Start for an unlocked card, Button_Start2 for a locked one.
    /// </summary>
    public GameObject Button_Start;
    public GameObject Button_Start2;
    /// <summary>
    /// Index of the card in view; static so BeginRole can read it in ClickBeginRole and set it in
    /// UnlockInsects. PlayerDataController.ScrollItem holds the copy that CreateRole jumps back to.
    /// </summary>
    static public int ScrollItem = 0;
    /// <summary>
    /// Instance made by CreateLoading and destroyed by DstroyLoading.
    /// </summary>
    private GameObject loadingObj;
    /// <summary>
    /// Cover object scaled to one while loading and to zero when loading ends or a role is
    /// unlocked.
    /// </summary>
    public GameObject MengBan;
    public SpriteText F_Experience;
    public SpriteText F_Talent;
    /// <summary>
    /// Each arrow has two objects, and only one of each pair is shown. Button_TurnL and
    /// Button_TurnR appear when more cards lie that way, and the 2 variants appear at the ends. The
    /// right pair is shown mirrored with x scale -1.
    /// </summary>
    public GameObject Button_TurnL;
    public GameObject Button_TurnL2;
    public GameObject Button_TurnR;
    public GameObject Button_TurnR2;

    /// <summary>
    /// Allows location saving and shows the player ID, then creates and shows the UCGameSdk float
    /// button; OnEnable repeats the float-button step each time the screen is enabled, and
    /// OnDisable destroys it.
    /// </summary>
    void Start() {
        SceneInfo.CanSaveLoc = true;
        F_ID.Text = PlayerDataController.PlayerID.ToString();
        
        UCGameSdk.createFloatButton();
        UCGameSdk.showFloatButton(0, 95, true);
    }

    /// <summary>
    /// An ID that arrives after Start still reaches the label and PlayerDataController.PlayerID;
    /// the label must always hold a whole number, since int.Parse throws otherwise.
    /// </summary>
    void Update() {
        if (int.Parse(F_ID.Text) != GameInfo.localPlayer.Id) {
            F_ID.Text = GameInfo.localPlayer.Id.ToString();
            PlayerDataController.PlayerID = GameInfo.localPlayer.Id;
        }
    }

    void OnEnable() {
        
        UCGameSdk.createFloatButton();
        UCGameSdk.showFloatButton(0, 95, true);
    }

    void OnDisable() {
        UCGameSdk.destroyFloatButton();
    }

    /// <summary>
    /// Clears and rebuilds the whole list, then jumps to PlayerDataController.ScrollItem. Example:
    /// with 2 unlocked and 4 locked insects the list has six cards, with indexes 0 and 1 unlocked
    /// and 2 to 5 locked. Both PlayerDataController lists are read as they stand, so they must be
    /// refreshed first, as UnlockInsects does.
    /// </summary>
    public void CreateRole() {

        Begin_ScrollList.ClearList(true);

        for (int i = 0; i < PlayerDataController.UnLockInsect.Count; i++) {
            var item = (UIListItemContainer)Begin_ScrollList.CreateItem(RoleList);
            Texture tex = null;
            // UpgradedVersion 1 selects the upgraded portrait; any other value uses the base one.
            if (PlayerDataController.UnLockInsect[i].UpgradedVersion == 1) {
                tex = PlayerDataController.UnLockInsect[i].Upgraded_RoleImage;
            }
            else {
                tex = PlayerDataController.UnLockInsect[i].Begin_RoleImage;
            }

            item.transform.Find("Parent").transform.Find("Image").renderer.material.SetTexture("_MainTex", tex);
            // Passing false also marks the matching player insect unlocked; IsLock keeps its
            // default true until the line after SetUnLockState.
            item.transform.Find("Parent").GetComponent<BeginRole>().SetRoleInfo(PlayerDataController.UnLockInsect[i],false);
            item.transform.Find("Parent").GetComponent<BeginRole>().SetUnLockState();
            item.transform.Find("Parent").GetComponent<BeginRole>().IsLock = false;
        }

        for (int i = 0; i < PlayerDataController.LockInsect.Count; i++) {
            var item = (UIListItemContainer)Begin_ScrollList.CreateItem(RoleList);
            item.transform.Find("Parent").transform.Find("Image").renderer.material.SetTexture("_MainTex", PlayerDataController.LockInsect[i].GBegin_RoleImage);
            item.transform.Find("Parent").GetComponent<BeginRole>().SetRoleInfo(PlayerDataController.LockInsect[i], true);
            // Wasp and Alternatus get the gold lock, matching the priced cards in SetRoleInfo; the
            // rest get the gray lock. All locked cards keep IsLock true.
            if (PlayerDataController.LockInsect[i].Type == WarInsectType.Alternatus
                || PlayerDataController.LockInsect[i].Type == WarInsectType.Wasp) {
                item.transform.Find("Parent").GetComponent<BeginRole>().SetHighLockState();
            }
            else {
                item.transform.Find("Parent").GetComponent<BeginRole>().SetLockState();
            }

        }
        ScrollToItem(PlayerDataController.ScrollItem);
    }

    /// <summary>
    /// Moves one card right if one exists and refreshes the labels, then sets the arrows. Example:
    /// from index 4 the list moves to 5, ScrollItem becomes 5, and 5 + 1 == 6 hides Button_TurnR
    /// and shows Button_TurnR2; any other index shows both arrows.
    /// </summary>
    void TurnRight() {
        if (ScrollItem + 1 < Begin_ScrollList.Count) {
            Begin_ScrollList.ScrollToItem(ScrollItem + 1, 0);
            // ScrollItem is read back from the list's ScrollIndex, so it follows wherever the list
            // settled.
            ScrollItem = Begin_ScrollList.ScrollIndex;
            var data = Begin_ScrollList.GetItem(Begin_ScrollList.ScrollIndex);
            SetRoleInfo();
        }

        if (ScrollItem + 1 == 6) {
            Button_TurnR.transform.localScale = new Vector3(0, 0, 0);
            Button_TurnR2.transform.localScale = new Vector3(-1, 1, 1);
        }
        else {
            Button_TurnR.transform.localScale = new Vector3(-1, 1, 1);
            Button_TurnR2.transform.localScale = new Vector3(0, 0, 0);
            Button_TurnL.transform.localScale = new Vector3(1, 1, 1);
            Button_TurnL2.transform.localScale = new Vector3(0, 0, 0);
        }
        DialogsController temp = GameObject.Find("Parent").transform.Find("Dialogs")
            .transform.Find("DialogsController").GetComponent<DialogsController>();
        // AutoUnlock and IsActive run on every press, even when the list was already at its end
        // and did not move.
        temp.AutoUnlock();
        IsActive();
    }

    /// <summary>
    /// Mirror of TurnRight. Example: from index 1 the list moves to 0, and 0 - 1 == -1 hides
    /// Button_TurnL and shows Button_TurnL2; at any other index both arrows are shown.
    /// </summary>
    void TurnLeft() {
        if (ScrollItem - 1 >= 0) {
            Begin_ScrollList.ScrollToItem(ScrollItem - 1, 0);
            ScrollItem = Begin_ScrollList.ScrollIndex;
            var data = Begin_ScrollList.GetItem(Begin_ScrollList.ScrollIndex);
            SetRoleInfo();
        }


        if (ScrollItem - 1 == -1) {
            Button_TurnL.transform.localScale = new Vector3(0, 0, 0);
            Button_TurnL2.transform.localScale = new Vector3(1, 1, 1);
        }
        else {
            Button_TurnR.transform.localScale = new Vector3(-1, 1, 1);
            Button_TurnR2.transform.localScale = new Vector3(0, 0, 0);
            Button_TurnL.transform.localScale = new Vector3(1, 1, 1);
            Button_TurnL2.transform.localScale = new Vector3(0, 0, 0); 
        }
        DialogsController temp = GameObject.Find("Parent").transform.Find("Dialogs")
            .transform.Find("DialogsController").GetComponent<DialogsController>();
        temp.AutoUnlock();
        IsActive();
    }
    public void SetLeftDisappear() {
        
            Button_TurnL.transform.localScale = new Vector3(0, 0, 0);
            Button_TurnL2.transform.localScale = new Vector3(1, 1, 1);
    }
    public void SetRightDisappear() {
        Button_TurnR.transform.localScale = new Vector3(0, 0, 0);
            Button_TurnR2.transform.localScale = new Vector3(-1, 1, 1);
    }

    /// <summary>
    /// Reads the card at ScrollItem, so ScrollItem must already point at the new card when this
    /// runs.
    /// </summary>
    void IsActive() {
        var Data = Begin_ScrollList.GetItem(ScrollItem);
        bool IsLock = Data.transform.Find("Parent").GetComponent<BeginRole>().IsLock;
        if (!IsLock) {
            Button_Start.transform.localScale = new Vector3(1, 1, 1);
            Button_Start2.transform.localScale = new Vector3(0, 0, 0);
        }
        else {
            Button_Start2.transform.localScale = new Vector3(1, 1, 1);
            Button_Start.transform.localScale = new Vector3(0, 0, 0);
        }
    }
    public void SetButtonUnlock() {
        Button_Start.transform.localScale = new Vector3(1, 1, 1);
        Button_Start2.transform.localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Refreshes the diamond, gold and power labels and every stat label for the card at the list's
    /// ScrollIndex. SetActive runs first, so an unlocked card's insect is already ActiveInsect when
    /// its stats are read after InitializeData. A locked card leaves ActiveInsect as it was and
    /// shows masked values, level 1 and experience 0/206.
    /// </summary>
    public void SetRoleInfo() {
        F_Diamond.Text = GameInfo.localPlayer.Diamond.ToString();
        F_Gold.Text = GameInfo.localPlayer.Coin.ToString();
        F_Hp.Text = GameInfo.localPlayer.Power.ToString();
        var Data = Begin_ScrollList.GetItem(Begin_ScrollList.ScrollIndex);
        Data.transform.Find("Parent").GetComponent<BeginRole>().SetActive();
        Name.renderer.material.SetTexture("_MainTex", Data.transform.Find("Parent").GetComponent<BeginRole>().insect.RoleName);
        if (!Data.transform.Find("Parent").GetComponent<BeginRole>().IsLock) {
            GameInfo.localPlayer.ActiveInsect.InitializeData();
            WarInsect curInsect = new WarInsect();
            curInsect = GameInfo.localPlayer.ActiveInsect;
            F_Level.Text = "等级：" + curInsect.Level.ToString();
            Assets.InsectsWarGame.APlayer.Encrypt(curInsect.Level, Assets.InsectsWarGame.APlayer.LEVEL_ID);
            if (Data.transform.Find("Parent").GetComponent<BeginRole>().insect.Type == WarInsectType.Alternatus)
            {
                // Alternatus gets a 120% note on attack and Wasp on defense; the number itself is
                // shown unscaled.
                Attack.Text = "攻击力：" + curInsect.AttackForce.ToString() + " * 120%";
            }
            else
            {
                Attack.Text = "攻击力：" + curInsect.AttackForce.ToString();
            }
            if (Data.transform.Find("Parent").GetComponent<BeginRole>().insect.Type == WarInsectType.Wasp)
            {
                Defense.Text ="防御力：" + curInsect.Defense.ToString()+" * 120%";
            }
            else
            {
                Defense.Text = "防御力：" + curInsect.Defense.ToString();
            }
            Hp.Text = "生命力："+curInsect.Hp.ToString();
            Batter.Text = "连击力："+curInsect.BatterForce.ToString();
            Bursting.Text = "爆杀力："+curInsect.ExplosionKilledForce.ToString();
            AttackProbability.Text = "攻："+curInsect.AttackProbability.ToString() + "%";
            BurstingProbability.Text = "爆："+curInsect.CritProbability.ToString() + "%";
            SkillsProbability.Text = "技：" + curInsect.SkillsProbability.ToString() + "%";
            BattergProbability.Text = "连："+curInsect.BatterProbability.ToString() + "%";
            Assets.InsectsWarGame.APlayer.Encrypt(curInsect.Experience, Assets.InsectsWarGame.APlayer.EXP_ID);
            F_Experience.Text = "经验："+curInsect.Experience.ToString() + "/" + curInsect.CurrentLevelMaxExperience.ToString();
            // Talent is S for Wasp and Alternatus and A otherwise; the locked branch chooses from
            // the card's insect instead of ActiveInsect.
            if (GameInfo.localPlayer.ActiveInsect.WarInsectType != Assets.InsectsWarGame.Entity.WarInsectType.Alternatus
                && GameInfo.localPlayer.ActiveInsect.WarInsectType != Assets.InsectsWarGame.Entity.WarInsectType.Wasp)
            {
                F_Talent.Text = "天赋：A级";
            }
            else
            {
                F_Talent.Text = "天赋：S级";
            }
        }
        else {
            F_Level.Text = "等级：1"; 
            Attack.Text = "攻击力：??????";
            Defense.Text = "防御力：??????";
            Hp.Text = "生命力："+"??????";
            Batter.Text = "连击力："+"??????";
            Bursting.Text = "爆杀力："+"??????";
            AttackProbability.Text = "攻："+"????";
            BurstingProbability.Text = "爆："+"????";
            SkillsProbability.Text = "技："+"????";
            BattergProbability.Text = "连：" + "????";
            F_Experience.Text = "经验：" + "0/206";
            if (Data.transform.Find("Parent").GetComponent<BeginRole>().insect.Type != WarInsectType.Alternatus
                && Data.transform.Find("Parent").GetComponent<BeginRole>().insect.Type != WarInsectType.Wasp)
            {
                F_Talent.Text = "天赋：A级";
            }
            else
            {
                F_Talent.Text = "天赋：S级";
            }
        }
    }

    /// <summary>
    /// Jumps straight to item n and sets the arrows. This assumes six items, index 0 to 5; any
    /// other count leaves the end arrows wrong. Stats are read from ActiveInsect for an unlocked
    /// card; a locked card shows masked values.
    /// </summary>
    public void ScrollToItem(int n) {
        // ScrollItem is set to n directly, unlike TurnLeft and TurnRight, which read ScrollIndex
        // back.
        Begin_ScrollList.ScrollToItem(n, 0);
        ScrollItem = n;

        // An inner index shows both arrows, 0 hides the left one and 5 the right one. Example: n =
        // 0 shows the right arrow and calls SetLeftDisappear, while n = 7 takes the first branch.
        if(ScrollItem!= 0 && ScrollItem != 5){
            Button_TurnR.transform.localScale = new Vector3(-1, 1, 1);
            Button_TurnR2.transform.localScale = new Vector3(0, 0, 0);
            Button_TurnL.transform.localScale = new Vector3(1, 1, 1);
            Button_TurnL2.transform.localScale = new Vector3(0, 0, 0);   
        }
        else if(ScrollItem == 0){
            Button_TurnR.transform.localScale = new Vector3(-1, 1, 1);
            Button_TurnR2.transform.localScale = new Vector3(0, 0, 0);
            SetLeftDisappear();
        }
        else if(ScrollItem == 5){
            Button_TurnL.transform.localScale = new Vector3(1, 1, 1);
            Button_TurnL2.transform.localScale = new Vector3(0, 0, 0);
            SetRightDisappear();
        }

        var Data = Begin_ScrollList.GetItem(n);
        // SetActive runs before IsActive and before the stats are read, so for an unlocked card
        // ActiveInsect is already this card's insect.
        Data.transform.Find("Parent").GetComponent<BeginRole>().SetActive();
        Name.renderer.material.SetTexture("_MainTex", Data.transform.Find("Parent").GetComponent<BeginRole>().insect.RoleName);
        IsActive();
        if (Data.transform.Find("Parent").GetComponent<BeginRole>().IsLock) {
            SetRoleInfo();
            return;
        }
        // Unlike SetRoleInfo, this path leaves the diamond, gold and power labels unchanged.
        GameInfo.localPlayer.ActiveInsect.InitializeData();
        WarInsect curInsect = new WarInsect();
     
        curInsect = GameInfo.localPlayer.ActiveInsect;             
        F_Level.Text = "等级：" + curInsect.Level.ToString(); 
        Hp.Text = "生命力："+curInsect.Hp.ToString();
        Batter.Text = "连击力："+curInsect.BatterForce.ToString();
        Bursting.Text = "爆杀力："+curInsect.ExplosionKilledForce.ToString();

        if (Data.transform.Find("Parent").GetComponent<BeginRole>().insect.Type == WarInsectType.Alternatus)
        {
            Attack.Text = "攻击力：" + curInsect.AttackForce.ToString() + " * 120%";
        }
        else
        {
            Attack.Text = "攻击力：" + curInsect.AttackForce.ToString();
        }
        if (Data.transform.Find("Parent").GetComponent<BeginRole>().insect.Type == WarInsectType.Wasp)
        {
            Defense.Text = "防御力：" + curInsect.Defense.ToString() + " * 120%";
        }
        else
        {
            Defense.Text = "防御力：" + curInsect.Defense.ToString();
        }
        
        AttackProbability.Text = "攻："+curInsect.AttackProbability.ToString() + "%";
        BurstingProbability.Text = "爆："+curInsect.CritProbability.ToString() + "%";
        SkillsProbability.Text = "技："+curInsect.SkillsProbability.ToString() + "%";
        BattergProbability.Text = "连："+curInsect.BatterProbability.ToString() + "%";
        F_Experience.Text = "经验：" + curInsect.Experience.ToString() + "/" + curInsect.CurrentLevelMaxExperience.ToString();

        if (GameInfo.localPlayer.ActiveInsect.WarInsectType != Assets.InsectsWarGame.Entity.WarInsectType.Alternatus
            && GameInfo.localPlayer.ActiveInsect.WarInsectType != Assets.InsectsWarGame.Entity.WarInsectType.Wasp)
        {
            F_Talent.Text = "天赋：A级";
        }
        else
        {
            F_Talent.Text = "天赋：S级";
        }
    }
    /// <summary>
    /// Removes the cover, shows the start button and unlocks the card at ScrollIndex through
    /// BeginRole.UnlockInsects, which rebuilds this list.
    /// </summary>
    public void UnlockRole() {
        MengBan.transform.localScale = new Vector3(0, 0, 0);
        SetButtonUnlock();
        var Data = Begin_ScrollList.GetItem(Begin_ScrollList.ScrollIndex);
        Data.transform.Find("Parent").GetComponent<BeginRole>().UnlockInsects();
    }

    public void DstroyLoading() {
        MengBan.transform.localScale = new Vector3(0, 0, 0);
        Destroy( loadingObj);
    }

    /// <summary>
    /// Shows the cover and instantiates the loading prefab from Resources at local z -9;
    /// DstroyLoading undoes both.
    /// </summary>
    public void CreateLoading() {
        MengBan.transform.localScale = new Vector3(1, 1, 1);
        loadingObj = Instantiate(Resources.Load("Prefabs/UI/loading")) as GameObject;
        loadingObj.transform.localPosition = new Vector3(0,0,-9);
    }
}

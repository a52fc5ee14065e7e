/*
 * Backs one card in the Begin_UI role scroll list. It holds the InsectData the card shows and
 * shows or hides its price, level and lock widgets by setting their local scale to zero or one. It
 * also writes lock and active flags onto the matching entries in
 * GameInfo.localPlayer.PlayerWarInsects. BeginUIController.CreateRole calls SetRoleInfo and then
 * one of the three lock-state methods for each card, and its scroll code calls SetActive on the
 * card in view. Saving happens only when SceneInfo.isLoad is false and NeedSave is true, except in
 * ClickBeginRole, which always saves.
 */
using UnityEngine;
using Assets.InsectsWarGame.Entity;
using Assets.OO.Script_OO.Culture;
using Assets.OO.Script_OO.Activity;

public class BeginRole : MonoBehaviour {
    /// <summary>
    /// Set only by SetRoleInfo; BeginUIController and ClickBeginRole read it from whichever card
    /// the list reports at an index.
    /// </summary>
    public InsectData insect;
    /// <summary>
    /// Shows a price for Wasp and Alternatus or the unlock level for every other type;
    /// SetUnLockState hides it.
    /// </summary>
    public SpriteText F_Amount;
    public GameObject Lock_Gold;
    public GameObject Lock_Gray;
    public GameObject UnlockAmount;

    public GameObject UnlockLevel;
    public GameObject RMB;

    public Material M_Adventure;

    /// <summary>
    /// Defaults to true, so a card counts as locked until CreateRole clears it for an unlocked
    /// insect or UnlockInsects runs; SetActive, ClickBeginRole and BeginUIController.IsActive all
    /// branch on it.
    /// </summary>
    public bool IsLock = true;

    void Start() {
       
    }

    void Update() {

    }

    /// <summary>
    /// Stores the insect, sets up its price or level label, and copies islock into the Locked flag
    /// of the player's war insects of the same type. Wasp and Alternatus hide the level widget and
    /// show the text 250 or 150; every other type hides both price widgets and shows
    /// insect.UnlockLevel, moved to its own local position. It sets neither IsLock, the lock icons
    /// nor the card image; callers do that.
    /// </summary>
    public void SetRoleInfo(InsectData temp, bool islock) {
        insect = temp;
      

        if (insect.Type == WarInsectType.Wasp) {
            UnlockLevel.transform.localScale = new Vector3(0, 0, 0);
            F_Amount.Text = "250";
        }
        else if (insect.Type == WarInsectType.Alternatus) {
            UnlockLevel.transform.localScale = new Vector3(0, 0, 0);
            F_Amount.Text = "150";
        }
        else {
            RMB.transform.localScale = new Vector3(0, 0, 0);
            UnlockAmount.transform.localScale = new Vector3(0, 0, 0);
            F_Amount.Text = insect.UnlockLevel.ToString();
            F_Amount.transform.localPosition = new Vector3(31f, 6.500107f, -3f);
        }

        // Every entry whose type matches gets the same Locked value; with no match nothing
        // changes, but the save check below still runs.
        for (int i = 0; i < GameInfo.localPlayer.PlayerWarInsects.Count; i++) {
            if (GameInfo.localPlayer.PlayerWarInsects[i].WarInsectType == insect.Type) {
                if (islock) {
                    GameInfo.localPlayer.PlayerWarInsects[i].Locked = true;
                }
                else {
                    GameInfo.localPlayer.PlayerWarInsects[i].Locked = false;
                }

            }
        }
        // UnlockInsects sets NeedSave true only around its CreateRole call, so that rebuild is
        // when each new card's flags can be saved.
        if (!SceneInfo.isLoad && SceneInfo.NeedSave) {
            GameInfo.localPlayer.Save(GameInfo.UcID, GameInfo.serverUrl);
        }
    }
    /// <summary>
    /// Used for unlocked cards: every price, level and lock widget is hidden, leaving only the
    /// image.
    /// </summary>
    public void SetUnLockState() {
        F_Amount.transform.localScale = new Vector3(0, 0, 0);
        Lock_Gold.transform.localScale = new Vector3(0, 0, 0);
        Lock_Gray.transform.localScale = new Vector3(0, 0, 0);
        UnlockLevel.transform.localScale = new Vector3(0, 0, 0);
        UnlockAmount.transform.localScale = new Vector3(0, 0, 0);
        RMB.transform.localScale = new Vector3(0, 0, 0);


    }
    /// <summary>
    /// CreateRole picks this gold lock for locked Wasp and Alternatus cards and SetLockState's gray
    /// lock for the rest; neither touches the price or level widgets that SetRoleInfo already set.
    /// </summary>
    public void SetHighLockState() {

        Lock_Gold.transform.localScale = new Vector3(1, 1, 1);
        Lock_Gray.transform.localScale = new Vector3(0, 0, 0);

    }
    public void SetLockState() {
        Lock_Gold.transform.localScale = new Vector3(0, 0, 0);
        Lock_Gray.transform.localScale = new Vector3(1, 1, 1);
    }
    /// <summary>
    /// Makes this card's type the only active fighter. A locked card changes no fighter's Active.
    /// </summary>
    public void SetActive() {
        for (int i = 0; i < GameInfo.localPlayer.PlayerWarInsects.Count; i++) {
            if (GameInfo.localPlayer.PlayerWarInsects[i].WarInsectType == insect.Type) {
                if (!IsLock) {
                    GameInfo.localPlayer.PlayerWarInsects[i].Active = true;
                }
                 
            }
            else if (!IsLock) {
                GameInfo.localPlayer.PlayerWarInsects[i].Active = false;
            }
           
        }
        // BeginUIController calls SetActive on every scroll or jump, so this guard decides whether
        // each turn writes a save.
        if (!SceneInfo.isLoad && SceneInfo.NeedSave) {
            GameInfo.localPlayer.Save(GameInfo.UcID, GameInfo.serverUrl);
        }
    }

    /// <summary>
    /// A locked card opens the role dialog. An unlocked one swaps textures to the adventure
    /// material, records the chosen insect and list index, brings in the AdventureUI panel,
    /// initialises it and saves.
    /// </summary>
    void ClickBeginRole() {
        if (IsLock) {
            GameObject.Find("Dialogs").transform.Find("DialogsController").GetComponent<DialogsController>().RoleDialog();
        }
        else {
            TexturesManager.UnloadAssets();
            TexturesManager.LoadTex(M_Adventure);
            UIScrollList Begin_ScrollList = GameObject.Find("MainUIController").transform.Find("Main_UI_Panel")
                .transform.Find("Begin_UI").transform.Find("BeginUIController").GetComponent<BeginUIController>().Begin_ScrollList;

            // The insect comes from the list item at BeginUIController.ScrollItem, the card in
            // view, not from this card's own field.
            IUIListObject obj = Begin_ScrollList.GetItem(BeginUIController.ScrollItem);

            // EnterAdventureUI, CurrentInsect and PlayerDataController.ScrollItem are all set
            // before the panel is brought in and AdventureUIController.Initial runs.
            SceneInfo.EnterAdventureUI = true;
            SceneInfo.CurrentInsect = obj.transform.Find("Parent").GetComponent<BeginRole>().insect;
            PlayerDataController.ScrollItem = BeginUIController.ScrollItem;

            UIPanelManager pm = GameObject.Find("Parent").transform.Find("MainUIController")
                .transform.Find("Main_UI_Panel").GetComponent<UIPanelManager>();

            pm.BringIn("AdventureUI");

            GameObject.Find("MainUIController").transform.Find("Main_UI_Panel")
                .transform.Find("AdventureUI").transform.Find("AdventureUIController").GetComponent<AdventureUIController>().Initial();
            GameInfo.localPlayer.Save(GameInfo.UcID, GameInfo.serverUrl);
        }
    }

    /// <summary>
    /// Unlocks this card's insect and makes it the only active one. It then hides its lock icons,
    /// moves it from LockInsect to UnLockInsect and refreshes both lists through
    /// PlayerDataController. Last, it rebuilds the scroll list with saving enabled and jumps to the
    /// insect's index. Example: if the insect ends up at index 3 of UnLockInsect, both ScrollItem
    /// fields become 3 and ScrollToItem(3) shows both arrows.
    /// </summary>
    public void UnlockInsects() {
        for (int i = 0; i < GameInfo.localPlayer.PlayerWarInsects.Count; i++) {
            print("nsect.Type" + insect.Type);
            if (GameInfo.localPlayer.PlayerWarInsects[i].WarInsectType == insect.Type) {
                GameInfo.localPlayer.PlayerWarInsects[i].Locked = false;
                GameInfo.localPlayer.PlayerWarInsects[i].Active = true;
               
            }
            else {
                GameInfo.localPlayer.PlayerWarInsects[i].Active = false;
            }
        }
        transform.Find("Lock_Gold").transform.localScale = new Vector3(0, 0, 0);
        transform.Find("Lock_Gray").transform.localScale = new Vector3(0, 0, 0);

        IsLock = false;
        PlayerDataController.UnLockInsect.Add(insect);
        for (int i = 0; i < PlayerDataController.LockInsect.Count; i++) {
            if (PlayerDataController.LockInsect[i].Type == insect.Type) {
                PlayerDataController.LockInsect.RemoveAt(i);
            }

        }
        PlayerDataController.GetUnLockInsectData();
        PlayerDataController.GetLockInsectData();
        // NeedSave is true only while CreateRole runs, so the rebuilt cards' SetRoleInfo calls and
        // the final SetActive can save when SceneInfo.isLoad is false; it is cleared right after.
        SceneInfo.NeedSave = true;
        GameObject.Find("MainUIController").transform.Find("Main_UI_Panel")
               .transform.Find("Begin_UI").transform.Find("BeginUIController").GetComponent<BeginUIController>().CreateRole();
        SceneInfo.NeedSave = false;
        // Searches the refreshed UnLockInsect for the insect's new index and jumps there; index 0
        // hides the left arrow and index 5 the right one.
        for (int i = 0; i < PlayerDataController.UnLockInsect.Count; i = i + 1) {
            if (PlayerDataController.UnLockInsect[i].Type == insect.Type) {
                BeginUIController.ScrollItem = i;
                PlayerDataController.ScrollItem = i;
                GameObject.Find("MainUIController").transform.Find("Main_UI_Panel")
                    .transform.Find("Begin_UI").transform.Find("BeginUIController").GetComponent<BeginUIController>().ScrollToItem(i);
                if (i == 0) {
                    GameObject.Find("MainUIController").transform.Find("Main_UI_Panel")
                    .transform.Find("Begin_UI").transform.Find("BeginUIController").GetComponent<BeginUIController>().SetLeftDisappear();
                }
                else if (i == 5) {
                    GameObject.Find("MainUIController").transform.Find("Main_UI_Panel")
                    .transform.Find("Begin_UI").transform.Find("BeginUIController").GetComponent<BeginUIController>().SetRightDisappear();
                }

            }
        }
        
        for (int i = 0; i < GameInfo.localPlayer.PlayerWarInsects.Count; i++) {
            if (GameInfo.localPlayer.PlayerWarInsects[i].WarInsectType == insect.Type) {
                GameInfo.localPlayer.PlayerWarInsects[i].Locked = false;
                GameInfo.localPlayer.PlayerWarInsects[i].Active = true;
            }
            else {
                GameInfo.localPlayer.PlayerWarInsects[i].Active = false;

            }
        }
      
    }
}

/*
 * Runs the friends screen: the friend list, search by player ID, adding and deleting friends, and
 * the incoming-request list. Each server action starts a coroutine on DBCenterHandler.Home under a
 * short key (GU, GP, AF, DF) and sets _state to match. Update polls JwwwRequests for that key,
 * reads the reply, updates the list or the loading overlay, then disposes the request and removes
 * the key. The four actions start only from Normal, so one runs at a time, while request
 * confirmations are tracked apart in wwwstrs.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.InsectsWarGame.Entity;


public class DatingUIConrtoller : MonoBehaviour 
{
    public UIPanelManager ChildUI;//父层界面管理
    
    //好友列表
    public UIScrollList Dating_ScrollList;
    /// <summary>
    /// Prefab that each friend-list row is created from.
    /// </summary>
    public GameObject Fs;

    //添加好友
    public GameObject AddFs;
    public SpriteText AF_IDInput;
    public SpriteText AF_ID;
    public SpriteText AF_Name;
    public SpriteText AF_Province;
    public SpriteText AF_Sex;
    public SimpleSprite A_Avatar;
    public SpriteText F_Introduction;

    /// <summary>
    /// ID typed on the number pad, capped at 7 characters in Update and parsed by FindFsId.
    /// </summary>
    private string sID = string.Empty;
  
    public GameObject ShowInfo;
    public GameObject AccountExisting;

    public GameObject IsExist;
    public GameObject NoSuchPerson;

    public GameObject Sex_man;
    public GameObject Sex_woman;

    private TouchScreenKeyboard keyboard;

    private GameObject loadingObj;

    bool ButtonIDDown;

    /// <summary>
    /// Set by FsInfo.FsDelete before the delete dialog opens; RemoveFriend matches rows against it.
    /// </summary>
    public int CurInsectID; //当前删除操作的砍砍妖ID
    private bool Isexist;

    //请求添加好友
    public UIScrollList Request_ScrollList;//请求列表
    public GameObject Request;
    public GameObject RequestFriendUI;//页面
    /// <summary>
    /// Not assigned in this class. CreateRequests builds the request rows from it, and
    /// RemoveRequest drops answered entries.
    /// </summary>
    public List<UserInfo> FsRequestsList;

    /// <summary>
    /// Result of the last successful search; AddFsDetermine sends its Id, and AddFsCancel clears
    /// it.
    /// </summary>
    private Player player;

    /// <summary>
    /// Replaced by each friend-list reply.
    /// </summary>
    private List<UserInfo> uis = new List<UserInfo>();
    /// <summary>
    /// Keys of pending friend-request confirmations, added through Addwwwstr.
    /// </summary>
    private List<string> wwwstrs = new List<string>();


    /// <summary>
    /// Seconds the overlay has shown its text in DeleteLoading; every move into DeleteLoading
    /// zeroes it.
    /// </summary>
    private float spacetime;
	// Use this for initialization
	void Start () 
    {
               
	}

    /// <summary>
    /// Which server reply is being waited for. Normal means none, and only Normal lets a new action
    /// start.
    /// </summary>
    private DatingUIConrtollerState _state = DatingUIConrtollerState.Normal;
    public enum DatingUIConrtollerState 
    {
        Normal,
        GetFriends,
        SearchFriend,
        AddFriend,
        DeleteFirend,
        DeleteLoading
    }

    // Update is called once per frame
    void Update () 
    {
        // Each frame, every pending confirmation key is checked. A finished one is handed to
        // RequestConfirmFriendSucceed, and its key leaves wwwstrs.
        for (int i = 0; i < wwwstrs.Count; i++)
        {
            if (DBCenterHandler.Home.JwwwRequests.ContainsKey(wwwstrs[i]))
            {
                if (DBCenterHandler.Home.JwwwRequests[wwwstrs[i]].isDone)
                {
                    DBCenterHandler.Home.RequestConfirmFriendSucceed(wwwstrs[i]);
                    wwwstrs.RemoveAt(i);
                }
            }
        }
        switch (_state)
        {
            case DatingUIConrtollerState.Normal:

                break;
            // An error reply adds no rows. In every finished case the state returns to Normal and
            // the GU request is disposed and removed, so CreateFriends can run again.
            case DatingUIConrtollerState.GetFriends:
                {
                    string wwwstr = "GU";
                    if (DBCenterHandler.Home.JwwwRequests.ContainsKey(wwwstr))
                    {
                        if (DBCenterHandler.Home.JwwwRequests[wwwstr].isDone == true)
                        {
                            if (DBCenterHandler.Home.JwwwRequests[wwwstr].isError == false)
                            {
                                string txt = DBCenterHandler.Home.JwwwRequests[wwwstr].Request.text;

                                uis = InsectsWarDataInterface.Instance.GetUserInfosData(txt);

                                // Rows are appended to whatever the list already holds.
                                for (int i = 0; i < uis.Count; i++)
                                {
                                    UserInfo user = uis[i];

                                    Add(user);
                                }
                            }
                            _state = DatingUIConrtollerState.Normal;
                            DBCenterHandler.Home.JwwwRequests[wwwstr].Request.Dispose();
                            DBCenterHandler.Home.JwwwRequests.Remove(wwwstr);
                        }
                    }
                }
                break;
            case DatingUIConrtollerState.SearchFriend:
                {
                    string wwwstr = "GP";
                    if (DBCenterHandler.Home.JwwwRequests.ContainsKey(wwwstr))
                    {
                        if (DBCenterHandler.Home.JwwwRequests[wwwstr].isDone == true)
                        {
                            if (DBCenterHandler.Home.JwwwRequests[wwwstr].isError == false)
                            {

                                string txt = DBCenterHandler.Home.JwwwRequests[wwwstr].Request.text;
                                // Normal is set first and then overwritten below. Every branch of
                                // this reply ends in DeleteLoading, so the overlay text stays for
                                // one second.
                                _state = DatingUIConrtollerState.Normal;
                                // A reply of exactly NULL means no player has that ID. The result
                                // panel stays hidden and the overlay says no such player.
                                if (txt == "NULL")
                                {
                                    ShowInfo.transform.localScale = new Vector3(0, 0, 0);
                                    Debug.Log("查无此玩家");
                                    loadingObj.transform.FindChild("text").gameObject.GetComponent<SpriteText>().Text = "查无此玩家！";
                                    _state = DatingUIConrtollerState.DeleteLoading;
                                    spacetime = 0.0f;
                                }
                                else
                                {
                                    player = InsectsWarDataInterface.Instance.GetPlayerInfoData(txt);
                                    // GetPlayerInfoData may return null, and that case is shown as
                                    // a failed search.
                                    if (player == null)
                                    {
                                        Debug.Log("查找失败");
                                        loadingObj.transform.FindChild("text").gameObject.GetComponent<SpriteText>().Text = "查找失败！";
                                        _state = DatingUIConrtollerState.DeleteLoading;
                                        spacetime = 0.0f;
                                    }
                                    else
                                    {
                                        Debug.Log("查找成功");
                                        loadingObj.transform.FindChild("text").gameObject.GetComponent<SpriteText>().Text = "查找成功！";
                                        _state = DatingUIConrtollerState.DeleteLoading;
                                        spacetime = 0.0f;
                                        // Sex byte 0 maps to 女 and any other value to 男, and
                                        // SetAddFsInfo compares against 女 to pick the icon.
                                        // SetAddFsInfo also destroys the overlay, so the
                                        // DeleteLoading timer later finds it already gone.
                                        SetAddFsInfo((string)player.Name, (string)player.Province, player.Sex == (byte)0 ? "女" : "男", player.UserAvatarID, (int)player.Id, player.Summary);
                                    }                                                                     
                                }
                            }
                            else
                            {
                                Debug.Log("Error!");
                                _state = DatingUIConrtollerState.DeleteLoading;
                                spacetime = 0.0f;
                                loadingObj.transform.FindChild("text").gameObject.GetComponent<SpriteText>().Text = "Error！";
                            }
                            // Disposed and removed in every finished case, errors included, so the
                            // GP key is free for the next search.
                            DBCenterHandler.Home.JwwwRequests[wwwstr].Request.Dispose();
                            DBCenterHandler.Home.JwwwRequests.Remove(wwwstr);
                        }
                    }
                }
                break;
            case DatingUIConrtollerState.AddFriend:
                {
                    string wwwstr = "AF";
                    if (DBCenterHandler.Home.JwwwRequests.ContainsKey(wwwstr))
                    {
                        if (DBCenterHandler.Home.JwwwRequests[wwwstr].isDone == true)
                        {
                            // The error text and DeleteLoading are set as defaults; only a
                            // non-error reply replaces them below.
                            _state = DatingUIConrtollerState.DeleteLoading;
                            spacetime = 0.0f;
                            loadingObj.transform.FindChild("text").gameObject.GetComponent<SpriteText>().Text = "Error！";
                            if (DBCenterHandler.Home.JwwwRequests[wwwstr].isError == false)
                            {

                                string txt = DBCenterHandler.Home.JwwwRequests[wwwstr].Request.text;
                                _state = DatingUIConrtoller.DatingUIConrtollerState.Normal;
                                // A reply of 0 shows that the add failed. Any other reply counts
                                // as success: it destroys the overlay at once and leaves the state
                                // at Normal with no timed message.
                                if (txt == "0")
                                {
                                    _state = DatingUIConrtollerState.DeleteLoading;
                                    spacetime = 0.0f;
                                    loadingObj.transform.FindChild("text").gameObject.GetComponent<SpriteText>().Text = "添加失败！";
                                }
                                else
                                {
                                    if (loadingObj != null)
                                    {
                                        GameObject.Destroy(loadingObj);
                                    }
                                    // FriendsAccompanied is only raised from 0 to 1; any other
                                    // value is left as it is.
                                    if (GameInfo.localPlayer.PlayerAchievement.FriendsAccompanied == 0)
                                    {
                                        GameInfo.localPlayer.PlayerAchievement.FriendsAccompanied = 1;
                                    }
                                }                              
                            }
                            DBCenterHandler.Home.JwwwRequests[wwwstr].Request.Dispose();
                            DBCenterHandler.Home.JwwwRequests.Remove(wwwstr);
                        }
                    }
                }
                break;
            // An error reply here shows the error text on the overlay for one second, then returns
            // to Normal.
            case DatingUIConrtoller.DatingUIConrtollerState.DeleteFirend:
                {
                    string wwwstr = "DF";
                    if (DBCenterHandler.Home.JwwwRequests.ContainsKey(wwwstr))
                    {
                        if (DBCenterHandler.Home.JwwwRequests[wwwstr].isDone == true)
                        {
                            _state = DatingUIConrtollerState.DeleteLoading;
                            spacetime = 0.0f;
                            loadingObj.transform.FindChild("text").gameObject.GetComponent<SpriteText>().Text = "Error！";
                            if (DBCenterHandler.Home.JwwwRequests[wwwstr].isError == false)
                            {
                                string txt = DBCenterHandler.Home.JwwwRequests[wwwstr].Request.text;
                                Debug.Log("www data:" + txt);
                                _state = DatingUIConrtoller.DatingUIConrtollerState.Normal;
                                // A reply of 0 shows that the delete failed, and anything else
                                // shows it succeeded. Unlike adding, both keep the overlay up
                                // through the one-second DeleteLoading delay.
                                if (txt == "0")
                                {
                                    _state = DatingUIConrtollerState.DeleteLoading;
                                    spacetime = 0.0f;
                                    loadingObj.transform.FindChild("text").gameObject.GetComponent<SpriteText>().Text = "删除失败！";
                                }
                                else
                                {
                                    _state = DatingUIConrtollerState.DeleteLoading;
                                    spacetime = 0.0f;
                                    loadingObj.transform.FindChild("text").gameObject.GetComponent<SpriteText>().Text = "删除成功！";
                                } 
                            }
                            DBCenterHandler.Home.JwwwRequests[wwwstr].Request.Dispose();
                            DBCenterHandler.Home.JwwwRequests.Remove(wwwstr);
                        }
                    }
                }
                break;
            case DatingUIConrtollerState.DeleteLoading:
                // Adds frame time until it reaches one second, then destroys the overlay if it
                // still exists and returns to Normal. At 60 frames a second, this takes about 60
                // frames.
                spacetime += Time.deltaTime;
                if (spacetime >= 1.0f)
                {
                    if (loadingObj != null)
                    {
                        GameObject.Destroy(loadingObj);
                    }
                    spacetime = 0.0f;
                    _state = DatingUIConrtoller.DatingUIConrtollerState.Normal;
                }
                break;
            default:
                break;
        }
		// The text is taken once the keyboard reports done. Input longer than 7 characters keeps
		// its first 7, so 123456789 becomes 1234567.
		if (ButtonIDDown == true)
        {
            if (keyboard.done == true)
            {
                sID = keyboard.text;
                if (sID.Length > 7)
                {
                    sID = sID.Substring(0, 7);
                }
                AF_IDInput.Text = sID;
                ButtonIDDown = false;
            }
        }
	}

    //创建好友列表
    public void CreateFriends()
    {
        // Calls during a pending fetch are ignored. Rows are appended, not replaced, so
        // RequestFsDelete clears the list before calling this.
        if (_state == DatingUIConrtollerState.Normal)
        {
            GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.GetUserInfosAsynchronous("GU", (int)GameInfo.localPlayer.Id));
            _state = DatingUIConrtollerState.GetFriends;
        
        }
    }

    public void ClearDatingList()
    {
        Dating_ScrollList.ClearList (true);
    }

    /// <summary>
    /// Creates one row from the Fs prefab and fills it through the FsInfo component on its FsInfo
    /// child.
    /// </summary>
    public void Add(UserInfo UserInfo) {
		UIListItemContainer creature = (UIListItemContainer)Dating_ScrollList.CreateItem (Fs);
		((FsInfo)creature.transform.Find ("FsInfo").GetComponent<FsInfo> ()).SetFsInfo (UserInfo);
	}

    /// <summary>
    /// Called by RequestInfo after it starts a confirmation, so that Update polls the key until the
    /// request is done.
    /// </summary>
    public void Addwwwstr(string wwwstr)
    {
        wwwstrs.Add(wwwstr);
    }

    //删除好友
    public void RemoveFriend()
    {
        // Removes each row whose FsInfo.InsectID equals CurInsectID. The DF request and overlay
        // start only when the state is Normal, but the row is removed from the list in either
        // case.
        for (int i = 0; i < Dating_ScrollList.Count; i++)
        {
            if (((IUIObject)Dating_ScrollList.GetItem(i)).transform.Find("FsInfo").GetComponent<FsInfo>().InsectID == CurInsectID)
            {
                if (_state == DatingUIConrtoller.DatingUIConrtollerState.Normal)
                {
                    GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.DeleteFriendAsynchronous("DF", CurInsectID));
                    _state = DatingUIConrtoller.DatingUIConrtollerState.DeleteFirend;
                    loadingObj = GameObject.Instantiate(Resources.Load("Prefabs/UI/loading")) as GameObject;
                    loadingObj.transform.localPosition = new Vector3(0, 0, -5);
                }
                Dating_ScrollList.RemoveItem(i, true);
            }
        }
    }

    //显示查找友界面
    void FindFs()
    {
        // Resets the search view. Panels on this screen are shown and hidden by setting their
        // scale to 1 or 0.
        GameInfo.CheckData();
        ShowInfo.transform.localScale = new Vector3(0, 0, 0);
        IsExist.transform.localScale = new Vector3(0, 0, 0);
        AccountExisting.transform.localScale = new Vector3(0, 0, 0);
        AddFs.transform.localScale = new Vector3(1, 1, 1);
    }

    void InputFsId()
    {
        // Opens a number pad seeded with the current ID; Update picks up the result through
        // ButtonIDDown.
        keyboard = new TouchScreenKeyboard(sID, TouchScreenKeyboardType.NumberPad, true, false, false, false, string.Empty);
        ButtonIDDown = true;
    }

    //查找好友
    void FindFsId()
    {
        // A search needs no overlay already up and a non-empty ID.
        if (loadingObj == null && sID.Length > 0)
        {
            // int.MaxValue has 10 digits, so this lets through at most 9 digits, which always fit
            // int.Parse. The typed ID is already capped at 7.
            if (sID.Length < int.MaxValue.ToString().Length)
            {
                if (_state == DatingUIConrtollerState.Normal)
                {
                    loadingObj = GameObject.Instantiate(Resources.Load("Prefabs/UI/loading")) as GameObject;
                    loadingObj.transform.localPosition = new Vector3(0, 0, -5);
                    GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.GetPlayerInfoAsynchronous("GP", int.Parse(sID)));
                    _state = DatingUIConrtollerState.SearchFriend;
                    print("search");
                }
            }
        }
    }

    //确定添加好友
    void AddFsDetermine()
    {
        if (_state == DatingUIConrtollerState.Normal)
        {
            // Adds the player from the last successful search. The add panel shrinks to zero over
            // 0.5 s while the overlay shows progress.
            GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.AddFriendAsynchronous("AF",(int)GameInfo.localPlayer.Id, (int)player.Id));
            _state = DatingUIConrtoller.DatingUIConrtollerState.AddFriend;
            iTween.ScaleTo(AddFs, iTween.Hash("scale", new Vector3(0, 0, 0), "time", 0.5f, "easetype",iTween.EaseType.easeInOutQuad));
            loadingObj = GameObject.Instantiate(Resources.Load("Prefabs/UI/loading")) as GameObject;
            loadingObj.transform.localPosition = new Vector3(0, 0, -5);
        }
    }

    //取消添加好友
    void AddFsCancel()
    {
        // Drops the search result and hides the add panel.
        player = null;
        AddFs.transform.localScale = new Vector3(0, 0, 0);
    }

    //删除好友界面
    void AddFsDelete()
    {
        AddFs.transform.localScale = new Vector3(0, 0, 0);
    }

    //设置添加好友的显示信息
    void SetAddFsInfo(string name, string province, string sex, int avatarID, int ID, string Introduction)
    {
        // Called when a search succeeds. It removes the overlay, shows the result panel and the
        // existing-player indicator, and fills the fields from the found player.
        if (loadingObj != null)
        {
            GameObject.Destroy(loadingObj);
        }
        ShowInfo.transform.localScale = new Vector3(1, 1, 1);
        IsExist.transform.localScale = new Vector3(1, 1, 1);

        // The avatar texture is loaded by name: Avatar followed by the avatar number.
        Texture texture = (Texture)Resources.Load("Avatar/Avatar" + avatarID.ToString());
        A_Avatar.renderer.material.SetTexture("_MainTex", texture);

        AF_Name.Text = name.ToString();
        AF_Province.Text = "所在地：" + InformationConvert.Handle.ProvinceChineseCharacters(province.ToString());
        AF_Sex.Text = "性别：" + sex.ToString();
        AF_ID.Text = "ID：" + ID.ToString();

        // Any sex text other than 女 shows the male icon and hides the female one.
        if (sex == "女")
        {
            Sex_woman.transform.localScale = new Vector3(1, 1, 1);
            Sex_man.transform.localScale = new Vector3(0, 0, 0);
        }
        else
        {
            Sex_man.transform.localScale = new Vector3(1, 1, 1);
            Sex_woman.transform.localScale = new Vector3(0, 0, 0);
        }

        // A null introduction shows as empty. A longer one keeps its first 30 characters.
        if (Introduction != null)
        {
            if (Introduction.Length > 30)
            {
                Introduction = Introduction.Substring(0, 30);
            }

            F_Introduction.Text = Introduction;
        }
        else
        {
            F_Introduction.Text = string.Empty;
        }
    }

    //显示请求列表
    void RequestFs()
    {
        // Opens the request panel and fills it from FsRequestsList.
        GameInfo.CheckData();
        ChildUI.BringIn("RequestFriendUI");
        CreateRequests();
    }

      //删除请求好友界面
    void RequestFsDelete()
    {
        // Closing the request panel clears both lists and refetches friends, so the friend list is
        // rebuilt from the server after requests are answered.
        ClearRequestList();
        ClearDatingList();
        ChildUI.Dismiss();
        CreateFriends();
    }

    public void CreateRequests()
    {
        // A null FsRequestsList leaves the panel empty; otherwise one row is appended per entry.
        if (FsRequestsList != null)
        {
            print("FsRequestsList.Count:" + FsRequestsList.Count);
            for (int i = 0; i < FsRequestsList.Count; i++)
            {
                AddRequest(FsRequestsList[i]);
            }
        }
    }

    //清除请求列表
    void ClearRequestList()
    {
        Request_ScrollList.ClearList(true);
    }

    /// <summary>
    /// Creates one row from the Request prefab and fills it through the RequestInfo component on
    /// its RequestInfo child.
    /// </summary>
    void AddRequest(UserInfo user) {
		UIListItemContainer creature = (UIListItemContainer)Request_ScrollList.CreateItem (Request);
		((RequestInfo)creature.transform.Find ("RequestInfo").GetComponent<RequestInfo> ()).SetFsInfo (user);
	}

    /// <summary>
    /// Removes the answered request by ID from both the visible rows and FsRequestsList, so the
    /// entry does not return when CreateRequests runs again.
    /// </summary>
    public void RemoveRequest(int InsectID)
    {
        for (int i = 0; i < Request_ScrollList.Count; i++)
        {
            if (((IUIObject)Request_ScrollList.GetItem(i)).transform.Find("RequestInfo").GetComponent<RequestInfo>().InsectID == InsectID)
            {
                Request_ScrollList.RemoveItem(i, true);
            }
        }

        for (int i = 0; i < FsRequestsList.Count; i++)
        {
            if (FsRequestsList[i].FirendID == InsectID)
            {
                FsRequestsList.RemoveAt(i);
            }
        }
    }
}

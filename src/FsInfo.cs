/*
 * Fills one friend-list row from a UserInfo and handles its buttons. Mail hands the friend's ID to
 * the mail panel, and FsDelete records it for the delete dialog. SeekHelp requests the friend's
 * data under the TMM key. Update waits for that request to finish; if data came back, it switches
 * ControlEngine into MacheteMonster mode and loads scene 4 asynchronously.
 */
using UnityEngine;
using Assets.InsectsWarGame.Entity;

public class FsInfo : MonoBehaviour 
{
    public SpriteText F_Fate;
    public SpriteText F_Introduction;
    public SpriteText F_Name;
    public SpriteText F_Province;
    public SpriteText F_Ranking;
    public SpriteText F_sex;
    public SimpleSprite Avatar;

    /// <summary>
    /// Friend's ID, which DatingUIConrtoller.RemoveFriend matches rows by.
    /// </summary>
    public int InsectID;
    public UserInfo User;

    public GameObject B_SeekHelp;

    public GameObject Sex_man;
    public GameObject Sex_woman;
    /// <summary>
    /// True only while the TMM request is pending. It blocks repeat presses and tells Update to
    /// poll.
    /// </summary>
    bool seekHelp = false;
    
    private UserInfo UserInfo;
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (seekHelp == true)
        {
            if (DBCenterHandler.Home.JwwwRequests.ContainsKey("TMM") == true)
            {
                if (DBCenterHandler.Home.JwwwRequests["TMM"].isDone == true)
                {
                    // Cleared as soon as the request is done, so if no data comes back the button
                    // can be pressed again.
                    seekHelp = false;
                    MacheteMonster mms = DBCenterHandler.Home.GetMacheteMonsterData("TMM");
                    if (mms != null)
                    {
                        // The mode, helper flag and LoadLevel are all set before the scene load
                        // starts.
                        ControlEngine.Mode = InsectsWarMode.MacheteMonster;
                        InsectsWarDataInterface.Instance.InitializeMacheteMonster(mms);
                        ControlEngine.MacheteMonsterHelper = true;
                        GameInfo.LoadLevel = 2;
                        Application.LoadLevelAsync(4);
                    }
                    
                }
            }
        }
	}

    public void SetFsInfo(UserInfo user)
    {
        User = user;
        InsectID = user.FirendID;
        UserInfo = user;
        Avatar.renderer.material.SetTexture("_MainTex", (Texture)Resources.Load("Avatar/Avatar"+User.UserAvatarID.ToString()));

        F_Fate.Text = user.Fate.ToString();
        F_Ranking.Text = user.Ranking.ToString();
        F_Name.Text = user.NickName;
        F_Province.Text = "省份：" + InformationConvert.Handle.ProvinceChineseCharacters(user.Province);
        string sex;
        // Sex 0 shows 女 and any other value shows 男. The matching icon is placed by moving it into
        // the row, not by scaling it.
        if (user.Sex == 0)
        {
            sex = "女";
            Sex_woman.transform.localPosition = new Vector3(4, 14, -3);
        }
        else
        {
            sex = "男";
            Sex_man.transform.localPosition = new Vector3(4, 14, -3);
        }
        F_sex.Text = "性别：" + sex;
        string str = user.Summary;
        // Summary is cut to its first 30 characters.
        if (user.Summary.Length > 30)
        {
            str = user.Summary.Substring(0, 30);
        }
        F_Introduction.Text = str.ToString();

        // The help button shows only when HelpOrAssistance is exactly 1.
        if (user.HelpOrAssistance == 1)
        {
            B_SeekHelp.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            B_SeekHelp.transform.localScale = new Vector3(0, 0, 0);
        }
    }

    //发送消息
    void Mail()
    {
        // Finds the mail controller through the scene path Parent/Child/Mail_UI/MailUIController.
        GameObject.Find("Parent").transform.Find("Child").transform.Find("Mail_UI").transform.Find("MailUIController").GetComponent<DatingMailController>().SetPlayerID(User.FirendID);
    }

    //前往砍砍妖的部落求助
    void SeekHelp()
    {
        if (seekHelp == false)
        {
            seekHelp = true;
            int fsID = UserInfo.FirendID;
            GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestMacheteMonsterInformation("TMM", fsID));
        }
    }

    //删除好友
    void FsDelete()
    {
        // Records which friend to delete; the dialog's confirmation then goes through
        // RemoveFriend.
        GameObject.Find("Parent").transform.Find("OtherUI").transform.Find("DatingUI").transform.Find("DatingUIConrtoller").GetComponent<DatingUIConrtoller>().CurInsectID = InsectID;
        GameObject.Find("Dialogs").transform.Find("DialogsController").GetComponent<DialogsController>().DeleteFsDialog();
    }
}

/*
 * Fills one incoming friend-request row and answers it. Determine and Cancel both start a
 * confirmation request, accepting or declining, under a key made of Invitelist plus the
 * requester's ID. Each registers that key with DatingUIConrtoller, so its Update can finish the
 * request, and removes the row and list entry at once.
 */
using UnityEngine;
using Assets.InsectsWarGame.Entity;

public class RequestInfo : MonoBehaviour 
{
    public SpriteText F_Name;
    public SpriteText F_Province;
    public SpriteText F_sex;
    public SpriteText F_ID;
    public SimpleSprite Avatar;

    public int InsectID;
    public GameObject Sex_man;
    public GameObject Sex_woman;

    private UserInfo user;

	void Start () 
    {
	}
	
	void Update () 
    {
	}

    public void SetFsInfo(UserInfo User)
    {
        user = User;
        // InsectID is what DatingUIConrtoller.RemoveRequest matches.
        InsectID = User.FirendID;
        // The avatar is named by UserAvatarID as it is, as in FsInfo and the search panel.
        Texture texture = (Texture)Resources.Load("Avatar/Avatar" + User.UserAvatarID.ToString());
        Avatar.transform.renderer.material.mainTexture = texture;
        string sex;
        // Sex 0 shows 女 and the female icon, and anything else shows 男 and the male icon; only the
        // matching icon is scaled up.
        if (User.Sex == 0)
        {
            sex = "女";
            Sex_woman.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            sex = "男";
            Sex_man.transform.localScale = new Vector3(1, 1, 1);
        }
        print("ssss" + sex);
        F_ID.Text = "ID：" + User.FirendID;
        F_Name.Text = User.NickName;
        F_Province.Text = "省份：" + InformationConvert.Handle.ProvinceChineseCharacters(User.Province);
        F_sex.Text = "性别：" + sex;
    }

    //同意添加好友
    void Determine()
    {
        // The key includes the requester's ID so several replies can be pending at once without
        // clashing in JwwwRequests.
        string requestName = "Invitelist" + user.FirendID.ToString();
        GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestConfirmFriend(requestName, user.FirendID, true));

        // Registering the key lets the dating controller poll it. The row is removed right away,
        // without waiting for the reply.
        GameObject.Find("Parent").transform.Find("OtherUI").transform.Find("DatingUI").transform.Find("DatingUIConrtoller").GetComponent<DatingUIConrtoller>().Addwwwstr(requestName);
        GameObject.Find("Parent").transform.Find("OtherUI").transform.Find("DatingUI").transform.Find("DatingUIConrtoller").GetComponent<DatingUIConrtoller>().RemoveRequest(user.FirendID);
    }

    //取消添加好友
    void Cancel()
    {
        // Declines using the same key scheme, with false as the answer.
        string requestName = "Invitelist" + user.FirendID.ToString();
        GameInfo.Instance.StartCoroutine(DBCenterHandler.Home.RequestConfirmFriend(requestName, user.FirendID, false));
        // Here the row is removed before the key is registered, the reverse of Determine; neither
        // step waits on the other.
        GameObject.Find("Parent").transform.Find("OtherUI").transform.Find("DatingUI").transform.Find("DatingUIConrtoller").GetComponent<DatingUIConrtoller>().RemoveRequest(user.FirendID);
       GameObject.Find("Parent").transform.Find("OtherUI").transform.Find("DatingUI").transform.Find("DatingUIConrtoller").GetComponent<DatingUIConrtoller>().Addwwwstr(requestName);
    }
}

/*
 * Fetches the ranking from the server and fills rankList with one row per player. Start launches
 * GetRankInfo, and each attempt increments ConnectTimes. A failed request sets isUpdate, and
 * Update relaunches the coroutine while ConnectTimes is below 3, so at most three requests are
 * made. A successful, non-empty reply is parsed into APlayer entries and passed to
 * LoadRoleRankList, and ConnectTimes is then set to 3 so no further attempts start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.InsectsWarGame;

public class RoleRank : MonoBehaviour {

    public UIScrollList rankList;
    public GameObject item;
    private int ConnectTimes;
    private bool isUpdate;

	// Use this for initialization
	void Start () {
        StartCoroutine(GetRankInfo());
	}
	
	// Update is called once per frame
	void Update () {
        if (ConnectTimes < 3 && isUpdate)
        {
            isUpdate = false;
            StartCoroutine(GetRankInfo());
        }
	}

    private void LoadRoleRankList(List<APlayer> aplist)
    {
        for (int i = 0; i < aplist.Count; i++)
        {
            UIListItemContainer btn = (UIListItemContainer)rankList.CreateItem(item);
            btn.name = "rankItem" + i;
            RankItemInfo info = btn.transform.FindChild("rankItem").GetComponent<RankItemInfo>();
            // The rank shown is the entry's position in the reply, so the server's order decides
            // the ranking. The second text shows the player Id.
            info.Rank_Text.Text = (i + 1) + "";
            info.Power_Text.Text = aplist[i].Integration.ToString();
            info.Name_Text.Text = aplist[i].Id.ToString();
            info.Logo.renderer.material.mainTexture = (Texture2D)Resources.Load("Avatar/Avatar" + aplist[i].UserAvatarID, typeof(Texture2D));
        }
    }

    IEnumerator GetRankInfo()
    {
        ConnectTimes++;
        Debug.Log(ConnectTimes * 23);
        WWW www = new WWW(GameInfo.serverUrl + "GetRoleRankHandler.ashx");
        yield return www;
        // Only an error schedules a retry. A successful but empty reply ends with no rows loaded
        // and no retry.
        if (string.IsNullOrEmpty(www.error))
        {
            // 成功
            if (!string.IsNullOrEmpty(www.text))
            {
                string data = www.text;
                string[] ListAPString = data.Split('|');
                List<APlayer> playerList = new List<APlayer>();
                // Pieces are '|'-separated and the last piece is skipped. For example, "a|b|"
                // splits into three pieces and yields two players.
                for (int i = 0; i < ListAPString.Length - 1; i++)
                {
                    APlayer ap = new APlayer();
                    // A value that int.Parse rejects throws, which ends the coroutine with no rows
                    // added and no retry scheduled.
                    ap.Integration = int.Parse(Json_Self.GetVal(ListAPString[i], "Integration"));
                    ap.Id = int.Parse(Json_Self.GetVal(ListAPString[i], "Id"));
                    ap.UserAvatarID = int.Parse(Json_Self.GetVal(ListAPString[i], "UserAvatarID"));
                    playerList.Add(ap);
                }
                LoadRoleRankList(playerList);
                ConnectTimes = 3;
            }
        }
        else
        {
            isUpdate = true;
        }
    }
}

/*
 * Shows one arena opponent and starts a match against them. Callers set PlayerInfo, IsChallenge
 * and PlayerIndex first. SetPlayerInfo writes the opponent's id, rank and win and loss counts into
 * the text fields, loads the avatar texture and shows or hides the challenge marker. ArenaSelect
 * copies the same PlayerInfo and PlayerIndex into shared game state and then loads another scene.
 */
using UnityEngine;
using Assets.InsectsWarGame;
using Assets.InsectsWarGame.Entity;
using Assets.OO.Script_OO.Culture;

public class ArenaItem : MonoBehaviour {

    public SimpleSprite Avatar;
    public SpriteText F_ID;
    public SpriteText F_Ranking;
    public SpriteText F_Record1;
    public SpriteText F_Record2;
    public GameObject HasChallenges;

    public bool IsChallenge;
    public Player PlayerInfo;
    public int PlayerIndex;

    private Texture InsectImage;
    private long PlayerID;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void SetPlayerInfo()
    {
        F_ID.Text = "ID " + PlayerInfo.Id.ToString();
        F_Ranking.Text = "排名： " + PlayerInfo.AthleticsRank.ToString();
        F_Record1.Text = "战绩： " + PlayerInfo.WinCount.ToString() + "胜";
        F_Record2.Text = PlayerInfo.LoseCount.ToString() + "负";
        // The path is a fixed prefix followed by the avatar id, so avatar id 3 loads
        // Avatar/Avatar3 from Resources; if that asset is missing, the texture set below is null.
        Texture image = Resources.Load("Avatar/Avatar" + PlayerInfo.UserAvatarID) as Texture;
        Avatar.renderer.material.SetTexture("_MainTex", image);
        SetHasChallenges(IsChallenge);
    }

    public void ArenaSelect()
    {
        // Selecting an entry flagged IsChallenge does nothing. Otherwise the target, mode and
        // index are all stored before the asynchronous load starts.
        if (!IsChallenge)
        {
            InsectsWarDataInterface.Instance.TargetPlayerInfo = PlayerInfo;
            ControlEngine.Mode = InsectsWarMode.Athletics;
            SceneInfo.EnterArenaUI = false;
            ControlEngine.AthleticsPlayerIndex = PlayerIndex;
            GameInfo.LoadLevel = 2;
            Application.LoadLevelAsync(4);
        }
    }

    private void ReceiveAwards()
    {

    }

    public void SetHasChallenges(bool Challenges)
    {
        // The marker is hidden by scaling it to zero, not by deactivating it.
        if (Challenges)
        {
            HasChallenges.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            HasChallenges.transform.localScale = new Vector3(0, 0, 0);
        }
    }
}

using UnityEngine;

/// <summary>
/// Holds the text and logo references for one ranking row; RoleRank fills them in.
/// </summary>
public class RankItemInfo : MonoBehaviour {

    public SpriteText Power_Text;
    public SpriteText Name_Text;
    public SpriteText Rank_Text;
    public GameObject Logo;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

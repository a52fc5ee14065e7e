/*
 * Fills one row of the ranking list. SetRankingInfo writes the three scores, loads the province
 * name texture and shows the rank in one of two text fields.
 */
using UnityEngine;

public class RankingInfo : MonoBehaviour {
	
	public SpriteText F_Activity;
	public SpriteText F_Fighting;
	public SpriteText F_IntegratedValue;
	public SpriteText F_RankingNum_B;
	public SpriteText F_RankingNum_Y;
	
	public SimpleSprite ProvincesName;
	
	public GameObject top1;
	public GameObject top2;
	public GameObject top3;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// 根据传入参数。设定显示信息
	/// </summary>
	/// <param name="Activity">活跃度</param>
	/// <param name="Fighting">战斗力</param>
	/// <param name="IntegratedValue">综合值</param>
	/// <param name="RankingNum">排名</param>
	public void SetRankingInfo(int Activity,int Fighting,int IntegratedValue,int RankingNum,string provincesName){
		
		F_Activity.Text = Activity.ToString();
		F_Fighting.Text = Fighting.ToString();
		F_IntegratedValue.Text = IntegratedValue.ToString();
		
		Texture tex;
		// The province texture comes from Resources under "Name/N_" followed by the given name.
		tex = (Texture)Resources.Load("Name/N_"+provincesName);
		
		ProvincesName.renderer.material.SetTexture("_MainTex",tex);
		
		// Ranks 1 to 3 use F_RankingNum_Y and bring their matching top badge to unit scale, so
		// rank 2 shows "2" and scales top2. Any other rank, including 0 or negatives, uses
		// F_RankingNum_B with no badge. Only the elements set to unit scale here are touched; the
		// rest keep whatever scale the prefab gives them.
		switch (RankingNum) {
		case 1:
			F_RankingNum_Y.transform.localScale = new Vector3(1,1,1);
			F_RankingNum_Y.Text = RankingNum.ToString();
			top1.transform.localScale = new Vector3(1,1,1);
			break;
		case 2:
			F_RankingNum_Y.transform.localScale = new Vector3(1,1,1);
			F_RankingNum_Y.Text = RankingNum.ToString();
			top2.transform.localScale = new Vector3(1,1,1);
			break;
		case 3:
			F_RankingNum_Y.transform.localScale = new Vector3(1,1,1);
			F_RankingNum_Y.Text = RankingNum.ToString();
			top3.transform.localScale = new Vector3(1,1,1);
			break;
		default:
			F_RankingNum_B.transform.localScale = new Vector3(1,1,1);
			F_RankingNum_B.Text = RankingNum.ToString();
			break;
		}
	}
}

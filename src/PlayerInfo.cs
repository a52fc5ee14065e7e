using UnityEngine;

/// <summary>
/// Fills three text labels; each Info object must carry a SpriteText.
/// </summary>
public class PlayerInfo : MonoBehaviour {
	public GameObject Info1;
	public GameObject Info2;
	public GameObject Info3;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void SetPlayerInfo(string info1,string info2,string info3){
		Info1.GetComponent<SpriteText>().Text=info1;
		Info2.GetComponent<SpriteText>().Text = info2;
		Info3.GetComponent<SpriteText>().Text = info3;
	}
}

using UnityEngine;

/// <summary>
/// Shows one line of Chinese text through a GUIText and one through GUI.Label with a custom skin.
/// </summary>
public class TextChinese : MonoBehaviour {
	public GUIText mytext;
	public GUISkin myskin;
	// Use this for initialization
	void Start () {
		mytext.text="123正在显示.....";
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI()
	{
		GUI.skin=myskin;
		string temps="正在显示.....";
		GUI.Label(new Rect(100,40,100,90), temps);
	}
}

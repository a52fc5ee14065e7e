/*
 * Shows the local player's coin count in Gold_Num at Start and can move the three store objects to
 * one shared local position.
 */
using UnityEngine;
using InsectsWarGame;
using Assets.OO.Script_OO.Culture;

public class CultureController : MonoBehaviour {
	public UIPanelManager CultureUI;
	public SpriteText Gold_Num;
	public GameObject Eq_Store;
	public GameObject Pr_Store;
	public GameObject Sk_Store;
	// Use this for initialization
	void Start ()
	{
		SetGold();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public	void SetStorePosition()
	{
		Eq_Store.transform.localPosition = new Vector3(-114, -84, -1);
		Pr_Store.transform.localPosition = new Vector3(-114, -84, -1);
		Sk_Store.transform.localPosition = new Vector3(-114, -84, -1);
	}

	/// <summary>
	/// Coin is read only when this runs, so the label stays stale until it is called again after a
	/// change.
	/// </summary>
	public void SetGold()
	{
		int gold =GameInfo.localPlayer.Coin;
		Gold_Num.Text =gold.ToString();
	}
}

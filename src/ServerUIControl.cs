/*
 * Fills the server scroll list. LoadServerList clears any existing items, adds one clone of
 * serverItem, and shows and animates the "Devil" sprite under its child "1". OnGUI only caches the
 * current event in e.
 */
using UnityEngine;
using Assets.Script.Common;
using Assets.OO.Script_OO.Culture;

public class ServerUIControl : MonoBehaviour {
	public UIScrollList list;
	public UIListItemContainer serverItem;

	UnityEngine.Event e;
	private float startX;
	private float EndX;
	private bool isScroll = false;
	private int curItemIndex = 0;

	void Start () {

	}
	
	void Update () {

	}
	void OnGUI()
	{
		e = UnityEngine.Event.current;
	}

	public void LoadServerList() {
		if(list.Count > 0)
		{
			list.ClearList(true);
		}
		UIListItemContainer _UIListItemContainer = Instantiate(serverItem) as UIListItemContainer;
		list.AddItem(_UIListItemContainer);
		PackedSprite serverStatus = _UIListItemContainer.transform.Find("1/Devil").GetComponent<PackedSprite>();
		serverStatus.Hide(false);
		serverStatus.PlayAnim(0);
	}
}

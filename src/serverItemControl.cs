/*
 * One selectable server entry. Its GameObject name is a 1-based index into SceneInfo.listServer.
 * Clicking it stores that server's index, url and name in GameInfo and calls
 * ReturnController.selectServerReturn. Update keeps the "Devil" sprite animating only on the entry
 * whose index equals GameInfo.serverID.
 */
using UnityEngine;

public class serverItemControl : MonoBehaviour {
	private int index;
	private PackedSprite itemPS;
	private int ConnectTimes = 0;
	private string url;
	private string serverName;
	void Start () {
		// The object name must parse as an integer, or int.Parse throws. For example, a name of
		// "3" reads listServer[2]. An index greater than Count leaves url and serverName empty.
		index = int.Parse(transform.name);
		itemPS= transform.FindChild("Devil").GetComponent<PackedSprite>() as PackedSprite;
		if(index<Assets.OO.Script_OO.Culture.SceneInfo.listServer.Count+1)
		{
			url = Assets.OO.Script_OO.Culture.SceneInfo.listServer[index-1].serverUrl;
			serverName =  Assets.OO.Script_OO.Culture.SceneInfo.listServer[index-1].serverName;
		}else{
			url=string.Empty;
			serverName=string.Empty;
		}

	}

	void Update () {
		// Starts the animation on the selected entry, and pauses and hides the sprite on every
		// other entry each frame.
		if(GameInfo.serverID==index && !itemPS.IsAnimating())
		{
			itemPS.PlayAnim(0);
		}
		if(GameInfo.serverID!=index && !itemPS.IsHidden())
		{
			itemPS.PauseAnim();
			itemPS.Hide(true);
		}

	}

	void OnGUI()
	{
	}

	void OnClick()
	{
		// Entries above 1 are selectable only with a non-empty url, while entry 1 is selected even
		// when url is empty. Both paths do nothing while SceneInfo.isLoad is true.
		if (index > 1) {
			if(!Assets.OO.Script_OO.Culture.SceneInfo.isLoad)
			{
				if(url!=string.Empty){
					GameInfo.serverID = index;
					GameInfo.serverUrl = url;
					GameInfo.ServerName = serverName;
					itemPS.PlayAnim (0);
					
					itemPS.Hide (false);
					GameObject.Find ("Parent/MainUIController/ReturnController").GetComponent<ReturnController> ().selectServerReturn (); 
				}
			}
		} else 
		{
			if(!Assets.OO.Script_OO.Culture.SceneInfo.isLoad)
			{
				itemPS.Hide (false);
				itemPS.PlayAnim (0);
				GameInfo.serverID = index;
				GameInfo.serverUrl = url;
				GameInfo.ServerName = serverName;
				GameObject.Find ("Parent/MainUIController/ReturnController").GetComponent<ReturnController> ().selectServerReturn (); 
			}
		}

	
	}


}

/*
 * Handles the three task buttons. Each opens a view through MyPlugins and at once marks its
 * TaskRewardItem as received, without checking anything the view returns.
 */
using UnityEngine;

public class TaskRewardController : MonoBehaviour {
    public GameObject APP;
    public GameObject Free;
    public GameObject Invite;

	void Start () {
	}

	void Update () {
	
	}

    private void ClickAPP() {
        MyPlugins.ShowWebMoreApp();
        APP.GetComponent<TaskRewardItem>().SetReceive(true);
    }

    private void ClickFree() {
        MyPlugins.ShowYoumiOffer();
        Free.GetComponent<TaskRewardItem>().SetReceive(true);
    }

    private void ClickInvite() {
        MyPlugins.ShowShareView();
        Invite.GetComponent<TaskRewardItem>().SetReceive(true);
    }
}

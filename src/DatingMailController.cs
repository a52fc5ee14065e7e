/*
 * Composes a short text message and sends it to a player chosen elsewhere. SetPlayerID swaps
 * panels and records the target ID, and ClickButtonText opens the touch keyboard. Update copies
 * the keyboard's finished text. Send posts the message through Notice and puts up a loading
 * overlay. The static flags are shared with the sending side: once SendSucceed is raised, Update
 * writes the outcome on the overlay, then a second later destroys it and returns to the dating
 * panel.
 */
using UnityEngine;
using Assets.InsectsWarGame.Entity;

public class DatingMailController : MonoBehaviour 
{
    public SpriteText   F_ID;
    public SpriteText   F_Text;

    //父层界面管理
    public UIPanelManager ChildUI;
    public UIPanelManager OtherUI;

    private string sID = string.Empty;
    private string sText = string.Empty;

    TouchScreenKeyboard keyboardText;
    bool ButtonTextDown;
    bool ButtonIDDown;

    private GameObject loadingObj;

    public float space_time;//信息发送完毕后  显示结果的时间
    public static bool SendSucceed;//发送信息成功
    public static bool ShowResult;//是否显示发送结果
    public static bool Sended = false;//是否已经发送过信息
    public static bool NoticeResult;


    // Use this for initialization
    void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        // In the editor Update returns at once, so neither typed text nor the send result is
        // handled there.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            return;
        }

        if (ButtonTextDown == true)
        {
            if (keyboardText.done == true)
            {
                sText = keyboardText.text;
                if (sText.Length > 50)
                {
                    // Keeps at most 50 characters; for example, a 60-character entry keeps its
                    // first 50.
                    sText = sText.Substring(0, 50);
                }
                F_Text.Text = sText;
                ButtonTextDown = false;
            }
        }

        if (Sended == true)
        {
            // SendSucceed only triggers showing the outcome, and NoticeResult picks which text to
            // show. SendSucceed is cleared so the text is written once.
            if (DatingMailController.SendSucceed == true)
            {
                DatingMailController.ShowResult = true;
                DatingMailController.SendSucceed = false;
                if (DatingMailController.NoticeResult == false)
                {
                    loadingObj.transform.FindChild("text").gameObject.GetComponent<SpriteText>().Text = "Send Error!";
                }
                else
                {
                    loadingObj.transform.FindChild("text").gameObject.GetComponent<SpriteText>().Text = "Send Succeed!";
                }
            }

            if (DatingMailController.ShowResult == true)
            {
                // space_time counts only while a result is shown and is zeroed when the panel
                // closes, so each result stays up for about one second.
                space_time += Time.deltaTime;
                if (space_time > 1.0f) //在界面显示1秒后   自动返回
                {
                    space_time = 0.0f;
                    DatingMailController.Sended = false;
                    DatingMailController.ShowResult = false;

                    if (loadingObj != null)
                    {
                        GameObject.Destroy(loadingObj);
                    }

                    DismissMail_UI();
                }
            }
        }
	}


    void ClickButtonText()
    {
        ButtonTextDown = true;
        ButtonIDDown = false;
        keyboardText = new TouchScreenKeyboard(sText, TouchScreenKeyboardType.Default, true, false, false, false, string.Empty);
    }


    //发送诚约书
    void Send()
    {
        // A send needs no overlay already up, plus both a target ID and some text; otherwise the
        // call does nothing. Sended is raised first so Update starts watching for the result.
        if (loadingObj == null && sID != "" && sID != null && sText != "" && sText != null)
        {
            try
            {
                DatingMailController.Sended = true;
                DatingMailController.SendSucceed = false;
                // int.Parse throws on an ID it cannot read; the catch then drops the send
                // without showing the overlay and clears Sended, so a later send can go.
                Notice.SendNotice(int.Parse(sID), "玩家" + GameInfo.localPlayer.Id + "发送消息：" + sText);

                loadingObj = GameObject.Instantiate(Resources.Load("Prefabs/UI/loading")) as GameObject;
                loadingObj.transform.localPosition = new Vector3(0, 0, -5);
                loadingObj.transform.FindChild("text").gameObject.GetComponent<SpriteText>().Text = "SENDING.....";
            }
            catch
            {
                DatingMailController.Sended = false;
            }
            
        }
       
    }

    public void SetPlayerID(int id)
    {
        // Hides OtherUI and brings Mail_UI into ChildUI. sID becomes the target that Send later
        // parses.
        OtherUI.Dismiss();
        ChildUI.BringIn("Mail_UI");
        F_ID.Text = id.ToString();
        sID = id.ToString();
    }

    /// <summary>
    /// Reverses SetPlayerID: brings DatingUI back into OtherUI and dismisses the mail panel.
    /// </summary>
    void DismissMail_UI()
    {
        OtherUI.BringIn("DatingUI");
        ChildUI.Dismiss();
    }
}

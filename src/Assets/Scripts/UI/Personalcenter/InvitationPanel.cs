/*
 * Invite and share panel. Create stores the optional share text. Each share method passes that
 * text, with a null first argument, to the matching ShareManager call for WeChat friends, WeChat
 * timeline, QQ or Qzone. No click handlers are added in this code, and OnClose ends the panel
 * through its UIComponent.
 */
using UnityEngine;

[RequireComponent(typeof(UIComponent))]
public class InvitationPanel : MonoBehaviour
{

    public UIButton closeBtn;
    public UIButton friend;
    public UIButton happyNet;
    public UIButton renren;
    public UIButton sina;
    public UIButton tencent;

    private string shareContent_;
	private static string GUI_PATH = "GUI/InvitationPanel";
	public static InvitationPanel Create(string shareContent=null)
    {
        GameObject invitationPanelObj = (GameObject)Instantiate(Resources.Load(GUI_PATH));
		InvitationPanel invitationPanel = invitationPanelObj.GetComponent<InvitationPanel> ();
		invitationPanel.Init (shareContent);
		return invitationPanel;
    }

    private void Init(string shareContent)
    {
        shareContent_ = shareContent;
    }

    /**
    * 关闭面板
    */
    public void OnClose()
    {
        gameObject.GetComponent<UIComponent>().End();
    }

    /**
     * 微信好友
     * */
    public void WechatFriend()
    {
        ShareManager.GetInstance().WechatInviteFriend(null,shareContent_);
    }

    /**
     * 微信朋友圈
    */
    public void WechatTimeline()
    {
        ShareManager.GetInstance().WechatInviteTimeline(null,shareContent_);
    }

    public void QQShareContent()
    {
        ShareManager.GetInstance().QQShareContent(null, shareContent_);
    }


    public void QzoneShare()
    {
        ShareManager.GetInstance().QzoneShare(null,shareContent_);
    }

    public void CaptureScreenshot()
    {
        // The capture covers the rect of this panel's object; the callback only logs the saved
        // file path.
        Rect rect = CaptureScreen.MakeRectForGameObject(gameObject);
       
        CaptureScreen.GetInstance().CaptureScreenshotToFile(rect, delegate (Texture2D texture, string filePath)
        {
            Debug.Log("filePath" + filePath);
        });
    }
}

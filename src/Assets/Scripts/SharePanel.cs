/*
 * Create instantiates the SharePanel prefab and calls Init with the text to share. Init wires four
 * buttons to ShareManager share calls carrying that text, and the close button to UIComponent.End.
 */
using UnityEngine;

public class SharePanel : MonoBehaviour
{
    private static string PANEL_PATH = "GUI/SharePanel";
	public UIButton qqZone;
	public UIButton wechat;
	public UIButton circle;
	public UIButton qqFriend;
	public UIButton close;
	
	private UIComponent component_;
	/// <summary>
	/// Runs at construction and gives a localized default text, which Init then replaces.
	/// </summary>
	private string content_ = LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_share_content_imgguess.ToString());
    public static SharePanel Create(string content)
    {
        GameObject obj = (GameObject)Instantiate(Resources.Load(PANEL_PATH));
        SharePanel scriptComp = obj.GetComponent<SharePanel>();
        scriptComp.Init(content);
        return scriptComp;
    }
    
    // Use this for initialization
	void Awake () {
	    // For an active prefab, Awake runs during Instantiate, before Create calls Init, so
	    // component_ is set when the close button is wired.
	    component_ = GetComponent<UIComponent>();	
	}
	
	void Init(string content)
	{
		content_ = content;
		EventDelegate.Add(qqZone.onClick, OnClickQQZoneHandler);
		EventDelegate.Add(wechat.onClick, OnClickWechatHandler);
		EventDelegate.Add(circle.onClick, OnClickCircleHandler);
		EventDelegate.Add(qqFriend.onClick, OnClickQQFriendHandler);
		EventDelegate.Add(close.onClick, component_.End);
	}
	
	void OnClickQQZoneHandler(){
		ShareManager.GetInstance().QzoneShare(null, content_, string.Empty, false);
	}
	
	void OnClickWechatHandler(){
		ShareManager.GetInstance().WechatShareFriend(null, content_);
	}
	
	void OnClickCircleHandler(){
		ShareManager.GetInstance().WechatTimelineShare(null, content_);
	}
	
	void OnClickQQFriendHandler(){
		ShareManager.GetInstance().QQShareContent(null, content_, string.Empty, false);
	}
}

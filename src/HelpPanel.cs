/*
 * Share panel: each of four buttons calls one ShareManager method with the panel's text and a
 * link. The link is the fixed prefix followed by an MD5 of the image name plus ".". The text
 * defaults to a localized share message unless Create passes other text. Awake gets the
 * UIComponent during Instantiate, before Init uses it for the close button.
 */
using UnityEngine;

public class HelpPanel : MonoBehaviour
{
	private const string JUMP_PATH = "http://www.share-site.example/idomguess.jsp?id=";
	
	private static string PANEL_PATH = "GUI/HelpPanel";

    public UIButton qqZone;

    public UIButton wechat;

    public UIButton circle;
    
    public UIButton qqFriend;

    public UIButton close;

    private UIComponent component_;
	
	/// <summary>
	/// A localized default, replaced in Init only when Create is given content that is not null.
	/// </summary>
	private string content_ = LanguageManager.GetInstance().GetText( LanguageBasicKey.dialog_share_content_imgguess.ToString());
	
	private string imageNameMD5_ = string.Empty;
	
	private string jumpUrl_ = string.Empty;

    public static HelpPanel Create(string imageName = null, string content = null)
	{
		GameObject obj = (GameObject)GameObject.Instantiate (Resources.Load (PANEL_PATH));
        HelpPanel panel = obj.GetComponent<HelpPanel>();

        panel.Init(imageName, content);

        return panel;
    }

    private void Awake()
    {
        component_ = GetComponent<UIComponent>();
    }

    private void Init(string imageName, string content)
    {
		// A dot is added to the name before hashing; a null name becomes an empty string in the
		// concatenation, so only the dot is hashed.
		imageNameMD5_ = Md5Sum.Encode(imageName + ".");
		jumpUrl_ = JUMP_PATH + imageNameMD5_;
		
		if (content != null)
		{
			content_ = content;
		}
		
        EventDelegate.Add(qqZone.onClick, OnClickQQZoneHandler);
        EventDelegate.Add(wechat.onClick, OnClickWechatHandler);
        EventDelegate.Add(circle.onClick, OnClickCircleHandler);
        EventDelegate.Add(qqFriend.onClick, OnClickQQFriendHandler);
        EventDelegate.Add(close.onClick, component_.End);
    }

    private void OnClickQQZoneHandler()
    {
		// Every share handler passes null first, then the same content_ and jumpUrl_.
		ShareManager.GetInstance().QzoneShare(null,
											content_,
											jumpUrl_,
											false);
    }

    /// <summary>
    /// 微信好友分享
    /// </summary>
    private void OnClickWechatHandler()
    {
		ShareManager.GetInstance().GuessWechatShareFriend(null,
															content_,
															jumpUrl_);
    }

    /// <summary>
    ///微信朋友圈分享 
    /// </summary>
    private void OnClickCircleHandler()
    {
		ShareManager.GetInstance().GuessWechatTimelineShare(null,
															content_,
															jumpUrl_);
    }

    /// <summary>
    /// qq好友
    /// </summary>
    private void OnClickQQFriendHandler()
    {
		ShareManager.GetInstance().QQShareContent(null,
													content_,
													jumpUrl_,
													false);
    }
}

/*
 * Personal info panel. Create instantiates the prefab, and Init fills the head picture, name,
 * signature and title from PlayerInfo and the hot chapter's title config, then wires the
 * signature, account and close buttons. Logout clears the login flag and returns to the main panel
 * when the platform logout callback fires. After a platform login, LoginSuccess hides the login
 * button and downloads the head picture. Half a second later, LastUpdateUserinfo refreshes the PK
 * widget and reruns Init.
 */
using UnityEngine;
using System.Collections;
public class InformationPanel : MonoBehaviour
{

    public UIButton resultBtn;
    public UISprite headSprite;
    public UILabel headName;
    public UILabel designationLabel;
    public UILabel signatureLabel;
    public UILabel loginBtnLb;
    public UIButton setSignatureBtn;
    public UIButton loginBtn;
    public UITexture headTexture;

    public PKLevelWidget pkLevelWidget;
    private UIComponent component_;

	private static string GUI_PATH = "GUI/InformationPanel";
	public static InformationPanel Create()
    {
        GameObject infoPanelObj = (GameObject)Instantiate(Resources.Load(GUI_PATH));
		InformationPanel infoPanel = infoPanelObj.GetComponent<InformationPanel> ();

		infoPanel.Init ();
		return infoPanel;
    }

    private void Init()
    {
        /**
         * 获取UIComponent
         * */
        component_ = GetComponent<UIComponent>();
     
		/**
         * UI显示设置
         **/
		SetInfo();
        // The login button always reads as an account switch and is wired to OnLogout below.
        loginBtnLb.text = "更换账号";
        /**
         * 绑定事件
         * */
        EventDelegate.Add(setSignatureBtn.onClick, OnSetSignatureBtn);
        EventDelegate.Add(loginBtn.onClick, OnLogout);
        // Closing first stops any pending LastUpdateUserinfo, which was started by name, so Init
        // does not run again on the ended panel.
        EventDelegate.Add(resultBtn.onClick,()=> { StopCoroutine("LastUpdateUserinfo"); component_.End();});
    }

    //登录页签
    public void Login()
    {
     
            Debug.Log("Login btn");
            PlayerInfo.USER_LOGIN = true;
            PlayerInfo.GetInstance().PlatformLogin(LoginSuccess, null);
       

    }

    private void OnLogout()
    {
        PlayerInfo.USER_LOGIN = false;
        PlayerInfo.GetInstance().PlatformLogout(
        (MiniJson.JsonValue json) =>
        {
            RootIDCtrler.GoMainPanel();
        });
    }
    //登录成功后
    public void LoginSuccess(MiniJson.JsonValue json)
    {
        // Nothing happens if the login button reference is gone.
        if (loginBtn != null)
        {
            loginBtn.gameObject.SetActive(false);
            PicDownloadTool.GetInstance().Add("rank_" + PlayerInfo.GetInstance().GpId, PlayerInfo.GetInstance().HeadUrl, delegate (string key, Texture2D texture)
            {
                PlayerInfo.GetInstance().HeadPic = texture;
                // The refresh waits for the head picture download, so SetInfo can show the new
                // texture.
                StartCoroutine("LastUpdateUserinfo");
            }, true);
        }
       
    }

    private IEnumerator LastUpdateUserinfo()
    {
        yield return new WaitForSeconds(0.5f);
        pkLevelWidget.SetPKInfo(-1,null);
        Init();
    }

    /// <summary>
    /// 完成对界面的设置
    /// </summary>
    public void SetInfo()
    {
        int chapterId = LevelManager.GetInstance().GetHotStoryConfig().CharpterId;
        ExperienceTitleConfig expConfig = ExperienceTitleManager.Instance().GetConfigForId(chapterId);
        // A downloaded head picture takes priority; otherwise the head sprite from the chapter's
        // title config is shown.
        if (PlayerInfo.GetInstance().HeadPic != null)
        {
            headTexture.mainTexture = PlayerInfo.GetInstance().HeadPic;
            headTexture.gameObject.active = true;
            headSprite.gameObject.active = false;
        }
        else {
            headSprite.spriteName = expConfig.Head;
            headTexture.gameObject.active = false;
            headSprite.gameObject.active = true;
        }
       
        headName.text = PlayerInfo.GetInstance().Name;
        signatureLabel.text = PlayerInfo.GetInstance().Signature;
        designationLabel.text = expConfig.Title;
        SetLoginBtnActive();
    }

    /// <summary>
    /// Only hides the login button when sharing is off; it never turns the button back on.
    /// </summary>
    private void SetLoginBtnActive()
    {
        bool isOff = PlatformSpecificContr.Instance().ShareOff;
        if (isOff)
        {
            loginBtn.gameObject.SetActive(false);
            return;
        }
    }

    /**
     * 修改个性签名
     * **/
    private void ChangeSignature(string str)
    {
        // An empty signature is ignored; otherwise it is saved locally, passed to NetSync and
        // shown in the label.
        if (str != string.Empty)
        {
            PlayerInfo.GetInstance().Signature = str;
            PlayerInfo.GetInstance().Save();
            LoadPersonDataManager.GetInstance().NetSync(true);
            signatureLabel.text = PlayerInfo.GetInstance().Signature;
        }

    }

    /// <summary>
    /// 修改个性签名按钮
    /// </summary>
    public void OnSetSignatureBtn()
    {
        // ChangeSignature receives the edited text back from the signature panel.
        ChangeSignaturePanel.Create(PlayerInfo.GetInstance().Signature, ChangeSignature);
    }

    #region 充值功能

    private void OnCoinBtnClickHandler()
    {
        StoreController.Create();
    }

    private void RefreshCoinText()
    {
    }
    #endregion
}

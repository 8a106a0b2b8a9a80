/*
 * Decides whether to show the account and visitor login buttons or go straight to the main game
 * UI. Init keeps the callback and calls ShowGameUI at once only when ShowLoginBtns declined to
 * show the buttons. Otherwise ShowGameUI runs later, after a successful platform login or after
 * the player picks visitor mode in the dialog. ShowGameUI runs the kept callback, hides both
 * buttons, starts the button animations and asks for the daily sign-in panel half a second later.
 */
using UnityEngine;
using System.Collections;
public class MainLoginContr : MonoBehaviour
{
	/// <summary>
	/// Value stored in LoginTypeStr for visitor mode; ShowLoginBtns skips the buttons while it
	/// matches.
	/// </summary>
	public const string VISITORS = "visitors";

	public Animator centBtnsAnim;
	public GameObject botmBtnsTweenObj;
	public UIButton accountLoginBtn;
	public UIButton visitorsLoginBtn;

	private FunDelegate.VoidDelegate callMainFun_;
    private DialogBoxPanel boxPanel_;

	public void Init(FunDelegate.VoidDelegate mainFun)
	{
		callMainFun_ = mainFun;
		if(!ShowLoginBtns())
		{
			ShowGameUI();
		}
	}

	/// <summary>
	/// 显示登录按钮，如果一切正常则返回true
	/// </summary>
	private bool ShowLoginBtns()
	{
        bool isOff = PlatformSpecificContr.Instance().ShareOff;
        bool isPlatform = PlayerInfo.GetInstance().IsPlatform;
		string curLogType = PlayerInfo.GetInstance().LoginTypeStr;
        // Any one of these three conditions hides both buttons and makes Init go straight to the
        // game UI.
        if (isOff || isPlatform || curLogType == VISITORS)
        {
            accountLoginBtn.gameObject.SetActive(false);
            visitorsLoginBtn.gameObject.SetActive(false);
            return false;
        }
        accountLoginBtn.normalSprite = "login_" + BuildSDKType.Instance().SDKType;
        EventDelegate.Add(accountLoginBtn.onClick, OnAccountLogin);
		EventDelegate.Add(visitorsLoginBtn.onClick, OnVisitorsLoginBtn);
		return true;
	}

	private void ShowGameUI()
	{
		if(callMainFun_ != null) callMainFun_();

        accountLoginBtn.gameObject.SetActive(false);
        visitorsLoginBtn.gameObject.SetActive(false);

        //创建首页按钮动画
        centBtnsAnim.Play("BtnCenterAni");
        botmBtnsTweenObj.SetActive(true);

        StartCoroutine("CheckSignInPanel");

	}

    private IEnumerator CheckSignInPanel()
    {
        yield return new WaitForSeconds(0.5f);
        EveryDaySignInPanel.OnRequest();
    }

	private void OnAccountLogin()
	{
			PlayerInfo.USER_LOGIN = true;
            PlayerInfo.GetInstance().PlatformLogin(
				(MiniJson.JsonValue json) =>
				{
                    DownHeadPic();
					ShowGameUI();
				},
				(string str) =>
				{
					// On failure only a tip is shown; the buttons stay active, so the player can
					// try again.
					WeakTipController.Create("登录失败！");
				});
    }

    private void DownHeadPic()
    {
        PicDownloadTool.GetInstance().Add("rank_" + PlayerInfo.GetInstance().GpId, PlayerInfo.GetInstance().HeadUrl, delegate (string key, Texture2D texture)
        {
            PlayerInfo.GetInstance().HeadPic = texture;
          
        }, true);
    }

    private void OnVisitorsLoginBtn()
    {
        string contents = LanguageManager.GetInstance().GetText("login_button_" + BuildSDKType.Instance().SDKType);

        boxPanel_ = DialogBoxPanel.Create(string.Empty, contents
        , () =>
        {
            boxPanel_.CloseBoxPanel();
            OnAccountLogin();
        }
        , () =>
        {
            boxPanel_.CloseBoxPanel();
            PlayerInfo.GetInstance().LoginTypeStr = VISITORS;
            ShowGameUI();
        }, "GUI/TipLoginPanel");
    }
}

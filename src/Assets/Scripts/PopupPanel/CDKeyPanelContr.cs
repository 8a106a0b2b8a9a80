/*
 * Loads a code-redemption popup from Resources, sends the typed code to the server on confirm, and
 * reports the result with a top tip. Awake wires the confirm button to the request and the cancel
 * button straight to the UIComponent's End, then refreshes the four text pairs. The server answers
 * through OnReqSuccess, which applies currency changes before showing the success tip, or through
 * OnReqFail, which picks the tip by the returned status code.
 */
using UnityEngine;
using MiniJson;

public class CDKeyPanelContr : MonoBehaviour {

    private static string GUI_PATH = "BaseUI/CDKeyPanel";

    public UIButton sureBtn;
    public UIButton cancelBtn;
    public UIInput cdkeyInput;

    public BtnTextPair headline;
    public TitleTextPair headTitle;
    public TitleTextPair text;
    public BtnTextPair sureText;

    private UIComponent component_;

    public static CDKeyPanelContr Create()
    {
        // Awake runs during Instantiate when the prefab is active, so the buttons are already
        // wired when the caller gets the component.
        GameObject subPanelObj = (GameObject)Instantiate(Resources.Load(GUI_PATH));
        CDKeyPanelContr panel = subPanelObj.GetComponent<CDKeyPanelContr>();
        return panel;
    }

    void Awake()
    {
        component_ = GetComponent<UIComponent>();

        EventDelegate.Add(sureBtn.onClick, OnClickSureBtn);

        EventDelegate.Add(cancelBtn.onClick, component_.End);
        
        headline.Refresh();
        text.Refresh();
        headTitle.Refresh();
        sureText.Refresh();
    }

    private void OnClickSureBtn()
    {
        Debug.Log("~~~~~~~~~~~~~~~~~~~~鸡和马~" + cdkeyInput.value );
        // Only a non-empty code is sent. An empty field shows the failure tip locally and makes no
        // request.
        if (cdkeyInput.value != string.Empty)
        {
            SocketNetCommand cmd = new SocketNetCommand(20027, OnReqSuccess, OnReqFail);
            cmd.Add("exchangeCode", cdkeyInput.value);
            SocketManager.GetInstance().Send(cmd);
        }
        else
        {
            TopTipController.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_tips_cdkey_failed.ToString()));
        }
    }
    public void OnReqSuccess(JsonValue json) 
    {
        // Currency from the reply is applied before the tip, so balances are updated when the
        // success message appears.
        NetUtility.ProgressCurrency(json, true);
        TopTipController.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_tips_cdkey_succeed.ToString()));
    }
 
    public void OnReqFail(JsonValue json) 
    {
        int sc = json.Get("sc").GetInt();
        // Status 1008 gets its own tip, keyed dialog_tips_cdkey_passed. Every other failure status
        // falls back to the generic failure tip.
        if (sc == 1008) 
        {
            TopTipController.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_tips_cdkey_passed.ToString()));
            return;
        }
        else
        {
            TopTipController.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_tips_cdkey_failed.ToString()));
        }
       
    }
}

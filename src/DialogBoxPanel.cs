/*
 * Shows a modal dialog with a message, a confirm button label, and two optional callbacks, one for
 * confirm and one for close. Create loads either the prefab at guiPath or a default one, stores
 * the text and callbacks, then wires up both buttons. Neither button closes the dialog on its own,
 * so callers have to call CloseBoxPanel from inside their callbacks.
 */
using UnityEngine;

public class DialogBoxPanel : MonoBehaviour
{
    private const string PANEL_PATH = "GUI/DialogBoxPanel";

    public BJLabel contents;

    public UIButton closeBtn;
	
    public UIButton yesBtn;
	
    public BJLabel yesLab;

    private string hintStr_;
	
    private string btnStr_;

    private EventDelegate.Callback callFun_;
	
    private EventDelegate.Callback closeFun_;
	
    private UIComponent component_;
	
    public static DialogBoxPanel Create(string hintStr = "", string btnStr = "", EventDelegate.Callback callFun = null, EventDelegate.Callback closeFun= null, string guiPath = null)
	{
        string path = guiPath;
		// A null or empty guiPath falls back to PANEL_PATH.
		if (string.IsNullOrEmpty(path)){
			path = PANEL_PATH;
		}
		GameObject obj = (GameObject)GameObject.Instantiate (Resources.Load (path));
        DialogBoxPanel panel = obj.GetComponent<DialogBoxPanel>();

        panel.hintStr_ = hintStr;
        panel.btnStr_ = btnStr;
        panel.callFun_ = callFun;
		panel.closeFun_ = closeFun;
        panel.Init();

        return panel;
    }
	
	public void CloseBoxPanel(){
		component_.End();
	}

    private void Init()
    {
        component_ = GetComponent<UIComponent>();

        // The content and button labels are optional in the prefab, and are filled only when
        // present.
        if (contents != null){
            contents.text = hintStr_;
        }
		
		if (yesLab != null){
            yesLab.text = btnStr_;
        }

        EventDelegate.Add(yesBtn.onClick, OnYesBtn);
        EventDelegate.Add(closeBtn.onClick, OnClose);
    }
    	
    private void OnYesBtn()
    {
        // A null callback makes the button do nothing, and the dialog stays open.
        if (callFun_ != null)
            callFun_();
    }

    private void OnClose()
    {
		if (closeFun_ != null)
		    closeFun_();
    }
}

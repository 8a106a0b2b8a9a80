/*
 * Shows a text-editing dialog prefilled with an existing string and hands the edited text to a
 * caller-supplied callback when the yes button closes it. Create stores the old text before
 * calling InitYes, so the input is filled from oldStr_ only after it is set. Both buttons share
 * one close handler.
 */
using UnityEngine;

[RequireComponent(typeof(UIComponent))]
public class ChangeSignaturePanel : MonoBehaviour
{
    private const string PANEL_PATH = "GUI/ChangeSignaturePanel";

    public UILabel content;
    public UIInput input;
    public UIButton yesBtn;
    public UIButton noBtn;

    public delegate void ChangeSignatureText(string str);
    private ChangeSignatureText yesFun_;

    string oldStr_;

    UIComponent component_;

    public static ChangeSignaturePanel Create(string oldStr, ChangeSignatureText yesFun)
    {
        GameObject changeObj = (GameObject)Instantiate(Resources.Load(PANEL_PATH));
        ChangeSignaturePanel panel = changeObj.GetComponent<ChangeSignaturePanel>();

        panel.oldStr_ = oldStr;
        panel.InitYes(yesFun);
        return panel;
    }

    private void InitYes(ChangeSignatureText yesFun)
    {
        component_ = GetComponent<UIComponent>();

        yesFun_ = yesFun;

        input.value = oldStr_;
        // The old text is both the starting value and the placeholder, so clearing the field still
        // shows it greyed.
        input.defaultText = oldStr_;

        EventDelegate.Add(yesBtn.onClick, OnCloseDlg);
        EventDelegate.Add(noBtn.onClick, OnCloseDlg);
    }
    void OnCloseDlg()
    {
        // UIButton.current tells which button fired, so only the yes button delivers the text and
        // the no button just closes.
        if (yesFun_ != null && UIButton.current == yesBtn)
        {
            yesFun_(input.value);
        }
        component_.End();
    }
}

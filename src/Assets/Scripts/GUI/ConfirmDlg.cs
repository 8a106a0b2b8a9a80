/*
 * Builds a modal dialog from one of two prefabs: an info dialog with only a close button, or a
 * confirm dialog with close and confirm buttons. The static factories instantiate the prefab, wire
 * the buttons, refresh the localized labels and set the message. Both buttons route to OnCloseDlg,
 * which ends the dialog through its UIComponent and then calls the callback of whichever button
 * was clicked, skipping a null one.
 */
using System;
using UnityEngine;

[
	RequireComponent(typeof(UIComponent))
]
public class ConfirmDlg : MonoBehaviour
{
	private const string CONFIRM_PATH = "GUI/ConfirmDlg";

	private const string INFO_PATH = "GUI/InfoDlg";

	public LanguageBasicTextPair title;

	public LanguageBasicTextPair close;

	public LanguageBasicTextPair confirm;

	public GameObject confirmBtn;

	public GameObject closeBtn;

	public BJLabel content;

	private UIEventListener.VoidDelegate confirmFun_;

	private UIEventListener.VoidDelegate closeFun_;

	private UIComponent component_;

	private void Awake()
	{
		this.component_ = base.gameObject.GetComponent<UIComponent>();
	}

	public static ConfirmDlg CreateInfo(UIEventListener.VoidDelegate closeFun, string text)
	{
		// The prefab must carry a ConfirmDlg. component_ is filled by Awake, which Unity runs
		// during Instantiate for an active prefab.
		GameObject obj = UnityEngine.Object.Instantiate(Resources.Load(INFO_PATH)) as GameObject;
		ConfirmDlg dlg = obj.GetComponent<ConfirmDlg>();
		dlg.InitInfo(closeFun);
		dlg.InitText(text);
		return dlg;
	}

	public static ConfirmDlg CreateConfirm(UIEventListener.VoidDelegate confirmFun, UIEventListener.VoidDelegate closeFun, string text)
	{
		GameObject obj = UnityEngine.Object.Instantiate(Resources.Load(CONFIRM_PATH)) as GameObject;
		ConfirmDlg dlg = obj.GetComponent<ConfirmDlg>();
		dlg.InitConfirm(confirmFun, closeFun);
		dlg.InitText(text);
		return dlg;
	}

	private void InitInfo(UIEventListener.VoidDelegate closeFun)
	{
		this.closeFun_ = closeFun;
		UIEventListener.Get(this.closeBtn).onClick = new UIEventListener.VoidDelegate(this.OnCloseDlg);
		this.title.Refresh();
		this.close.Refresh();
	}

	private void InitConfirm(UIEventListener.VoidDelegate confirmFun, UIEventListener.VoidDelegate closeFun)
	{
		// InitInfo runs first, so the close button and close callback are wired the same way for
		// both kinds of dialog.
		this.InitInfo(closeFun);
		this.confirmFun_ = confirmFun;
		this.confirm.Refresh();
		UIEventListener.Get(this.confirmBtn).onClick = new UIEventListener.VoidDelegate(this.OnCloseDlg);
	}

	private void InitText(string text)
	{
		this.content.gameObject.active = true;
		this.content.text = text;
	}

	private void OnCloseDlg(GameObject go)
	{
		this.component_.End();
		if (go == this.confirmBtn)
		{
			if (this.confirmFun_ != null)
			{
				this.confirmFun_(go);
			}
		}
		else if (go == this.closeBtn && this.closeFun_ != null)
		{
			this.closeFun_(go);
		}
	}
}

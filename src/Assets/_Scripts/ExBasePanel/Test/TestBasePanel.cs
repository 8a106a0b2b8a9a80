/*
 * In Awake, hooks the button's click to open a ConfirmDlg info dialog showing fixed text.
 */
using UnityEngine;

[RequireComponent(typeof(UIComponent))]
public class TestBasePanel : MonoBehaviour
{
	public UIButton clickBtn;
	private static string START_PANEL_PATH = "StartPanel";

	private void Awake(){
		EventDelegate.Add(clickBtn.onClick, OnClick);
	}

	private void OnClick(){
		ConfirmDlg.CreateInfo(null, "hello world");
	}
}

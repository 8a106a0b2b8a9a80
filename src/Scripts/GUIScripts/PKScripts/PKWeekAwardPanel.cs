/*
 * Modal for the weekly PK award. Create stores the content text, coin text and an optional
 * callback before Init applies them. Pressing confirm runs the callback if there is one, then ends
 * the panel's UIComponent.
 */
using UnityEngine;
public class PKWeekAwardPanel : MonoBehaviour
{
	private const string PANEL_PATH = "PK/PKWeekAwardPanel";
	
	public UILabel contentLb;
	
	public BJLabel coinLb;
	
	public UIButton sureBtn;
	
	private EventDelegate.Callback sureCall_;
	
	private UIComponent component_;
	
	private string contentStr_ = string.Empty;
	
	private string coinStr_ = string.Empty;

	public static PKWeekAwardPanel Create(string contentStr, string coinStr,EventDelegate.Callback sureCall)
	{
	
		GameObject obj = (GameObject)GameObject.Instantiate (Resources.Load(PANEL_PATH));
		PKWeekAwardPanel panel = obj.GetComponent <PKWeekAwardPanel> ();
        panel.contentStr_ = contentStr;
        panel.coinStr_ = coinStr;
		panel.sureCall_ = sureCall;
		panel.Init();
		return panel;
		
	}
	
	private void Init()
	{
		component_ = GetComponent<UIComponent> ();
		contentLb.text = contentStr_;
        coinLb.text = coinStr_;
		
		EventDelegate.Add (sureBtn.onClick, OnSureBtn);
	}
	
	private void OnSureBtn()
	{
		if(sureCall_!=null)
		{
			sureCall_();
		}
		// Runs after the callback, and also when no callback was given, so the panel always closes
		// on confirm.
		component_.End();
	}
}

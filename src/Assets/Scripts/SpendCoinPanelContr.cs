/*
 * Yes/no dialog. Create suspends the game, instantiates the prefab and shows the hint. Either
 * button closes the dialog, resumes the game and ends the panel, but only yes runs the callback
 * with the button's GameObject.
 */
using UnityEngine;

public class SpendCoinPanelContr : UIComponent
{
    private const string PANEL_PATH = "GUI/SpendCoinPanel";
	
	public UILabel hintText;
	public UIButton yesBtn;
	public UIButton noBtn;
	
	private string hintStr_;
	private UIEventListener.VoidDelegate yesFun_;
	
    public static SpendCoinPanelContr Create(UIEventListener.VoidDelegate yesFun, string hintStr)
    {
        GameManager.GetInstance().Suspend = true;
        GameObject obj = (GameObject)Instantiate(Resources.Load(PANEL_PATH));
        SpendCoinPanelContr scriptComp = obj.GetComponent<SpendCoinPanelContr>();
		
		// Set before Init, which copies it into the label.
		scriptComp.hintStr_ = hintStr;
		scriptComp.Init(yesFun);
		return scriptComp;
    }
    
	void Init(UIEventListener.VoidDelegate yesFun){
		yesFun_ = yesFun;
		
		hintText.text = hintStr_;
		
		EventDelegate.Add(yesBtn.onClick, OnCloseDlg);
		EventDelegate.Add(noBtn.onClick, OnCloseDlg);
	}
	
	void OnCloseDlg(){
		// Both buttons share this handler, so UIButton.current tells which one was pressed.
		if(yesFun_ != null && UIButton.current == yesBtn){
			yesFun_(UIButton.current.gameObject);
		}
		GameManager.GetInstance().Suspend = false;
		End();
	}
}

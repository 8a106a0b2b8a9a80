/*
 * Help panel loaded from a prefab; its OK button ends the panel through its UIComponent.
 */
using UnityEngine;

public class GameHelpPanel : MonoBehaviour
{
	private const string PANEL_PATH = "GUI/GameHelpPanel";

    public UIButton okBtn;

    private UIComponent component_;

    public static GameHelpPanel Create()
	{
		GameObject obj = (GameObject)GameObject.Instantiate (Resources.Load (PANEL_PATH));
        GameHelpPanel panel = obj.GetComponent<GameHelpPanel>();

        panel.Init();
        
        return panel;
	}
	
	private void Init()
	{
		component_ = GetComponent<UIComponent>();
		
		// End is passed directly as the click handler, so one press closes the panel.
		EventDelegate.Add(okBtn.onClick, component_.End);
	}
}

/*
 * Opens the feedback panel from its prefab; Awake refreshes the title and headline text pairs when
 * the panel is instantiated.
 */
using UnityEngine;

public class FeedbackPanelContr : MonoBehaviour {
    
	private static string GUI_PATH = "BaseUI/FeedbackPanel";

    public BtnTextPair title;
	
	public TitleTextPair headline;
	
	public static FeedbackPanelContr Create()
	{
		GameObject obj = (GameObject)GameObject.Instantiate (Resources.Load (GUI_PATH));
        FeedbackPanelContr feedBackPanel = obj.GetComponent<FeedbackPanelContr>();
		return feedBackPanel;
	}
	
	private void Awake()
	{
		title.Refresh();
		headline.Refresh();
	}	
}

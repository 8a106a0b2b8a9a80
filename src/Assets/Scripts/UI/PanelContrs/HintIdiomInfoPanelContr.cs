using UnityEngine;

/// <summary>
/// Hint idiom info panel contr.
/// 成语提示详情界面
/// </summary>
public class HintIdiomInfoPanelContr : UIComponent
{
    /// <summary>
    /// The prefab at this Resources path must carry HintIdiomInfoPanelContr, or Create throws on
    /// the null component.
    /// </summary>
    private const string PANEL_PATH = "GUI/HintIdiomInfoPanel";

    /// <summary>
    /// The hint info.
    /// </summary>
    public UILabel hintInfo;

    /// <summary>
    /// The close button.
    /// </summary>
    public UIButton closeBtn;

    /// <summary>
    /// The hint string.
    /// </summary>
    private string hintStr_;

    /// <summary>
    /// Create the specified hintStr.
    /// </summary>
    /// <param name="hintStr">Hint string.</param>
    public static HintIdiomInfoPanelContr Create(string hintStr)
    {
        GameObject infoPanelObj = (GameObject)Instantiate(Resources.Load(PANEL_PATH));
        HintIdiomInfoPanelContr infoPanelContr = infoPanelObj.GetComponent<HintIdiomInfoPanelContr>();
        // hintStr_ must be set before Init, which copies it into the label.
        infoPanelContr.hintStr_ = hintStr;
        infoPanelContr.Init();
        return infoPanelContr;
    }

    /// <summary>
    /// Init this instance.
    /// </summary>
    private void Init()
    {
        hintInfo.text = hintStr_;

        EventDelegate.Add(closeBtn.onClick, OnClose);
    }

    private void OnClose()
    {
        // Closing goes through End from the UIComponent base.
        End();
    }
}

/*
 * Opens the rules popup from a prefab and loads the given competition JSON into its rules view.
 * The close button ends the popup's UIComponent. After 0.5 seconds, the rules content fades to
 * alpha 1 over another 0.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class MatchRulesPanel : MonoBehaviour 
{
    static string GUI_PATH = "Match/MatchRulesPanel";
    public static MatchRulesPanel Create(MiniJson.JsonValue json)
    {
        GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load(GUI_PATH));
        MatchRulesPanel panel = obj.GetComponent<MatchRulesPanel>();
        panel.Init(json);
        return panel;
    }

    public MatchRulesContr rulesContr;
    public UIButton closeBtn;

    private UIComponent component_;

    private void Init(MiniJson.JsonValue json)
    {
        component_ = gameObject.GetComponent<UIComponent>();
        rulesContr.Load(json);

        EventDelegate.Add(closeBtn.onClick, component_.End);

        StartCoroutine(WaitOpenAni());
    }

    private IEnumerator WaitOpenAni()
    {
        yield return new WaitForSeconds(0.5f);
        TweenAlpha.Begin(rulesContr.gameObject, 0.5f, 1);
    }
}

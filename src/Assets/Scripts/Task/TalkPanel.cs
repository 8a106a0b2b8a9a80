using UnityEngine;

// Shows a talk's lines, one a tap; after the last it closes and calls back.
[RequireComponent(typeof(UIComponent))]
public class TalkPanel : MonoBehaviour
{
    public UILabel content;

    private static string GUI_PATH = "Task/TalkPanel";
    private TalkConfig config_;
    private int index_;
    private UIEventListener.VoidDelegate callFunc_;

    public static void Create(TalkConfig config, UIEventListener.VoidDelegate callFunc)
    {
        TalkPanel panel = ((GameObject)Instantiate(Resources.Load(GUI_PATH))).GetComponent<TalkPanel>();
        panel.config_ = config;
        panel.callFunc_ = callFunc;
        panel.content.text = config.GetLine(0);
    }

    void OnClick()
    {
        if (++index_ < config_.Count)
        {
            content.text = config_.GetLine(index_);
            return;
        }
        // End defers destruction to the end of the frame, so the callback still receives a live
        // gameObject.
        GetComponent<UIComponent>().End();
        if (callFunc_ != null)
        {
            callFunc_(gameObject);
        }
    }
}

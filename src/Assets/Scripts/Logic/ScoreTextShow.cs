/*
 * Floats a score label: Create instantiates a prefab under a parent and sets its text, the signed
 * overload also picks a font for gains or losses, and once the object starts it tweens itself
 * upward by moveDistance over durTime and destroys itself when the tween completes.
 */
using UnityEngine;
using Holoville.HOTween;

public class ScoreTextShow : MonoBehaviour
{
    #region 创建

    public static ScoreTextShow Create(GameObject parent, string valueTxt)
    {
        GameObject par = NGUITools.AddChild(parent, Resources.Load(GUI_CURSCORE_PATH) as GameObject);
        ScoreTextShow ctr = par.GetComponent<ScoreTextShow>();
        ctr.lab.text = valueTxt;
        return ctr;
    }

    public static ScoreTextShow Create(GameObject parent, int value, bool operatorType)
    {
        string text = string.Empty;
        string font;
        if (operatorType)
        {
            // For example value 5 with operatorType true gives "+5" and the add font; false gives
            // "-5" and the decrease font.
            text = "+" + value;
            font = "+";
        }
        else
        {
            text = "-" + value;
            font = "-";
        }

        ScoreTextShow ctr = Create(parent, text);
        ctr.setFontType(font);

        return ctr;
    }

    public void SetLocalPosition(Vector3 vc)
    {
        this.transform.localPosition = vc;
    }

    Tweener aniTweener_;

    public UIFont addFont;
    public UIFont decFont;
    public UILabel lab;
    public float durTime = 1f;
    public int moveDistance = 100;

    #endregion

    #region 方法

    private static string GUI_CURSCORE_PATH = "Widgets/balluteCurScore";

    void Start()
    {
        PlayHotween(this.gameObject);
    }

    void PlayHotween(GameObject obj)
    {
        Vector3 vection = obj.transform.localPosition;
        vection.y += moveDistance;

        // The game object is passed as the completion parameter so the callback knows what to
        // destroy.
        aniTweener_ = HOTween.To(obj.transform, durTime, new TweenParms().Prop("localPosition", vection).OnComplete(CompleteCallBack, obj));
    }

    void CompleteCallBack(TweenEvent e)
    {
        // HOTween hands back the OnComplete parameters as an object array; index zero is the
        // object passed in PlayHotween.
        GameObject obj = ((object[])e.parms)[0] as GameObject;

        if (null != obj)
        {
            Object.Destroy(obj);
            if (aniTweener_ != null)
            {
                aniTweener_.Pause();
                aniTweener_.Kill();
            }
        }
    }

    public void setFontType(string type)
    {
        // Any string other than "+" or "-" leaves the label's font unchanged.
        if (type == "+")
        {
            lab.font = addFont;
        }
        else if (type == "-")
        {
            lab.font = decFont;
        }
    }
    #endregion
}

using UnityEngine;

// A tip at the top of the screen showing a text; it goes away after a while.
public class TopTipController : MonoBehaviour
{
    public UILabel label;

    private static string GUI_PATH = "Widgets/TopTip";
    private const float SHOW_TIME = 2f;

    public static void Create(string text)
    {
        Show<TopTipController>(GUI_PATH).label.text = text;
    }

    protected static T Show<T>(string path) where T : TopTipController
    {
        GameObject obj = NGUITools.AddChild(UIManager.GetInstance().anchor.gameObject, Resources.Load(path) as GameObject);
        Destroy(obj, SHOW_TIME);
        return obj.GetComponent<T>();
    }
}

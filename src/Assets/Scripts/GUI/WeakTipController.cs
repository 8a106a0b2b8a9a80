// A small tip in the middle of the screen; it goes away after a while.
public class WeakTipController : TopTipController
{
    private static string GUI_PATH = "Widgets/WeakTip";

    public static new void Create(string text)
    {
        Show<WeakTipController>(GUI_PATH).label.text = text;
    }

    public static void CreateAuto(string text)
    {
        Create(text);
    }
}

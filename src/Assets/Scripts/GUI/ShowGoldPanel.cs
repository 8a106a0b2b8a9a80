// Shows the player's coins for a while (after coins were gained).
public class ShowGoldPanel : TopTipController
{
    private static string GUI_PATH = "Widgets/ShowGoldPanel";

    public static void Create()
    {
        Show<ShowGoldPanel>(GUI_PATH);
    }

    void Update()
    {
        label.text = PlayerInfo.GetInstance().Coin.ToString();
    }
}

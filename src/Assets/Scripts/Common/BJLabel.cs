// Label that also takes text with the coin-icon markup "/0|" (content).
public class BJLabel : UILabel
{
    public string content
    {
        set { text = value.Replace("/0|", "金币"); }
    }
}

using MiniJson;

// A first-time talk: the lines shown one by one.
public class TalkConfig
{
    private JsonValue lines_;

    public TalkConfig(JsonValue json)
    {
        lines_ = json.Get("lines");
    }

    public int Count { get { return lines_.GetLength(); } }

    /// <summary>
    /// index must lie in 0 to Count - 1.
    /// </summary>
    public string GetLine(int index)
    {
        return lines_.Get(index).GetString();
    }
}

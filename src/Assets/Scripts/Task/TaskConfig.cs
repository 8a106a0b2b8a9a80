using MiniJson;

// One daily task or achievement: its counter id and the values that earn each star.
public class TaskConfig
{
    private int id_;
    private int[] stars_;

    public void Load(JsonValue json)
    {
        id_ = json.Get("id").GetInt();
        MyMathf.ParseJsonIntArray(out stars_, json.Get("stars"));
    }

    public int ID { get { return id_; } }
    public TaskSumPoint Point { get; set; }
    public int CoinStar { get; set; }
    public int CurValue { get; set; }
    public int CurStar { get { return JudgeValue(CurValue); } }
    public bool IsCanRecieve { get { return CurStar > CoinStar; } }

    public int JudgeValue(int value)
    {
        int star = 0;
        foreach (int need in stars_)
        {
            star += value >= need ? 1 : 0;
        }
        return star;
    }
}

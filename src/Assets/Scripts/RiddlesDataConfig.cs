/// <summary>
/// Holds one riddle read from JSON by Init. Id and difficulty go into the base fields, followed by
/// the question, the answer, the candidate list (copied entry by entry into a new array) and the
/// coin value. Candidates returns that stored array itself, so a caller that reorders or changes it
/// changes the config too.
/// </summary>
public class RiddlesDataConfig : BaseConfig
{
    private string question_;
    private string answer_;
    private string[] candidates_;
    private int coin_;

    public string Question { get { return question_; } }
    public string Answer { get { return answer_; } }
    public string[] Candidates { get { return candidates_; } }
    public int Coin { get { return coin_; } }

    public void Init(MiniJson.JsonValue json)
    {
        id_ = json.Get("id").GetString();
        difficulty_ = json.Get("difficulty").GetInt();
        question_ = json.Get("question").GetString();
        answer_ = json.Get("answer").GetString();
        MiniJson.JsonValue can = json.Get("candidates");
        candidates_ = new string[can.GetLength()];
        for (int i = 0; i < can.GetLength(); i++)
        {
            string value = can.Get(i).GetString();
            candidates_[i] = value;
        }
        coin_ = json.Get("coin").GetInt();
    }
}

// 考试题目：与谜语同形(question=提示, answer, candidates 24个)
public class GuessDataConfig : RiddlesDataConfig
{
	public string HintStr { get { return Question; } }
}

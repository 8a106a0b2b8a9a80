/*
 * Loads the exam question bank once, on the first Instance() call, keeping config order, and hands
 * out one chapter's questions on request.
 */
using System.Collections.Generic;
using MiniJson;

// 考试题库 "GuessData"(格式同 RiddlesLevelData)：按章节(difficulty)取题
public class GuessDataManager
{
	private static GuessDataManager instance_ = null;
	private const string GUESS_PATH = "GuessData";
	private List<GuessDataConfig> configs_ = new List<GuessDataConfig>();

	public static GuessDataManager Instance()
	{
		if (instance_ == null)
		{
			instance_ = new GuessDataManager();
			JsonValue root = HTUtility.LoadJsonConfig(GUESS_PATH).Get("root");
			for (int i = 0; i < root.GetLength(); i++)
			{
				GuessDataConfig config = new GuessDataConfig();
				config.Init(root.Get(i));
				instance_.configs_.Add(config);
			}
		}
		return instance_;
	}

	public BaseConfig[] GetTheChapterGuessDataConfigs(int chapterId, int num)
	{
		List<BaseConfig> list = new List<BaseConfig>();
		foreach (GuessDataConfig config in configs_)
		{
			// A question matches when its Difficulty equals chapterId; at most num are taken in
			// config order, so fewer or none come back when the chapter has fewer.
			if (config.Difficulty == chapterId && list.Count < num)
			{
				list.Add(config);
			}
		}
		return list.ToArray();
	}
}

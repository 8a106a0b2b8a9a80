using System.Collections.Generic;
using MiniJson;

// 各章节的称号与头像 "GameConfigExperienceTitle"
public class ExperienceTitleManager
{
	private static ExperienceTitleManager instance_ = null;
	private const string CONFIG_PATH = "GameConfigExperienceTitle";
	private Dictionary<int, ExperienceTitleConfig> configs_ = new Dictionary<int, ExperienceTitleConfig>();

	public static ExperienceTitleManager Instance()
	{
		if (instance_ == null)
		{
			instance_ = new ExperienceTitleManager();
			JsonValue root = HTUtility.LoadJsonConfig(CONFIG_PATH).Get("root");
			for (int i = 0; i < root.GetLength(); i++)
			{
				JsonValue json = root.Get(i);
				instance_.configs_[json.Get("id").GetInt()] = new ExperienceTitleConfig(json.Get("head").GetString(), json.Get("title").GetString());
			}
		}
		return instance_;
	}

	public ExperienceTitleConfig GetConfigForId(int id)
	{
		ExperienceTitleConfig config = null;
		configs_.TryGetValue(id, out config);
		return config;
	}

	public ExperienceTitleConfig GetConfigForLevel(int level)
	{
		return GetConfigForId(level);
	}
}

public class ExperienceTitleConfig
{
	private string head_;
	private string title_;

	public ExperienceTitleConfig(string head, string title)
	{
		head_ = head;
		title_ = title;
	}

	public string Head { get { return head_; } }
	public string Title { get { return title_; } }
}

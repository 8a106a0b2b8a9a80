/*
 * The first Instance() call builds the singleton and fills it from the config's "root" array,
 * keyed by each entry's "id"; if an id repeats, the last entry wins. Each ExperienceTitleConfig
 * keeps its JSON object and reads "head" and "title" on every access. An unknown id gives null,
 * and GetConfigForLevel uses the level directly as the id.
 */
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
				instance_.configs_[root.Get(i).Get("id").GetInt()] = new ExperienceTitleConfig(root.Get(i));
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
	private JsonValue json_;

	public ExperienceTitleConfig(JsonValue json)
	{
		json_ = json;
	}

	public string Head { get { return json_.Get("head").GetString(); } }
	public string Title { get { return json_.Get("title").GetString(); } }
}

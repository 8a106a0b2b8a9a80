/*
 * Lazily builds one LevelBtnPositionConfig. The first GetConfig call loads the
 * LevelBtnPositionConfig JSON, takes its root node and fills the config; later calls return that
 * same object.
 */
using UnityEngine;

public class LevelBtnPositionManager : MonoBehaviour {

	private const string CONFIG_PATH="LevelBtnPositionConfig";

	private LevelBtnPositionConfig config_;

	private LevelBtnPositionManager()
	{
		
	}

	private static LevelBtnPositionManager instance_ = null;

	public static LevelBtnPositionManager Instance()
	{
		if (null == instance_)
		{
			instance_ = new LevelBtnPositionManager();
		}
		return instance_;
	}

	private void InitConfig()
	{
		//加载config的json数据并转化为jsonvalue
		MiniJson.JsonValue json = HTUtility.LoadJsonConfig(CONFIG_PATH);
		//创建配置数据类对象，添加到manager里存储
		MiniJson.JsonValue root = json.Get("root");
		config_ = new LevelBtnPositionConfig();
		config_.Init(root);

	}

	public LevelBtnPositionConfig GetConfig()
	{
		if (null == config_)
		{
			InitConfig();
		}
		return config_;
	}
}

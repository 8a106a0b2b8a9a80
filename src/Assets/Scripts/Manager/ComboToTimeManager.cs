/*
 * Lazily created singleton that maps each game mode name to its ComboToTimeConfig. The config file
 * is read on the first GetConfigByModel call, and each top-level JSON key becomes one mode entry.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJson;

public class ComboToTimeManager  {
    private const string FILE_PATH = "ComboToTimeConfig";

    private Dictionary<string, ComboToTimeConfig> configMap_ = new Dictionary<string, ComboToTimeConfig>();

    private ComboToTimeManager() { }

    static ComboToTimeManager instance_ = null;
    public static ComboToTimeManager Instance() {
        if (instance_ == null) {
            instance_ = new ComboToTimeManager();
        }
        return instance_;
    }


    // 初始化各个游戏模式下的config数据
    private void InitDataConfig() {
        JsonValue json = HTUtility.LoadJsonConfig(FILE_PATH);
        string[] keys = json.GetKeys();

        foreach (string key in keys) {
            JsonValue temp = json.Get(key);
            ComboToTimeConfig config = new ComboToTimeConfig();
            config.Load(temp);
            configMap_[key] = config;
        }
    }

    // 根据gameModel得到对应的ConfigManager
    public ComboToTimeConfig GetConfigByModel(string gameModel) {
        // An empty map triggers loading, so a file with no keys is reread on every call.
        if (configMap_.Count <= 0) {
            InitDataConfig();
        }
        ComboToTimeConfig config = null;
        if (configMap_.TryGetValue(gameModel, out config)) {
            return config;
        } else {
            // Unknown modes are logged and yield null, which callers must handle.
            Debug.Log(gameModel + "找不到对应值！");
            return null;
        }
    }
}

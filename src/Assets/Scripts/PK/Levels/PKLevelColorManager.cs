/*
 * Provides a lazy singleton that loads the level color table on the first Instance() call and maps
 * a level number to its color entry.
 */
using MiniJson;
using System.Collections.Generic;
using UnityEngine;

public class PKLevelColorManager {

    const string CONFIG_PATH = "PKLevelColorConfig";

    /// <summary>
    /// The private constructor forces access through Instance(), which also runs Init once.
    /// </summary>
    PKLevelColorManager() { }

    static PKLevelColorManager instance_ = null;

    public static PKLevelColorManager Instance() {
        if (instance_ == null) {
            instance_ = new PKLevelColorManager();
            instance_.Init();
        }
        return instance_;
    }

    List<PKLevelColorConfig> dataList_ = new List<PKLevelColorConfig>();

    void Init() {
        JsonValue root = HTUtility.LoadJsonConfig(CONFIG_PATH);
        JsonValue jArr = root.Get("root");
        for (int i = 0; i < jArr.GetLength(); i++) {
            PKLevelColorConfig config = new PKLevelColorConfig();
            config.Load(jArr.Get(i));
            dataList_.Add(config);
        }
    }

    /// <summary>
    /// Starts from the first entry as the fallback, so an empty table throws here. Clamp returns
    /// levelNum only when min &lt;= levelNum &lt;= max (bounds inclusive). There is no break, so
    /// the last matching entry wins. With ranges 1–5 and 6–10, level 6 gets the second entry and
    /// level 0 gets the first.
    /// </summary>
    public PKLevelColorConfig GetConfigByLevel(int levelNum) {
        //初始化数据
        PKLevelColorConfig result = dataList_[0];
        //当某个区间的最小值小于当前段位数，且最大值大于当前段位数，则当前段位匹配该区间
        foreach (PKLevelColorConfig item in dataList_) {
            int min = item.MinLevel;
            int max = item.MaxLevel;
            if (Mathf.Clamp(levelNum, min, max) == levelNum) {
                result = item;
            }
        }

        return result;
    }
}

/*
 * Per-mode combo settings: the time added and subtracted in milliseconds, read by Load, plus a
 * combo-based score scale.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJson;

public class ComboToTimeConfig  {
    // combo转时间配置文件中，combo值k
    public const int K = 12;

    // 增加的时间ms
    private int addTime_;
    // 减去的时间ms
    private int subTime_;
    // key存放combo的区间[0-4}，后一个数减去前一个数的值，例：12-8=4，key为0 combo值为4s的字典
    private Dictionary<string, int> comboRangeMap_ = new Dictionary<string, int>();

    public ComboToTimeConfig() { }
    public int AddTime {
        get { return addTime_; }
    }

    public int SubTime {
        get { return subTime_; }
    }

    public void Load(JsonValue json) {
        addTime_ = json.Get("addTime").GetInt();
        subTime_ = json.Get("subTime").GetInt();
    }
    public int GetComboProportionAddScore(int maxComboNum, int corScore) {
        // The share approaches 1 as combos grow. 12 combos give 12/24 = 0.5, so 10 points become
        // 5; 4 combos give 0.25, and 2.5 rounds up to 3; 0 combos give 0.
        float p = (float)maxComboNum / (maxComboNum + K);
        return Mathf.CeilToInt(p * corScore);
    }
}

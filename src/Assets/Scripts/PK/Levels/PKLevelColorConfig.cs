/*
 * Holds one level-range color entry. Load reads min and max level, a sprite name and two RGB
 * arrays. JsonArrToVector4 scales each 0–255 component to 0–1 and fixes alpha at 1, so [255,128,0]
 * becomes (1, 0.502, 0, 1).
 */
using MiniJson;
using UnityEngine;

public class PKLevelColorConfig {

    int minLevel_;
    int maxLevel_;
    string spriteName_;
    Vector4 levelOutLineColor_;
    Vector4 levelNameColor_;

    public int MinLevel {
        get { return minLevel_; }
    }

    public int MaxLevel {
        get { return maxLevel_; }
    }

    public string SpriteName {
        get { return spriteName_; }
    }

    public Vector4 LevelOutLineColor {
        get { return levelOutLineColor_; }
    }

    public Vector4 LevelNameColor {
        get { return levelNameColor_; }
    }

    public void Load(JsonValue json) {
        minLevel_ = json.Get("minLevel").GetInt();
        maxLevel_ = json.Get("maxLevel").GetInt();
        spriteName_ = json.Get("spriteName").GetString();

        levelOutLineColor_ = JsonArrToVector4(json.Get("levelOutLineColor"));
        levelNameColor_ = JsonArrToVector4(json.Get("levelNameColor"));
    }

    Vector4 JsonArrToVector4(JsonValue json) {
        // Only the first three array elements are read. Dividing by 255f keeps the result
        // fractional instead of integer division.
        return new Vector4(json.Get(0).GetInt() / 255f, json.Get(1).GetInt() / 255f, json.Get(2).GetInt() / 255f, 1);
    }
}

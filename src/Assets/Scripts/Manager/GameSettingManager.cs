/*
 * Scene singleton holding the game settings as one JSON object, loaded from file in Awake or
 * created empty when no file exists. Other managers edit the object returned by GetJson and then
 * call Save. MatchDataMd5Sign is mirrored into that object and saved on every set.
 */
using UnityEngine;
using MiniJson;

public class GameSettingManager : MonoBehaviour {

    private static string SETTING_PATH = "gameSetting";
    private static GameSettingManager instance_;
    private JsonValue json;
    private string matchDataMd5Sign_ = string.Empty;
    public static GameSettingManager GetInstance() {
        return instance_;
    }

    void Awake() {
        instance_ = this;
        this.Load();
    }

    private void Load() {
        Debug.Log("[GameSettingManager] Load ------------------------------------");
        json = HTUtility.ReadJsonFromFile(SETTING_PATH);
        if (json == null) {
            json = JsonValue.Object();
        }
        matchDataMd5Sign_ = json.Get("matchDataMd5Sign").GetString();
    }

    public void Save() {
        // A JSON null is never written.
        if (json != null && !json.IsNull()) {
            HTUtility.WriteJsonToFile(json, SETTING_PATH);
        }
    }

    public JsonValue GetJson() {
        return json;
    }

    public string MatchDataMd5Sign {
        get { return matchDataMd5Sign_; }
        set {
            matchDataMd5Sign_ = value;
            json.Add("matchDataMd5Sign", matchDataMd5Sign_);
            Save();
        }
    }

}

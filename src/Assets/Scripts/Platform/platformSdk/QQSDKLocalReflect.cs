using MiniJson;
using UnityEngine;

// Desktop answers of the QQ SDK: the callback JSON of each command, read from "QQSDKLocalConfig".
public class QQSDKLocalReflect
{
    private static string CONFIG_PATH = "QQSDKLocalConfig";
    private static QQSDKLocalReflect instance_ = null;
    /// <summary>
    /// Starts as an empty object, so every lookup returns null until LoadConfig runs.
    /// </summary>
    private JsonValue config_ = JsonValue.Object();

    public static QQSDKLocalReflect GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new QQSDKLocalReflect();
        }
        return instance_;
    }

    public void LoadConfig()
    {
        config_ = HTUtility.LoadJsonConfig(CONFIG_PATH);
    }

    public string GetCommandLocal(string command)
    {
        JsonValue json = config_.Get(command);
        // A missing command gives null. A found one is written back out as JSON text for
        // ProgressCallback.
        return json.IsNull() ? null : JsonUtility.ToString(json);
    }
}

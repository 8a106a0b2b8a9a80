/*
 * A lazy singleton over the save file "levelDataLog.bjs", which HTUtility places under the
 * persistent data folder.
 */
using MiniJson;

// Cache of the server's "levelData" (the profile's level records), sent back with 20004/20009 until cleared.
public class LevelDataLogManager
{
    private static string LOG_PATH = "levelDataLog";
    private static LevelDataLogManager instance_ = null;

    public static LevelDataLogManager Instance()
    {
        if (instance_ == null)
        {
            instance_ = new LevelDataLogManager();
        }
        return instance_;
    }

    public JsonValue ReadCacheFileToJson()
    {
        JsonValue json = HTUtility.ReadJsonFromFile(LOG_PATH);
        // A missing file reads as a new empty object rather than null.
        return json == null ? JsonValue.Object() : json;
    }

    public void WriteJsonToFile(JsonValue json)
    {
        HTUtility.WriteJsonToFile(json, LOG_PATH);
    }

    public void Clear()
    {
        // Clearing writes an empty object instead of deleting the file, so later reads parse that
        // object rather than finding no file.
        HTUtility.WriteJsonToFile(JsonValue.Object(), LOG_PATH);
    }
}

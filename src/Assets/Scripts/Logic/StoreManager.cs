/*
 * Builds the store's goods once, on the first GetInstance call, by reading each entry of the
 * config's root array into a StoreConfig keyed by its ID; later calls return the same table.
 */
using System.Collections.Generic;
using MiniJson;

// The store's goods, read from the config "GameConfigStore" ({"root":[StoreConfig...]}), keyed by id.
public class StoreManager
{
    private static string CONFIG_PATH = "GameConfigStore";
    private static StoreManager instance_;
    private Dictionary<int, StoreConfig> storeData_ = new Dictionary<int, StoreConfig>();

    public static StoreManager GetInstance()
    {
        if (instance_ == null)
        {
            instance_ = new StoreManager();
            JsonValue root = HTUtility.LoadJsonConfig(CONFIG_PATH).Get("root");
            for (int i = 0; i < root.GetLength(); i++)
            {
                StoreConfig config = new StoreConfig();
                config.LoadJson(root.Get(i));
                // An entry with a repeated ID overwrites the earlier one.
                instance_.storeData_[config.ID] = config;
            }
        }
        return instance_;
    }

    public Dictionary<int, StoreConfig> GetStoreData()
    {
        return storeData_;
    }
}

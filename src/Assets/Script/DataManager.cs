/*
 * A lazy singleton whose private constructor reads both configs on the first Instance() call, so
 * every later lookup uses memory only. Idioms are keyed by name, and names and moods are plain
 * string lists.
 */
using System.Collections.Generic;
using MiniJson;

// The idiom library (config "GameConfigFourShort") and the random names and moods of a new player ("GameConfigRandomName").
public class DataManager
{
    private const string FOUR_SHORT_PATH = "GameConfigFourShort";
    private const string RANDOM_NAME_PATH = "GameConfigRandomName";
    private static DataManager instance_;
    private Dictionary<string, FourShortConfig> fourShortDict_ = new Dictionary<string, FourShortConfig>();
    private List<string> names_;
    private List<string> moods_;

    public static DataManager Instance()
    {
        if (instance_ == null)
        {
            instance_ = new DataManager();
        }
        return instance_;
    }

    private DataManager()
    {
        JsonValue root = HTUtility.LoadJsonConfig(FOUR_SHORT_PATH).Get("root");
        for (int i = 0; i < root.GetLength(); i++)
        {
            FourShortConfig config = new FourShortConfig();
            config.Load(root.Get(i));
            // A name that appears twice keeps its last entry.
            fourShortDict_[config.Name] = config;
        }
        JsonValue json = HTUtility.LoadJsonConfig(RANDOM_NAME_PATH);
        names_ = ToList(json.Get("name"));
        moods_ = ToList(json.Get("mood"));
    }

    /// <summary>
    /// Reads every element of a JSON array as a string, keeping their order.
    /// </summary>
    private static List<string> ToList(JsonValue array)
    {
        List<string> list = new List<string>();
        for (int i = 0; i < array.GetLength(); i++)
        {
            list.Add(array.Get(i).GetString());
        }
        return list;
    }

    /// <summary>
    /// Returns the stored dictionary itself, so changes a caller makes are seen by every later
    /// caller.
    /// </summary>
    public Dictionary<string, FourShortConfig> GetFourShortDict()
    {
        return fourShortDict_;
    }

    public string GetRandomName()
    {
        // Picks uniformly from the list. An empty list throws, as explained at
        // MyMathf.GetRandomInList.
        return MyMathf.GetRandomInList(names_);
    }

    public string GetRandomMood()
    {
        return MyMathf.GetRandomInList(moods_);
    }
}

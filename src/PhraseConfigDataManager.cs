/*
 * Loads every idiom entry once, when Instance() is first called, into a dictionary keyed by name,
 * and answers meaning and source lookups from it.
 */
using System.Collections.Generic;
using MiniJson;

// Meaning and source of idioms, by idiom (config "PhraseConfig": {"root":[{"name","mean","from"}]}).
public class PhraseConfigDataManager
{
    private const string CONFIG_PATH = "PhraseConfig";
    private static PhraseConfigDataManager instance_;
    private Dictionary<string, PhraseConfig> configs_ = new Dictionary<string, PhraseConfig>();

    public static PhraseConfigDataManager Instance()
    {
        if (instance_ == null)
        {
            instance_ = new PhraseConfigDataManager();
        }
        return instance_;
    }

    private PhraseConfigDataManager()
    {
        JsonValue root = HTUtility.LoadJsonConfig(CONFIG_PATH).Get("root");
        for (int i = 0; i < root.GetLength(); i++)
        {
            // A repeated name overwrites the earlier entry, so the last one in the config wins.
            configs_[root.Get(i).Get("name").GetString()] = new PhraseConfig(root.Get(i));
        }
    }

    public PhraseConfig GetPhraseConfig(string idiom)
    {
        PhraseConfig config = null;
        // An unknown idiom leaves config null, so callers get null rather than an exception; a
        // null idiom does throw.
        configs_.TryGetValue(idiom, out config);
        return config;
    }
}

/// <summary>
/// Reads mean and from once in its constructor; both stay read-only afterwards.
/// </summary>
public class PhraseConfig
{
    private string mean_;
    private string from_;

    public PhraseConfig(JsonValue json)
    {
        mean_ = json.Get("mean").GetString();
        from_ = json.Get("from").GetString();
    }

    public string Mean { get { return mean_; } }
    public string From { get { return from_; } }
}

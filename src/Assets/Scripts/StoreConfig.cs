/*
 * Describes one store item read from JSON by LoadJson; every field keeps its default of zero or an
 * empty string until then.
 */
using MiniJson;

public class StoreConfig
{
    private int id_;
    public int ID { get { return id_; } }

    private int alias_;
    public int Alias { get { return alias_; } }

    private int iconCount_;
    public int IconCount { get { return iconCount_; } }
    private string iconType_ = string.Empty;
    public string IconType { get { return iconType_; } }

    private double iconSpend_;
    /// <summary>
    /// The only writable property, so callers can change the spend after loading.
    /// </summary>
    public double IconSpend { get { return iconSpend_; } set { iconSpend_ = value; } }

    private string description_ = string.Empty;
    public string Description { get { return description_; } }

    public StoreConfig()
    {

    }

    public void LoadJson(JsonValue json)
    {
        id_ = json.Get("id").GetInt();
        alias_ = json.Get("alias").GetInt();
        iconCount_ = json.Get("iconCount").GetInt();
        iconType_ = json.Get("iconType").GetString();
        // Read with GetFloat and widened to double, so the stored value has only float precision.
        iconSpend_ = json.Get("iconSpend").GetFloat();
        description_ = json.Get("description").GetString();
    }
}

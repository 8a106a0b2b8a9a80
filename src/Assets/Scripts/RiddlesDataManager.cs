/*
 * Loads riddle data into a lazily created single instance. Each root entry becomes a
 * RiddlesDataConfig stored by id, and each combo entry becomes a ComboConfig appended to a list.
 * GetComboList triggers the load when no riddle configs are stored yet.
 */
using System;
using System.Collections.Generic;

public class RiddlesDataManager : BaseDataManager
{
    private static RiddlesDataManager instance_ = null;

    public static RiddlesDataManager Instance()
    {
        if (instance_ == null)
        {
            instance_ = new RiddlesDataManager();
        }
        return instance_;
    }

    protected override void InitDataConfig()
    {
        MiniJson.JsonValue json = HTUtility.LoadJsonConfig(GUESS_PATH);

        MiniJson.JsonValue root = json.Get("root");
        for (var i = 0; i < root.GetLength(); i++)
        {
            RiddlesDataConfig dataConfig = new RiddlesDataConfig();
            dataConfig.Init(root.Get(i));
            // A repeated id replaces the earlier entry.
            this.dataConfigs_[dataConfig.Id] = dataConfig;
        }
        MiniJson.JsonValue coData = json.Get("combo");
        for (var i = 0; i < coData.GetLength(); i++)
        {
            ComboConfig config = new ComboConfig();
            config.Load(coData.Get(i));
            comboData_.Add(config);
        }
    }

    const string GUESS_PATH = "RiddlesLevelData";
    private List<ComboConfig> comboData_ = new List<ComboConfig>();

    private RiddlesDataManager()
    {

    }

    public List<ComboConfig> GetComboList()
    {
        // Loading runs whenever the config map is empty, so a file with no root entries reloads on
        // every call and appends the combo entries again each time.
        if (dataConfigs_.Count <= 0)
        {
            InitDataConfig();
        }
        return comboData_;
    }
}

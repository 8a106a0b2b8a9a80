/*
 * Scene singleton that keeps one BagCell per configured item id and persists their counts. Awake
 * loads the config table and creates the cells. LoadJson then restores counts from the player's
 * save file, seeding them from config when no file exists, and Save writes every cell's id and
 * count. FilePath includes PlayerInfo's GpId, so loading and saving depend on the player being
 * known.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJson;

public class BagManager : MonoBehaviour {

    private static string LOG_PATH = "bagLog_";
    private static string CONFIG_PATH = "GameConfigBagConfig";
    private static BagManager instance_;
    // save道具id和实例对象的map
    private Dictionary<int, BagCell> bagData_ = new Dictionary<int, BagCell>();
    // 道具config表
    private Dictionary<int, BagCellConfig> bagConfigData_ = new Dictionary<int, BagCellConfig>();

    void Awake() {
        instance_=this;
        LoadConfig();
    }
    public static BagManager GetInstance() {
        return instance_;
    }

    private string FilePath {
        get { return LOG_PATH + PlayerInfo.GetInstance().GpId; }
    }

    // 加载config
    public void LoadConfig() {
        JsonValue json = HTUtility.LoadJsonConfig(CONFIG_PATH);
        JsonValue root = json.Get("root");
        for (int i = 0; i < root.GetLength(); ++i) {
            BagCellConfig bagCellConfig = new BagCellConfig();
            bagCellConfig.Load(root.Get(i));
            BagCell cell = new BagCell(bagCellConfig);
            // A repeated id in the config replaces the earlier entry.
            bagData_[cell.ID] = cell;
            bagConfigData_[cell.ID] = bagCellConfig;
        }
    }
    // 加载localsave
    public void LoadJson() {
        JsonValue json = HTUtility.ReadJsonFromFile(FilePath);

        if (json == null || json.IsNull()) {
            foreach (var cell in bagData_.Values) {
                // NumNotSave skips the per-cell save, so the file is written once below.
                cell.NumNotSave = bagConfigData_[cell.ID].Num;
            }
            Save();
            return;
        }


        JsonValue root = json.Get("root");
        for (int i = 0; i < root.GetLength(); ++i) {
            int id = root.Get(i).Get("id").GetInt();
            // Ids in the save but not in the config are dropped; configured items missing from the
            // save keep their current count.
            if (bagData_.ContainsKey(id)) {
                // Num's setter calls Save, so each restored entry rewrites the file.
                bagData_[id].Num = root.Get(i).Get("num").GetInt();
            }
        }
    }
    // 存储数据
    public void Save() {
        var json = JsonValue.Object();
        var array = JsonValue.Array();
        foreach (var cell in bagData_.Values) {
            array.Add(cell.ToJson());
        }
        json.Add("root", array);
        HTUtility.WriteJsonToFile(json, FilePath);
    }
    // 获取道具的实例对象
    public BagCell GetBagCellByID(BagType type) {
        BagCell bagCell = null;
        // On a missing id this logs and returns null.
        if (!bagData_.TryGetValue((int)type, out bagCell)) {
            Debug.Log("Error at BagManager GetBagCellByID ");
        }
        return bagCell;
    }
    public BagGroupType GetBagCellGroupType(BagType type) {
        BagCell bagCell = GetBagCellByID(type);
        if (bagCell != null) {
            return (BagGroupType)bagCell.GroupID;
        }
        return BagGroupType.NONE;
    }

}

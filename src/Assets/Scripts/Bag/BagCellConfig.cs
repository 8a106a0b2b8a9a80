/*
 * Plain record of one item's id, group and starting count, filled from a config JSON entry by
 * Load; BagManager uses Num to seed a new save.
 */
using UnityEngine;
using MiniJson;

public class BagCellConfig {
    private int id_;
    private int groupID_; 
    private int num_;

    public BagCellConfig() {}
    public void Load(JsonValue json) {
        id_ = json.Get("id").GetInt();
        groupID_ = json.Get("groupID").GetInt();
        num_ = json.Get("num").GetInt();
    }

    public int ID {
        get { return id_; }
    }
    public int GroupID {
        get { return groupID_; }
    }
    public int Num {
        get { return num_; }
    }
}

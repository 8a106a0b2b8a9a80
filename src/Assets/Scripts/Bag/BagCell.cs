/*
 * Item held in the bag whose count changes are persisted. Num, AddNum and DecNum each write the
 * whole bag through BagManager.Save, while NumNotSave changes the count without saving so that
 * bulk seeding can save once.
 */
using UnityEngine;

// 游戏中道具的子类
public class BagCell : BagCellBase {

    public BagCell(BagCellConfig config) {
        this.id_ = config.ID;
        this.groupID_ = config.GroupID;
    }

    public int NumNotSave{
        get{
            return num_;
        }
        set{
            num_ = value;
        }
    }

    public override int Num {
        get {
            return num_;
        }
        set {
            num_ = value;
            BagManager.GetInstance().Save();
        }
    }
    public override void AddNum(int value) {
        if (value <= 0) return;
        num_ += value;
        BagManager.GetInstance().Save();
    }

    public override void DecNum(int value) {
        if (value <= 0) return;
        num_ -= value;
        // The count stops at zero, e.g. 3 minus 5 gives -2, stored as 0.
        num_ = Mathf.Max(num_, 0);
        BagManager.GetInstance().Save();
    }
}

/*
 * Base item record holding an id, a group, an operation, description text and a count, built
 * either from a config entry or from a saved JSON object and written back through ToJson. Type
 * reinterprets the id as a BagType, and Name, Desc, SpriteName and IconName all derive display
 * data from the id. Count changes here only touch memory; BagCell overrides them to persist.
 */
using UnityEngine;
using MiniJson;

// 游戏中道具的基类
public class BagCellBase  {
    // 游戏中道具的ID
    protected int id_;
    // 道具 子类编号
    protected int groupID_  = -1;
    // 背包操作方式
    private BagOpe bagOpe_;
    // 道具图标路径
    protected static string ICON_NAME_FORMAT = "/{0}|";
    // 道具描述
    private string data_;
    // 道具数量
    protected int num_;

    public BagCellBase() { }
    public BagCellBase(BagCellConfig config) {
        this.id_ = config.ID;
        this.groupID_ = config.GroupID;
    }
    /// <summary>
    /// The group comes from BagManager's config lookup by id, not from the JSON, so the manager
    /// must already be loaded. "ope" must be a BagOpe member name or Enum.Parse throws.
    /// </summary>
    public BagCellBase(JsonValue json) {
        this.id_ = json.Get("id").GetInt();
        this.groupID_ = (int)BagManager.GetInstance().GetBagCellGroupType((BagType)this.id_);
        this.bagOpe_ = (BagOpe)System.Enum.Parse(typeof(BagOpe), json.Get("ope").GetString());
        this.num_ = json.Get("num").GetInt();
        this.data_ = json.Get("data").GetString();
    }
    /// <summary>
    /// Serializes only id and num, the two fields BagManager.LoadJson reads back.
    /// </summary>
    public JsonValue ToJson() {
        JsonValue json = JsonValue.Object();
        json.Add("id", this.id_);
        json.Add("num", this.num_);
        return json;
    }

    // get&set
    // 获取道具的ID
    public int ID {
        get { return this.id_; }
    }
    // 获取道具的类型
    public BagType Type {
        get { return (BagType)this.id_; }
    }
    // 获取道具的子类
    public int GroupID {
        get { return this.groupID_; }
    }
    // 设置操作方式
    public BagOpe BagOpe {
        get { return bagOpe_; }
        set { bagOpe_ = value; }
    }
    // 获取描述
    public string Data {
        get { return data_; }
        set { data_ = value; }
    }
    // 获取数量
    public virtual int Num {
        get { return this.num_; }
        set { this.num_ = value; }
    }
    // 增加数量
    public virtual void AddNum(int value) {
        // Zero or negative amounts are ignored, so AddNum never lowers the count.
        if (value <= 0) return;
        this.num_ += value;
    }
    // 减少数量
    public virtual void DecNum(int value) {
        if (value <= 0) return;
        this.num_ -= value;
        // The clamp keeps the count from going negative: 3 minus 5 gives -2, stored as 0.
        this.num_ = Mathf.Max(this.num_, 0);
    }
    // 获取道具的名字
    public string Name {
        get {
            // Two lookups happen here. The text for bagcell_name is used as a format pattern with
            // the id in slot 0, and the resulting string is itself looked up as a text key; Desc
            // works the same way.
            string name = string.Format(LanguageManager.GetInstance().GetText(LanguageBagKey.bagcell_name.ToString()), id_);
            return LanguageManager.GetInstance().GetText(name);
        }
    }
    // 获取道具的描述
    public string Desc {
        get {
            string desc = string.Format(LanguageManager.GetInstance().GetText(LanguageBagKey.bagcell_desc.ToString()), id_);
            return LanguageManager.GetInstance().GetText(desc);
        }
    }
    // 获取道具的图片名
    public string SpriteName {
        get {
            return this.id_.ToString();
        }
    }
    // 获取道具的图片路径
    public string IconName {
        get {
            // Substitutes the id into ICON_NAME_FORMAT.
            return string.Format(ICON_NAME_FORMAT, this.id_);
        }
    }

}

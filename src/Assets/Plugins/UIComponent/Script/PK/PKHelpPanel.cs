/*
 * Builds a help panel whose text comes from a JSON config loaded by HTUtility. Create instantiates
 * the prefab from Resources and calls Init before returning it, so every label is filled before
 * the caller sees the panel. Init clones one grid label for each string in the "table" array,
 * copies the name and content pair of six fixed sections into their title and body labels, and
 * hooks the close button to the UIComponent's End.
 */
using MiniJson;
using UnityEngine;

public class PKHelpPanel : MonoBehaviour
{
	private const string TABLE_DATA_PATH = "PKHelpData";
    public GameObject parentGridObj;
    public GameObject contentObj;
    public UILabel depictTitle;
    public UILabel depictContent;
    public UILabel outTitle;
    public UILabel outContent;
    public UILabel punishmentTitle;
    public BJLabel punishmentContent;
    public UILabel weekRewardTitle;
    public BJLabel weekRewardContent;
    public UILabel bellTitle;
    public BJLabel bellContent;
    public UILabel levelTitle;
    public UILabel levelContent;
    public UIButton closeBtn;
    UIComponent component_;

    static string GUI_PATH = "PK/PKHelpPanel";

	string table_key = "table";
	string depict_key = "depict";
	string out_key = "out";
	string punishment_key = "punishment";
	string level_key = "level";

	public static PKHelpPanel Create() {
		// Resources.Load resolves GUI_PATH inside a Resources folder, and the cast assumes that
		// asset is a GameObject prefab.
		GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load(GUI_PATH));
		PKHelpPanel panel = obj.GetComponent<PKHelpPanel>();
		panel.Init();
		return panel;
	}

	void Init() {
		component_ = GetComponent<UIComponent>();
		JsonValue rootJson = HTUtility.LoadJsonConfig(TABLE_DATA_PATH);
		JsonValue tableJson = rootJson.Get(table_key);

		// The "table" array fills the grid, while the six description sections are read from the
		// root object itself.
		SetTableInfo(tableJson);
		SetDepictInfo(rootJson);

		// Closing goes through the UIComponent attached to the same object, so the prefab must
		// carry one or this line throws.
		EventDelegate.Add(closeBtn.onClick, component_.End);
	}

    void SetTableInfo(JsonValue json) {
        // Each element must be a string. An empty array leaves the grid empty, and each element
        // becomes one cloned row.
        for (int j = 0; j < json.GetLength(); j++) {
            string contentName = json.Get(j).GetString();
            // contentObj serves as a template: AddChild clones it under parentGridObj, and the
            // clone is switched on afterwards, so the template itself can stay inactive.
            GameObject content = NGUITools.AddChild(parentGridObj, contentObj);
            content.GetComponent<UILabel>().text = contentName;
            content.SetActive(true);
        }
    }

    /// <summary>
    /// Every section key must exist and contain both "name" and "content", otherwise Get or
    /// GetString fails on the missing value.
    /// </summary>
    void SetDepictInfo(JsonValue json)
    {
        //段位描述
        JsonValue subJson = json.Get("depict");
        depictTitle.text = subJson.Get("name").GetString ();
		depictContent.text = subJson.Get("content").GetString ();
        //挑战对象
        subJson = json.Get("out");
        outTitle.text = subJson.Get("name").GetString();
        outContent.text = subJson.Get("content").GetString();
        //扣除奖励
        subJson = json.Get("punishment");
        punishmentTitle.text = subJson.Get("name").GetString();
        punishmentContent.text = subJson.Get("content").GetString();
        //积分榜奖励
        subJson = json.Get("weekReward");
        weekRewardTitle.text = subJson.Get("name").GetString();
        weekRewardContent.text = subJson.Get("content").GetString();
        //杀手锏
        subJson = json.Get("bell");
        bellTitle.text = subJson.Get("name").GetString();
        bellContent.text = subJson.Get("content").GetString();
        //段位
        subJson = json.Get("level");
        levelTitle.text = subJson.Get("name").GetString();
        levelContent.text = subJson.Get("content").GetString();
    }
}

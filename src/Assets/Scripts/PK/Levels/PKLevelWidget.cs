/*
 * Draws a PK level badge: number, name, background sprite and colors, taken from the
 * PKLevelColorManager entry for the level.
 */
using MiniJson;

public class PKLevelWidget : UnityEngine.MonoBehaviour {

    public UISprite levelBG;
    public UILabel levelNum;
    public UILabel levelName;

    public bool isAwakeRefresh = true;

    int levelNum_;
    string levelName_;

    PKLevelColorConfig colorConfig_;

    /// <summary>
    /// Awake refreshes from PlayerInfo only when isAwakeRefresh is set. Callers that assign data
    /// themselves can turn it off.
    /// </summary>
    void Awake() {
        //组件唤醒自动刷新（方便开发测试，一般数据会全部赋值刷新，因此可关闭唤醒刷新）
        if(isAwakeRefresh)
            SetPKInfo();
    }

    /// <summary>
    /// -1 and null mean "use PlayerInfo". Only null triggers the name fallback, so an empty string
    /// is shown as given.
    /// </summary>
    public void SetPKInfo(int levelInt = -1, string levelNameStr = null) {
        levelNum_ = levelInt == -1 ?  PlayerInfo.GetInstance().PkLevel : levelInt;
        levelName_ = levelNameStr == null ? PlayerInfo.GetInstance().PkLevelName : levelNameStr;

        colorConfig_ = PKLevelColorManager.Instance().GetConfigByLevel(levelNum_);

        levelBG.spriteName = colorConfig_.SpriteName;
        levelNum.text = "" + levelNum_;
        levelNum.effectColor = colorConfig_.LevelOutLineColor;
        levelName.text = levelName_;
        levelName.color = colorConfig_.LevelNameColor;
    }
}

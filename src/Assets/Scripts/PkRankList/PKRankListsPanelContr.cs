/*
 * Leaderboard panel showing a total list and a weekly list, each with its table of ranked rows and
 * a row for the current player. Create instantiates the prefab, selects Total and registers for
 * the UIComponent's "NextFrame" event, and that handler hands SetPKRanklistTable and FailSend to
 * RankDataManager. SetPKRanklistTable fills both tables and both player rows, then shows only the
 * selected list; the left and right buttons switch between lists. Head images arrive later from
 * PicDownloadTool and are matched back to rows through two maps keyed by player GpId.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// PKRankListsPanel的脚本
// 做排行榜UI的显示
[RequireComponent(typeof(UIComponent))]
public class PKRankListsPanelContr : MonoBehaviour {

    #region 变量声明
    // Panel的路径
    private const string PANEL_PATH = "GUI/PKRankListsPanel";
    // 当前显示的排行榜类型
    private PKRanklistType pkRanklistType_;

    // 当前排行榜为Total时排行榜上人的信息显示
    public UITable tableTotal;
    // 当前排行榜为Week时排行榜上人的信息显示
    public UITable tableWeek;
    // 在Panel上添加排行榜对象的预设
    public GameObject infoTotal;
    public GameObject infoWeek;
    // 初始化总虚拟币排行榜前6名的user头像
    private Dictionary<string, PKRanklistInfoContr> infoTotalMap_ = new Dictionary<string, PKRanklistInfoContr>();
    /// <summary>
    /// Both maps go from GpId to a row's controller, so a downloaded head image can find its row.
    /// </summary>
    private Dictionary<string, PKRanklistInfoContr> infoWeekMap_ = new Dictionary<string, PKRanklistInfoContr>();

    // 账户的信息
    public PKRanklistInfoContr myInfoTotal;
    public PKRanklistInfoContr myInfoWeek;

    // 自定义组件标题
    public TitleTextPair titleName;
    public LanguageBasicTextPair titleSecond;

    public UIButton leftBtn;
    public UIButton rightBtn;

    // 当前控制这个Panel的UIComponent
    private UIComponent component_;
    #endregion

    public static PKRankListsPanelContr Create() {
        // The panel comes from Resources at PANEL_PATH; component_ and the list type are set
        // before Init, because Init registers on component_.
        GameObject panel = (GameObject)GameObject.Instantiate(Resources.Load(PANEL_PATH));
        PKRankListsPanelContr contr = panel.GetComponent<PKRankListsPanelContr>();
        contr.component_ = panel.GetComponent<UIComponent>();
        // 初始化为钻石排行榜的信息显示
        contr.pkRanklistType_ = PKRanklistType.Total;
        contr.Init();
        return contr;
    }

    private void Init() {
        component_.AddEventListener("NextFrame", NextFrame, GetInstanceID().ToString());
        titleName.Refresh();
        titleSecond.Refresh();
    }

    /// <summary>
    /// Passes the table builder and the handler that ends the panel to RankDataManager.DataIsFull.
    /// </summary>
    public void NextFrame(GameObject go) {
        // 数据拉取逻辑 开始
        if(RankDataManager.Instance().DataIsFull(SetPKRanklistTable, FailSend))
            return;
        // 数据拉取逻辑 结束
    }
    /// <summary>
    /// Builds both lists up front, so switching with the buttons only toggles visibility and never
    /// rebuilds rows.
    /// </summary>
    private void SetPKRanklistTable() {
        // 初始化所有排行榜数据
        this.SetPKRanklistTable(PKRanklistType.Total);
        this.SetPKRanklistTable(PKRanklistType.Week);
        // 设置账户的排行榜信息
        this.SetMyLRankInfo();
        // 显示当前选中的排行榜
        this.RefreshRankList();
    }

    /// <summary>
    /// Adds one row per non-null entry under the matching table. Total rows get PK level, prestige,
    /// win count and win rate; week rows get a grade and a rate from RankBy and RankByVice.
    /// </summary>
    private void SetPKRanklistTable(PKRanklistType type) {
        // 初始化前6名
        List<RankDataConfig> lists = RankDataManager.Instance().GetRankListForKey(type.ToString());
        foreach (RankDataConfig item in lists) {
            if (null == item) continue;
            GameObject uiObj = null;
            if (type == PKRanklistType.Total) {
                // NGUITools.AddChild instantiates the row prefab under the table.
                uiObj = NGUITools.AddChild(tableTotal.gameObject, infoTotal);
                // A repeated GpId replaces the map entry, so only the last such row can receive a
                // downloaded head.
                infoTotalMap_[item.GpId] = uiObj.GetComponent<PKRanklistInfoContr>();
            } else if (type == PKRanklistType.Week) {
                uiObj = NGUITools.AddChild(tableWeek.gameObject, infoWeek);
                infoWeekMap_[item.GpId] = uiObj.GetComponent<PKRanklistInfoContr>();
            } else {
                Debug.LogError("please add other pkRanklistType processing method");
            }
            // The row object is named by its rank.
            uiObj.name = item.Rank.ToString();
            PKRanklistInfoContr infoContr = uiObj.GetComponent<PKRanklistInfoContr>();
            // Chapter must be a decimal integer string, since Int32.Parse throws otherwise; it
            // selects the experience title whose head sprite is the fallback avatar.
            int expLv = Int32.Parse(item.Chapter);
            ExperienceTitleConfig expTitle = ExperienceTitleManager.Instance().GetConfigForId(expLv);
            infoContr.Ranking = item.Rank.ToString();
            infoContr.Name = item.NickName;
            if (type == PKRanklistType.Total) {
                infoContr.SetPKInfo(item.PKLevel, item.PKLevelName);
                infoContr.Prestige = item.RankBy;
                // The localized template receives the win count in slot 0; the rate line below
                // does the same with RankByVice.
                infoContr.WinTotal = string.Format(LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_rank_total_grade.ToString()), item.PKWinCount);
                infoContr.WinRate = string.Format(LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_rank_total_winrate.ToString()), item.RankByVice);
            } else if (type == PKRanklistType.Week) {
                infoContr.WinTotal = string.Format(LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_rank_week_grade.ToString()), item.RankBy);
                infoContr.WinRate = string.Format(LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_rank_week_winrate.ToString()), item.RankByVice);
            } else {
                Debug.LogError("please add other pkRanklistType processing method");
            }
            // 设置头像
            if (item.HeadUrl != string.Empty) {
                // Downloads are keyed "rank_" plus GpId, which SetRankUserHead splits back apart;
                // the chosen callback decides which map is searched.
                if (type == PKRanklistType.Total)
                    PicDownloadTool.GetInstance().Add("rank_" + item.GpId, item.HeadUrl, SetTotalRankUserHead, false);
                else if (type == PKRanklistType.Week)
                    PicDownloadTool.GetInstance().Add("rank_" + item.GpId, item.HeadUrl, SetWeekRankUserHead, false);
                else {
                    Debug.LogError("please add other pkRanklistType processing method");
                }
            } else {
                // 使用本地称号图片资源
                infoContr.headBG.SetActive(false);
                // Without a URL, the row shows the title sprite and hides the texture background.
                infoContr.headSprite.gameObject.SetActive(true);
                infoContr.HeadSprite = expTitle.Head;
            }
            // The row is activated only after all its fields are set.
            uiObj.SetActive(true);
        }
    }
    // 按当前pkRanklistType_设置需要显示的排行榜信息
    private void RefreshRankList() {
        // Shows the selected table and player row and hides the other pair; the title refreshes
        // with the list's enum value.
        if (pkRanklistType_ == PKRanklistType.Total) {
            tableTotal.gameObject.SetActive(true);
            myInfoTotal.gameObject.SetActive(true);
            tableWeek.gameObject.SetActive(false);
            myInfoWeek.gameObject.SetActive(false);
            titleName.Refresh((int)PKRanklistType.Total);
        } else if (pkRanklistType_ == PKRanklistType.Week) {
            tableTotal.gameObject.SetActive(false);
            myInfoTotal.gameObject.SetActive(false);
            tableWeek.gameObject.SetActive(true);
            myInfoWeek.gameObject.SetActive(true);
            titleName.Refresh((int)PKRanklistType.Week);
        } else {
            Debug.LogError("Add PKRankListsPanelContr.cs pkRanklistType_");
        }
        titleSecond.Refresh();
    }

    private void SetMyLRankInfo() {
        this.SetMyLRankInfo(PKRanklistType.Total);
        this.SetMyLRankInfo(PKRanklistType.Week);
    }

    /// <summary>
    /// Fills the player's own row from RankDataManager; a null entry leaves the row untouched.
    /// </summary>
    private void SetMyLRankInfo(PKRanklistType type) {
        RankDataConfig item = RankDataManager.Instance().GetPlayerRankForKey(type.ToString());
        // 空数据保护[根据上传的数据来判定] 开始
        if(item == null){
            return;
        }
        // 空数据保护 结束
        PKRanklistInfoContr myInfo = (type == PKRanklistType.Total) ? myInfoTotal : myInfoWeek;
        myInfo.Ranking = item.Rank.ToString();
        myInfo.Name = item.NickName;
        if (type == PKRanklistType.Total) {
            // The player's own total row gets SetPKInfo(-1, null) rather than a level from the
            // data.
            myInfo.SetPKInfo(-1, null);
            myInfo.Prestige = item.RankBy;
            myInfo.WinTotal = string.Format(LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_rank_total_grade.ToString()), item.PKWinCount);
            myInfo.WinRate = string.Format(LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_rank_total_winrate.ToString()), item.RankByVice);
        } else if (type == PKRanklistType.Week) {
            myInfo.WinTotal = string.Format(LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_rank_week_grade.ToString()), item.RankBy);
            myInfo.WinRate = string.Format(LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_rank_week_winrate.ToString()), item.RankByVice);
        } else {
            Debug.LogError("please add other pkRanklistType processing method");
        }
        // 设置头像
        if (PlayerInfo.GetInstance().HeadPic != null) {
            // A downloaded player picture is shown with its background on; otherwise the sprite
            // comes from the title for the player's current chapter.
            myInfo.HeadTexture = PlayerInfo.GetInstance().HeadPic;
            myInfo.headBG.active = true;
            myInfo.headSprite.gameObject.active = false;
        } else {
            // 使用本地的称号图片资源
            int expLv = PlayerInfo.GetInstance().CurChapterId;
            ExperienceTitleConfig cfg = ExperienceTitleManager.Instance().GetConfigForId(expLv);
            myInfo.HeadSprite = cfg.Head;
        }
    }

    public void OnLeftBtnClick() {
        // Sprites are swapped before the early return, so the buttons reflect the choice even when
        // that list was already selected; OnRightBtnClick mirrors this.
        leftBtn.normalSprite = "left_next1";
        rightBtn.normalSprite = "left_next2";
        if (pkRanklistType_ == PKRanklistType.Total) return;
        this.pkRanklistType_ = PKRanklistType.Total;
        this.RefreshRankList();
    }

    public void OnRightBtnClick() {
        rightBtn.normalSprite = "left_next1";
        leftBtn.normalSprite = "left_next2";
        if (pkRanklistType_ == PKRanklistType.Week) return;
        this.pkRanklistType_ = PKRanklistType.Week;
        this.RefreshRankList();
    }

    /// <summary>
    /// Given to DataIsFull alongside the table builder; it ends the panel's UIComponent.
    /// </summary>
    private void FailSend(){
        component_.End();
    }

    /// <summary>
    /// Download callback for total rows; the week variant below searches the week map.
    /// </summary>
    public void SetTotalRankUserHead(string key, Texture2D texture) {
        this.SetRankUserHead(key, texture, infoTotalMap_);
    }
    public void SetWeekRankUserHead(string key, Texture2D texture) {
        this.SetRankUserHead(key, texture, infoWeekMap_);
    }
    private void SetRankUserHead(string key, Texture2D texture, Dictionary<string, PKRanklistInfoContr> infoMap) {
        // A key such as "rank_12345" splits into "rank" and "12345", so keys[1] is the GpId; a
        // GpId containing an underscore would be cut at it.
        string[] keys = key.Split('_');
        // Rows not in the map, and null textures, are ignored.
        if (infoMap.ContainsKey(keys[1]) && texture != null) {
            Debug.Log("SetPKRanklistTable" + key);
            PKRanklistInfoContr infoContr = infoMap[keys[1]];
            // A row with no headTexture reference is left unchanged.
            if (infoContr.headTexture == null) return;
            Debug.Log("   " + key);
            infoContr.HeadTexture = texture;
            infoContr.headBG.active = true;
            infoContr.headSprite.gameObject.active = false;
        }
    }

    public void OnBtnGoBackClicked() {
        // Navigation back goes through RootIDCtrler.
        RootIDCtrler.GoBackPreviousRoot();
    }
}

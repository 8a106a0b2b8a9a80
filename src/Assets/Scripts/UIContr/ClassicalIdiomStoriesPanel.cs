/*
 * Runs the idiom-story calendar: a month grid where each past day can reveal one story picked at
 * random from the PhraseStory config. Today and the two days before it are free, and other past
 * days cost idiom coins. Per-player state lives in a local JSON file: one array per month holding
 * a config id per day (-1 when unopened), the ids already shown, the first month, and an upload
 * timestamp. Create calls Init, which loads the config, reads the local timestamp and requests the
 * server log; that reply or failure builds the grid once and binds the month arrows. A purchase
 * re-downloads the log, then opens free or spends coins, picks a story, saves locally and uploads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJson;

public class ClassicalIdiomStoriesPanel : MonoBehaviour {

    private static string GUI_PATH = "GUI/ClassicalIdiomStoriesPanel";

    private const string CONFIG_PATH = "PhraseStory";
    private const string DATA_PATH = "PhraseStoryLog_";
    /// <summary>
    /// There is one log file per player, named from the prefix and the player's GpId.
    /// </summary>
    private string DataPath
    {
        get
        {
            return DATA_PATH + PlayerInfo.GetInstance().GpId;
        }
    }

    public UILabel titleLb;
    public UIScrollView sView;
    public UILabel girlLab;
    public UILabel boyLab;
    public GameObject talkObj;
    public UILabel storyLb;

    public UIButton centerBtn;
    public BJLabel centerLb;
    public GameObject centerGrid;

    public UIButton lBtn;
    public UIButton rBtn;
    public UILabel yearLb;
    public UILabel monthLb;

    private long LogUploadTime_ = 0;
    private string createTime_;
    /// <summary>
    /// The key is the year and month digits joined with no separator. Each value has one slot per
    /// day: -1 means unopened, and any other value is the config id shown that day.
    /// </summary>
    private Dictionary<string, int[]> itemsStateDic_ = new Dictionary<string, int[]>();
    private Dictionary<int, ClassicalIdiomStoryConfig> configDic_ = new Dictionary<int, ClassicalIdiomStoryConfig>();
    private List<int> usedConfigIdList_ = new List<int>(); //成语Id已经显示了的
    private List<int> remainingConfigIdList_ = new List<int>(); //成语Id,没有重复显示

    public GameObject itemObj;
    private List<ClassicalIdiomCenterItem> itemsList_ = new List<ClassicalIdiomCenterItem>();

    DateTime curShowTime_;
    /// <summary>
    /// Server time from the last download. default(DateTime) stands for "not yet known", and
    /// InitData replaces it with device time in that case.
    /// </summary>
    private DateTime dtNow_ = new DateTime();

    private ClassicalIdiomCenterItem selItem_ = null;
    /// <summary>
    /// Setter only. It turns the hot sprite off on the old cell and on for the new one, ignores
    /// re-selecting the same cell, and clears the highlight when given null.
    /// </summary>
    public ClassicalIdiomCenterItem SelItem
    {
        set
        {
            if (selItem_ == value)
            {
                return;
            }
            if (selItem_ != null)
            {
                selItem_.hotSpt.gameObject.SetActive(false);
            }
            selItem_ = value;
            if (selItem_ != null)
            {
                selItem_.hotSpt.gameObject.SetActive(true);
            }
        }
    }

    private int idiomCoin_ = 0;

    public static ClassicalIdiomStoriesPanel Create()
    {
        GameObject subPanelObj = (GameObject)Instantiate(Resources.Load(GUI_PATH));
        ClassicalIdiomStoriesPanel panel = subPanelObj.GetComponent<ClassicalIdiomStoriesPanel>();

        panel.Init();

        return panel;
    }

    void Init()
    {
        InitConfig();
        SetLogUploadTime();

        DownloadInfo();

        girlLab.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.stories_gril_say.ToString());
        boyLab.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.stories_boy_say.ToString());
    }

    void InitConfig()
    {
        // Each entry of the root array is stored under its id, so a later duplicate id overwrites
        // an earlier one.
        JsonValue configArrJson = HTUtility.LoadJsonConfig(CONFIG_PATH);
        JsonValue json = configArrJson.Get("root");
        for (int i = 0; i < json.GetLength(); i++)
        {
            JsonValue data = json.Get(i);
            ClassicalIdiomStoryConfig config = new ClassicalIdiomStoryConfig();
            config.Init(data);
            configDic_[config.id] = config;
        }
    }

    #region  数据存储、传输提取

    private void SetLogUploadTime()
    {
        JsonValue data = HTUtility.ReadJsonFromFile(DataPath);
        // A missing or empty file gives timestamp 0, and DownloadInfo sends that value to the
        // server.
        if (data == null || data.IsNull() || data.GetLength() == 0)
        {
            LogUploadTime_ = 0;
        }
        else
        {
            LogUploadTime_ = data.Get("time").GetLong();
        }
        Debug.Log("~~~~~~~~~~~~~~~~SetLogUploadTime   " + LogUploadTime_);
    }

    private void UploadInfo(bool bSendAgain = false)
    {
        // Uploads the whole local file in the shape SaveLog writes it. Flag 0 here versus 1 in
        // DownloadInfo tells the two requests apart on the same protocol.
        JsonValue dataJson = HTUtility.ReadJsonFromFile(DataPath);

        Debug.Log("------0.-----日志上传内容：" + MiniJson.JsonUtility.ToString(dataJson));

        SocketNetCommand cmd = new SocketNetCommand(NetProtocol.STORIES_LOG_CHANGE, (json) =>
        {
            Debug.Log("------1.-----日志上传成功：" + MiniJson.JsonUtility.ToString(json));
        }, (json) =>
        {
            Debug.Log("------2.-----日志上传失败：" + MiniJson.JsonUtility.ToString(json));
        });

        cmd.IsSendAgain = bSendAgain;

        cmd.Add("gpId", PlayerInfo.GetInstance().GpId);
        cmd.Add("idiomStory", dataJson);
        cmd.Add("flag", 0);
        SocketManager.GetInstance().Send(cmd);
    }

    /// <summary>
    /// Sends the local timestamp, and on success always replaces dtNow_ with the reply's timeNow.
    /// With bSendAgain false (first load), success or failure builds the data and grid. With true
    /// (purchase check), only the given callbacks run, which lets DownloadSuccess decide what to
    /// do.
    /// </summary>
    private void DownloadInfo(bool bSendAgain = false,NetCallbackFun.NetDelegate successFun = null,NetCallbackFun.NetDelegate failFun = null)
    {
        SocketNetCommand cmd = new SocketNetCommand(NetProtocol.STORIES_LOG_CHANGE, (json) =>
        {
            JsonValue dataJson = json.Get("idiomStory");

            string timeNowStr = json.Get("timeNow").GetString();
            dtNow_ = DateTime.Parse(timeNowStr);

            Debug.Log(dtNow_ + "------3.-----日志下载成功：" + MiniJson.JsonUtility.ToString(json));

            if (!bSendAgain)
            {
                InitData(dataJson);

                SetConfigIdArray();
                SetCenterGridItems();
                SetCenterGridBtn();
            }

            if(successFun != null)
            {
                successFun(dataJson);
            }
        }, (json) =>
        {
            Debug.Log("------4.-----日志下载失败：" + MiniJson.JsonUtility.ToString(json));

            if (!bSendAgain)
            {
                // On failure the grid is still built, from the local file alone.
                InitData();

                SetConfigIdArray();
                SetCenterGridItems();
                SetCenterGridBtn();
            }
            if (failFun != null)
            {
                failFun(json);
            }
        });

        cmd.IsSendAgain = bSendAgain;

        cmd.Add("gpId", PlayerInfo.GetInstance().GpId);
        cmd.Add("flag", 1);
        cmd.Add("time", LogUploadTime_.ToString());
        SocketManager.GetInstance().Send(cmd);
    }

    /// <summary>
    /// A non-empty server log overwrites the local file and the timestamp. Either way the file is
    /// then read back, so the grid state always comes from the file. With no file, a fresh log
    /// starts whose createTime is the current month written as year_month, the format OnLBtn
    /// splits.
    /// </summary>
    private void InitData(JsonValue json = null)
    {
        Debug.Log(" InitData Come In");
        if (json == null || json.IsNull() || json.GetLength() == 0)
        {
            // Falls back to device time only when no server time has been received.
            if (dtNow_ == new DateTime())
            {
                dtNow_ = System.DateTime.Now;
            }
        }
        else
        {
            LogUploadTime_ = json.Get("time").GetLong();
            Debug.Log("~~~~~~~~~~~~~~~~LogUploadTime_ is " + LogUploadTime_);
            HTUtility.WriteJsonToFile(json, DataPath);
        }
        curShowTime_ = dtNow_;

        JsonValue dataJson = HTUtility.ReadJsonFromFile(DataPath);

        if (dataJson == null || dataJson.IsNull() || dataJson.GetLength() == 0)
        {
            createTime_ = dtNow_.Year + "_" + dtNow_.Month;
            AddNowTimeToStateDic();
        }
        else
        {
            JsonValue monthsJson = dataJson.Get("data");
            string[] keySet = monthsJson.GetKeys();
            // Merges into itemsStateDic_ without clearing it, so months missing from the file keep
            // any arrays already in memory.
            foreach (string key in keySet)
            {
                JsonValue stateJson = monthsJson.Get(key);
                int[] statsArr = new int[stateJson.GetLength()];
                for (int i = 0; i < stateJson.GetLength(); i++)
                {
                    statsArr[i] = stateJson.Get(i).GetInt();
                }
                itemsStateDic_[key] = statsArr;
            }

            JsonValue usedJson = dataJson.Get("used");
            usedConfigIdList_.Clear();
            for (int i = 0; i < usedJson.GetLength(); i++)
            {
                usedConfigIdList_.Add(usedJson.Get(i).GetInt());
            }

            createTime_ = dataJson.Get("createTime").GetString();
        }
    }

    //如果该月不存在，补写入状态字典
    private void AddNowTimeToStateDic(DateTime time = new DateTime())
    {
        // default(DateTime) selects the server's current month. For example, a 30-day month gets
        // 30 slots, all -1. Saving at the end means that merely viewing a new month writes the
        // file.
        DateTime curDateTime = time == new DateTime() ? dtNow_ : time;
        int daysInMonth = DateTime.DaysInMonth(curDateTime.Year, curDateTime.Month);
        string itemsKey = curDateTime.Year + "" + curDateTime.Month;
        int[] itemState = new int[daysInMonth];
        for (int i = 0; i < daysInMonth; i++)
        {
            itemState[i] = -1;
        }
        itemsStateDic_[itemsKey] = itemState;

        SaveLog();
    }

    private void SetConfigIdArray()
    {
        //未显示的配置大全
        remainingConfigIdList_.Clear();
        // Rebuilds the remaining pool as every config id not yet in the used list.
        foreach (int key in configDic_.Keys)
        {
            if (!usedConfigIdList_.Contains(key))
            {
                remainingConfigIdList_.Add(key);
            }
        }
    }

    private ClassicalIdiomStoryConfig GetRemainingConfig()
    {
        ClassicalIdiomStoryConfig storyConfig = null;
        //从剩余的ConfigId中随机获取一个（都显示过了就重新开始）
        if (remainingConfigIdList_.Count == 0)
        {
            // Once every story has been shown, the used list is emptied so ids can repeat.
            usedConfigIdList_.Clear();
            SetConfigIdArray();
        }
        // Integer Random.Range excludes its max, so the index stays inside a non-empty list.
        int randomIndex = UnityEngine.Random.Range(0, remainingConfigIdList_.Count);
        int configId = remainingConfigIdList_[randomIndex];

        // Writes the id into the selected cell's slot in the viewed month. For example, day 5 goes
        // to index 4, so selItem_ must be set with DayNum of at least 1.
        string itemsKey = curShowTime_.Year + "" + curShowTime_.Month;
        int[] itemState = itemsStateDic_[itemsKey];
        itemState[selItem_.DayNum - 1] = configId;
        itemsStateDic_[itemsKey] = itemState;

        remainingConfigIdList_.Remove(configId);
        usedConfigIdList_.Add(configId);

        storyConfig = configDic_[configId];

        // The timestamp uses the device clock, not server time, and it is saved and sent on the
        // next download.
        LogUploadTime_ = HTUtility.DateTimeToUnixTime(System.DateTime.Now);

        SaveLog();

        return storyConfig;
    }

    #endregion

    void SetCenterGridBtn()
    {
        EventDelegate.Add(lBtn.onClick,OnLBtn);
        EventDelegate.Add(rBtn.onClick,OnRBtn);
    }

    void FreshSViewAndCenterBtn()
    {
        ShowTalk();
        SelItem = null;
        centerBtn.gameObject.SetActive(false);
    }

    public void SetBuyBtn()
    {
        centerBtn.gameObject.SetActive(true);

        // Free cells show a fixed label at once. Paid cells wait for GetIdiomCoin to fill in the
        // price and fade the button in.
        if (selItem_ != null && selItem_.Free)
        {
            centerBtn.GetComponent<UISprite>().alpha = 0;
            centerLb.text = "学习";
            TweenAlpha.Begin(centerBtn.gameObject, 0.5f, 1);
        }
        else
        {
            GetIdiomCoin();
        }
        // Adding SendBuyStory and removing the share handler swaps the button's action.
        // SetShareBtn does the reverse.
        EventDelegate.Add(centerBtn.onClick, SendBuyStory);
        EventDelegate.Remove(centerBtn.onClick, OnShareBtnClick);
    }

    void SendBuyStory()
    {
        // Re-downloads first with bSendAgain true, so the grid is not rebuilt and DownloadSuccess
        // can check for server data before anything is opened.
        DownloadInfo(true, DownloadSuccess);
    }

    void DownloadSuccess(JsonValue json)
    {
        Debug.Log(curShowTime_ + "显示时间~~~~~~~~~~~~~~~~~~~~~~~~~~当前时间" + dtNow_);
        bool success = true;
        // If the refreshed server date is earlier than the viewed date, nothing is opened and the
        // reply is reloaded instead.
        if (curShowTime_.Date > dtNow_.Date)
        {
            success = false;
        }
        // A story opens only when the server returned no log. A non-empty server log replaces
        // local state and redraws the viewed month without spending coins.
        if (success && (json == null || json.IsNull() || json.GetLength() == 0))
        {
            if (selItem_ != null && selItem_.Free)
            {
                ShowStoryAndUpload();
            }
            else
            {
                DeductionCoin();
            }
        }
        else
        {
            //重复日志加载：以上传服务器的为准
            InitData(json);

            SetConfigIdArray();
            SetCenterGridItems(curShowTime_);
        }
    }

    void GetIdiomCoin()
    {
        // This is the same request as DeductionCoin but with type 1. The reply's idiomSchoolCoin
        // becomes the price label and is reused in the deduction tip.
        SocketNetCommand cmd = new SocketNetCommand(20035, (json) =>
        {
            idiomCoin_ = json.Get("idiomSchoolCoin").GetInt();

            centerBtn.GetComponent<UISprite>().alpha = 0;
            centerLb.text = idiomCoin_ + "/0|";
            TweenAlpha.Begin(centerBtn.gameObject, 0.5f, 1);
        }, (json) =>
        {
            int sc = json.Get("sc").GetInt();
            NetSendFailManager.Instance().DisposeFailInfo(sc, json.Get("er").GetString());
        });
        cmd.IsSendAgain = true;
        cmd.Add("gpId", PlayerInfo.GetInstance().GpId);
        cmd.Add("type", 1);
        SocketManager.GetInstance().Send(cmd);
    }

    void DeductionCoin()
    {
        // With type 2, the story is opened and uploaded only on success. On failure the error goes
        // to NetSendFailManager and no cell changes.
        SocketNetCommand cmd = new SocketNetCommand(20035, (json) =>
        {
            TopTipController.Create("已扣除学费" + idiomCoin_ + "/0|");

            ShowStoryAndUpload();
        }, (json) =>
        {
            int sc = json.Get("sc").GetInt();
            NetSendFailManager.Instance().DisposeFailInfo(sc);
        });

        cmd.IsSendAgain = true;
        cmd.Add("gpId", PlayerInfo.GetInstance().GpId);
        cmd.Add("type", 2);
        SocketManager.GetInstance().Send(cmd);
    }

    /// <summary>
    /// GetRemainingConfig saves locally before UploadInfo reads the file, so the upload already
    /// contains the new story.
    /// </summary>
    void ShowStoryAndUpload()
    {
        SetBuyStory();
        UploadInfo(true);
    }

    void SetBuyStory()
    {
        ClassicalIdiomStoryConfig config = GetRemainingConfig();
        // SetOpenItem gets no day, so the cell keeps its day text as the superscript. SelectStory
        // then shows the story and the share button.
        selItem_.SetOpenItem(config);
        selItem_.SelectStory();
    }

    public void SetShareBtn()
    {
        // When sharing is off, the center button is hidden and its handlers are left as they were.
        bool shareOff = PlatformSpecificContr.Instance().ShareOff;
        if (shareOff)
        {
            centerBtn.gameObject.SetActive(false);
            return;
        }

        centerBtn.gameObject.SetActive(true);

        centerBtn.GetComponent<UISprite>().alpha = 0;
        centerLb.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_button_share.ToString());
        TweenAlpha.Begin(centerBtn.gameObject, 0.5f, 1);

        EventDelegate.Add(centerBtn.onClick, OnShareBtnClick);
        EventDelegate.Remove(centerBtn.onClick, SendBuyStory);
    }

    void OnShareBtnClick()
    {
        SharePanel.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_share_content_stories.ToString()));
    }

    public void ShowStory(ClassicalIdiomStoryConfig config)
    {
        titleLb.text = config.name;
        // The leading full-width spaces indent the first line of the story text.
        storyLb.text = "　　" + config.story;
        storyLb.gameObject.SetActive(true);

        talkObj.gameObject.SetActive(false);

        sView.ResetPosition();
    }
    public void ShowTalk()
    {
        titleLb.text = "成语学堂";

        storyLb.text = "　　";

        // A free selected cell gets the free variants of both dialogue lines, and any other case
        // gets the default pair.
        if (selItem_ != null && selItem_.Free)
        {
            girlLab.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.stories_free_gril_say.ToString());
            boyLab.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.stories_free_boy_say.ToString());
        }
        else
        {
            girlLab.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.stories_gril_say.ToString());
            boyLab.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.stories_boy_say.ToString());
        }

        storyLb.gameObject.SetActive(false);

        talkObj.gameObject.SetActive(true);

        sView.ResetPosition();
    }

    /// <summary>
    /// Fills a 42-cell grid (6 rows of 7) starting on the Sunday-based weekday of the month's first
    /// day. For example, a first day that falls on DayOfWeek 3 starts curDayIndex at -3, so cells
    /// 0–2 are empty and cell 3 is day 1. A call with no time creates the cells from itemObj. Later
    /// calls reuse itemsList_ by index, so the first call must come before any navigation.
    /// </summary>
    void SetCenterGridItems(DateTime time = new DateTime())
    {
        DateTime curDateTime,firstDayOfMonth;
        int daysInMonth,firstWeekday;
        bool isFirstInit = false;
        if(time == new DateTime())
        {
            curDateTime = dtNow_;
            isFirstInit = true;
        }
        else
        {
            curDateTime = time;
            isFirstInit = false;
        }

        firstDayOfMonth = curDateTime.AddDays(-(curDateTime.Day - 1));
        daysInMonth = DateTime.DaysInMonth(curDateTime.Year, curDateTime.Month);
        firstWeekday = ((int)firstDayOfMonth.DayOfWeek);

        yearLb.text = curDateTime.Year + "年";
        monthLb.text = curDateTime.Month + "月";
        
        string itemsKey = curDateTime.Year +""+ curDateTime.Month;
        Debug.Log("itemsKey is ~~~~~~~~~~~~~~~~~~~~~~~~~~~"+itemsKey);
        // Viewing a month with no saved state creates and saves an all -1 array for it.
        if (!itemsStateDic_.ContainsKey(itemsKey))
        {
            AddNowTimeToStateDic(curDateTime);
        }
        int[] itemState = itemsStateDic_[itemsKey];

        int curDayIndex = -firstWeekday;
        for (int i = 0; i < 42; i++)
        {
            DateTime itemTime = firstDayOfMonth.AddDays(curDayIndex);
            ClassicalIdiomCenterItem itemContr = null;
            if (isFirstInit)
            {
                GameObject obj = NGUITools.AddChild(centerGrid, itemObj);
                obj.name = "Item_" + i;
                itemContr = obj.GetComponent<ClassicalIdiomCenterItem>();
                itemsList_.Add(itemContr);
                obj.SetActive(true);
            }
            else
            {
                itemContr = itemsList_[i];
            }

            if (curDayIndex >= 0 && curDayIndex < daysInMonth)
            {
                // Days in months before the current one are paid to open, or already opened.
                if ((curDateTime.Year < dtNow_.Year || curDateTime.Month < dtNow_.Month))
                {
                    SetItemContr(itemContr, itemTime, itemState);
                }
                else if (curDayIndex + 1 >= dtNow_.Day - 2 && curDayIndex + 1 <= dtNow_.Day)
                {
                    Debug.Log("今天可以免费开启   " + (curDayIndex + 1));
                    SetItemContr(itemContr, itemTime, itemState, true);
                }
                else if (curDayIndex < dtNow_.Day)
                {
                    SetItemContr(itemContr, itemTime, itemState);
                }
                else
                {
                    itemContr.SetCantOpenItem(itemTime.Day);
                }
            }
            else
            {
                itemContr.SetNullItem();
            }
            curDayIndex += 1;
        }

        centerGrid.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// A slot of -1 makes the cell openable, and any other value is looked up as a config id to
    /// show as opened. Today's cell is preselected in the current month, and day 1 in any other
    /// month.
    /// </summary>
    void SetItemContr(ClassicalIdiomCenterItem itemContr, DateTime curDateTime, int[] itemsArr, bool free = false)
    {
        int day = curDateTime.Day;
        int configId = itemsArr[day - 1];

        ClassicalIdiomStoryConfig config = null;
        if (configId == -1)
        {
            itemContr.SetCanOpenItem(day, free);
        }
        else
        {
            config = configDic_[configId];
            itemContr.SetOpenItem(config, day);
        }

        if (curDateTime.Year == dtNow_.Year && curDateTime.Month == dtNow_.Month)
        {
            if (day == dtNow_.Day)
            {
                itemContr.SetHotState();
            }
        }
        else if (day == 1)
        {
            itemContr.SetHotState();
        }
    }

    void OnLBtn()
    {
        // createTime_ is year_month, and moving back stops at the creation month. For example,
        // with creation month 3, viewing month 4 allows stepping to 3 but not to 2.
        string[] createTimes = createTime_.Split('_');
        int year = int.Parse(createTimes[0]);
        int month = int.Parse(createTimes[1]);

        DateTime prevMonth = curShowTime_.AddMonths(-1);
        if (prevMonth.Year > year || (prevMonth.Year == year && prevMonth.Month >= month))
        {
            curShowTime_ = prevMonth;
            SetCenterGridItems(curShowTime_);
        }
    }

    void OnRBtn()
    {
        // Moving forward stops at the server's current month.
        DateTime nextMonth = curShowTime_.AddMonths(1);
        if (nextMonth.Year < dtNow_.Year || (nextMonth.Year == dtNow_.Year && nextMonth.Month <= dtNow_.Month))
        {
            curShowTime_ = nextMonth;
            SetCenterGridItems(curShowTime_);
        }
    }

    void SaveLog()
    {
        // Writes every month array, the used id list, createTime and the timestamp to the
        // per-player file, in the shape InitData reads back.
        JsonValue json = JsonValue.Object();
        JsonValue dataJson = JsonValue.Object();
        foreach (KeyValuePair<string, int[]> kvp in itemsStateDic_)
        {
            JsonValue stateJson = JsonValue.Array();
            foreach (int state in kvp.Value)
            {
                stateJson.Add(state);
            }
            dataJson.Add(kvp.Key, stateJson);
        }
        json.Add("data", dataJson);

        JsonValue usedJson = JsonValue.Array();
        foreach (int configId in usedConfigIdList_)
        {
            usedJson.Add(configId);
        }        
        json.Add("used", usedJson);
        json.Add("createTime", createTime_);
        json.Add("time", LogUploadTime_);
        HTUtility.WriteJsonToFile(json, DataPath);
    }
}

/// <summary>
/// One PhraseStory entry. Its id is the configDic_ key and the value stored in day slots, the first
/// character of its name labels opened cells, and its story fills the text panel.
/// </summary>
public class ClassicalIdiomStoryConfig
{
    public int id;
    public string name;
    public string story;       //成语故事

    public void Init(JsonValue json)
    {
        id = json.Get("id").GetInt();
        name = json.Get("name").GetString();
        story = json.Get("story").GetString();
    }
}

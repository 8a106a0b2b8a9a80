/*
 * Loads task, achievement and dialogue definitions from JSON configs and ties them to the
 * per-player counters held in a TaskLog. Game code reports progress through UpdateTask or
 * UpdateTaskAdd. These write the log, compare the star level JudgeValue gives for the new value
 * with the config's current one, and enqueue a TaskNotify for each level gained. The NotifyNew
 * coroutine drains that queue two seconds apart, calling every registered handler. ProgressTask
 * reloads the log, copies its values into the configs and, on its first call only, registers the
 * default handlers and starts the per-minute play-time counter.
 */
using System.Collections;
using System.Collections.Generic;
using MiniJson;

/// <summary>
/// One pending notification: achievement or daily task, the task type, and for achievements the
/// zero-based star index reached. Daily notices carry 0.
/// </summary>
public class TaskNotify
{
    public TaskSumPoint point;
    public TaskType type;
    public int value;

    public TaskNotify(TaskSumPoint point, TaskType type, int value)
    {
        this.point = point;
        this.type = type;
        this.value = value;
    }
}
/// <summary>
/// Awake stores the instance, so GetInstance returns null until a TaskManager has woken, and
/// afterwards returns the one that woke last.
/// </summary>
public class TaskManager : UnityEngine.MonoBehaviour
{
    public delegate void NotifyDelegate(TaskSumPoint point, TaskType type, int value);
    public delegate void TaskNumChgDelegate(int value);

    static string TASK_CONFIG_PATH = "GameConfigTask";
    static string Achieve_CONFIG_PATH = "GameConfigAchieve";
    const string TALK_CONFIG_PATH = "TalkConfig";

    private static TaskManager instance_;

    private Dictionary<int, TaskConfig> taskData_ = new Dictionary<int, TaskConfig>();
    private Dictionary<int, TaskConfig> achieveData_ = new Dictionary<int, TaskConfig>();
    private Dictionary<string, TalkConfig> TalksMap_ = new Dictionary<string, TalkConfig>();

    /// <summary>
    /// The TaskLog this manager reads and writes. TaskLog.CheckUpdate calls back into ProgressTask
    /// through GetInstance.
    /// </summary>
    private TaskLog logCache_ = new TaskLog();

    /// <summary>
    /// Notifications wait here until NotifyNew dequeues them. One UpdateTask call may add several.
    /// </summary>
    private Queue<TaskNotify> notifyQueue_ = new Queue<TaskNotify>();
    private List<NotifyDelegate> notifyFuncList_ = new List<NotifyDelegate>();

    /// <summary>
    /// True while a NotifyNew loop is draining the queue. Later starts return at once and leave
    /// their items to that loop.
    /// </summary>
    private bool bNotifying = false;
    /// <summary>
    /// bAddNotify and bStartTime make ProgressTask register its handlers and start the timer only
    /// once, however often it runs.
    /// </summary>
    private bool bAddNotify = true;

    private bool bStartTime = true;

    static string EVENT_TASK_NEW_ACHIEVE;
    static string EVENT_TASK_NEW_DAYTASK;

    private int gameMinutes = 0;

    private int finishedTaskNum_ = 0;

    void Awake()
    {
        instance_ = this;
        LoadTaskConfig();
        LoadAchieveConfig();
        LoadTalksConfig();

        UnityEngine.Debug.Log("[TaskManager] Load ------------------------------------");
    }

    public static TaskManager GetInstance()
    {
        return instance_;
    }

    /// <summary>
    /// Fills the daily-task table from the config's "root" array keyed by ID and tags each entry as
    /// DayTask. A repeated ID replaces the earlier entry.
    /// </summary>
    void LoadTaskConfig()
    {
        JsonValue json = HTUtility.LoadJsonConfig(TASK_CONFIG_PATH);
        JsonValue tasksJson = json.Get("root");
        for (int i = 0; i < tasksJson.GetLength(); i++)
        {
            JsonValue typeJson = tasksJson.Get(i);
            TaskConfig config = new TaskConfig();
            config.Load(typeJson);
            config.Point = TaskSumPoint.DayTask;
            taskData_[config.ID] = config;
        }
    }

    void LoadAchieveConfig()
    {
        JsonValue json = HTUtility.LoadJsonConfig(Achieve_CONFIG_PATH);
        JsonValue tasksJson = json.Get("root");
        for (int i = 0; i < tasksJson.GetLength(); i++)
        {
            JsonValue typeJson = tasksJson.Get(i);
            TaskConfig config = new TaskConfig();
            config.Load(typeJson);
            config.Point = TaskSumPoint.Achieve;
            achieveData_[config.ID] = config;
        }
    }

    /// <summary>
    /// Each top-level key becomes a TalkConfig. GetTalkConfig looks these up by the AchieveTalkType
    /// member name.
    /// </summary>
    void LoadTalksConfig()
    {
        JsonValue json = HTUtility.LoadJsonConfig(TALK_CONFIG_PATH);
        string[] names = json.GetKeys();

        foreach (string name in names)
        {
            JsonValue value = json.Get(name);
            TalkConfig config = new TalkConfig(value);
            TalksMap_[name] = config;
        }
    }

    public Dictionary<int, TaskConfig> GetAchieveData()
    {
        return achieveData_;
    }

    public Dictionary<int, TaskConfig> GetDayTaskData()
    {
        return taskData_;
    }

    public TaskLog GetLog()
    {
        return logCache_;
    }

    /// <summary>
    /// Reloads the log from disk, then copies star level and value into every config. Types the log
    /// lacks get star level -1 and value 0.
    /// </summary>
    public void ProgressTask()
    {
        logCache_.Read();
        foreach (TaskConfig config in achieveData_.Values)
        {
            TaskType type = (TaskType)config.ID;
            config.CoinStar = logCache_.GetTotalCoinStar(type);
            config.CurValue = logCache_.GetTotalValue(type);
            finishedTaskNum_ += config.IsCanRecieve == true ? 1 : 0;
        }
        foreach (TaskConfig config in taskData_.Values)
        {
            DayTaskType type = (DayTaskType)config.ID;
            config.CoinStar = logCache_.GetDayTaskCoinStar(type);
            config.CurValue = logCache_.GetDayTaskValue(type);
            finishedTaskNum_ += config.IsCanRecieve == true ? 1 : 0;
        }

        if (bAddNotify)
        {
            AddNotify(delegate(TaskSumPoint point, TaskType type, int value)
            {
                // The name key comes from formatting a localized template with the type number and
                // then looking that key up. Adding 1 to value turns the zero-based star index into
                // a one-based level.
                if (point == TaskSumPoint.Achieve)
                {
                    string achieveKey = string.Format(LanguageManager.GetInstance().GetText(LanguageTaskKey.task_achieve_name.ToString()), (int)type);
                    string keyName = LanguageManager.GetInstance().GetText(achieveKey);
                    TopTipController.Create(string.Format(LanguageManager.GetInstance().GetText(LanguageTaskKey.task_notify_achieve.ToString()), keyName, (value + 1)));
                }
                else
                {
                    string daytaskKey = string.Format(LanguageManager.GetInstance().GetText(LanguageTaskKey.task_daytask_name.ToString()), (int)type);
                    string keyName = LanguageManager.GetInstance().GetText(daytaskKey);
                    TopTipController.Create(string.Format(LanguageManager.GetInstance().GetText(LanguageTaskKey.task_notify_daytask.ToString()), keyName));
                }
                AudioManager.GetInstance().PlayClipAtCamera("questcomplete", null);
            });

            AddNotify(delegate(TaskSumPoint point, TaskType type, int value)
            {
                finishedTaskNum_ += 1;
            });
            bAddNotify = false;
        }

        if (bStartTime)
        {
            this.StartCoroutine("SumGameTimePass");
            bStartTime = false;
        }
    }

    /// <summary>
    /// Waits 60 seconds, adds one to GameTime, then starts a fresh copy of itself, so the count
    /// keeps advancing once a minute.
    /// </summary>
    System.Collections.IEnumerator SumGameTimePass()
    {
        yield return new UnityEngine.WaitForSeconds(60);
        UnityEngine.Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~时间统计！" + ++gameMinutes);
        UpdateTaskAdd(TaskType.GameTime, 1);
        this.StartCoroutine(SumGameTimePass());
    }

    /// <summary>
    /// Adds to the saved lifetime total. Example: with total 4 and addValue 2, this calls
    /// UpdateTask(type, 6). An addValue of zero or less changes nothing, because UpdateTask ignores
    /// values that are not above the stored total.
    /// </summary>
    public void UpdateTaskAdd(TaskType type, int addValue)
    {
        int value = logCache_.GetTotalValue(type);
        value += addValue;
        UpdateTask(type, value);
    }

    /// <summary>
    /// Counts the configs in both tables whose IsCanRecieve is true at the moment of reading. It
    /// does not read finishedTaskNum_.
    /// </summary>
    public int FinishedTaskNum
    {
        get
        {
            int sum = 0;
            foreach (TaskConfig config in achieveData_.Values)
            {
                sum += config.IsCanRecieve == true ? 1 : 0;
            }
            foreach (TaskConfig config in taskData_.Values)
            {
                sum += config.IsCanRecieve == true ? 1 : 0;
            }

            return sum;
        }
    }

    /// <summary>
    /// Unless force is set, a value not above the stored total is ignored, so totals only rise. For
    /// achievements, one notification is queued for each star index from CurStar up to below the
    /// new level. Example: with CurStar 1 and JudgeValue 3, indices 1 and 2 are queued and shown as
    /// levels 2 and 3.
    /// </summary>
    public void UpdateTask(TaskType type, int value, bool force = false)
    {
        int first = value - logCache_.GetTotalValue(type);
        if (!force && logCache_.GetTotalValue(type) >= value)
        {
            UnityEngine.Debug.Log("XX" + logCache_.GetTotalValue(type));
            return;
        }

        logCache_.SetValue(type, value);

        TaskConfig config = GetAchieveConfig(type);
        if (config != null)
        {
            int curStar = config.JudgeValue(value);
            if (curStar != config.CurStar)
            {
                for (int i = config.CurStar; i < curStar; i++)
                {
                    UnityEngine.Debug.Log("XX" + i);
                    notifyQueue_.Enqueue(new TaskNotify(TaskSumPoint.Achieve, type, i));
                }
            }
            config.CurValue = value;
        }

        // The daily config is looked up by the TaskType's integer, so a type without a daily entry
        // gets null. The check uses the log's daily counter. A single notice is queued when that
        // counter's level is at least 1 and differs from CurStar.
        TaskConfig configDay = GetTaskConfig((DayTaskType)type);
        if (configDay != null)
        {
            int valueday = logCache_.GetDayTaskValue((DayTaskType)type);
            int curStarDay = configDay.JudgeValue(valueday);
            if (curStarDay != configDay.CurStar && curStarDay >= 1)
            {
                notifyQueue_.Enqueue(new TaskNotify(TaskSumPoint.DayTask, type, 0));
            }
            configDay.CurValue = valueday;
        }

        // This coroutine starts on every call, and the bNotifying guard keeps only one drain loop
        // active.
        StartCoroutine(NotifyNew());
    }

    public void AddNotify(NotifyDelegate func)
    {
        notifyFuncList_.Add(func);
    }

    /// <summary>
    /// Removes the first equal delegate. The break is required because removing from a List during
    /// foreach makes the next iteration throw.
    /// </summary>
    public void RemoveNotify(NotifyDelegate func)
    {
        foreach (NotifyDelegate temp in notifyFuncList_)
        {
            if (temp == func)
            {
                notifyFuncList_.Remove(temp);
                break;
            }
        }
    }

    /// <summary>
    /// Each notification goes to every non-null handler, then the loop waits two seconds, so bursts
    /// appear one at a time. Items enqueued during a wait are handled by the same loop.
    /// </summary>
    System.Collections.IEnumerator NotifyNew()
    {
        if (bNotifying)
        {
            yield break;
        }

        bNotifying = true;

        while (notifyQueue_.Count != 0)
        {
            TaskNotify notify = notifyQueue_.Dequeue();
            foreach (NotifyDelegate func in notifyFuncList_)
            {
                if (func != null)
                {
                    func(notify.point, notify.type, notify.value);
                }
            }
            yield return new UnityEngine.WaitForSeconds(2.0f);
        }

        bNotifying = false;
    }

    //任务配置
    public TaskConfig GetAchieveConfig(TaskType type)
    {
        TaskConfig config = null;
        if (!achieveData_.TryGetValue((int)type, out config))
        {
            UnityEngine.Debug.Log("TaskManager GetTaskConfig Error " + type.ToString());
        }

        return config;
    }
    public TaskConfig GetTaskConfig(DayTaskType type)
    {
        TaskConfig config = null;
        if (!taskData_.TryGetValue((int)type, out config))
        {
            UnityEngine.Debug.Log("TaskManager GetTaskConfig Error " + type.ToString());
        }

        return config;
    }

    public TalkConfig GetTalkConfig(AchieveTalkType type)
    {
        TalkConfig config = null;
        if (!TalksMap_.TryGetValue(type.ToString(), out config))
        {
            UnityEngine.Debug.Log("TaskManager GetTaskConfig Error " + type.ToString());
        }

        return config;
    }

    /// <summary>
    /// Shows the dialogue only when the lifetime counter for the matching TaskType number is
    /// exactly 1. Otherwise callFunc is invoked at once with null.
    /// </summary>
    public void TextTalkPlay(AchieveTalkType type, UIEventListener.VoidDelegate callFunc = null)
    {
        int value = logCache_.GetTotalValue((TaskType)type);
        if (value == 1)
        {
            TalkConfig talkCfg = GetTalkConfig(type);
            TalkPanel.Create(talkCfg, callFunc);
        }
        else
        {
            if (callFunc != null)
            {
                callFunc(null);
            }
        }
    }
}

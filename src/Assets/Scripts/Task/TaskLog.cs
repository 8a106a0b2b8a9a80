/*
 * Keeps the player's task progress in two tables of TaskLogConfig entries and persists both to a
 * per-player JSON file. One table holds lifetime achievements keyed by TaskType, the other daily
 * tasks keyed by DayTaskType. Read rebuilds the tables from the enums, overlays what the file
 * holds, and zeroes the daily table when the stored day-of-year differs from today's. SetValue,
 * SetCoinStar, ClearOldDay and CheckUpdate each end with Save, which rewrites the whole file.
 * Upload sends that file to the server. Download fetches the server copy, merges it by taking the
 * larger of each field, and then hands control to TaskManager.ProgressTask to reload.
 */
using System.Collections.Generic;
using System;
using MiniJson;

public class TaskLog
{
    /// <summary>
    /// Sync timestamp shared by every TaskLog because it is static. Download sends it and then
    /// replaces it with the server's "time". A successful Upload sets it to the Unix time that
    /// upload carried.
    /// </summary>
    public static long TaskLogUploadTime;

    /// <summary>
    /// Day of the year (1 to 366), captured when the object is built and not refreshed afterwards.
    /// Save stores it, and Read and CheckUpdate compare it with the stored value to decide whether
    /// the daily counters are stale.
    /// </summary>
    private int dayNum_;

    /// <summary>
    /// Daily counters keyed by the integer value of DayTaskType. Read repopulates them and
    /// ClearOldDay zeroes them.
    /// </summary>
    private Dictionary<int, TaskLogConfig> dayTaskData_ = new Dictionary<int, TaskLogConfig>();
    private Dictionary<int, TaskLogConfig> totalTaskData_ = new Dictionary<int, TaskLogConfig>();

    /// <summary>
    /// Callbacks from the most recent Download call. A new call overwrites them, so a pending reply
    /// invokes whichever pair was stored last.
    /// </summary>
    private NetCallbackFun.NetDelegate downSuccessFun;
    private NetCallbackFun.NetDelegate downFailFun;

    private NetCallbackFun.NetDelegate upSuccessFun;
    private NetCallbackFun.NetDelegate upFailFun;

    /// <summary>
    /// Unix time placed in the last upload body, kept so the success handler can copy that same
    /// value into TaskLogUploadTime.
    /// </summary>
    private long timeCache;

    public TaskLog()
    {
        dayNum_ = DateTime.Now.DayOfYear;
    }

    static string DayNum = "dayNum";

    static string DayTaskKEY = "dayTask";

    static string SaveLogPrefix = "taskLog_";
    string FilePath { get { return SaveLogPrefix + PlayerInfo.GetInstance().GpId; } }

    /// <summary>
    /// Treats value as the new lifetime total and moves the daily counter by the same delta.
    /// Example: with total 10 and daily 3, SetValue(type, 15) gives total 15 and daily 3 + (15 -
    /// 10) = 8. With no lifetime entry, valueBef stays 0 and the whole value is added to the daily
    /// counter. The daily lookup uses the TaskType integer, so it only matches a DayTaskType with
    /// the same number.
    /// </summary>
    public void SetValue(TaskType type, int value)
    {
        TaskLogConfig logTotal = null;
        int valueBef = 0;

        if (totalTaskData_.TryGetValue((int)type, out logTotal))
        {
            valueBef = logTotal.Value;
            logTotal.Value = value;
        }

        if (dayTaskData_.TryGetValue((int)type, out logTotal))
        {
            logTotal.Value += value - valueBef;
        }

        Save();
    }

    /// <summary>
    /// Writes the star level into the table chosen by point. A missing entry is only logged and
    /// nothing changes, but the file is still rewritten.
    /// </summary>
    public void SetCoinStar(TaskSumPoint point, TaskType type, int value)
    {
        TaskLogConfig log = null;

        switch (point)
        {
            case TaskSumPoint.Achieve:
                {
                    if (!totalTaskData_.TryGetValue((int)type, out log))
                    {
                        UnityEngine.Debug.Log("Error TaskLog SetCoinStar totalTaskData_");
                    }
                }
                break;
            case TaskSumPoint.DayTask:
                {
                    if (!dayTaskData_.TryGetValue((int)type, out log))
                    {
                        UnityEngine.Debug.Log("Error TaskLog SetCoinStar dayTaskData_");
                    }
                }
                break;
        }

        if (log != null)
        {
            log.CoinStar = value;
        }

        Save();
    }

    /// <summary>
    /// Returns 0 for a type with no entry, which callers cannot tell apart from a real zero.
    /// </summary>
    public int GetTotalValue(TaskType type)
    {
        TaskLogConfig log = null;
        if (!totalTaskData_.TryGetValue((int)type, out log))
        {
            UnityEngine.Debug.Log("TaskLog GetTypeValue Error : coundnt found type " + (int)type);
            return 0;
        }

        return log.Value;
    }

    public int GetDayTaskValue(DayTaskType type)
    {
        TaskLogConfig log = null;
        if (!dayTaskData_.TryGetValue((int)type, out log))
        {
            UnityEngine.Debug.Log("TaskLog GetDayTaskValue Error : coundnt found type " + (int)type);
            return 0;
        }

        return log.Value;
    }

    /// <summary>
    /// Returns -1 when the entry is missing, unlike the value getters, which return 0.
    /// </summary>
    public int GetTotalCoinStar(TaskType type)
    {
        TaskLogConfig log = null;
        if (!totalTaskData_.TryGetValue((int)type, out log))
        {
            UnityEngine.Debug.Log("TaskLog GetTypeValue Error : coundnt found type " + (int)type);
            return -1;
        }

        return log.CoinStar;
    }

    public int GetDayTaskCoinStar(DayTaskType type)
    {
        TaskLogConfig log = null;
        if (!dayTaskData_.TryGetValue((int)type, out log))
        {
            UnityEngine.Debug.Log("TaskLog GetDayTaskValue Error : coundnt found type " + (int)type);
            return -1;
        }

        return log.CoinStar;
    }

    /// <summary>
    /// Hands out the internal dictionary itself, not a copy. Caller edits therefore change this
    /// log, but they reach disk only on the next Save.
    /// </summary>
    public Dictionary<int, TaskLogConfig> GetTaskData()
    {
        return dayTaskData_;
    }

    public Dictionary<int, TaskLogConfig> GetTotalData()
    {
        return totalTaskData_;
    }

    /// <summary>
    /// Gives every enum member one fresh, zeroed entry named after the member, and Read overlays
    /// saved data on these. Indexer assignment lets a repeated Read replace earlier entries instead
    /// of throwing on duplicate keys.
    /// </summary>
    void InitLog()
    {
        Array daytypes = Enum.GetValues(typeof(DayTaskType));
        foreach (int temp in daytypes)
        {
            DayTaskType type = (DayTaskType)temp;
            TaskLogConfig config = new TaskLogConfig();
            config.ID = temp;
            config.Name = type.ToString();
            dayTaskData_[config.ID] = config;
        }

        Array alltypes = Enum.GetValues(typeof(TaskType));
        foreach (int temp in alltypes)
        {
            TaskType type = (TaskType)temp;
            TaskLogConfig config = new TaskLogConfig();
            config.ID = temp;
            config.Name = type.ToString();
            totalTaskData_[config.ID] = config;
        }
    }

    /// <summary>
    /// With no readable file, Read logs and saves the zeroed defaults so the next read finds a
    /// file. Saved ids that are no longer enum members are dropped. A file entry replaces the
    /// default object wholesale and keeps only the enum-derived Name, because TaskLogConfig.Load
    /// does not read names.
    /// </summary>
    public void Read()
    {
        InitLog();

        MiniJson.JsonValue json = HTUtility.ReadJsonFromFile(FilePath);
        if (json == null || json.IsNull())
        {
            UnityEngine.Debug.Log("TaskLog Error : file not found at " + FilePath);
            Save();
            return;
        }

        //总成就解析
        MiniJson.JsonValue tasksJson = json.Get("root");
        for (int i = 0; i < tasksJson.GetLength(); i++)
        {
            MiniJson.JsonValue typeJson = tasksJson.Get(i);
            TaskLogConfig task = new TaskLogConfig();
            task.Load(typeJson);
            if (totalTaskData_.ContainsKey(task.ID))
            {
                task.Name = totalTaskData_[task.ID].Name;
                totalTaskData_[task.ID] = task;
            }
        }

        //天任务解析
        MiniJson.JsonValue taskJson = json.Get(DayTaskKEY);
        for (int i = 0; i < taskJson.GetLength(); i++)
        {
            MiniJson.JsonValue typeJson = taskJson.Get(i);
            TaskLogConfig task = new TaskLogConfig();
            task.Load(typeJson);
            if (dayTaskData_.ContainsKey(task.ID))
            {
                task.Name = dayTaskData_[task.ID].Name;
                dayTaskData_[task.ID] = task;
            }
        }

        // Example: a file saved on day 45 and read on day 46 has its daily counters cleared.
        int oldDay = json.Get(DayNum).GetInt();
        if (oldDay != dayNum_)
        {
            ClearOldDay();
        }
    }

    /// <summary>
    /// Merges server data without lowering anything: each field becomes the larger of the local and
    /// server values. Example: local Value 7 with CoinStar 2 and server Value 5 with CoinStar 3
    /// give Value 7 and CoinStar 3. Server ids unknown locally are ignored.
    /// </summary>
    void CheckUpdate(MiniJson.JsonValue mainJson)
    {
        if (mainJson == null || mainJson.IsNull())
        {
            UnityEngine.Debug.Log("CheckUpdate file json is null! ");
            return;
        }

        UnityEngine.Debug.Log("[CheckUpdate] CheckUpdate~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");

        //总成就解析
        MiniJson.JsonValue tasksJson = mainJson.Get("root");
        for (int i = 0; i < tasksJson.GetLength(); i++)
        {
            MiniJson.JsonValue typeJson = tasksJson.Get(i);
            TaskLogConfig task = new TaskLogConfig();
            task.Load(typeJson);
            if (totalTaskData_.ContainsKey(task.ID))
            {
                TaskLogConfig localTask = totalTaskData_[task.ID];
                if (task.CoinStar > localTask.CoinStar || task.Value > localTask.Value)
                {
                    localTask.CoinStar = Math.Max(task.CoinStar, localTask.CoinStar);
                    localTask.Value = Math.Max(task.Value, localTask.Value);
                }
            }
        }

        //天任务解析
        MiniJson.JsonValue taskJson = mainJson.Get(DayTaskKEY);
        for (int i = 0; i < taskJson.GetLength(); i++)
        {
            MiniJson.JsonValue typeJson = taskJson.Get(i);
            TaskLogConfig task = new TaskLogConfig();
            task.Load(typeJson);
            if (dayTaskData_.ContainsKey(task.ID))
            {
                TaskLogConfig localTask = dayTaskData_[task.ID];
                if (task.CoinStar > localTask.CoinStar || task.Value > localTask.Value)
                {
                    localTask.CoinStar = Math.Max(task.CoinStar, localTask.CoinStar);
                    localTask.Value = Math.Max(task.Value, localTask.Value);
                }
            }
        }

        // A server copy stamped with another day also zeroes the daily table, after the merge
        // above.
        int oldDay = mainJson.Get(DayNum).GetInt();
        if (oldDay != dayNum_)
        {
            ClearOldDay();
        }

        // Save must run before ProgressTask, because ProgressTask calls Read, which reloads the
        // tables from the file. Without it, the merged values would be replaced by the older file
        // contents.
        Save();
        TaskManager.GetInstance().ProgressTask();
    }

    /// <summary>
    /// Requests the server copy with flag 1 and the last known sync time. On reply, "time" becomes
    /// TaskLogUploadTime, a non-empty "achieve" payload is merged through CheckUpdate, and the
    /// success callback gets the whole reply. On failure only the fail callback runs.
    /// </summary>
    public void Download(bool bSendAgain = false, NetCallbackFun.NetDelegate successFun = null, NetCallbackFun.NetDelegate failFun = null)
    {
        downSuccessFun = successFun;
        downFailFun = failFun;

        SocketNetCommand cmd = new SocketNetCommand(NetProtocol.TASK_LOG_CHANGE, delegate(MiniJson.JsonValue json)
        {
            UnityEngine.Debug.Log("下载得到的成就数据：" + MiniJson.JsonUtility.ToString(json));
            TaskLogUploadTime = json.Get("time").GetLong();
            MiniJson.JsonValue taskLogValue = json.Get("achieve");

            if (taskLogValue.GetLength() != 0 && taskLogValue != null && !taskLogValue.IsNull())
            {
                CheckUpdate(taskLogValue);
            }

            if (downSuccessFun != null)
            {
                downSuccessFun(json);
            }
        }, delegate(MiniJson.JsonValue json)
        {
            UnityEngine.Debug.Log("下载成就数据失败：" + MiniJson.JsonUtility.ToString(json));
            if (downFailFun != null)
            {
                downFailFun(json);
            }
        });

        cmd.IsSendAgain = bSendAgain;
        cmd.Add("gpId", PlayerInfo.GetInstance().GpId);
        cmd.Add("flag", 1);
        cmd.Add("time", TaskLogUploadTime.ToString());


        SocketManager.GetInstance().Send(cmd);
    }

    /// <summary>
    /// Sends the saved file, not the in-memory tables, wrapped with the current Unix time under
    /// flag 0 on the same protocol Download uses. Anything not yet saved is not uploaded.
    /// TaskLogUploadTime advances only after a successful reply.
    /// </summary>
    public void Upload(bool bSendAgain = false, NetCallbackFun.NetDelegate successFun = null, NetCallbackFun.NetDelegate failFun = null)
    {
        upSuccessFun = successFun;
        upFailFun = failFun;

        MiniJson.JsonValue json = HTUtility.ReadJsonFromFile(FilePath);
        MiniJson.JsonValue upJson = MiniJson.JsonValue.Object();

        timeCache = HTUtility.DateTimeToUnixTime(DateTime.Now);
        upJson.Add("time", timeCache);
        upJson.Add("achieve", json);

        UnityEngine.Debug.Log("*****************************" + MiniJson.JsonUtility.ToString(json));

        SocketNetCommand cmd = new SocketNetCommand(NetProtocol.TASK_LOG_CHANGE, delegate(MiniJson.JsonValue returnJson)
        {
            UnityEngine.Debug.Log("上传成功返回数据：" + MiniJson.JsonUtility.ToString(returnJson));
            TaskLogUploadTime = timeCache;

            if (upSuccessFun != null)
            {
                upSuccessFun(returnJson);
            }
        }, delegate(MiniJson.JsonValue json2)
        {
            UnityEngine.Debug.Log("上传失败返回数据：" + MiniJson.JsonUtility.ToString(json2));
            if (upFailFun != null)
            {
                upFailFun(json2);
            }
        });

        cmd.IsSendAgain = bSendAgain;
        cmd.Add("gpId", PlayerInfo.GetInstance().GpId);
        cmd.Add("achieve", upJson);
        cmd.Add("flag", 0);

        SocketManager.GetInstance().Send(cmd);
    }
    /// <summary>
    /// Zeroes the value and star level of every daily entry and persists that. Lifetime entries are
    /// untouched.
    /// </summary>
    void ClearOldDay()
    {
        foreach (TaskLogConfig temp in dayTaskData_.Values)
        {
            temp.Value = 0;
            temp.CoinStar = 0;
        }

        Save();
    }

    /// <summary>
    /// Writes the day-of-year under "dayNum", lifetime entries under "root" and daily entries under
    /// "dayTask", the same keys that Read and CheckUpdate parse.
    /// </summary>
    void Save()
    {
        MiniJson.JsonValue json = MiniJson.JsonValue.Object();
        MiniJson.JsonValue totaljson = MiniJson.JsonValue.Array();
        foreach (TaskLogConfig temp in totalTaskData_.Values)
        {
            totaljson.Add(temp.ToJson());
        }

        MiniJson.JsonValue dayjson = MiniJson.JsonValue.Array();
        foreach (TaskLogConfig temp in dayTaskData_.Values)
        {
            dayjson.Add(temp.ToJson());
        }

        json.Add(DayNum, dayNum_);
        json.Add("root", totaljson);
        json.Add(DayTaskKEY, dayjson);
        HTUtility.WriteJsonToFile(json, FilePath);
    }
}

/// <summary>
/// One counter record: id, display name, current value and star level. Load reads id, value and
/// coinStar but not name, while ToJson writes all four.
/// </summary>
public class TaskLogConfig
{
    int id_ = 0;
    string name_;
    int value_ = 0;
    int coinStar_ = 0;

    public TaskLogConfig()
    {

    }

    public void Load(MiniJson.JsonValue json)
    {
        id_ = json.Get("id").GetInt();
        value_ = json.Get("value").GetInt();
        coinStar_ = json.Get("coinStar").GetInt();
    }

    public MiniJson.JsonValue ToJson()
    {
        MiniJson.JsonValue json = MiniJson.JsonValue.Object();
        json.Add("id", id_);
        json.Add("name", name_);
        json.Add("value", value_);
        json.Add("coinStar", coinStar_);

        return json;
    }

    public int ID { get { return id_; } set { id_ = value; } }
    public string Name { get { return name_; } set { name_ = value; } }
    public int Value { get { return value_; } set { value_ = value; } }
    public int CoinStar { get { return coinStar_; } set { coinStar_ = value; } }
}

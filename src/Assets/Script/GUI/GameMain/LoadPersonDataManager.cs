/*
 * Loads local player data and then syncs the player profile with the server. OnStart starts the
 * Load coroutine, which loads tasks, bag and transcript data one frame apart. FinishLoad then
 * notes the old gp id and sends the first boot sync. The sync reply loads the profile into
 * PlayerInfo, moves the user data cache file on guest and cloud login changes, and renames log
 * files on the boot sync. It then reinitializes the data managers and fires the stored login
 * callback once. The three private fields carry state from the load, across the request, to the
 * reply.
 */
using UnityEngine;
using System.Collections;
using MiniJson;
using System.IO;

public class LoadPersonDataManager : MonoBehaviour {
    private static LoadPersonDataManager instance_ = null;

    /// <summary>
    /// A one-shot callback: every NetSync call replaces it, even with null, and it is cleared after
    /// it fires.
    /// </summary>
    private SDKCallbackContr.SuccessDelegate loginSuccess_;

    /// <summary>
    /// Only the sync sent from FinishLoad sets this, so SwitchLog runs only on that sync's reply.
    /// </summary>
    private bool isBootFirsetSync_ = true;		// 是否是启动之后第一次同步
    /// <summary>
    /// Captured before the boot sync so SwitchLog can tell whether the sync changed the gp id.
    /// </summary>
    private string preGpId_ = string.Empty;		// 之前的gpID
    void Awake() {
        instance_ = this;
    }

    public static LoadPersonDataManager GetInstance() {
        return instance_;
    }

    public void OnStart(SDKCallbackContr.SuccessDelegate loginSuccess = null) {
        loginSuccess_ = loginSuccess;
        StartCoroutine(Load());
    }

    IEnumerator Load() {
        TaskManager.GetInstance().ProgressTask();

        // Yielding a plain value makes Unity wait one frame before the next load step.
        yield return 5;
        BagManager.GetInstance().LoadJson();
        
        yield return 5;
        TranscriptLogManager.GetInstance().LoadJson();
        
        FinishLoad();
    }


    void FinishLoad() {
        // Read before NetSync, because the reply overwrites PlayerInfo.
        preGpId_ = PlayerInfo.GetInstance().GpId;
        NetSync(false, true, loginSuccess_);
    }

    public void NetSync(bool bSendAgain, bool isBootFirsetSync = false, SDKCallbackContr.SuccessDelegate loginSuccess = null) {
        loginSuccess_ = loginSuccess;
        isBootFirsetSync_ = isBootFirsetSync;

        SocketNetCommand cmd = new SocketNetCommand(NetProtocol.ON_SYNC, NetSyncRequestSuccess);
        cmd.IsSendAgain = bSendAgain;
        cmd.UnAddGID();
        cmd.SetJson(PlayerInfo.GetInstance().GetConfigForNetSync());
       
        SocketManager.GetInstance().Send(cmd);
    }

    void NetSyncRequestSuccess(MiniJson.JsonValue json) {

        var profile = json.Get("gameProfile");
        // The old login id and gp id are read before Load(profile) overwrites PlayerInfo.
        string oldLoginID = PlayerInfo.GetInstance().LoginIdCatch;
        string loginID = profile.Get("userId").GetString();
        string oldgpID = PlayerInfo.GetInstance().GpId;

        PlayerInfo.GetInstance().Load(profile);

        string gpID = PlayerInfo.GetInstance().GpId;
        Debug.Log("!PlayerInfo.GetInstance().IsPlatformLogin~~~~~~~~~~~" + !PlayerInfo.GetInstance().IsPlatformLogin);
        Debug.Log("plyLoginIdCatch是：" + oldLoginID + "loginID是：" + loginID + "gpIDCur是：" + gpID + "gpID是：" + oldgpID);
        //【登陆云服务器第一次，cache有数据就删除用户csv表数据（cache数据删），没有数据就保存为cache】
        if (PlayerInfo.USER_LOGIN && oldLoginID == string.Empty && loginID != string.Empty && gpID == oldgpID)//游客账号第一次在云服务器登陆时
        {
            PlayerInfo.USER_LOGIN = false;
            string cacheurl = PlayerInfo.USER_DATA_CACHE_PATH + ".bjs";
            string cachePath = HTUtility.GetWritablePath(cacheurl);
            Debug.Log(cachePath + "文件存在否？" + File.Exists(cachePath));
            JsonValue cacheJson = HTUtility.ReadJsonFromFile(PlayerInfo.USER_DATA_CACHE_PATH);
            if(cacheJson !=null && !cacheJson.IsNull() && cacheJson.GetLength() !=0)
            {
                string cacheGpId = cacheJson.Get("gpId").GetString();
                Debug.Log("(cacheGPID == gpIDCur): " + (cacheGpId == gpID));
                // The cache is removed only if its stored gpId matches the current gp id.
                if (cacheGpId == gpID)//检验cache是不是本机的
                {
                    HTUtility.RemoveFile(cachePath);
                }
            }
            Debug.Log("文件删掉否？" + File.Exists(cachePath));
        }
        string path = PlayerInfo.USER_DATA_PATH + ".json";
        string writableP = HTUtility.GetWritablePath(path);
        Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~文件在哪里？" + File.Exists(writableP));
        // With no user id but a changed gp id, the user data file is copied to the cache path.
        if (loginID == string.Empty && gpID != oldgpID)
        {
            Debug.Log("我进来了！");
            JsonValue userJson = HTUtility.ReadJsonFromFile(PlayerInfo.USER_DATA_PATH);
            HTUtility.WriteJsonToFile(userJson, PlayerInfo.USER_DATA_CACHE_PATH);//游客身份之间切换->缓存原用户数据
        }
        writableP = HTUtility.GetWritablePath(PlayerInfo.USER_DATA_CACHE_PATH + ".json");
        Debug.Log(File.Exists(writableP) + "~~~~~~~~~~~~~~~~~~~~~~~~路径在哪里？" + writableP);
        // Cleared before use so later syncs skip SwitchLog.
        if (isBootFirsetSync_) {
            isBootFirsetSync_ = false;
            FinishNetSync();
        }
        
        // Every successful sync resets and reloads the local managers from the new profile.
        LevelDataLogManager.Instance().Clear();
        BaseDataManager.Instance().InitData();

        TaskManager.GetInstance().ProgressTask();

        TaskManager.GetInstance().GetLog().Download(false, null, null);
        TranscriptLogManager.GetInstance().LoadJson();
        // Called with null and then cleared, so it fires at most once per stored callback.
        if (loginSuccess_ != null) {
            loginSuccess_(null);
            loginSuccess_ = null;
        }
    }

    // 同步成功之后的回调
    void FinishNetSync() {
        SwitchLog();
    }

    void SwitchLog() {
        string logFilePattern = "*Log_.bjs";
        string postStr = ".bjs";
        // If the gp id is unchanged, nothing happens. If the old gp id was empty, unsuffixed logs
        // are renamed to carry the new id; otherwise the whole load and boot sync run again.
        if (preGpId_ != PlayerInfo.GetInstance().GpId) {
            if (string.IsNullOrEmpty(preGpId_)) {
                DirectoryInfo root = new DirectoryInfo( HTUtility.GetWritablePath(string.Empty) );
                foreach (var file in root.GetFiles(logFilePattern)) {
                    var fileName = file.Name;
                    var pIndex = fileName.LastIndexOf(".");
                    // Keeps the extension, including its dot.
                    string postName = fileName.Substring(pIndex);
                    int logIndex = fileName.IndexOf("Log_") + 4;
                    // Only names with nothing between "Log_" and the extension are renamed. For
                    // "TaskLog_.bjs", logIndex is 4+4=8, and 8 plus ".bjs" (4) equals the length
                    // of 12, so it becomes "TaskLog_<gpId>.bjs".
                    if((logIndex + postName.Length) != fileName.Length) {
                        continue;
                    }
                    string newFileName = fileName.Substring(0, logIndex) + PlayerInfo.GetInstance().GpId + postStr;
                    // An existing target is never overwritten.
                    if(File.Exists(HTUtility.GetWritablePath(newFileName))) {
                        continue;
                    }

                    // 重命名
                    string fileContent = HTUtility.ReadFile( HTUtility.GetWritablePath(fileName) );
				Debug.Log("最开始的文件路径到底是哪里：" + HTUtility.GetWritablePath(newFileName));
                    HTUtility.WriteFile(HTUtility.GetWritablePath(newFileName), fileContent);
                    // The old file is removed only after its content is written under the new
                    // name.
                    HTUtility.RemoveFile(HTUtility.GetWritablePath(fileName));
                    
                }
            }
            else {
                // Load runs FinishLoad again, which records the new gp id and sends another boot
                // sync.
                StartCoroutine(Load());
            }
        }
    }
}

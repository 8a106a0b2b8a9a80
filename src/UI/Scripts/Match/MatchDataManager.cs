/*
 * Keeps the match question bank in memory as a name-keyed dictionary, loaded lazily from a local
 * JSON file. CheckData sends the stored MD5 sign to the server; on a mismatch it asks the player,
 * and MatchDataDownload then fetches the bank, records the new sign, reloads the dictionary and
 * writes the file. CheckClientVersion uses the same command with no type field to confirm the
 * client may enter. The dialog handle dPanel_ is shared by these flows, so the download's success
 * handler closes the dialog that CheckData opened.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using MiniJson;

/// <summary>
/// 比赛游戏数据管理器
/// </summary>
public class MatchDataManager
{
    /// <summary>
    /// data的文件夹路径
    /// </summary>
    private const string MATCH_DATA_FONDER = "MatchFile";

    /// <summary>
    /// data的文件夹路径
    /// </summary>
    private const string MATCH_DATA_PATH = "MatchFile/MatchData";

    /// <summary>
    /// 比赛题库
    /// </summary>
    Dictionary<string,FourShortConfig> matchData_ = new Dictionary<string, FourShortConfig>();

    /// <summary>
    /// 对话框面板
    /// </summary>
    DialogBoxPanel dPanel_ = null;

    private MatchDataManager() { }

    private static MatchDataManager instance_ = null;
    public static MatchDataManager Instance()
    {
        if (instance_ == null)
        {
            instance_ = new MatchDataManager();
        }
        return instance_;
    }

    /// <summary>
    /// 获取比赛题库信息
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, FourShortConfig> GetMatchDict()
    {
        // Only an empty dictionary triggers a load, so after a successful load the file is not
        // read again until the data is replaced.
        if (matchData_.Count <= 0)
        {
            LoadMatchData();
        }
        return matchData_;
    }

    /// <summary>
    /// 添加题库数据
    /// </summary>
    /// <param name="json"></param>
    private void LoadMatchData(JsonValue json = null)
    {
        /* 如果json没有传值进来，就从本地获取。
         * 如果获取不到，提示参赛题库错误 
         */
        JsonValue jsonValue = json;

        // With no JSON argument the local file is read; a downloaded bank is passed in directly
        // instead.
        if (json == null)
            jsonValue = HTUtility.ReadJsonFromFile(MATCH_DATA_PATH);

        // A missing or unreadable file leaves the dictionary as it was and sends the player to the
        // main panel.
        if (jsonValue == null)
        {
            Debug.Log("参赛题库错误，请重新进入参赛页面！");
            RootIDCtrler.GoMainPanel();
            return;
        }

        // Cleared before filling so entries from an older bank don't survive; entries with the
        // same Name overwrite each other, so the last one wins.
        matchData_.Clear();
        for (int i = 0; i < jsonValue.GetLength(); i++)
        {
            FourShortConfig config = new FourShortConfig();
            config.Load(jsonValue.Get(i));
            matchData_[config.Name] = config;
        }
    }

    /// <summary>
    /// 发送数据校验
    /// </summary>
    /// <param name="successFun"></param>
    public void CheckData(NetCallbackFun.NetDelegate successFun = null)
    {
        SocketNetCommand socketNetCommand = new SocketNetCommand(SocketCommand.COMPETITION_IDIOM_LIB, delegate(JsonValue json)
        {
            Debug.Log("题库校验成功！" + JsonUtility.ToString(json));

            // The server sets flag when the sign sent in md5Sign differs from its own.
            bool flag = json.Get("flag").GetBoolean();

            //flag为true,md5码不一致，需要下载一份新的
            if (flag)
            {
                // Confirm starts the download, which closes this dialog only when the download
                // succeeds; cancel just closes it, and successFun is not called.
                dPanel_ =DialogBoxPanel.Create("题库不统一,是否更新题库?", "立即更新",
                     delegate
                     {
                         MatchDataDownload(successFun);
                     }, delegate
                     {
                         dPanel_.CloseBoxPanel();
                     });
            }
            else if (successFun != null) //flag为false,md5码一致
            {
                successFun(json);
            }
        },
        delegate(JsonValue json)
        {
            Debug.Log("题库校验失败！" + JsonUtility.ToString(json));
        });

        socketNetCommand.IsSendAgain = true;
        // type 0 asks for a sign comparison, while MatchDataDownload sends type 1 on the same
        // command to get the bank itself.
        socketNetCommand.Add("md5Sign", GameSettingManager.GetInstance().MatchDataMd5Sign);
        socketNetCommand.Add("type", 0);
        SocketManager.GetInstance().Send(socketNetCommand);
    }

    /// <summary>
    /// 下载题库
    /// </summary>
    /// <param name="successFun"></param>
    private void MatchDataDownload(NetCallbackFun.NetDelegate successFun = null)
    {
        SocketNetCommand socketNetCommand = new SocketNetCommand(SocketCommand.COMPETITION_IDIOM_LIB, delegate(JsonValue json)
        {
            dPanel_.CloseBoxPanel();

            Debug.Log("题库下载成功！" + JsonUtility.ToString(json));
            // The sign is stored before the bank is loaded and saved, so the next CheckData
            // compares against this download.
            string md5Sign = json.Get("md5Sign").GetString();
            JsonValue jValue = json.Get("idiomLibrarys");

            GameSettingManager.GetInstance().MatchDataMd5Sign = md5Sign;

            // Loaded into memory first, then written to the file so that GetMatchDict after a
            // restart reads the same data.
            this.LoadMatchData(jValue);
            this.SaveMatchData(jValue);

            if (successFun != null)
                successFun(json);
        },
        delegate(JsonValue json)
        {
            Debug.Log("题库下载失败！" + JsonUtility.ToString(json));
        });

        socketNetCommand.IsSendAgain = true;
        socketNetCommand.Add("type", 1);
        SocketManager.GetInstance().Send(socketNetCommand);
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    private void SaveMatchData(JsonValue json)
    {
        // The folder is created under the writable path before writing, since the data file lives
        // inside it.
        string dataFonderPath = HTUtility.GetWritablePath(MATCH_DATA_FONDER);
        if (!Directory.Exists(dataFonderPath))
        {
            Directory.CreateDirectory(dataFonderPath);
        }

        //调用HTUtility.WriteJsonToFile方法把下载的json保存到本地
        HTUtility.WriteJsonToFile(json, MATCH_DATA_PATH);
    }

    /// <summary>
    /// 发送客户端版本校验
    /// </summary>
    /// <param name="successFun"></param>
    public void CheckClientVersion(NetCallbackFun.NetDelegate successFun = null)
    {
        SocketNetCommand socketNetCommand = new SocketNetCommand(SocketCommand.COMPETITION_IDIOM_LIB, delegate(JsonValue json)
        {
            Debug.Log("版本校验成功！" + JsonUtility.ToString(json));

            bool flag = json.Get("flag").GetBoolean();

            // Here flag false means the client version is too old; the player sees a dialog and
            // successFun is skipped.
            if (!flag)
            {
                dPanel_ = DialogBoxPanel.Create("版本过旧无法参赛,是否更新?", "立即更新",
                     delegate
                     {
                     }, delegate
                     {
                         dPanel_.CloseBoxPanel();
                     });
            }
             else if (successFun != null)
                    successFun(json);
        },
        delegate(JsonValue json)
        {
            Debug.Log("版本校验失败！" + JsonUtility.ToString(json));
        });

        socketNetCommand.IsSendAgain = true;
        socketNetCommand.Add("os", QQSDK.CurEnvirType.ToString());
        // Sends the current environment type as text along with a fixed version code.
        socketNetCommand.Add("versionCode", 1);
        SocketManager.GetInstance().Send(socketNetCommand);
    }
}

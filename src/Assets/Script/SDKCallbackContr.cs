/*
 * Entry point through which the native SDK reports results to Unity as JSON strings. Callers
 * register delegates in two dictionaries keyed by command string, and ProgressCallback routes each
 * message by its command and its sc status. Success hands the root node to the success delegate.
 * Error and Cancel both hand the root string to the error delegate, and any other status is
 * ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJson;

/// <summary>
/// 第三方SDK直接调用Unity的回调类
/// </summary>
public class SDKCallbackContr : MonoBehaviour
{
    public delegate void SuccessDelegate(JsonValue json);
    public delegate void ErrorDelegate(string error);
    public enum CommandCode
    {
        /// <summary>
        /// 平台登录
        /// </summary>
        Login,

        /// <summary>
        /// 注销
        /// </summary>
        Logout,

        /// <summary>
        /// 用户信息查询
        /// </summary>
        UserInfo,

        /// <summary>
        /// QQ分享应用
        /// </summary>
        QQShareApp,

        /// <summary>
        /// QQ分享内容
        /// </summary>
        QQShareContent,

        /// <summary>
        /// QQ空间
        /// </summary>
        QzoneShare,

        /// <summary>
        /// 腾讯微博
        /// </summary>
        QWeiboShare,

        /// <summary>
        /// 微信朋友圈
        /// </summary>
        WechatTimeline,

        /// <summary>
        /// 微信朋友
        /// </summary>
        WechatFriend,

        /// <summary>
        /// 微信邀请朋友圈
        /// </summary>
        WechatInviteTimeline,

        /// <summary>
        /// 微信邀请朋友
        /// </summary>
        WechatInviteFriend,

        /// <summary>
        /// 广告
        /// </summary>
        ShowAD,

        /// <summary>
        /// 支付完成
        /// </summary>
        PayComplete,

        /// <summary>
        /// 评论
        /// </summary>
        Appraise,

        /// <summary>
        /// 取得最新版本
        /// </summary>
        GetBundleVersion,
    }

    /// <summary>
    /// Assigned in Awake; Instance returns null before then.
    /// </summary>
    private static SDKCallbackContr instance_;
    private Dictionary<string, SuccessDelegate> successDict_ = new Dictionary<string, SuccessDelegate>();
    private Dictionary<string, ErrorDelegate> errorDict_ = new Dictionary<string, ErrorDelegate>();
    private static Dictionary<string, int> gg;

    /// <summary>
    /// Name of the method that receives SDK messages, matching ProgressCallback.
    /// </summary>
    public static string NAME_CALLBACK = "ProgressCallback";

    public static SDKCallbackContr Instance()
    {
        return instance_;
    }

    void Awake()
    {
        instance_ = this;
    }

    /// <summary>
    /// Returns the live dictionary, so callers register or replace handlers on it directly.
    /// </summary>
    public Dictionary<string, SuccessDelegate> GetSuccessDict()
    {
        return this.successDict_;
    }

    public Dictionary<string, ErrorDelegate> GetErrorDict()
    {
        return this.errorDict_;
    }

    /// <summary>
    /// Example: {"command":"Login","sc":"Success","root":{...}} calls successDict_["Login"] with
    /// the root object. A command with no registered or null delegate is dropped.
    /// </summary>
    public void ProgressCallback(string strJson)
    {
        //触发回调
        Debug.Log("[SDK Callback]" + strJson);
        JsonValue json = MiniJson.JsonUtility.ToObject(strJson);
        string command = json.Get("command").GetString();
        string sc = json.Get("sc").GetString();
        SuccessDelegate successFunc = null;
        ErrorDelegate errorFunc = null;
        switch (sc)
        {
            case "Success":
                JsonValue nodeJson = json.Get("root");
                if (this.successDict_.TryGetValue(command, out successFunc) && successFunc != null)
                {
                    successFunc(nodeJson);
                }
                break;
            case "Error":
                string error = json.Get("root").GetString();
                if (this.errorDict_.TryGetValue(command, out errorFunc) && errorFunc != null)
                {
                    errorFunc(error);
                }
                break;
            // Cancel is reported through the error delegate like Error, so handlers cannot tell
            // the two apart by entry point.
            case "Cancel":
                string cancel = json.Get("root").GetString();
                if (this.errorDict_.TryGetValue(command, out errorFunc) && errorFunc != null)
                {
                    errorFunc(cancel);
                }
                break;
            default:
                break;
        }
    }
}

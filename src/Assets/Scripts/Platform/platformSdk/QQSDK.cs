/*
 * Base facade for login, user info, rating and social sharing. Each feature has a public overload
 * that takes success and error delegates, stores them in dictionaries obtained from
 * SDKCallbackContr under the CommandCode's name, and then calls the virtual overload without them.
 * A subclass such as QQAndroidSDK overrides the virtual one to reach native code. The base version
 * instead calls DisposLocalCommand, which looks up a canned JSON reply from QQSDKLocalReflect and
 * feeds it to SDKCallbackContr.ProgressCallback, so the callbacks can fire without a native SDK.
 * In the base, Appraise and GetBundleVersion only log.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJson;

public class QQSDK : SDK
{
    /// <summary>
    /// Lists the runtime environments that CurEnvirType can record.
    /// </summary>
    public enum EnvirType { unity, android, ios}
        
    /// <summary>
    /// The dictionaries are taken from SDKCallbackContr's instance when this object is constructed.
    /// </summary>
    private Dictionary<string, SDKCallbackContr.SuccessDelegate> successDict_ = 
			SDKCallbackContr.Instance().GetSuccessDict();
			
	private Dictionary<string, SDKCallbackContr.ErrorDelegate> errorDict_ = 
			SDKCallbackContr.Instance().GetErrorDict();
	
	/// <summary>
	/// QQSDKHelper switches this to android on Android; elsewhere it keeps its unity default, even
	/// on iOS.
	/// </summary>
	public static EnvirType CurEnvirType = EnvirType.unity;
	
	public static QQSDK GetInstance() {
		// Casts the instance inherited from SDK; it is null before any SDK exists, and the cast
		// throws if that instance is not a QQSDK.
		return (QQSDK)instance_;
	}
	
	/// <summary>
    /// 检测可能如何响应此回调
    /// </summary>
    /// <param name='commandCode'>
    /// Command code.
    /// </param>
	public void DisposLocalCommand(SDKCallbackContr.CommandCode commandCode){
		// The lookup key is the enum member's name; for example, CommandCode.Login gives "Login".
		string jsonStr = QQSDKLocalReflect.GetInstance().GetCommandLocal(commandCode.ToString());
		// A null or empty result means no local reply is configured, so nothing is passed on.
		if(! string.IsNullOrEmpty(jsonStr)){
			SDKCallbackContr.Instance().ProgressCallback(jsonStr);
		}
	}
	
	/// <summary>
	/// 退出游戏时调用
	/// </summary>
	public override void Quit(){
Debug.Log("[QQSDK Base]Quit");
	}
	
	/// <summary>
	/// 设置sdk回调接口的类名
	/// </summary>
	public virtual void SetGameObject(string gameObjectName){
Debug.Log("[QQSDK Base]SetGameObject");
	}
	
	public virtual void SetDebugMode(bool isDebugMode, bool isShowDialog){
Debug.Log("[QQSDK Base]SetDebugMode");
	}
	
	/// <summary>
    /// 登录
    /// </summary>
	public void DoLogin(bool value, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc){
		// Keyed assignment replaces earlier delegates, so a second login request made before the
		// first reply leaves only the second pair registered.
		successDict_[SDKCallbackContr.CommandCode.Login.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.Login.ToString()] = errorFunc;
		
		// Virtual dispatch: on QQAndroidSDK this reaches the native DoLogin; on the base it
		// replays the local Login reply.
		DoLogin(value);
	}
	
	/// <summary>
	/// 自动登录游戏
	/// </summary>
	public virtual void DoLogin(bool value){
Debug.Log("[QQSDK Base]DoLogin");
		DisposLocalCommand(SDKCallbackContr.CommandCode.Login);
	}
	
	/// <summary>
	/// 退出登录
	/// </summary>
	public void DoLogout(bool value, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc){
		successDict_[SDKCallbackContr.CommandCode.Logout.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.Logout.ToString()] = errorFunc;
		
		DoLogout(value);
	}
	
	/// <summary>
	/// 退出登录
	/// </summary>
	public virtual void DoLogout(bool value){
Debug.Log("[QQSDK Base]DoLogout");
		DisposLocalCommand(SDKCallbackContr.CommandCode.Logout);
	}
	
	/// <summary>
	/// 应用内评价
	/// </summary>
	public void Appraise(SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc){
Debug.Log("[QQSDK Base]Appraise ~~~~~~");
		successDict_[SDKCallbackContr.CommandCode.Appraise.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.Appraise.ToString()] = errorFunc;
		
		// The base Appraise dispatches no local reply, so the delegates stored above get nothing
		// from the base path.
		Appraise();
	}
	
	/// <summary>
	/// 应用内评价
	/// </summary>
	public virtual void Appraise(){
Debug.Log("[QQSDK Base]Appraise");
	}
	
	/// <summary>
	/// 获取登陆玩家信息 
	/// 1：qq登陆游戏时 返回昵称、头像、等级
	/// 2:微博登陆游戏时，返回昵称、头像
	/// 3:微信登陆时，返回昵称、头像、城市
	/// </summary>
	public void GetUserInfo(SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc){
		successDict_[SDKCallbackContr.CommandCode.UserInfo.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.UserInfo.ToString()] = errorFunc;
		
		// With a local config, ProgressCallback is called synchronously here, before this method
		// returns.
		GetUserInfo();
	}
	
	/// <summary>
	/// 获取登陆玩家信息 
	/// 1：qq登陆游戏时 返回昵称、头像、等级
	/// 2:微博登陆游戏时，返回昵称、头像
	/// 3:微信登陆时，返回昵称、头像、城市
	/// </summary>
	public virtual void GetUserInfo(){
Debug.Log("[QQSDK Base]GetUserInfo");
		DisposLocalCommand(SDKCallbackContr.CommandCode.UserInfo);
	}
	
	/// <summary>
    /// 分享创建应用的入口
    /// </summary>
	public void QQShareApp(string strJson, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc){
		// Each sharing feature uses its own CommandCode key, so callbacks for different share
		// targets do not overwrite one another.
		successDict_[SDKCallbackContr.CommandCode.QQShareApp.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.QQShareApp.ToString()] = errorFunc;
		
		QQShareApp(strJson);
	}
	
	/// <summary>
    /// 分享创建应用的入口
    /// </summary>
	public virtual void QQShareApp(string strJson){
Debug.Log("[QQSDK Base]QQShareApp");
		// The base version does not forward strJson; the local reply depends only on the command
		// name.
		DisposLocalCommand(SDKCallbackContr.CommandCode.QQShareApp);
	}
	
	/// <summary>
    /// character_limit = 140 分享纯文本分享功能
    /// </summary>
	public void QQShareContent(string strJson, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc){
		successDict_[SDKCallbackContr.CommandCode.QQShareContent.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.QQShareContent.ToString()] = errorFunc;
		
		QQShareContent(strJson);
	}
	
	/// <summary>
    /// character_limit = 140 分享纯文本分享功能
    /// </summary>
	public virtual void QQShareContent(string strJson){
Debug.Log("[QQSDK Base]QQShareContent");
		DisposLocalCommand(SDKCallbackContr.CommandCode.QQShareContent);
	}
	
	/// <summary>
    /// 分享应用上空间功能
    /// </summary>
	public void QzoneShare(string strJson, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc){
		successDict_[SDKCallbackContr.CommandCode.QzoneShare.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.QzoneShare.ToString()] = errorFunc;
		
		QzoneShare(strJson);
	}
	
	/// <summary>
    /// 分享应用上空间功能
    /// </summary>
	public virtual void QzoneShare(string strJson){
Debug.Log("[QQSDK Base]QzoneShare");
		DisposLocalCommand(SDKCallbackContr.CommandCode.QzoneShare);
	}
	
	/// <summary>
    /// character_limit = 140 分享微博功能 一期上限为140 图片放到这里无法显示
    /// </summary>
	public void QWeiboShare(string strJson, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc){
		// Follows the same store-then-dispatch pattern; the 140-character limit named in the
		// summary is not checked in this class.
		successDict_[SDKCallbackContr.CommandCode.QWeiboShare.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.QWeiboShare.ToString()] = errorFunc;
		
		QWeiboShare(strJson);
	}
	
	/// <summary>
    /// character_limit = 140 分享微博功能 一期上限为140 图片放到这里无法显示
    /// </summary>
	public virtual void QWeiboShare(string strJson){
Debug.Log("[QQSDK Base]QWeiboShare");
		DisposLocalCommand(SDKCallbackContr.CommandCode.QWeiboShare);
	}
	
	/// <summary>
    /// 分享微信朋友圈功能
    /// </summary>
	public void WechatTimeline(string strJson, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc){
		successDict_[SDKCallbackContr.CommandCode.WechatTimeline.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.WechatTimeline.ToString()] = errorFunc;
		
		WechatTimeline(strJson);
	}
	
	/// <summary>
    /// 分享微信朋友圈功能
    /// </summary>
	public virtual void WechatTimeline(string strJson){
Debug.Log("[QQSDK Base]WechatTimeline");
		DisposLocalCommand(SDKCallbackContr.CommandCode.WechatTimeline);
	}
	
	/// <summary>
    /// 微信分享好友功能
    /// </summary>
	public void WechatFriend(string strJson, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc){
		successDict_[SDKCallbackContr.CommandCode.WechatFriend.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.WechatFriend.ToString()] = errorFunc;
		
		WechatFriend(strJson);
	}
	
	/// <summary>
    /// 微信分享好友功能
    /// </summary>
	public virtual void WechatFriend(string strJson){
Debug.Log("[QQSDK Base]WechatFriend");
		DisposLocalCommand(SDKCallbackContr.CommandCode.WechatFriend);
	}
	
	/// <summary>
    /// 分享微信朋友圈功能
    /// </summary>
	public void WechatInviteTimeline(string strJson, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc){
		// The invite variants have keys distinct from WechatTimeline and WechatFriend, so their
		// callbacks are kept apart from the plain Wechat shares.
		successDict_[SDKCallbackContr.CommandCode.WechatInviteTimeline.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.WechatInviteTimeline.ToString()] = errorFunc;
		
		WechatInviteTimeline(strJson);
	}
	
	/// <summary>
    /// 分享微信朋友圈功能
    /// </summary>
	public virtual void WechatInviteTimeline(string strJson){
Debug.Log("[QQSDK Base]WechatInviteTimeline");
		DisposLocalCommand(SDKCallbackContr.CommandCode.WechatInviteTimeline);
	}
	
	/// <summary>
    /// 微信分享好友功能
    /// </summary>
	public void WechatInviteFriend(string strJson, SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc){
		successDict_[SDKCallbackContr.CommandCode.WechatInviteFriend.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.WechatInviteFriend.ToString()] = errorFunc;
		
		WechatInviteFriend(strJson);
	}
	
	/// <summary>
    /// 微信分享好友功能
    /// </summary>
	public virtual void WechatInviteFriend(string strJson){
Debug.Log("[QQSDK Base]WechatInviteFriend");
		DisposLocalCommand(SDKCallbackContr.CommandCode.WechatInviteFriend);
	}
	
	public void GetBundleVersion(SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc){
		  Debug.Log("[QQSDK Base]GetBundleVersion ~~~~~~");
		  // Registered the same way; PlatformSpecificContr.SetversionCode uses this to read a
		  // bundleVersion field.
		  successDict_[SDKCallbackContr.CommandCode.GetBundleVersion.ToString()] = func;
		  errorDict_[SDKCallbackContr.CommandCode.GetBundleVersion.ToString()] = errorFunc;
		  GetBundleVersion();
	}
	
	/// <summary>
	/// The base only logs and QQAndroidSDK does not override it, so neither dispatches a reply for
	/// GetBundleVersion.
	/// </summary>
	public virtual void GetBundleVersion(){
		Debug.Log("[QQSDK Base]GetBundleVersion");
	}
}

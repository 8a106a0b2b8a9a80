/*
 * Android implementation of QQSDK. Every feature override logs and calls the same-named method on
 * the Java activity object, passing the JSON string through unchanged, while SetGameObject and
 * SetDebugMode go to static methods of the activity class. The class and object are static fields
 * filled by the constructor, so the static Call helpers only work after an instance exists. Unlike
 * the base, Appraise here reaches native code instead of only logging.
 */
using UnityEngine;
using MiniJson;

public class QQAndroidSDK : QQSDK
{
	private static AndroidJavaClass sdkClass_=null;
	private static AndroidJavaObject sdkObj_;
		
	/// <summary>
	/// The object array is passed as the Java argument list, one entry per parameter.
	/// </summary>
	public static void Call(string method, object[] args){
		sdkObj_.Call(method, args);
	}
	
	public static void Call(string method){
		sdkObj_.Call(method);
	}
	
	public static void Call(string method, string val){
		sdkObj_.Call(method, val);
	}

	public static void Call(string method, bool val){
		sdkObj_.Call(method, val);
	}	
	
	/// <summary>
	/// The Java method must return a string; its result replaces the empty default.
	/// </summary>
	public static string StringCall(string method){
			string result = string.Empty;
			result = sdkObj_.Call<string>(method);
		return result;
	}
	
	/// <summary>
	/// The Java method must return a boolean; false is only an initial value.
	/// </summary>
	public static bool BoolCall(string method){
		bool result = false;
		result = sdkObj_.Call<bool>(method);
		return result;
	}

	/// <summary>
	/// Reassigns the static fields, so each new instance rebinds every instance and the static
	/// helpers to the current activity.
	/// </summary>
	public QQAndroidSDK() {
		sdkClass_ = new AndroidJavaClass ("com.evvivio.pocketidom.UnityPlayerNativeActivity");
		sdkObj_ = sdkClass_.GetStatic<AndroidJavaObject>("mActivity");
	}
	
	public override void Quit(){
		sdkObj_.Call("onDestroy");
	}
	
	/// <summary>
	/// 设置sdk回调接口的类名
	/// </summary>
	public override void SetGameObject(string gameObjectName){
Debug.Log("[QQSDK Android]SetGameObject");
		// Passes the callback object name together with SDKCallbackContr.NAME_CALLBACK to the Java
		// side.
		sdkClass_.CallStatic("SetGameObject", gameObjectName, SDKCallbackContr.NAME_CALLBACK);
	}
	
	public override void SetDebugMode(bool isDebugMode, bool isShowDialog){
Debug.Log("[QQSDK Android]SetDebugMode");
		sdkClass_.CallStatic("SetDebugMode", isDebugMode, isShowDialog);
	}
	
	public override void DoLogin(bool value){
Debug.Log("[QQSDK Android]DoLogin");
		Call("DoLogin", value);
	}
	
	public override void DoLogout(bool value){
Debug.Log("[QQSDK Android]DoLogout");
		Call("DoLogout", value);
	}
	
	public override void Appraise(){
Debug.Log("[QQSDK Android]Appraise");
		Call("Appraise");
	}
	
	public override void GetUserInfo(){
Debug.Log("[QQSDK Android]GetUserInfo");
		Call("GetUserInfo");
	}
	
	public override void QQShareApp(string strJson){
Debug.Log("[QQSDK Android]QQShareApp");
		Call("QQShareApp", strJson);
	}
	
	public override void QQShareContent(string strJson){
Debug.Log("[QQSDK Android]QQShareContent");
		Call("QQShareContent", strJson);
	}
	
	public override void QzoneShare(string strJson){
Debug.Log("[QQSDK Android]QzoneShare");
		Call("QzoneShare", strJson);
	}
	
	public override void QWeiboShare(string strJson){
Debug.Log("[QQSDK Android]QWeiboShare");
		Call("QWeiboShare", strJson);
	}
	
	public override void WechatTimeline(string strJson){
Debug.Log("[QQSDK Android]WechatTimeline");
		Call("WechatTimeline", strJson);
	}
	
	public override void WechatFriend(string strJson){
Debug.Log("[QQSDK Android]WechatFriend");
		Call("WechatFriend", strJson);
	}
	
	public override void WechatInviteTimeline(string strJson){
Debug.Log("[QQSDK Android]WechatInviteTimeline");
		Call("WechatInviteTimeline", strJson);
	}
	
	public override void WechatInviteFriend(string strJson){
Debug.Log("[QQSDK Android]WechatInviteFriend");
		Call("WechatInviteFriend", strJson);
	}
}

/*
 * Lazy singleton whose construction sends a SHARE_ON_OFF socket request carrying the OS name and a
 * version code, then sets the share and ad switches from the reply. A true flag sets both ShareOff
 * and AdShowOff to false. Until a reply arrives, ShareOff is false and AdShowOff is true.
 * SetversionCode is a variant that first asks QQSDK for the bundle version and sends the request
 * whether that lookup succeeds or fails.
 */
using UnityEngine;
using MiniJson;

public class PlatformSpecificContr
{
	private static NetCallbackFun.NetDelegate md;
	private string os_ = "android";
	private bool shareOff_;
	private bool adShowOff_;
	private int versionCode_;
	
	private PlatformSpecificContr(){
		Init();
	}
	
	private static PlatformSpecificContr instance_ = null;
	public static PlatformSpecificContr Instance(){
		if(instance_ == null){
			instance_ = new PlatformSpecificContr();
		}
		return instance_;
	}
	
	public bool ShareOff{
		get{
			return shareOff_;
		}
	}
	
	public bool AdShowOff{
		get{
			return adShowOff_;
		}
	}
	
	private void Init(){
Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~[PlatformSpecificContr Setting]");
		os_ = "android";
		adShowOff_ = true;
		versionCode_ = 20;
		SetShareOff();
	}
	
	private void SetversionCode(){
		QQSDK.GetInstance().GetBundleVersion((JsonValue json) => {
			Debug.Log("获取版本号成功：" + JsonUtility.ToString(json));
			string bundleVersion = json.Get("bundleVersion").GetString();
			// A bundleVersion that is not a plain integer makes int.Parse throw here, so
			// SetShareOff is skipped.
			versionCode_ = int.Parse(bundleVersion);
			SetShareOff();
		}, (string jsonStr) => {
			Debug.Log("获取版本号失败：" + jsonStr);
			SetShareOff();
		});
	}
	
	private void SetShareOff(){
		SocketNetCommand cmd = new SocketNetCommand(NetProtocol.SHARE_ON_OFF,
		                                            new NetCallbackFun.NetDelegate((JsonValue json) => {
														bool result = json.Get("flag").GetBoolean();
														shareOff_ = !result;
														adShowOff_ = !result;
														Debug.Log("社交功能设置成功：" + JsonUtility.ToString(json));
													}), new NetCallbackFun.NetDelegate( (JsonValue json)=> {
														// On failure both switches keep their current
														// values.
														Debug.Log("社交功能设置失败："+ JsonUtility.ToString(json));
													}));
		cmd.IsSendAgain = false; 
		cmd.Add("os", os_);
		cmd.Add("versionCode", versionCode_);
		SocketManager.GetInstance().Send(cmd);
	}
}

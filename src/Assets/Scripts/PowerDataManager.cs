/*
 * Lazy singleton that caches stamina counts and remaining times per type from the server.
 * SendPhysical stores the two callbacks and sends DEKARONS_PHYSICAL_NUM with the player's gpId.
 * SetPhysical rebuilds the cache from the reply's redHeartList and calls the success callback,
 * while a failure calls the fail callback. Callbacks live in single fields, so a new request
 * replaces the callbacks of one still pending.
 */
using System.Collections.Generic;
using MiniJson;

public class PowerDataManager
{
	public delegate void CallBackFun();
	private CallBackFun callBack_;
	private CallBackFun failSend_;
	
	Dictionary<string,PowerInfo> physicalInfoMap_ = new Dictionary<string, PowerInfo>();
	
	private static PowerDataManager instance_ = null;
	public PowerDataManager(){
		
	}
	public static PowerDataManager GetInstance(){
		if(instance_ == null)
		{
			instance_ = new PowerDataManager();
			
		}
		return instance_;
	}
	
	public CallBackFun CallBack{
		set{
			callBack_ = value;
		}
	}
	
	public CallBackFun FailSend{
		set{
			failSend_ = value;
		}
	}
	
	/// <summary>
	/// 请求体力
	/// </summary>
	public void SendPhysical(CallBackFun callFun, CallBackFun failSend){
		callBack_ = callFun;
		failSend_ = failSend;
		SocketNetCommand cmd = new SocketNetCommand( NetProtocol.DEKARONS_PHYSICAL_NUM,
		                                            new NetCallbackFun(SetPhysical), new NetCallbackFun(SendPhysicalFail));
		cmd.Add("gpId", PlayerInfo.GetInstance().GpId);
		SocketManager.GetInstance().Send(cmd);
	}
	
	/// <summary>
	/// 设置体力
	/// </summary>
	/// <param name='json'>
	/// Json.
	/// </param>
	public void SetPhysical(MiniJson.JsonValue json){
		// Clearing first means a type missing from the new reply is dropped, not left stale.
		physicalInfoMap_.Clear();
		MiniJson.JsonValue heartList = json.Get("redHeartList");
		for(int i=0; i<heartList.GetLength(); i++){
			JsonValue temp = heartList.Get(i);
			string type = temp.Get("type").GetString();
			int count = temp.Get("count").GetInt();
			int remainTime = temp.Get("remainTime").GetInt();
			PowerInfo pi = new PowerInfo(count, remainTime);
			// A repeated type in the list overwrites the earlier entry.
			physicalInfoMap_[type] = pi;
		}
		
		if(callBack_ != null){
			callBack_();
		}
	}
	
	private void SendPhysicalFail(JsonValue json)
	{
		if(failSend_ != null)
		{
			failSend_();
		}
	}
	
	/// <summary>
	/// 获得体力info
	/// </summary>
	/// <param name='key'>
	/// Key.
	/// </param>
	public PowerInfo GetPhysicalInfoForKey(string key){
		// Unknown or not yet loaded types read as count 0, remainTime 0.
		PowerInfo pi = new PowerInfo(0,0);
		if(physicalInfoMap_.ContainsKey(key)){
			pi = physicalInfoMap_[key];
		}
		return pi;
	}
}


/// <summary>
/// This is a struct, so callers get a copy, and changing it does not alter the cache.
/// </summary>
public struct PowerInfo{
	public int count;
	public int remainTime;
	public PowerInfo(int count, int remainTime){
		this.count = count;
		this.remainTime = remainTime;
	}
}

/*
 * Base payment facade. The constructor stores each new object in instance_, so Instance returns
 * the most recently constructed PaymentSDK or subclass, and it creates a base one only if none
 * exists. The callback overload of Payment records the success and error delegates under the
 * PayComplete command name, then dispatches to the virtual Payment, which subclasses replace with
 * a native call.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJson;

public class PaymentSDK{
	
	protected int paymentType_;
	
	private Dictionary<string, SDKCallbackContr.SuccessDelegate> successDict_ = 
			SDKCallbackContr.Instance().GetSuccessDict();
			
	private Dictionary<string, SDKCallbackContr.ErrorDelegate> errorDict_ = 
			SDKCallbackContr.Instance().GetErrorDict();
	
	protected static PaymentSDK instance_ = null;
	public static PaymentSDK Instance(){
		if(instance_ == null){
			instance_ = new PaymentSDK();
		}
		return instance_;
	}
	
	public PaymentSDK() {
		instance_ = this;
	}
	
	public int PaymentType{
		get{
			return paymentType_;
		}
	}
	
	/// <summary>
	/// 退出游戏时调用
	/// </summary>
	public virtual void Quit(){
Debug.Log("[PaymentSDK Base]Quit");
	}
	
	/// <summary>
	/// 设置sdk回调接口的类名
	/// </summary>
	public virtual void SetGameObject(string gameObjectName){
Debug.Log("[PaymentSDK Base]SetGameObject");
	
	}
	
	public virtual void SetDebugMode(bool isDebugMode, bool isShowDialog){
Debug.Log("[PaymentSDK Base]SetDebugMode");
		
	}
	
	public void Payment(string gpid, string username, string tradeID, float price, int diamondNum, int alias, string description, 
			SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc){
Debug.Log("[PaymentSDK Base]Payment");
		// Assignment by key replaces any earlier pair, so only the latest payment's callbacks are
		// kept.
		successDict_[SDKCallbackContr.CommandCode.PayComplete.ToString()] = func;
        errorDict_[SDKCallbackContr.CommandCode.PayComplete.ToString()] = errorFunc;
        
		Payment(gpid, username, tradeID, price, diamondNum, alias, description);
    }
	
    public virtual void Payment(string gpid, string username, string tradeID, float price, int diamondNum, int alias, string description)
    {
Debug.Log("[PaymentSDK Base]virtual  Payment");
		// Without a native SDK, this replays a locally configured PayComplete reply through QQSDK,
		// if one exists.
		QQSDK.GetInstance().DisposLocalCommand(SDKCallbackContr.CommandCode.PayComplete);
    }
}

/*
 * Android payment backend that hands purchases to the Java activity object read from the static
 * mActivity field. Payment packs the order into a JSON object and passes its string to
 * StartBuyItem. Constructing it also makes it PaymentSDK's shared instance, through the base
 * constructor.
 */
using UnityEngine;
using MiniJson;

public class AndroidPaymentSDK : PaymentSDK{
	private AndroidJavaClass sdkClass_;
	private AndroidJavaObject sdkObj_;
	
	public AndroidPaymentSDK(){
		LoginType type = BuildSDKType.Instance().SDKType;
	 	// kingnet maps to 1 and qihoo to 3; any other login type leaves paymentType_ at its
	 	// default 0.
	 	if(type == LoginType.kingnet){
			paymentType_ = 1;
		}else if(type == LoginType.qihoo){
			paymentType_ = 3;
		}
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
		sdkClass_.CallStatic("SetGameObject", gameObjectName, SDKCallbackContr.NAME_CALLBACK);
	}
	
	/// <summary>
	/// 发起支付
	/// </summary>
    public override void Payment(string gpid, string username, string tradeID, float price, int diamondNum, int alias, string description)
    {
Debug.Log("[PaymentSDK]Payment");
		bool isSMS = BuildSDKType.Instance().IsSMS;
		JsonValue map = JsonValue.Object();
        map.Add("appUserId", gpid);
        map.Add("appUserName", username);
        map.Add("tradeNo", tradeID);
        map.Add("price", price);
        map.Add("diamondNum", diamondNum);
		// Alias and description are added only when the build is SMS.
		if(isSMS){
	        map.Add("payAlias", alias);
	        map.Add("payDesc", description);
		}
		sdkObj_.Call("StartBuyItem", JsonUtility.ToString(map));
    }
}

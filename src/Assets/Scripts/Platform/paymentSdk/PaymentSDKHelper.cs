/*
 * At Start, builds the Android payment backend on Android and the base one elsewhere, then
 * registers this GameObject's name for SDK callbacks.
 */
using UnityEngine;

/// <summary>
/// 初始化等支付操作支持
/// </summary>
public class PaymentSDKHelper : MonoBehaviour{
	void Start(){
		PaymentSDK sdk = new PaymentSDK();
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
		else if(Application.platform == RuntimePlatform.Android){
			//安卓调用
			sdk = new AndroidPaymentSDK();
		}
        else
        {
			
		}
		
		sdk.SetGameObject(gameObject.name);
		sdk.SetDebugMode(true, false);
	}
}

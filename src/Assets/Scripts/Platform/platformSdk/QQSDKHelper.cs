/*
 * At Start, builds the Android QQSDK on Android and marks CurEnvirType. Elsewhere it builds the
 * base one and loads local replies, except on iOS, which keeps the base without loading them. It
 * then registers for callbacks and creates PlatformSpecificContr, which sends its share request.
 */
using UnityEngine;
using System.Collections;
using MiniJson;

public class QQSDKHelper : MonoBehaviour {
	void Start () {
		 QQSDK sdk = new QQSDK();
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
		else if(Application.platform == RuntimePlatform.Android){
			//安卓调用
			sdk = new QQAndroidSDK();
			QQSDK.CurEnvirType = QQSDK.EnvirType.android;
		}
        else
        {
			//为unity时
			QQSDKLocalReflect.GetInstance().LoadConfig();
		}
		
		sdk.SetGameObject(gameObject.name);
		sdk.SetDebugMode(true, false);
	
		PlatformSpecificContr.Instance();
	}
	
	IEnumerator DelayLogin(){
		yield return new WaitForSeconds(3f);
		
		QQSDK.GetInstance().DoLogin(true);
	}
}

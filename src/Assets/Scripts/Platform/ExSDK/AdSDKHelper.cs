/*
 * At Start, picks AndroidAdSDK on Android or the base AdSDK elsewhere, with the last one created
 * becoming AdSDK.Instance(), then passes it this GameObject's name and turns on debug mode.
 */
using UnityEngine;

public class AdSDKHelper : MonoBehaviour {
	
	public const int FULL_SHOW_NUM = 8;
	
	// Use this for initialization
	void Start ()
	{
		AdSDK sdk = new AdSDK();
		if(Application.platform == RuntimePlatform.Android)
		{
			sdk = new AndroidAdSDK();
		}
	    sdk.SetGameObject(base.gameObject.name);
		sdk.SetDebugMode(true,false);
	}
}

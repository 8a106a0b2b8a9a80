/*
 * Android implementation that forwards each ad request to the Java activity read from the static
 * mActivity field of the named Java class. Cover and banner ads are skipped when the player has
 * bought coins or PlatformSpecificContr has ads switched off. Video and point ads are always
 * forwarded. SetGameObject hands the Java class both the GameObject name and
 * SDKCallbackContr.NAME_CALLBACK.
 */
using UnityEngine;

public class AndroidAdSDK : AdSDK
{
	//用于获得android的java代码相像
	private AndroidJavaClass sdkClass_;
	private AndroidJavaObject sdkObj_;
	
	public AndroidAdSDK()
	{
		sdkClass_ = new AndroidJavaClass("com.evvivio.pocketidom.UnityPlayerNativeActivity");
		sdkObj_ = sdkClass_.GetStatic<AndroidJavaObject>("mActivity");
	}
	
	public override void Quit()
	{
		sdkObj_.Call("onDestroy");
	}
	
	public override void SetGameObject(string gameObjectName)
	{
		sdkClass_.CallStatic("SetGameObject",gameObjectName,SDKCallbackContr.NAME_CALLBACK);
	}
	
	public override void ShowCoverAD(int postInt)
	{
		// force bypasses both checks for this one call.
		if(!this.force)
		{
			if(PlayerInfo.GetInstance().IsHasBuyCoin)
			{
				return;
			}
			if(PlatformSpecificContr.Instance().AdShowOff)
			{
				return;
			}
		}
		// Cleared at once so the next cover ad is filtered again.
		this.force = false;
		Debug.Log("[AndroidAdSDK] + ShowCoverAD");
		// Any banner is closed before the cover ad plays.
		this.CloseBannerAd ();
		sdkObj_.Call("PlayCoverAD");
	}
	
	public override void ShowBannerAD (int postInt)
	{
		if(PlayerInfo.GetInstance().IsHasBuyCoin)
		{
			return;
		}
		if(PlatformSpecificContr.Instance().AdShowOff)
		{
			return;
		}
		Debug.Log("[AndroidAdSDK] + ShowBannerAD" + postInt);
		sdkObj_.Call("ShowBannerAd", postInt);
	}
	public override void CloseBannerAd()
	{
		Debug.Log("[AndroidAdSDK]CloseBannerAd");
		sdkObj_.Call("CloseBannerAd");
	}
	public override void ShowVideoAD(int postInt)
	{
		Debug.Log("[AndroidAdSDK] + ShowVideoAD" + postInt);
		sdkObj_.Call("PlayVideoAD", postInt);
	}
	
	public override void ShowPointAD(int postInt)
	{
		Debug.Log("[AndroidAdSDK] + ShowPointAD" + postInt);
		sdkObj_.Call("ShowPointAd", postInt);
	}
}

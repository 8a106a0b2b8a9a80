/*
 * Base ad interface whose virtual methods only log; subclasses override them to reach a real ad
 * service. Each public overload that takes callbacks stores them in the success and error
 * dictionaries obtained from SDKCallbackContr, then calls the matching virtual overload. Every
 * overload uses the same ShowAD key, so a newer request replaces the callbacks of an older one.
 * The cover ad is also rate-limited by a counter kept in PlayerInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdSDK
{
	/// <summary>
	/// When set, AndroidAdSDK.ShowCoverAD skips its purchase and ad-off checks for a single call
	/// and then clears this flag.
	/// </summary>
	public bool force = false;
	private Dictionary<string,SDKCallbackContr.SuccessDelegate> successDict_ = SDKCallbackContr.Instance().GetSuccessDict();
	private Dictionary<string,SDKCallbackContr.ErrorDelegate> errorDict_ = SDKCallbackContr.Instance().GetErrorDict();

	public AdSDK()
	{
		// Every construction replaces instance_, a subclass's included, so on Android Instance()
		// returns the AndroidAdSDK that AdSDKHelper.Start creates last.
		instance_ = this;
	}

	protected static AdSDK instance_ = null;
	public static AdSDK Instance()
	{
		if(instance_ == null)
		{
			instance_ = new AdSDK();
		}
		return instance_;
	}
	
	/// <summary>
	/// Quit
	/// </summary>
	public virtual void Quit()
	{
		Debug.Log("[AdSDK Base]Quit");
	}
	
	/// <summary>
	/// Init
	/// </summary>
	public virtual void SetGameObject(string gameObjectName)
	{
		Debug.Log("[AdSDK Base]SetGameObject");
	}
	public virtual void SetDebugMode(bool isDebugMode,bool isShowDialog)
	{
		Debug.Log("[AdSDK Base]SetDebugMode");
	}
	
	/// <summary>
	/// ShowCoverADScene
	/// </summary>
	public void ShowCoverAD(int postInt,SDKCallbackContr.SuccessDelegate func,SDKCallbackContr.ErrorDelegate errorFunc)
	{
		successDict_[SDKCallbackContr.CommandCode.ShowAD.ToString()] = func;
		errorDict_[SDKCallbackContr.CommandCode.ShowAD.ToString()] = errorFunc;
		// With FULL_SHOW_NUM at 8, calls 1 to 7 only store the callbacks and bump the counter.
		// Call 8 resets the counter to 0 and shows the ad.
		int testNum = PlayerInfo.GetInstance().AdTestNum;
		testNum++;
		PlayerInfo.GetInstance().AdTestNum = testNum;
		if(testNum >= AdSDKHelper.FULL_SHOW_NUM)
		{
			PlayerInfo.GetInstance().AdTestNum = 0;
			ShowCoverAD(postInt);
		}
	}
	public virtual void ShowCoverAD(int postInt)
	{
		Debug.Log("[AdSDK Base]ShowCoverAD");
	}

	/// <summary>
	/// ShowBannerAdScene
	/// </summary>
	public void ShowBannerAD(int postInt,SDKCallbackContr.SuccessDelegate func,SDKCallbackContr.ErrorDelegate errorFunc)
	{
		successDict_[SDKCallbackContr.CommandCode.ShowAD.ToString()] = func;
		errorDict_[SDKCallbackContr.CommandCode.ShowAD.ToString()] = errorFunc;
		ShowBannerAD(postInt);
	}
	public virtual void ShowBannerAD(int postInt)
	{
		Debug.Log("[AdSDK Base]ShowBannerAD");
	}
	public void CloseBannerAd(SDKCallbackContr.SuccessDelegate func, SDKCallbackContr.ErrorDelegate errorFunc)
	{
		successDict_[SDKCallbackContr.CommandCode.ShowAD.ToString()] = func;
		errorDict_[SDKCallbackContr.CommandCode.ShowAD.ToString()] = errorFunc;
		CloseBannerAd ();
	}
	public virtual void CloseBannerAd()
	{
		Debug.Log("[AdSDK Base]CloseBannerAd");
	}
	
	/// <summary>
	/// ShowVideoADScene
	/// </summary>
	public void ShowVideoAD(int postInt,SDKCallbackContr.SuccessDelegate func,SDKCallbackContr.ErrorDelegate errorFunc)
	{
		successDict_[SDKCallbackContr.CommandCode.ShowAD.ToString()] = func;
		errorDict_[SDKCallbackContr.CommandCode.ShowAD.ToString()] = errorFunc;
		ShowVideoAD(postInt);
	}
	public virtual void ShowVideoAD(int postInt)
	{
		Debug.Log("[AdSDK Base]ShowVideoAD");
	}
	
	/// <summary>
	/// ShowPointADScene
	/// </summary>
	public void ShowPointAD(int postInt,SDKCallbackContr.SuccessDelegate func,SDKCallbackContr.ErrorDelegate errorFunc)
	{
		successDict_[SDKCallbackContr.CommandCode.ShowAD.ToString()] = func;
		errorDict_[SDKCallbackContr.CommandCode.ShowAD.ToString()] = errorFunc;
		ShowPointAD(postInt);
	}
	public virtual void ShowPointAD(int postInt)
	{
		Debug.Log("[AdSDK Base]ShowPointAD");
	}
}

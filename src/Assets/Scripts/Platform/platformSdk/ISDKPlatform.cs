/*
 * Abstract platform contract: subclasses must supply initialization, login and identity queries,
 * while payment, navigation and lifecycle hooks default to empty bodies that can be overridden as
 * needed. Only EnableLockScreen has a working default, which drives Unity's Screen.sleepTimeout.
 */
using UnityEngine;

public abstract class ISDKPlatform
{
#region 登录相关
	public abstract bool Init();
	
	public abstract void Login();
	
	public abstract void SwitchAccount();
	
	public abstract bool IsLogined();
	
	public abstract string GetPlayerID();
	
	public abstract string GetUserName();
	
	public abstract int GetLoginType();
	
	public abstract int GetAccountType();
	
	public abstract PlatformType GetPlatformType();
#endregion

#region 支付相关
#endregion
	
	/// <summary>
	/// Starts true, so IsInitSDK reports initialized until SetInitSDK(false) is called.
	/// </summary>
	protected bool isInitSDK_ = true;
	public void SetInitSDK(bool val) {
		isInitSDK_ = val;
	}

	public bool IsInitSDK() {
		return isInitSDK_;
	}

	public virtual void DebugMode()
	{
	}
	
	public virtual void Pause()
	{
		
	}
	
	public virtual void UniPay(string cooOrderSerial, string productId, string productName, double productPrice, 
		double productOriginalPrice, int productCount, string payDescription)
	{
		
	}
	
	public virtual void Pay(string order,string itemId)
	{
		
	}
	
	public virtual void KingNetPay(string itemId ,string loginId, string areaId, string gpId, double price)
	{
		
	}
	
	public virtual void PayConfirm(string itemId,double price)
	{
		
	}
	
	public virtual void Logout()
	{
		
	}
	
	public virtual void Quit()
	{
		
	}
	
	public virtual void EnterPlatform()
	{
		
	}
	
	public virtual void EnterAppBBS()
	{
		
	}
	
	public virtual void UserFeedBack()
	{
		
	}
	
	public virtual void CheckUpdate(int nFlag){

	}
	
	/// <summary>
	/// True restores the device's own sleep setting; false uses NeverSleep so the screen stays on.
	/// </summary>
	public virtual void EnableLockScreen(bool val)
	{
		if (val) {
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		} else {
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
		}
	}
}

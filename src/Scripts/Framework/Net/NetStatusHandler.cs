/*
 * Dispatches a parsed server response by its "sc" status code to a registered
 * NetStatusItemHandler. Each item handler first copies any nested "coin" value into PlayerInfo and
 * refreshes the coin widgets. It then either shows an info dialog and runs its callback when the
 * dialog finishes, or runs the callback at once.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJson;

public class NetStatusHandler
{
	Dictionary<int, NetStatusItemHandler> handlers_ = new Dictionary<int, NetStatusItemHandler>();
	
	public NetStatusHandler ()
	{
		
	}
	
	public void AddItemHandler(NetStatusItemHandler itemHandler)
	{
		// Keyed by status code, so adding a second handler for the same code replaces the first.
		handlers_[itemHandler.GetStatusCode()] = itemHandler;
	}
	
	public bool Response(JsonValue json)
	{
		int statusCode = 0;
		try 
		{
			// If reading the code throws, statusCode keeps 0, the value of NetStatusCode.SUCCESS,
			// so a success handler can still match.
			statusCode = json.Get(NetStatus.ON_STATUS_CODE).GetInt();
		}
		catch(System.Exception)
		{
			Debug.Log("[NetStatusHandler] sc code not found");
		}
		
		if(handlers_.ContainsKey(statusCode))
		{
			NetStatusItemHandler itemHandler = handlers_[statusCode];
			itemHandler.Execute(json);
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public NetStatusItemHandler GetItemHandler(int statusCode)
	{
		NetStatusItemHandler itemHandler = null;
		
		if(handlers_.TryGetValue(statusCode, out itemHandler))
		{
			return itemHandler;
		}
		else
		{
			return null;	
		}
	}
}

public class NetStatusItemHandler
{
	private int statusCode_;
	private string info_;
	private bool isInfo_;
	private NetCallbackFun fun_;
	private JsonValue json_;
	private bool isError_;
	
	public NetStatusItemHandler(int statusCode, bool isInfo, string info, NetCallbackFun fun)
	{
		statusCode_ = statusCode;
		info_ = info;
		fun_ = fun;
		isInfo_ = isInfo;
	}
	
	public int GetStatusCode()
	{
		return statusCode_;
	}
	
	public void Execute(JsonValue json)
	{	
		// Kept so OnInfoFinish, which the dialog calls with only a GameObject, can pass the
		// response on; it is cleared after the callback.
		json_ = json;
		FindSetCoin(json);
		if(isInfo_)
		{
		ConfirmDlg.CreateInfo(new UIEventListener.VoidDelegate(OnInfoFinish),info_);
		
		}
		else
		{
			OnInfoFinish(null);
		}
		
	}
	
	private void OnInfoFinish(GameObject go)
	{
		if(fun_ != null)
		{
			fun_.Call(json_);
		}
		json_ = null;
	}
	
	/// <summary>
	/// Depth-first search through nested objects. The return only ends the current level, so the
	/// caller's loop keeps scanning sibling keys and a second "coin" elsewhere is applied too.
	/// </summary>
	private void FindSetCoin(JsonValue json)
	{
		JsonValue obj = null;
		if(json.IsObject())
		{
			string[] keys = json.GetKeys();
			foreach(string key in keys)
			{	

				obj = json.Get(key);
				
				if(key == "coin")
				{
					PlayerInfo.GetInstance().Coin = json.Get ("coin").GetInt();
					RefreshCoinText();
					Debug.Log("------------------->RefreshCoinText:  "+json.Get ("coin").GetInt());
					return;
				}
				else
				{					
					if(obj.IsObject())
					{
						FindSetCoin(obj);
					}
				}
			}
		}
		else
		{
			return;
		}
	}
	
	
	
	void RefreshCoinText()
	{
		List<CoinBtnWidget> coinList = CoinBtnWidget.CoinWidgetList;
		
		foreach(CoinBtnWidget coin in coinList)
		{
			if(coin == null)
				continue;
			
			coin.RefreshCoinText();
		}
	}
	
}

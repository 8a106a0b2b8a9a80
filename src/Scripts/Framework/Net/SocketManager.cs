/*
 * Scene-level entry point for sending SocketNetCommands. Send stamps each command with the game
 * profile id, the MAC address and a fresh operation id. SendWithoutFilter then builds a
 * NetRequest, chooses signing and zipping by command code, picks the host, and submits it to the
 * ExecutionManager with a SocketCallableHandler that routes the reply back. The manager also owns
 * the global status handlers consulted before each command's own handlers, the per-command sign
 * cache and the single wait layer.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJson;
using Executors;

public class SocketManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so GetInstance returns null until this component has awoken.
	/// </summary>
	private static SocketManager instance_ = null;
	
	private string ipAddress_ = string.Empty;
	
	private int port_;

    private LoadingMaskLayerCtrler waitLayer_ = null;

    public static short ZIP_SIGN_COMMAND = 20000;

    private NetStatusHandler globalHandler_ = new NetStatusHandler();

    public static HashSet<short> ZIP_REQUEST_COMMAND = new HashSet<short>{ 
        NetProtocol.ON_SYNC_CONFIG
    };

    public static HashSet<short> ZIP_RESPONSE_COMMAND = new HashSet<short>{ 
        NetProtocol.ON_SYNC_CONFIG
    };
    /// <summary>
    /// Last sign received per command code, sent back by commands that call UseSign; emptied by
    /// Clear.
    /// </summary>
    private Dictionary<short, string> signBucket_ = new Dictionary<short, string>();
    /// <summary>
    /// -1 means no day has been recorded yet.
    /// </summary>
    private int day_ = -1;
    
    private int sc_;
    private bool isFakeSc_;
    public static SocketManager GetInstance()
	{
		return instance_;
	}
    void Awake()
    {
        instance_ = this;
		if(SystemConstant.IS_USE_LOCAL)
			SetIPAddress(SystemConstant.LOCAL_HOST, SystemConstant.LOCAL_PORT);
		else
			SetIPAddress(SystemConstant.SERVER_HOST, SystemConstant.SERVER_PORT);
    }
	
	public void SetIPAddress(string ipAddress, int port)
	{
		ipAddress_ = ipAddress;
		port_ = port;
	}
	
	public void SendWithoutFilter(SocketNetCommand command)
	{
		NetRequest request = new NetRequest();
		
		request.Code = command.GetCommandCode();

        // Codes of 20000 and above are always sent signed and zipped both ways; below that,
        // zipping depends only on the two code sets.
        if (request.Code >= ZIP_SIGN_COMMAND)
        {
            request.Body = command.GetSignContent();
            request.SetRequestZip(true);
            request.SetResponseZip(true);
        }
        else
        {
            request.Body = command.GetContent();
            request.SetRequestZip(ZIP_REQUEST_COMMAND.Contains(command.GetCommandCode()));
            request.SetResponseZip(ZIP_RESPONSE_COMMAND.Contains(command.GetCommandCode()));
        }
		
		request.SetDevelop(false);
        // A host set on the command overrides the default; its port is used as-is, which is 0
        // unless SetPort was called.
        if(command.IsAssignHost())
        {
            request.IP = command.GetHost();
            request.Port = command.GetPort();
        }
        else 
        {
		    request.IP = ipAddress_;
		    request.Port = port_;
        }
		
		NetCallable callable = new NetCallable(request);
		
		ExecutionManager.GetInstance().SubmitAndManage(callable, new SocketCallableHandler(command));

        // Opened after submitting; OpenWaitLayer ignores the call while a layer is showing, so
        // concurrent requests share one layer.
        if (command.OpenLoadLayer && command.IsBlock())
        {
            OpenWaitLayer();
        }
	}
	
	/// <summary>
	/// Filtering runs on each Send and adds a newly generated opId; resends that go straight to
	/// SendWithoutFilter reuse the fields already added.
	/// </summary>
	public void Send(SocketNetCommand command)
	{	
		FilterCommand(command);
        SendWithoutFilter(command);
    }
	
	public void FilterCommand(SocketNetCommand command)
	{
		if(command.IsAddGID())
        {
			command.Add(NetStatus.GAME_PROFILE_ID, PlayerInfo.GetInstance().GpId);
        }
		
		if(command.IsAddMac())
        {
			command.Add(NetStatus.MAC_ADDRESS, PlatformUtility.GetMacAddress());
        }
		
		string opId = PlatformUtility.GenerateGUID();
		command.Add(NetStatus.OPID, opId);
	}
    
    /// <summary>
    /// Returns true when a global handler took the response, which makes SocketNetCommand.Response
    /// skip the command's own handlers.
    /// </summary>
    public bool GlobalHandle(JsonValue jsonData)
    {
        return globalHandler_.Response(jsonData);
    }
	
	/// <summary>
	/// Until this runs the global table is empty, so GlobalHandle returns false for every reply.
	/// </summary>
	public void Init()
	{
		ExecutionManager.GetInstance().Init();
        InitGlobalStatusHandler();
    }
	
	/// <summary>
	/// Drops cached signs, pending executor tasks and the wait layer; also used when the app goes
	/// to the background.
	/// </summary>
	public void Clear()
	{
        signBucket_.Clear();
		ExecutionManager.GetInstance().Clear();
        CloseWaitLayer();
	}
	
	public void OnEnterBackground()
	{
        Clear();
	}
	
	/// <summary>
	/// Only the executor is restarted; the global handlers stay in their field and the sign cache
	/// stays empty.
	/// </summary>
	public void OnRecoveryFromBackground()
	{
		ExecutionManager.GetInstance().Init();
	}

    public int GetFakeSc()
    {
        return sc_;
    }

    public bool IsUseFakeSc()
    {
        return isFakeSc_;
    }

    /// <summary>
    /// Never returns null: a command with no cached sign gets an empty string.
    /// </summary>
    public string GetSign(short command)
    {
        string sign = null;
        signBucket_.TryGetValue(command, out sign);

        if (sign == null)
        {
            sign = string.Empty;
        }

        return sign;
    }

    public void AddSign(short command, string sign)
    {
        signBucket_[command] = sign;
    }

    public bool IsWaitLayerOpen()
    {
        return waitLayer_ != null;
    }

    public void OpenWaitLayer()
    {
        if (waitLayer_ != null)
            return;

        waitLayer_ = LoadingMaskLayerCtrler.Create();
    }
    
    public void CloseWaitLayer()
    {
        if (waitLayer_ == null)
            return;

        waitLayer_.Close();
        waitLayer_ = null;
    }

    public void SetDay(int day)
    {
        day_ = day;
    }

    /// <summary>
    /// Example: with day_ still -1 this is false for any day; with day_ 5 it is true for 6 and
    /// false for 5.
    /// </summary>
    public bool IsRequireSyncDayData(int day)
    {
        return day_ != -1 && day_ != day;
    }

    public void SyncDayData(int day)
    {
        if (IsRequireSyncDayData(day) && string.IsNullOrEmpty(PlayerInfo.GetInstance().GpId))
        {
            return;
        }
    }
	
	//---------private
	
    private void InitGlobalStatusHandler()
    {
        // Registered with isInfo true, so each of these shows a localized info dialog before its
        // callback runs.
        globalHandler_.AddItemHandler(new NetStatusItemHandler(NetStatusCode.UNKNOW_ERROR, true, GetLocalText("NET_UNKNOW_ERROR"), new NetCallbackFun(ServerBreak)));
        globalHandler_.AddItemHandler(new NetStatusItemHandler(NetStatusCode.PARAM_ERROR, true, GetLocalText("NET_PARAM_ERROR"), new NetCallbackFun(null)));
        globalHandler_.AddItemHandler(new NetStatusItemHandler(NetStatusCode.COMMAND_SIGN_ERROR, true, GetLocalText("COMMAND_SIGN_ERROR"), new NetCallbackFun(null)));
    }

    private string GetLocalText(string text)
    {
        return LanguageManager.GetInstance().GetText(text);
    }
     
    private void ServerBreak(JsonValue json)
    {
    }
    
    private void Logout(JsonValue json)
    {
	}
    
    private string GetIPAddress()
    {
        return ipAddress_;
    }
    
    private int GetPort()
    {
        return port_;
    }

	private void ClearAllTasks()
	{
		ExecutionManager.GetInstance().Clear();
		
        CloseWaitLayer();
	}
}

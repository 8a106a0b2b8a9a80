/*
 * A single request to the socket server, together with the handling of its reply. Construction
 * registers the success callback under status code 0 and a network-error callback, and adds the
 * checkpoint log to the request fields. Options such as IsSendAgain, SetIsBlock and UseSign add or
 * replace status handlers and belong before sending. When a reply arrives, Response parses it,
 * drops it for a destroyed command or a vanished owner, syncs server time, tries the global
 * handlers, then this command's handlers or the fail callback, and finally day data and the coin,
 * chapter and level download.
 */
using UnityEngine;
using MiniJson;

public class SocketNetCommand : NetCommand
{
	/// <summary>
	/// Keyed by status code, so a later registration for the same code replaces an earlier one;
	/// SetHandler swaps the whole table and drops the handlers Init registered.
	/// </summary>
	protected NetStatusHandler statusHandler_ = new NetStatusHandler();
	/// <summary>
	/// Called for replies no handler claims, for globally handled replies and from the
	/// network-error paths; it is null when a NetCallbackFun constructor got no error function.
	/// </summary>
	protected NetCallbackFun defaultFailFunc_;
	/// <summary>
	/// Still true when Init runs, since field initializers run before constructor bodies, so every
	/// new command starts with OnNetError for NET_ERROR.
	/// </summary>
	protected bool isBlock_ = true;
	protected bool isDoGlobalHandle_ = true;
	protected bool isCloseConnection_ = true;
    private bool isAddGID_ = true;
    private bool isAddMac_ = true;
    private bool isSyncTime_ = true;
    private bool isSyncDayData_ = true;
    /// <summary>
    /// The field defaults to true, but only the IsSendAgain setter registers SendAgainAsk, so the
    /// resend prompt needs an explicit assignment.
    /// </summary>
    private bool isSendAgain_ = true;
    /// <summary>
    /// Also true during Init, so every constructor adds the checkpoint log; turning
    /// isDefaultBehavior off later only stops the download step in Response.
    /// </summary>
    private bool isDefaultBehavior_ = true;
    private bool isSign_;
    protected JsonValue errorJson_;
    protected bool isAssignHost_;
    protected string host_;
    protected int port_;
    protected bool isDestroy_;
    protected bool isPageRequest_;
    protected MonoBehaviour mono_;
	
    /// <summary>
    /// The delegate overloads wrap even a missing error delegate in a NetCallbackFun, so
    /// defaultFailFunc_ is never null for them, unlike the NetCallbackFun overloads given no error
    /// function.
    /// </summary>
    public SocketNetCommand(short code, NetCallbackFun.NetDelegate successFun)
	{
		Init(null, code, new NetCallbackFun(successFun), new NetCallbackFun(null), false);
	}
	
	public SocketNetCommand(short code, NetCallbackFun.NetDelegate successFun, NetCallbackFun.NetDelegate errorFun)
	{
		Init(null, code, new NetCallbackFun(successFun), new NetCallbackFun(errorFun), false);
	}
	
	public SocketNetCommand(short code, NetCallbackFun successFun)
	{
		Init(null, code, successFun, null, false);
	}

    public SocketNetCommand(short code, NetCallbackFun successFun, NetCallbackFun errorFun)
    {
        Init(null, code, successFun, errorFun, false);
    }

	/// <summary>
	/// Ties the command to a MonoBehaviour; once that object is destroyed, Unity's null comparison
	/// makes IsInvalid true and replies are ignored.
	/// </summary>
	public SocketNetCommand(MonoBehaviour mono, short code, NetCallbackFun successFun)
	{
		Init(mono, code, successFun, null, true);
	}
	
	public SocketNetCommand(MonoBehaviour mono, short code, NetCallbackFun successFun, NetCallbackFun errorFun)
	{
		Init(mono, code, successFun, errorFun, true);
	}
    
    public bool IsSendAgain
    {
        get
        {
            return isSendAgain_;
        }
        // Also sets isBlock_ to the same value. Setting true replaces the NET_ERROR handler with
        // SendAgainAsk; setting false changes no handler, so the previous NET_ERROR handler stays.
        set
        {
            isSendAgain_ = value;
			
			isBlock_ = isSendAgain_;
            if(isSendAgain_)
            {
                statusHandler_.AddItemHandler(new NetStatusItemHandler(NetStatusCode.NET_ERROR, false, string.Empty, new NetCallbackFun(SendAgainAsk)));
            }
        }
    }
    
    public bool isDefaultBehavior
    {
        get
        {
            return isDefaultBehavior_;
        }
        set
        {
            isDefaultBehavior_ = value;
        }
    }

    public int SendTimeOut
    {
        get
        {
            return sendTimeOut_;
        }
        set
        {
            sendTimeOut_ = value;
        }
    }

    public int ReceiveTimeOut
    {
        get
        {
            return receivetimeOut_;
        }
        set
        {
            receivetimeOut_ = value;
        }
    }
    private int sendTimeOut_ = 5000;
    private int receivetimeOut_ = 9100;
    private bool openLoadLayer_ = true;
    public bool OpenLoadLayer
    {
        get
        {
            return openLoadLayer_;
        }
        set
        {
            openLoadLayer_ = value;
        }
    }
	private void Init(MonoBehaviour mono, short code, NetCallbackFun successFun, 
	                                                  NetCallbackFun defaultFailFunc, bool isPageRequest)
	{
		mono_ = mono;
		code_ = code;
		isPageRequest_ = isPageRequest;

		NetStatusItemHandler itemHandler = new NetStatusItemHandler(NetStatusCode.SUCCESS, false, null, successFun);
		statusHandler_.AddItemHandler(itemHandler);
		
		defaultFailFunc_ = defaultFailFunc;
        
        if (isBlock_)
        {
            AddItemHandler (NetStatusCode.NET_ERROR, new NetCallbackFun(OnNetError));
        }
        else
        {
            AddItemHandler (NetStatusCode.NET_ERROR, new NetCallbackFun(OnNetErrorWithNoBlock));
        }
        if (isDefaultBehavior_)
        {
            DefaultBehaviorUpload();
        }

        isAddGID_ = true;
        isAddMac_ = true;

    }
    
    public void DefaultBehaviorUpload()
    {
        Add(NetUtility.CHECKPOINTS, TranscriptLogManager.GetInstance().GetLog());
    }

    /// <summary>
    /// Copies coin, chapter and story from the reply into PlayerInfo and saves only when at least
    /// one value differed from what was stored.
    /// </summary>
    public void DefaultBehaviorDownload(JsonValue json)
    {
        bool isChange = false;

        if (!json.Get(NetUtility.COIN).IsNull())
        {
            isChange = PlayerInfo.GetInstance().Coin != json.Get(NetUtility.COIN).GetInt() || isChange;
            PlayerInfo.GetInstance().Coin = json.Get(NetUtility.COIN).GetInt();
        }

        if (!json.Get(NetUtility.CHAPTER).IsNull())
        {
            isChange = PlayerInfo.GetInstance().CurChapterId != json.Get(NetUtility.CHAPTER).GetInt() || isChange;
            // A chapter of 0 from the server is stored as 1, while the change test above compares
            // against the raw 0.
            PlayerInfo.GetInstance().CurChapterId = json.Get(NetUtility.CHAPTER).GetInt() == 0 ? 1 : json.Get(NetUtility.CHAPTER).GetInt();
        }

        if (!json.Get(NetUtility.STORY).IsNull())
        {
            isChange = PlayerInfo.GetInstance().CurLevelIndex != json.Get(NetUtility.STORY).GetInt() || isChange;
            PlayerInfo.GetInstance().CurLevelIndex = json.Get(NetUtility.STORY).GetInt();
        }
        
        if (isChange)
        {
            PlayerInfo.GetInstance().Save();
        }
    }

    /// <summary>
    /// Only commands built with a MonoBehaviour can become invalid; the others pass null with
    /// isPageRequest false.
    /// </summary>
    private bool IsInvalid()
    {
        return isPageRequest_ && mono_ == null;
    }

    /// <summary>
    /// When SocketManager enables it, the real status code is overwritten before any handler sees
    /// the reply.
    /// </summary>
    private void FakeSc(JsonValue jsonData)
    {
        if (SocketManager.GetInstance().IsUseFakeSc())
        {
            jsonData.Add(NetStatus.ON_STATUS_CODE, SocketManager.GetInstance().GetFakeSc());
        }
    }
	
	public void Response(string recvStr)
	{
		JsonValue jsonData = JsonUtility.ToObject(recvStr);
        FakeSc(jsonData);
		// Checked after parsing, so a destroyed command still parses the reply, but no callback,
		// time sync or PlayerInfo update runs.
		if(IsDestroy() || IsInvalid())
		{
			Debug.Log("[SocketNetCommand] Invalid SocketNetCommand");
			return;
		}
        if (isSyncTime_ && !jsonData.Get("tc").IsNull())
        {
            // Server time in the "tc" field, read as a 64-bit Unix timestamp.
            System.Int64 unixTimeStamp = jsonData.Get("tc").GetLong();
            GameManager.GetInstance().SetCurrentTime(unixTimeStamp);
        }
        // A globally handled reply also goes to the fail callback and returns here, skipping this
        // command's handlers, the day sync and the default download.
        if (isDoGlobalHandle_ && SocketManager.GetInstance().GlobalHandle(jsonData))
        {
            if (defaultFailFunc_ != null)
            {
                defaultFailFunc_.Call(jsonData);
            }
            return;
        }
		// An unclaimed status code falls through to the fail callback; processing then continues
		// either way.
		bool isHandle = statusHandler_.Response(jsonData);
		if(!isHandle)
		{
			Debug.Log("Debug.Log + xx");
			if (defaultFailFunc_ != null)
			{
				defaultFailFunc_.Call(jsonData);
			}
		}

        if (isSyncDayData_ && !jsonData.Get("d").IsNull())
        {
            SocketManager.GetInstance().SyncDayData(jsonData.Get("d").GetInt());
        }

        if(isDefaultBehavior_)
        {
            DefaultBehaviorDownload(jsonData);
        }
	}

    public void UnAddGID()
    {
        isAddGID_ = false;
    }
    public bool IsAddGID()
    {
        return isAddGID_;
    }

    public void UnAddMac()
    {
        isAddMac_ = false;
    }
    
    public void UnSyncTime()
    {
        isSyncTime_ = false;
    }
    public bool IsAddMac()
    {
        return isAddMac_;
    }

    /// <summary>
    /// Call before Send, since the cached sign is added as a request field at call time; a code
    /// with nothing cached sends an empty sign.
    /// </summary>
    public void UseSign()
    {
        isSign_ = true;
        Add(NetStatus.ON_SIGN, SocketManager.GetInstance().GetSign(GetCommandCode()));
        AddItemHandler(NetStatusCode.DATA_IS_NEW, new NetCallbackFun(OnDataNew));
    }

    /// <summary>
    /// Stores the newer sign from a DATA_IS_NEW reply for the next UseSign of this code, then
    /// reports the reply to the caller through the fail callback.
    /// </summary>
    public void OnDataNew(JsonValue jsonData)
    {
        if (isSign_ && !jsonData.Get(NetStatus.ON_SIGN).IsNull())
        {
            SocketManager.GetInstance().AddSign(GetCommandCode(), jsonData.Get(NetStatus.ON_SIGN).GetString());
        }

        if (defaultFailFunc_ != null)
        {
            defaultFailFunc_.Call(jsonData);
        }
    }
    
    public void SetHandler(NetStatusHandler statusHandler)
	{
		statusHandler_ = statusHandler;
	}
	
	public NetStatusHandler GetHandler()
	{
		return statusHandler_;
	}
	
	private void AddItemHandler(int statusCode, NetCallbackFun fun)
	{
		statusHandler_.AddItemHandler(new NetStatusItemHandler(statusCode, false, string.Empty, fun));		
	}
	
	public string GetContent()
	{
        return JsonUtility.ToString(fieldMap_);
    }

    /// <summary>
    /// Puts the fields under "root" next to an MD5 digest of their serialized text joined by
    /// "&amp;" to the crypt sign, stored under the name CryptKeys supplies; SocketManager uses this
    /// for codes of 20000 and above.
    /// </summary>
    public string GetSignContent()
    {
        JsonValue content = JsonValue.Object();
        content.Add(CryptKeys.Instance().CRYPT_SIGN_NAME, Md5Sum.Encode(JsonUtility.ToString(fieldMap_) + "&" + CryptKeys.Instance().CRYPT_SIGN));
        content.Add(NetStatus.ROOT, fieldMap_);
        return JsonUtility.ToString(content);
    }

    public JsonValue GetContentJson()
    {
        return fieldMap_;
    }
	
	public bool IsBlock()
	{
		return isBlock_;
	}
	
	/// <summary>
	/// Unlike IsSendAgain, this replaces the NET_ERROR handler in both directions, so calling it
	/// after IsSendAgain removes the resend prompt.
	/// </summary>
	public void SetIsBlock(bool isBlock)
	{
		isBlock_ = isBlock;
		
        if (isBlock_)
        {
            AddItemHandler(NetStatusCode.NET_ERROR, new NetCallbackFun(OnNetError));
        }
        else
        {
            AddItemHandler(NetStatusCode.NET_ERROR, new NetCallbackFun(OnNetErrorWithNoBlock));
        }
	}
	
	public void SetDoGlobalHandle(bool doGlobalHandle)
	{
		isDoGlobalHandle_ = doGlobalHandle;
	}
	
	public void SetIsCloseConnection(bool isCloseConnection)
	{
		isCloseConnection_ = isCloseConnection;
	}
	
	public bool IsCloseConnection()
	{
		return isCloseConnection_;
	}

    /// <summary>
    /// Only the host sets the override flag; call SetPort too, or the port stays 0.
    /// </summary>
    public void SetHost(string host)
    {
        host_ = host;
        isAssignHost_ = true;
    }

    public void SetPort(int port)
    {
        port_ = port;
    }

    public string GetHost()
    {
        return host_;
    }

    public int GetPort()
    {
        return port_;
    }

    public bool IsAssignHost()
    {
        return isAssignHost_;
    }

    public void SetDestroy(bool val)
    {
        isDestroy_ = val;
    }

    public bool IsDestroy()
    {
        return isDestroy_;
    }

    public void SetIsSyncDayData(bool isSyncDayData)
    {
        isSyncDayData_ = isSyncDayData;
    }
	//-------------------private
    private void OnNetError(JsonValue json)
    {
        errorJson_ = json;

        Debug.Log("[SocketNetCommand] OnNetError");

        if (defaultFailFunc_ != null)
        {
            defaultFailFunc_.Call(json);
        }
    }
	
	/// <summary>
	/// Goes through SendWithoutFilter, so the resend keeps the fields and opId added by the first
	/// Send.
	/// </summary>
	private void SendAgain(GameObject go)
	{
		SocketManager.GetInstance().SendWithoutFilter(this);
	}

    private void SendAgainAsk(JsonValue json)
    {
        Debug.Log("[SocketNetCommand] SendAgainAsk");

        if (defaultFailFunc_ != null)
        {
            defaultFailFunc_.Call(json);
        }

        // The fail callback has already run by the time the prompt appears; confirming resends
        // this same command.
        ConfirmDlg.CreateConfirm(new UIEventListener.VoidDelegate(delegate(GameObject go)
                {
                    SendAgain(go);
                }), null, LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_prompt_neterror_sendagain.ToString()));
    }
	
    public NetCallbackFun GetDefaultFailFun()
    {
        return defaultFailFunc_;
    }
    
	private void SendCancle()
	{
		if(defaultFailFunc_ != null)
		{
			defaultFailFunc_.Call(errorJson_);
		}
	}
    
    /// <summary>
    /// Used when the command is non-blocking: reports the failure without any prompt.
    /// </summary>
    private void OnNetErrorWithNoBlock(JsonValue jsonData)
    {
        Debug.Log("[SocketNetCommand] OnNetErrorWithNoBlock");
        if (defaultFailFunc_ != null)
        {
            defaultFailFunc_.Call(jsonData);
        }
    }
    
    private static int GetStatusCode(JsonValue jsonData)
    {
        return jsonData.Get(NetStatus.ON_STATUS_CODE).GetInt();
    }
}

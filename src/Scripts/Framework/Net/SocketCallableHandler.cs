/*
 * Bridges the executor's result callbacks back to a SocketNetCommand. A reply whose code matches
 * the command is passed to it. A maintenance reply or a failed call is turned into a built JSON
 * response carrying a localized message and the NET_ERROR status, so the command's normal
 * status-code dispatch handles failures too. ErrorStatus and NetStatus hold the key strings used
 * for this.
 */
using UnityEngine;

using MiniJson;
using Executors;

public class ErrorStatus
{
	public const string ON_TIMEOUT = "server_timeout";
	public const string ON_SERVER_MAINTAIN = "server_maintain";
}

public class NetStatus
{
	public const string ON_STATUS_CODE = "sc";
	public const string ON_SIGN = "sign";
	public const string ON_ERROR_MSG = "errorMsg";
	public const string ROOT = "root";
	public const string GAME_PROFILE_ID = "gpId";
	public const string FRIEND_GAME_PROFILE_ID = "fGpId";
	public const string MAC_ADDRESS = "mac";
	public const string OPID = "opId";
	public const string PLATFORM_ID = "p";
	public const string PACKAGE_FLAG = "pf";
	public const string COIN = "coin";
	public const string MONEY = "money";
	public const string REPUTE = "repute";
	public const string EXP = "exp";
	public const string PP = "pp";
	public const string SOCIETY_FAME = "societyFame";
	public const string SOCIETY_DEVOTE = "societyDevote";
	public const string ADD_COIN = "addCoin";
	public const string ADD_MONEY = "addMoney";
	public const string ADD_REPUTE = "addRepute";
	public const string ADD_PP = "addPp";
	public const string COST_COIN = "costCoin";
	public const string COST_MONEY = "costMoney";
	public const string COST_REPUTE = "costRepute";
	public const string COST_PP = "costPp";
	public const string ADD_FAME = "addFame";
	public const string ADD_DEVOTE = "addDevote";
	public const string ADD_EXP = "addExp";
	public const string REWARD_INFO = "rewardInfo";
	public const string COST_INFO = "costInfo";
	public const string ADD_SCORE = "addScore";
	public const string COST_SCORE = "costScore";
	public const string COST_FAME = "costFame";
	public const string COST_DEVOTE = "costDevote";
}

public class SocketCallableHandler : NetCallableHandler
{
	private SocketNetCommand command_;

    public SocketCallableHandler(SocketNetCommand command)
    {
        command_ = command;
    }

    public void SuccessCallback(NetResponse response)
    {
        // A reply with a different code that is not the maintenance code is dropped without
        // reaching the command.
        if (command_.GetCommandCode() == response.Code)
        {
            command_.Response(response.Body);
        }
        else if (response.Code == NetProtocol.ON_MAINTAIN)
        {
            Error(ErrorStatus.ON_SERVER_MAINTAIN);
        }

        // Runs after every outcome so the shared wait layer gets a chance to close.
        FinalCallback();
    }

    public void FailCallback()
    {
        Debug.Log("[SocketCallableHandler] FailCallback");
        Error(ErrorStatus.ON_TIMEOUT);
        FinalCallback();
    }
	
	public void FinalCallback()
	{
        // The wait layer is shared by all requests, so it closes only when the executor has no
        // task left; earlier replies of concurrent requests leave it open.
        if (!ExecutionManager.GetInstance().HasTask())
        {
            SocketManager.GetInstance().CloseWaitLayer();
        }
    }
	
	private void Error(string errorStr)
	{
        JsonValue json = new JsonValue();
        // errorStr is used as the localization key for the message text.
        json.Add(NetStatus.ON_ERROR_MSG, LanguageManager.GetInstance().GetText(errorStr));
        json.Add(NetStatus.ON_STATUS_CODE, NetStatusCode.NET_ERROR);
        // Handed over as serialized text so it takes the same parsing path in Response as a real
        // server reply.
        command_.Response(JsonUtility.ToString(json));
        
		Debug.Log("[SocketCallableHandler] net has a error: " + errorStr);
	}
}

/*
 * Sends two sample requests on Start, one saving a challenge score and one asking for the
 * challenge ranking, and logs the replies.
 */
using UnityEngine;

public class NetTest : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		SocketNetCommand command = new SocketNetCommand(NetProtocol.SAVE_CHALLENGE_SCORE, new NetCallbackFun(ReqSuccess), new NetCallbackFun(ReqFail));
		// Setting IsSendAgain also makes the command blocking and registers the resend prompt for
		// NET_ERROR replies, so a network failure asks the player to retry.
		command.IsSendAgain = true;
		command.Add("loginId", "10001");
		command.Add("loginType", "7");
		command.Add("score", 9000);
		command.Add("scoreType", "quiz");
		SocketManager.GetInstance().Send(command);
		
		SocketNetCommand rankCommand = new SocketNetCommand (NetProtocol.SELECT_CHALLENGE_RANK,  new NetCallbackFun(RankCallBack));
		rankCommand.IsSendAgain = true;
		rankCommand.Add("loginId", "10001");
		rankCommand.Add("loginType", "7");
		rankCommand.Add("rankType", "all");
		SocketManager.GetInstance().Send(rankCommand);
	}
	
	void ReqSuccess(MiniJson.JsonValue json)
	{
		// Applies the addCoin, costCoin and bag changes from the reply before logging it.
		NetUtility.ProgressCurrency(json);
		Debug.Log ("Cool mask");
		Debug.Log(MiniJson.JsonUtility.ToString(json));
	}
	void ReqFail (MiniJson.JsonValue json)
	{
		
	}
	
	void RankCallBack(MiniJson.JsonValue json)
	{
		Debug.Log ("@@@@@@@@@@@@@@@@@@@");
		Debug.Log (json.Get("rankList").ToString());
		Debug.Log(MiniJson.JsonUtility.ToString(json));
	}
}

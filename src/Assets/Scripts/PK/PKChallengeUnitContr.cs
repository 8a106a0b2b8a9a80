/*
 * Drives one opponent row in the PK challenge list. SetInfo copies the opponent's record from JSON
 * and fills the row, starting an avatar download when a head URL is present. The play button sends
 * PK_FIGHT_COIN; on success the stored fields are packed into an OpponentInfo and the matching
 * game is started, and on failure a lack of coins leads to the ad offer while other codes go to
 * NetSendFailManager.
 */
using UnityEngine;
using System.Collections;

public class PKChallengeUnitContr : MonoBehaviour
{
	public UISprite headSpr;
	public UITexture headPic;
	public GameObject headBG;
	public UILabel nickname;
	public PKLevelWidget pkLevelWidget;
	public UILabel signature;
	public UILabel model;
	public UILabel time;
	public UIButton playBtn;
	public BJLabel playLab;

	string ptId_;
	string gpId_;
	int score_;
	string gameType_;
	long createAt_;
	
	string nickName_;
	int pkLevel_;
	int pkStar_;
    int pkStarSum_;
	string pkLevelName_;
	string signature_;
	string headUrl_;
	Texture2D headTex_;

	DialogBoxPanel boxPanel;

    int coinThreat_;

	public void SetInfo(MiniJson.JsonValue json,int coinThreat){
		// A null record leaves the row's previous data and button handler as they were.
		if(json != null){
			ptId_ = json.Get("ptId").GetString();
			gpId_ = json.Get("gpId").GetString();
            score_ = json.Get("score").GetInt();
			gameType_ = json.Get("gameType").GetString();
			createAt_ = json.Get("createAt").GetLong();
			nickName_ = json.Get("nickName").GetString();
			pkLevel_ = json.Get("pkLevel").GetInt();
            pkStar_ = json.Get("pkStar").GetInt();
            pkStarSum_ = json.Get("pkStarSum").GetInt();
			pkLevelName_ = json.Get("pkLevelName").GetString();
			signature_ = json.Get("signature").GetString();
			headUrl_ = json.Get("headUrl").GetString();
            coinThreat_ = coinThreat;
			Init();
		}
	}
	
	void Init(){
		SetHead();
		nickname.text = nickName_;
        pkLevelWidget.SetPKInfo(pkLevel_, pkLevelName_);
		signature.text = signature_;
        model.text = PKCreateGameManager.Instance().GetModelText(gameType_);
		time.text = string.Empty;
        if (coinThreat_ > 0)
		{
            // A positive cost is appended to a fixed prefix; zero or less shows the free label.
            playLab.text = "/0|" + coinThreat_;
		}
        else
		{
			playLab.text = "免费";
		}
		EventDelegate.Add (playBtn.onClick, PlayPK);
	}
	
	void SetHead(){
		// Reset so a row whose new record has no URL, or whose download fails, passes a null
		// avatar rather than a previous one.
		headTex_ = null;
		if(headUrl_ == string.Empty){
			headSpr.gameObject.SetActive(true);
			headBG.SetActive(false);
		}else{
			StartCoroutine(DownPic(headUrl_));
		}
	}
	
	IEnumerator DownPic (string url)
	{
		WWW www = new WWW (url);
		yield return www;
		// On a download error the row is left as it was and headTex_ stays null.
		if (www.isDone && string.IsNullOrEmpty(www.error))
		{
			headTex_ = www.texture;
			headPic.mainTexture = headTex_;
			headBG.SetActive(true);
			headSpr.gameObject.SetActive(false);
		}

	}

	void PlayPK(){
        SocketNetCommand sendData = new SocketNetCommand(NetProtocol.PK_FIGHT_COIN,new NetCallbackFun(ReqSuccess),new NetCallbackFun(ReqFail));
		sendData.IsSendAgain = true;
		sendData.Add("gpId",PlayerInfo.GetInstance().GpId);
		sendData.Add("ptId",ptId_);
		SocketManager.GetInstance().Send(sendData);
	}
	
	void ReqSuccess(MiniJson.JsonValue json){
		Debug.Log("PK付费成功，对战开始：" + MiniJson.JsonUtility.ToString(json));

		// headTex_ is null if the download has not finished or failed, so the result panel falls
		// back to its default sprite.
		OpponentInfo info = new OpponentInfo(ptId_,score_,gpId_,nickName_,pkLevel_,pkStar_,pkStarSum_,pkLevelName_,headTex_);
		PKCreateGameManager.Instance().CreateGame(gameType_,info);
		PKPanel.ACTIVE_TAB_NUM = 1;
	}
	
	void ReqFail(MiniJson.JsonValue json){
		int sc = json.Get("sc").GetInt();
		if(sc == NetSendFailManager.NO_COIN){
			PKCoinAdd.Instance().TipADAddCoin();

		} else {
			NetSendFailManager.Instance().DisposeFailInfo(sc,null);
		}
	}
}

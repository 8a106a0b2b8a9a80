/*
 * Shows the result of a PK challenge against a recorded opponent score and reports the player's
 * score to the server. Create instantiates the prefab, stores the game and combo scores with their
 * sum, then Init fills both players' heads, names and star progress and sends PK_FIGHT. Both the
 * success and failure callbacks end in SetOther, which shows coin and star changes, updates PK
 * tasks, plays the win or loss animation and sounds, then starts a score-counting coroutine chosen
 * by game type. ReqSuccess must set addCoin_, gainStar_ and isWin_ before SetOther reads them.
 */
using UnityEngine;
using System.Collections;

public class PKChallengeOverPanel : MonoBehaviour
{
	const string PANEL_PATH = "PK/PKChallengeOverPanel";
	/// <summary>
	/// Target duration in seconds for the FlyBird score count-up.
	/// </summary>
	float totalTime = 1.5f;
	/// <summary>
	/// Number of steps the combo count-up uses once the combo score is 100 or more.
	/// </summary>
	int defaultSectionNum = 50;
	//己方信息
	public UISprite lHeadSpr;
	public UITexture lHeadPic;
	public GameObject lHeadBG;
	public UILabel lNickname;
	public UILabel lScore;
	public UpScheduleContr lUpSchedule;
	//敌方信息
	public UISprite rHeadSpr;
	public UITexture rHeadPic;
	public GameObject rHeadBG;
	public UILabel rNickname;
	public PKLevelWidget rPKLevelWidget;
	public UILabel rScore;
	public UpScheduleContr rUpSchedule;

	public UILabel coin;
	public UILabel star;

	public UIButton resBtn;
	public UIButton shareBtn;
	public UIButton hintBtn;

	public UISprite signet;
	public Animator ani;

	public UISprite title;

	public UILabel maxComboNumLb;
	public ScrollAddScoreFactor addFactor;

	
	private int scoreValue_;//获得总分数
	private int gameScore_;
	private int comboScore_;
	private int maxComboNum_;
	private GameType type_;
	private OpponentInfo opponentInfo_;

	private int addCoin_;
	private int gainStar_;
	/// <summary>
	/// Any value other than 1 or 0 skips both result branches in SetOther.
	/// </summary>
	private int isWin_;//1为胜利、0为失败

    /// <summary>
    /// opponentInfo must not be null: SetHead and LinkedServer read its fields during Init.
    /// </summary>
    public static PKChallengeOverPanel Create(int gameScore, GameType type, OpponentInfo opponentInfo, int comboScore = 0, int maxComboNum = 0)
	{
		GameObject obj = (GameObject)Instantiate(Resources.Load(PANEL_PATH));
		PKChallengeOverPanel panel = obj.GetComponent<PKChallengeOverPanel>();
		panel.gameScore_ = gameScore;
		panel.comboScore_ = comboScore;
		panel.scoreValue_ = gameScore + comboScore;
		panel.maxComboNum_ = maxComboNum;
		panel.type_ = type;
		panel.opponentInfo_ = opponentInfo;
		panel.Init();
		return panel;
	}

	void Init()
	{
        AdSDK.Instance().ShowBannerAD(1, null, null);
		SetHead();
		LinkedServer();
	

		EventDelegate.Add(resBtn.onClick,OnResultBtnClick);
		EventDelegate.Add(shareBtn.onClick,OnShareBtnClick);
		EventDelegate.Add(hintBtn.onClick,OnHintBtnClick);
		SetShareBtnActive();
        AdSDK.Instance().ShowCoverAD(1, null, null);
	}
	//判断是否开启分享功能,开启为0.未开启为1（需要隐藏分享按钮）
	void SetShareBtnActive(){
		if(PlatformSpecificContr.Instance().ShareOff){
			shareBtn.gameObject.SetActive(false);
		}
	
	}
	//为己方设置头像
	void SetHead()
	{
		Texture2D headPic = PlayerInfo.GetInstance().HeadPic;
		if(headPic != null){
			lHeadPic.mainTexture = headPic;
			lHeadBG.SetActive(true);
			lHeadSpr.gameObject.SetActive(false);
		}
		if(opponentInfo_.headPic != null){
			rHeadPic.mainTexture = opponentInfo_.headPic;
			rHeadBG.SetActive(true);
			rHeadSpr.gameObject.SetActive(false);
		}
		rScore.text = string.Empty + opponentInfo_.score;
		lNickname.text = PlayerInfo.GetInstance().Name;
		rNickname.text = opponentInfo_.nickName;

		rPKLevelWidget.SetPKInfo(opponentInfo_.pkLevel,opponentInfo_.pkLevelName);
        lUpSchedule.SetPhysicalInfo(PlayerInfo.GetInstance().PkStar,PlayerInfo.GetInstance().PkStarSum);
        rUpSchedule.SetPhysicalInfo(opponentInfo_.pkStar,opponentInfo_.pkStarSum);

	}

	void SetOther(){
		if (type_ == GameType.FlyBird) {
			maxComboNumLb.text = "飞行加成";
		} else if (type_ == GameType.Ballute) {
			maxComboNumLb.text = "气球加成";
		} else {
			maxComboNumLb.text = "地鼠加成";
		}
		coin.text = "+" + addCoin_;
	
			// Counted for every result, including a failed request and an unknown isWin_ value.
			TaskManager.GetInstance().UpdateTaskAdd(TaskType.PKCount, 1);
		
		if (isWin_ == 1) {
			star.text = "+" + gainStar_;
			TaskManager.GetInstance().UpdateTaskAdd(TaskType.PKSucceedCount,1);
			TaskManager.GetInstance().UpdateTaskAdd(TaskType.PKStreakWinner, 1);
			signet.spriteName = "ui_win";
			ani.SetInteger("itSt", 3);
			AudioManager.GetInstance().PlayClipAtCamera ("gamewin");
			AudioManager.GetInstance().PlayClipAtCamera ("gamewin_party_1");
		} else if (isWin_ == 0) {
			title.spriteName = "cj_title_fail";
			star.text = "-" + gainStar_;
			TaskManager.GetInstance().UpdateTaskAdd(TaskType.PKFailedCount,1);
			// A loss resets the win-streak task to 0 instead of adding to it.
			TaskManager.GetInstance().UpdateTask(TaskType.PKStreakWinner, 0);
			signet.spriteName = "ui_fail";
			ani.SetInteger("itSt", 4);
			AudioManager.GetInstance().PlayClipAtCamera("gamelose2");
			AudioManager.GetInstance().PlayClipAtCamera ("gamelose_audience_1");
		}


		// FlyBird counts the whole total up from 0; other types count only the combo part on top
		// of the game score.
		if(type_ == GameType.FlyBird){
			StartCoroutine(PlayScoreJump());
		}else{
			StartCoroutine(PlayComboScoreJump());
		}
	}

	/// <summary>
	/// 带数字滚动(从M跳动到N)
	/// </summary>
	/// <returns>The score jump.</returns>
	IEnumerator PlayScoreJump(){
		
		yield return new WaitForSeconds(1);
		addFactor.GoToItemForIndex(addFactor.itemArr.Length - 1);
		if(scoreValue_ == 0){
			lScore.text = scoreValue_.ToString();
			yield break;
		}
		yield return new WaitForSeconds(1);
		
		// Steps are sized so the count lasts about totalTime. With 1000 points and a 0.016 s
		// frame, 1.5/1000 = 0.0015 is under a frame, so addNum = (int)(1000*0.05/1.5) = 33 and
		// delayTime = 1.5*33/1000 = 0.0495. With 20 points, 0.075 exceeds a frame, so addNum is 1.
		float delayTime =  totalTime / scoreValue_;
		int addNum = 0;
		if(delayTime <= Time.deltaTime){
			addNum = Mathf.Max(1, (int)(scoreValue_ * 0.05f / totalTime));
			delayTime = totalTime * addNum / scoreValue_;
		}else{
			addNum = 1;
		}
		// Whenever the step is 1, the per-step delay is fixed at 0.02 s rather than derived from
		// totalTime.
		if(addNum == 1){
			delayTime = 0.02f;
		}
		for(int i = 0; i < scoreValue_; i += addNum){
			lScore.text = string.Empty + i;
			yield return new WaitForSeconds (delayTime - Time.deltaTime);
		}
		// The loop stops below scoreValue_ when the step does not divide it evenly, so the exact
		// total is written last.
		lScore.text = string.Empty + scoreValue_;
	}
	
	IEnumerator PlayComboScoreJump(){

		if(comboScore_ == 0){
			yield return new WaitForSeconds(1.0f);
			lScore.text = scoreValue_.ToString();
			addFactor.GoToItemForIndex(addFactor.itemArr.Length - 1);
			yield break;
		}
		yield return new WaitForSeconds(1.0f);
		addFactor.NextItem();
		
		yield return new WaitForSeconds(1);
		
		// Integer division: a combo of 120 gives 2, so 50 steps reach gameScore_ + 100 and the
		// final line shows the remaining 20; a combo under 100 gives 0 or 1 and counts up one
		// point per frame.
		int addSc = Mathf.FloorToInt(comboScore_ / defaultSectionNum);
		if(addSc <= 1){
			addSc = 1;
			for(int i = 0; i < comboScore_; i ++){
				lScore.text = string.Empty + (gameScore_ + i);
				// Yielding an int waits one frame.
				yield return 0x05;
			}
		}else{
			int curSc = 0;
			
			for(int i = 0; i < defaultSectionNum; i++){
				
				curSc += addSc; 
				lScore.text = string.Empty + (gameScore_ + curSc);
				yield return 0x05;
				
			}
		}
		lScore.text = string.Empty + scoreValue_;
		yield return new WaitForSeconds(0.5f);
		addFactor.NextItem();
	}

	void LinkedServer(){
		SocketNetCommand sendData = new SocketNetCommand(NetProtocol.PK_FIGHT,new NetCallbackFun(ReqSuccess),new NetCallbackFun(ReqFail));
		sendData.IsSendAgain = true;
		sendData.Add("gpId",PlayerInfo.GetInstance().GpId);
		sendData.Add("ptId",opponentInfo_.ptId);
		// Sends the combined game and combo score, not just the game score.
		sendData.Add("score",scoreValue_);

		SocketManager.GetInstance().Send(sendData);
	}

	void ReqSuccess(MiniJson.JsonValue json){

		Debug.Log("返回PK结果数据：" + MiniJson.JsonUtility.ToString(json));

        // Overwrites the player's PK level, stars, coins, crowns and contribution with the
        // server's values before the result is shown.
        PlayerInfo.GetInstance().PkLevel = json.Get("PkLevel").GetInt();
        PlayerInfo.GetInstance().PkLevelName = json.Get("PkLevelName").GetString();
        PlayerInfo.GetInstance().PkStar = json.Get("PkSatrNum").GetInt();
        PlayerInfo.GetInstance().PkStarSum = json.Get("PkStarSum").GetInt();
		PlayerInfo.GetInstance().Coin = json.Get("coin").GetInt();
		PlayerInfo.GetInstance().PkCrownNum = json.Get("crownNum").GetInt();
		PlayerInfo.GetInstance().MatchUpNum = json.Get("contribution").GetInt();
		
		addCoin_ = json.Get("addCoin").GetInt();
		gainStar_ = json.Get("gainStar").GetInt();
		isWin_ = json.Get("isWin").GetInt();
		SetOther();
	}
	
	void ReqFail(MiniJson.JsonValue json){
		// addCoin_, gainStar_ and isWin_ keep their zero defaults here, so the panel shows +0
		// coins, -0 stars and takes the loss branch.
		SetOther();
	}

	void OnResultBtnClick(){
		AdSDK.Instance().CloseBannerAd(null, null);
		RootIDCtrler.GoBackPreviousRoot();
	}

	void OnShareBtnClick(){
		SharePanel.Create (LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_share_content_pkSuccess.ToString()));

	}
	
	void OnHintBtnClick(){
        HintPanel.Create("GUI/PKHintPanel");
	}
}

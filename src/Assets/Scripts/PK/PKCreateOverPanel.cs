/*
 * Shows the result after the player posts a score to create a PK room. Create stores the game and
 * combo scores and their sum, and Init shows ads, fills the player's head, name and stars, counts
 * one PKCount task and sends PK_CREATE_ROOM with the game type and total score. SetTranscriptAni
 * plays the transcript animation, waits for its length, then starts a score-counting coroutine
 * chosen by game type. The server reply is only logged on success; a failure shows the status code
 * and error text as a top tip.
 */
using UnityEngine;
using System.Collections;

public class PKCreateOverPanel : MonoBehaviour {
	const string PANEL_PATH = "PK/PKCreateOverPanel";
	/// <summary>
	/// Target duration in seconds for the FlyBird score count-up.
	/// </summary>
	float totalTime = 1.5f;
	/// <summary>
	/// Step count for combo count-ups when the combo is 100 or more.
	/// </summary>
	int defaultSectionNum = 50;

	public UISprite headSpr;
	public UITexture headPic;
	public GameObject headBG;
	public UILabel  nickname;
	public UILabel scoreParent;
	public UILabel score;
	public UpScheduleContr upSchedule;
	public UIButton resBtn;
	public UIButton shareBtn;
    public Animation transcriptAni;

    public UILabel maxComboNumLb;
    public ScrollAddScoreFactor addFactor;
    
	int scoreValue_;
    int gameScore_;
    int comboScore_;
    GameType type_;

	public static PKCreateOverPanel Create(int gameScore, GameType type,int comboScore = 0)
	{
		GameObject obj = (GameObject)Instantiate(Resources.Load(PANEL_PATH));
		PKCreateOverPanel panel = obj.GetComponent<PKCreateOverPanel>();
        panel.gameScore_ = gameScore;
        panel.comboScore_ = comboScore;
		panel.scoreValue_ = gameScore + comboScore;
        panel.type_ = type;
		panel.Init();
		return panel;
	}
	
	void Init()
	{
        AdSDK.Instance().ShowBannerAD(1, null, null);
		SetInfo();

        StartCoroutine(SetTranscriptAni());
		LinkedServer();
		EventDelegate.Add(resBtn.onClick,OnResultBtnClick);
        AdSDK.Instance().ShowCoverAD(1, null, null);
	
		TaskManager.GetInstance().UpdateTaskAdd(TaskType.PKCount,1);
		
		
	}
	
	void SetInfo()
	{
        nickname.text = PlayerInfo.GetInstance().Name;
        Texture2D headPic = PlayerInfo.GetInstance().HeadPic;
		if(headPic != null){
			this.headPic.mainTexture = headPic;
			headBG.SetActive(true);
			this.headSpr.gameObject.SetActive(false);
		}
        scoreParent.text = LanguageManager.GetInstance().GetText (LanguagePKGameKey.pk_score.ToString ());
        // Non-FlyBird types show the game score right away, since their animation only adds the
        // combo on top; FlyBird's label is filled by the count from 0.
        if(type_ == GameType.FlyBird){
            maxComboNumLb.text = "飞行加成";
        }else if(type_ == GameType.Ballute){
            maxComboNumLb.text = "气球加成";
            score.text = string.Empty + gameScore_;
        }else{
            maxComboNumLb.text = "地鼠加成";
            score.text = string.Empty + gameScore_;
        }
        upSchedule.SetPhysicalInfo(PlayerInfo.GetInstance().PkStar,PlayerInfo.GetInstance().PkStarSum);
		AudioManager.GetInstance().PlayClipAtCamera("gamewin");
		AudioManager.GetInstance().PlayClipAtCamera ("gamewin_party_1");


	}
    IEnumerator SetTranscriptAni()
	{
        transcriptAni.Play("DekaronTranscript");
        // The score animation waits until the clip's full length has passed.
        yield return new WaitForSeconds(transcriptAni["DekaronTranscript"].length);
        transcriptAni.Play("DekaronTranscriptOver");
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

        if (scoreValue_ == 0)
        {
            score.text = scoreValue_.ToString();
            yield break;
        }
		// Same sizing as the challenge panel: 30 points give 1.5/30 = 0.05 s, longer than a
		// typical frame, so the step is 1 and the delay is forced to 0.02 s.
		float delayTime =  totalTime / scoreValue_;
		int addNum = 0;
		if(delayTime <= Time.deltaTime){
            addNum = Mathf.Max(1, (int)(scoreValue_ * 0.05f / totalTime));
			delayTime = totalTime * addNum / scoreValue_;
		}else{
			addNum = 1;
		}
		if(addNum == 1){
			delayTime = 0.02f;
		}
		for(int i = 0; i < scoreValue_; i += addNum){
			score.text = string.Empty + i;
			yield return new WaitForSeconds (delayTime - Time.deltaTime);
		}
        // Written after the loop because the last step may fall short of the total.
        score.text = string.Empty + scoreValue_;
	}
	
	IEnumerator PlayComboScoreJump(){
        if (comboScore_ == 0)
        {
            score.text = scoreValue_.ToString();
            addFactor.GoToItemForIndex(addFactor.itemArr.Length - 1);
            yield break;
        }

        // Unlike the challenge panel, there is no one-second wait before the first factor advance.
        addFactor.NextItem();

        yield return new WaitForSeconds(1);
		
		// Integer division: 120 combo points give steps of 2 across 50 frames, and the last line
		// adds the remaining 20.
		int addSc = Mathf.FloorToInt(comboScore_ / defaultSectionNum);
		if(addSc <= 1){
			addSc = 1;
			for(int i = 0; i < comboScore_; i ++){
                score.text = string.Empty + (gameScore_ + i);
				// Yielding an int waits one frame.
				yield return 0x05;
			}
		}else{
			int curSc = 0;

			for(int i = 0; i < defaultSectionNum; i++){

				curSc += addSc; 
                score.text = string.Empty + (gameScore_ + curSc);
				yield return 0x05;

				}
		}
        score.text = string.Empty + scoreValue_;
        yield return new WaitForSeconds(0.5f);
        addFactor.NextItem();
	}

	void LinkedServer(){
		SocketNetCommand sendData = new SocketNetCommand(NetProtocol.PK_CREATE_ROOM,new NetCallbackFun(ReqSuccess),new NetCallbackFun(ReqFail));
		sendData.IsSendAgain = true;
		sendData.Add("gpId",PlayerInfo.GetInstance().GpId);
		// Sends the enum name of type_ as the game type.
		sendData.Add("gameType",type_.ToString());
        sendData.Add("score", scoreValue_);

		SocketManager.GetInstance().Send(sendData);
	}

	void ReqSuccess(MiniJson.JsonValue json){
		Debug.Log("返回的数据：" + MiniJson.JsonUtility.ToString(json));
	}
	
	void ReqFail(MiniJson.JsonValue json){
		string str = null;
		// A null reply shows nothing.
		if (json != null) {
			str = json.Get("sc").GetInt() + " : " + json.Get ("er").GetString ();
		}
		if (str != null) {
			TopTipController.Create (str);
		}
	}
	
	void OnResultBtnClick(){
        AdSDK.Instance().CloseBannerAd(null, null);
		RootIDCtrler.GoBackPreviousRoot();
	}
	
	void OnShareBtnClick(){
		HelpPanel.Create (null, LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_share_content_pkSuccess.ToString()));
	}
}

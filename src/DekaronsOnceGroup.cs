/*
 * Drives one challenge row: its lock state, score text, heart display, play button and ranking
 * button. Init gets the game type and works out from the story progress whether the row is locked.
 * Pressing play sends a cost-heart request. On success the lost star animates for one second, then
 * the hearts are updated and a hard-mode game starts. If no hearts are left, a dialog offers to
 * refill them through a second request. The ranking button opens the rank list once rank data is
 * ready.
 */
using UnityEngine;
using System.Collections;

public class DekaronsOnceGroup : MonoBehaviour
{
    public UIComponent preComponent;

    public UILabel rankLabel;

    public UILabel scoreLabel;

    public UIButton playBtn;

    public UIButton openRankingBtn;

    public DekaronPhysicalContr physicalContr;

    public GameObject infoObj;

    public UILabel lockLabel;
	
	public GameObject wallPanelObj;
	
	/// <summary>
	/// Set to true only by GetPlayBtnText when the row is locked; nothing here sets it back to
	/// false.
	/// </summary>
	private bool unColliderAble_;

    private GameType gameType_;
	
	private bool failSend_ = false;
	
	public bool UncolliderAble{
		get{return unColliderAble_;}
	}
	
	
	/// <summary>
	/// SetBtnLabelText runs GetPlayBtnText, so by the time Init returns the lock state and the
	/// score text are both set.
	/// </summary>
	public void Init(GameType gameType, bool failSend)
	{
		gameType_ = gameType;
		
		failSend_ = failSend;
		
		SetBtnLabelText();
		
        EventDelegate.Add(playBtn.onClick, CostHeartSend);
		
		EventDelegate.Add(openRankingBtn.onClick, ShowRankList);
	}
	
	public void SetInfoText(bool failSend)
	{
		failSend_ = failSend;
		
		if (failSend_){
			scoreLabel.text = LanguageManager.GetInstance().GetText( LanguageBasicKey.dialog_rank_score.ToString()) + PlayerInfo.GetInstance().GetDekaronHighest(gameType_);
			
		}else{
			scoreLabel.text = LanguageManager.GetInstance().GetText( LanguageBasicKey.dialog_rank_score.ToString()) + PlayerInfo.GetInstance().GetDekaronHighest(gameType_);
			
		}
	}
	
	/// <summary>
	/// Turns the play button collider back on and refreshes it, but only for an unlocked row.
	/// </summary>
	public void OpenColliderAble()
	{
		if (!unColliderAble_)
		{
			SelectBtn selectBtn = playBtn.GetComponent<SelectBtn>();
			selectBtn.SetColliderActive(true);
			selectBtn.RefreshMe();
		}
	}
	
	/// <summary>
	/// Reads this game type's heart count and remaining time from PowerDataManager's cache and
	/// hands them to the star display.
	/// </summary>
	public void SetPhysicalInfo()
	{
		PowerInfo info = PowerDataManager.GetInstance().GetPhysicalInfoForKey(gameType_.ToString());
        physicalContr.SetPhysicalInfo(info.count, info.remainTime);
    }
	
	private void SetBtnLabelText()
	{
		SelectBtn selectBtn = playBtn.GetComponent<SelectBtn>();
		if (selectBtn != null){
			selectBtn.SetLabelText(GetPlayBtnText());
		}
	}

	
	private void CostHeartSend(){
        // StartGame handles the success reply and CostHeartSendFail handles the failure reply. The
        // request carries the player id and this row's game type.
        SocketNetCommand  cmd = new SocketNetCommand(NetProtocol.DEKARON_COST_HEART, new NetCallbackFun(StartGame), new NetCallbackFun(CostHeartSendFail));
        cmd.IsSendAgain = true;
        cmd.Add("gpId", PlayerInfo.GetInstance().GpId);
        cmd.Add("gameType", gameType_.ToString());
        SocketManager.GetInstance().Send(cmd);
	}
	
	private void StartGame(MiniJson.JsonValue json){
		MiniJson.JsonValue redHeart = json.Get("redHeart");
		int count = redHeart.Get("count").GetInt();
		int remainTime = redHeart.Get("remainTime").GetInt();
		
		//体力减少之后，拔掉的闪电对应的星星消去体力闪动动画，星星对应的背景保持显示一点时间后再进行背景图标的切换
		UISpriteAnimation loseEnergyAni = physicalContr.spAniArr[physicalContr.StarNum - 1];
		UISprite loseEnergySp = physicalContr.startsArr[physicalContr.StarNum - 1];
		loseEnergyAni.gameObject.SetActive(true);
		loseEnergySp.enabled = false;
		// wallPanelObj is switched on during the one-second pause before the game starts.
		wallPanelObj.SetActive(true);
		StartCoroutine(HalfMoment(count, remainTime));
	}
	
	private IEnumerator HalfMoment(int count, int time)
	{
		// Waits one second so the losing-star animation can play before the stars are redrawn from
		// the server's count and time.
		yield return new WaitForSeconds(1f);
		physicalContr.SetPhysicalInfo(count, time);
		
                StoryConfig storyConfig = new StoryConfig(ModeType.HARD, gameType_);
		LevelManager.GetInstance().PlayGame(storyConfig);
	}
	
	private void CostHeartSendFail(MiniJson.JsonValue json){
		int sc = json.Get("sc").GetInt();
		string er = json.Get("er").GetString();
		int price = json.Get("redHeartPrice").GetInt();
		
		DialogBoxPanel dbp = null;
		
		// Only the no-heart code opens the refill dialog; every other code goes to
		// NetSendFailManager.
		if (sc == NetSendFailManager.NO_HEART){
			dbp = DialogBoxPanel.Create( 
				"无可用生命数,是否补满?", price + "/0" +"|",
            ()=>{
            	// The confirm button sends command 20039 with the player id and game type. On
            	// success it stores the new heart data, redraws the stars and closes the dialog.
            	// On failure it passes the server code to NetSendFailManager.
            	SocketNetCommand  cmd = new SocketNetCommand(20039, 
                                                             		new NetCallbackFun.NetDelegate(
                                                             			(MiniJson.JsonValue json2)=>{
							Debug.Log("体力补满成功：" + MiniJson.JsonUtility.ToString(json2));
                            PowerDataManager.GetInstance().SetPhysical(json2);
                            
							SetPhysicalInfo();
							
							// dbp is captured by the closures and is only assigned after Create
							// returns, so each use checks it for null first.
							if (dbp != null){
								dbp.CloseBoxPanel();
							}
                                                             		}), 
                                                             		new NetCallbackFun.NetDelegate(
                                                             			(MiniJson.JsonValue json2)=>{
							Debug.Log("体力补满失败：" + MiniJson.JsonUtility.ToString(json2));
							int sc2 = json2.Get("sc").GetInt();
							string er2 = json2.Get("er").GetString();
							NetSendFailManager.Instance().DisposeFailInfo(sc2, null);
                                                             		}));
							cmd.IsSendAgain = true;
			                cmd.Add("gpId", PlayerInfo.GetInstance().GpId);
			                cmd.Add("gameType", gameType_.ToString());
			                SocketManager.GetInstance().Send(cmd);
            },
			()=>{
			if (dbp != null){
				dbp.CloseBoxPanel();
			}
			}, null);
		}else{
			NetSendFailManager.Instance().DisposeFailInfo(sc, null);
		}
	}

    private void ShowRankList()
    {
		// The rank list panel opens only after RankDataManager reports its data is ready; FailSend
		// does nothing.
		RankDataManager.Instance().DataIsFull(ShowPanel,FailSend);
    }

    public void ShowPanel()
    {
		RankListPanel panel = RankListPanel.Create(gameType_);
		
		panel.SetLeagueList();
    }
	
	private void FailSend(){
	}

    private string GetPlayBtnText()
    {
        string playBtnText = null;
        
        int currentId = LevelManager.GetInstance().GetHotStoryConfig().CharpterId;
        int levelIndex = LevelManager.GetInstance().GetHotStoryConfig().Id;
        // Chapter and level are packed into one number, for example chapter 2, level 8 gives 208.
        int num = 100* currentId + levelIndex;
        
        // A row can be locked only while the story is still unfinished; once the story has ended,
        // every listed game stays open.
        bool storyUnfinished = !LevelManager.GetInstance().GetPlayerStoryConfig().IsEndStory();
        
        SetInfoText(failSend_);
        
        switch (gameType_)
        {
            case GameType.Quiz:
                playBtnText = LanguageManager.GetInstance().GetText(LanguageBasicKey.quiz_title_dekaron.ToString());
                // With chapter 2, level 8, num is 208, which is below 209, so the quiz row shows
                // its lock tip, hides its info and disables the play collider.
                if (num < 209 && storyUnfinished)
                {
                    playBtnText = null;
					infoObj.SetActive(false);
                    lockLabel.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.dekaron_quiz_tip_btn.ToString());
					lockLabel.gameObject.SetActive(true);

                    SelectBtn selectbtn = playBtn.GetComponent<SelectBtn>();
                    selectbtn.SetColliderActive(false);
					
					unColliderAble_ = true;
                }
                break;
            case GameType.Link:
                playBtnText = LanguageManager.GetInstance().GetText(LanguageBasicKey.link_title_dekaron.ToString());
                if (num < 409 && storyUnfinished)
                {
                    playBtnText = null;
					infoObj.SetActive(false);
                    lockLabel.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.dekaron_link_tip_btn.ToString());
					lockLabel.gameObject.SetActive(true);

                    SelectBtn selectbtn = playBtn.GetComponent<SelectBtn>();
                    selectbtn.SetColliderActive(false);
					
					unColliderAble_ = true;
                }
                break;
            case GameType.FlyBird:
                playBtnText = LanguageManager.GetInstance().GetText(LanguageBasicKey.flybird_title_dekaron.ToString());
                if (num < 127 && storyUnfinished)
                {
                    playBtnText = null;
					infoObj.SetActive(false);
                    lockLabel.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.dekaron_flybird_tip_btn.ToString());
					lockLabel.gameObject.SetActive(true);

                    SelectBtn selectbtn = playBtn.GetComponent<SelectBtn>();
                    selectbtn.SetColliderActive(false);
					
					unColliderAble_ = true;
                }
                break;
            case GameType.Mole:
                playBtnText = LanguageManager.GetInstance().GetText(LanguageBasicKey.mole_title_dekaron.ToString());
                if (num < 109 && storyUnfinished)
                {
                    playBtnText = null;
					infoObj.SetActive(false);
                    lockLabel.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.dekaron_mole_tip_btn.ToString());
					lockLabel.gameObject.SetActive(true);
                    
                    SelectBtn selectbtn = playBtn.GetComponent<SelectBtn>();
                    selectbtn.SetColliderActive(false);
					
					unColliderAble_ = true;
                }
                break;
            case GameType.Ballute:
                playBtnText = LanguageManager.GetInstance().GetText(LanguageBasicKey.ballute_title_dekaron.ToString());
                if (num < 118 && storyUnfinished)
                {
                    playBtnText = null;
					infoObj.SetActive(false);
                    lockLabel.text = LanguageManager.GetInstance().GetText(LanguageBasicKey.dekaron_ballute_tip_btn.ToString());
					lockLabel.gameObject.SetActive(true);
                   
                    SelectBtn selectbtn = playBtn.GetComponent<SelectBtn>();
                    selectbtn.SetColliderActive(false);
					unColliderAble_ = true;
                }
                break;
            // Any other game type gets no button text, and its lock state is left unchanged.
            default:
                playBtnText = null;
                break;
        }
        return playBtnText;
    }

}

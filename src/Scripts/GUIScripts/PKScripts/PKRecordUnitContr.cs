/*
 * Fills one row of the PK history list and starts a revenge match from it. SetInfo copies one
 * record's JSON into fields and runs Init, which fills the player side (left), the opponent side
 * (right), the game mode, the scores, the elapsed time, and a result block chosen by attack or
 * defence and by win or loss. A lost defence that has not yet been avenged shows a revenge button.
 * Its click sends PK_AVENGE with this record's logId. The reply's "pt" data is stored and used to
 * spin RanLookPanel to that game type, then create a game against the opponent.
 */
using UnityEngine;
/// <summary>
/// PK记录 单元 控制器.
/// </summary>
public class PKRecordUnitContr : MonoBehaviour {
	
	public UISprite lheadSpr;
	
	public UITexture lheadPic;
	
	public GameObject lheadBG;
		
	public UILabel lScore;
	
	public PKLevelWidget lLevelWidget;
	
	public UISprite rheadSpr;
	
	public UITexture rheadPic;
	
	public GameObject rheadBG;
		
	public UILabel rNickname;
	
	public PKLevelWidget rLevelWidget;

	public UILabel rScore;
	
	public UILabel activePK;
	
	public UILabel model;
	
	public UILabel time;
	
	public GameObject coinObj;
	
	public UILabel addCoinNum;
	
	public GameObject starObj;
	
	public UILabel addStarNum;
	
	public UIButton revengeBtn;
	
	public GameObject revenge;
	
	public UILabel revengeBtnLabel;
	
	public BJLabel revengeBuyCoin;
	
	public UILabel revenged;
	
	public UISprite signet;
	
	private int logId_;
	
	private string gpId_;
	
	private int score_;
	
	private int pkLevel_;
	
	private int pkStarNum_;
	
	private int pkStarSum_;
	
	private string pkLevelName_;
	
	private string beGpId_;
	
	private int beScore_;
	
	private int bePKLevel_;
	
	private int bePKStarNum_;
	
	private int bePKStarSum_;

	private string bePKLevelName_;
	
	private string headUrl_;
	
	private string gameType_;
	
	private long finishAt_;
	
	private int isRevenge_;
	
	private int isWin_;
	
	private int gainCoin_;
    
	private int gainAndLoseStar_;
	
	private int location_;
	
	private string beNickName_;

	/// <summary>
	/// The order matters: PlayPK's index into this array is passed to RanLookPanel.ScrollAtTarget,
	/// which uses it for its own target and content arrays. A game type not found here leaves
	/// index_ unchanged, which is 0 on a fresh row.
	/// </summary>
	string[] pkTypeArr_ = {"FlyBird", "Mole", "Ballute"};
		
	private string AgPtId_;
			
	private string AgGpId_;
	
	private int AgScore_;

	private string AgGameType_;
	
	private long AgCreateAt_;
	
	private int AgPkLevel_;
	
	private int AgPkStar_;

	private int AgPkStarSum_;

	private int revengeCoin_;
	
	private Texture2D optHeadPic_;
		
	private int index_;

	/// <summary>
	/// A null json returns before anything is set, leaving the row as the prefab shows it. The key
	/// spellings mix cases ("PKStarNum", "pkStarSum", "bePkStarSum") and must match the JSON
	/// exactly. revengeCoin is the cost shown on the revenge button.
	/// </summary>
	public void SetInfo(MiniJson.JsonValue json,int revengeCoin) {
		if(null == json)
			return;
		revengeCoin_ = revengeCoin;
		this.logId_ = json.Get("logId").GetInt();
		this.gpId_ = json.Get("gpId").GetString();
		this.score_ = json.Get("score").GetInt();
		this.pkLevel_ = json.Get("PKLevel").GetInt();
		this.pkStarNum_ = json.Get("PKStarNum").GetInt();
		this.pkStarSum_ = json.Get("pkStarSum").GetInt();
		this.pkLevelName_ = json.Get("PKLevelName").GetString();
		this.beGpId_ = json.Get("beGpId").GetString();
		this.beScore_ = json.Get("beScore").GetInt();
		this.bePKLevel_ = json.Get("bePKLevel").GetInt();
		this.bePKStarNum_ = json.Get("bePKStarNum").GetInt();
		this.bePKStarSum_ = json.Get("bePkStarSum").GetInt();
		this.bePKLevelName_ = json.Get("bePKLevelName").GetString();
		this.headUrl_ = json.Get("headUrl").GetString();
		this.gameType_ = json.Get("gameType").GetString();
		this.finishAt_ = json.Get("finishAt").GetLong();
		this.isRevenge_ = json.Get("isRevenge").GetInt();
		this.isWin_ = json.Get("isWin").GetInt();
		this.gainCoin_ = json.Get("gainCoin").GetInt();
		this.gainAndLoseStar_ = json.Get("gainAndLoseStar").GetInt();
		this.location_ = json.Get("location").GetInt();
		// "nickName" is stored as the opponent's name. It is shown on the right and reused in
		// OpponentInfo for a revenge match.
		this.beNickName_ = json.Get("nickName").GetString();
		Init();
	}
	
	private void Init() {
		SetHead();/// 头像放在最前
		
		rNickname.text = beNickName_;
		lLevelWidget.SetPKInfo(pkLevel_, pkLevelName_);
		rLevelWidget.SetPKInfo(bePKLevel_,bePKLevelName_);
		model.text = PKCreateGameManager.Instance().GetModelText(gameType_);
		lScore.text = string.Empty + score_;
		rScore.text = string.Empty + beScore_;
		// finishAt is passed in seconds; GetTime appends seven zeros to turn it into ticks.
		time.text = UnixTimeToDeltaTime.Instance ().GetDeltaStr(finishAt_.ToString());

		SetLocationAndWin();
		
		// The handler is attached in Init, so this row subscribes once per SetInfo call.
		EventDelegate.Add(revengeBtn.onClick,FindAvengeInfo);
	}

	void SetHead() {
		Texture2D headPic = PlayerInfo.GetInstance().HeadPic;
		if(headPic != null) {
			lheadPic.mainTexture = headPic;
			lheadBG.SetActive(true);
			lheadSpr.gameObject.SetActive(false);
		}
		// The opponent texture is also kept in optHeadPic_ for OpponentInfo. If the download
		// hasn't finished by the time revenge is pressed, null is passed along.
		if(headUrl_ != string.Empty) {
			PicDownloadTool.GetInstance().Add("pk_" + beGpId_, headUrl_, SetOpponentHead, false);
		}
	}
	
	private void SetOpponentHead(string key, Texture2D texture) {
		if(texture != null) {	
			this.optHeadPic_ = texture;
			this.rheadPic.mainTexture = this.optHeadPic_;
			this.rheadBG.SetActive(true);
			this.rheadSpr.gameObject.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// For a location other than 0 or 1, the labels, signet and revenge button stay as the prefab
	/// left them. Only a lost defence makes the revenge button visible. A lost defence also hides
	/// the coin and star blocks by deactivating their parent objects.
	/// </summary>
	private void SetLocationAndWin() {
		if(location_ == 0) {// 攻击者
			activePK.text = LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_attack.ToString());
			addCoinNum.text = "+" + gainCoin_;
			
			if(isWin_ == 1) {
				addStarNum.text =  "+" + gainAndLoseStar_;
				signet.spriteName = "ui_win";
				revengeBtn.gameObject.SetActive(false);
			} else {
				addStarNum.text =  "-" + gainAndLoseStar_;
				signet.spriteName = "ui_fail";
				revengeBtn.gameObject.SetActive(false);
			}
		} else if(location_ == 1) {// 防守者
			Color color = new Color(0,1,1);
			activePK.color = color;
			activePK.text = LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_defence.ToString());
			addCoinNum.text = "+" + gainCoin_;
			
			if(isWin_ == 1) {
				addStarNum.text =  "+" + gainAndLoseStar_;
				signet.spriteName = "ui_win";
				revengeBtn.gameObject.SetActive(false);
			} else {
				addStarNum.text =  "-" + gainAndLoseStar_;
				signet.spriteName = "ui_fail";
				addCoinNum.transform.parent.gameObject.SetActive(false);
				addStarNum.transform.parent.gameObject.SetActive(false);
				
				revengeBtn.gameObject.SetActive(true);
				
				// An already avenged record keeps the button object active but disables its sprite
				// and shows a restyled "revenged" label instead. This covers a button the layout
				// already reserves.
				if (isRevenge_ == 1) {
					revenged.effectStyle = UILabel.Effect.None ;
					revenged.fontSize = 23;
					revenged.color = new Color32(201,152,78,255);
					revenged.text = LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_revenged.ToString());
					revengeBtn.GetComponent<UISprite> ().enabled = false;
					revenged.gameObject.SetActive(true);
				} else {
										
					revengeBtnLabel.text =  LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_revenge.ToString());
					
					// The content string format is passed to BJLabel unchanged; a cost of zero or
					// less shows fixed text instead.
					if(revengeCoin_ > 0) {
						// 复仇币大于0
						revengeBuyCoin.content = "/0|" + revengeCoin_;
					} else {
						revengeBuyCoin.content = "免费";
					}
					
					revengeBtn.isEnabled = true;
					
					revenge.SetActive(true);
				}
				
			}
		}
	}
	
	
	
	private void FindAvengeInfo() {
		SocketNetCommand command = new SocketNetCommand(NetProtocol.PK_AVENGE, new NetCallbackFun(FindAvengeInfoSuccess), new NetCallbackFun(FindAvengeInfoFail));
		command.IsSendAgain = true;
		command.Add("logId", logId_);
		SocketManager.GetInstance().Send(command);
	}
	private void FindAvengeInfoSuccess(MiniJson.JsonValue json) {
		Debug.Log("随机获取仇人发布的PK信息：" + MiniJson.JsonUtility.ToString(json));
		MiniJson.JsonValue ptJson = json.Get("pt");
		
		this.AgPtId_ = ptJson.Get("ptId").GetString();
		this.AgGpId_ = ptJson.Get("gpId").GetString();
		this.AgScore_ = ptJson.Get("score").GetInt();
		this.AgGameType_ = ptJson.Get("gameType").GetString();
		this.AgCreateAt_ = ptJson.Get("createAt").GetLong();
		this.AgPkLevel_ = ptJson.Get("pkLevel").GetInt();
		this.AgPkStar_ = ptJson.Get("pkStar").GetInt();
		this.AgPkStarSum_ = ptJson.Get("pkStarSum").GetInt();
		
		PlayPK();


	}
	
	/// <summary>
	/// Only the "sc" code is read from the failure reply and handed to NetSendFailManager.
	/// </summary>
	private void FindAvengeInfoFail(MiniJson.JsonValue json) {
		int err = json.Get("sc").GetInt();
		NetSendFailManager.Instance().DisposeFailInfo(err, null);
	}
	
	/// <summary>
	/// Linear search from index 0; the first matching name wins.
	/// </summary>
	private void PlayPK() {
		
		for(int i = 0; i < pkTypeArr_.Length ; ++i) {
			string pkTypeStr = pkTypeArr_[i];
			if(pkTypeStr == AgGameType_) {
				index_ = i;
				break;
			}
		} 

		ShowRandomType();
	}
	
	/// <summary>
	/// Shows the random type.
	/// </summary>
	private void ShowRandomType()
	{
		RanLookPanel ranLook = RanLookPanel.Create();
		ranLook.ScrollAtTarget(index_,
		delegate() {
			ranLook.GetComponent<UIComponent>().End();
			// Built from the avenge reply's pt fields, plus this record's opponent nickname, level
			// name and downloaded head texture.
			OpponentInfo opt = new OpponentInfo(AgPtId_,AgScore_,AgGpId_,beNickName_,AgPkLevel_,AgPkStar_,AgPkStarSum_,bePKLevelName_,optHeadPic_);
		    
		    PKCreateGameManager.Instance().CreateGame(AgGameType_, opt);
		    PKPanel.ACTIVE_TAB_NUM = 3;
		} 
		);
		
	}
	
}

/*
 * Drives one row of the list of PK records the player created. PKCreateViewContr clones this row
 * and calls SetInfo with one record, and SetInfo stores the fields and then calls Init. Init draws
 * the player's own head, name, game mode and score, then picks buttons from isShow_. Every server
 * action here (accept, upload, remove) ends by calling parentContr.SetUnits with the returned
 * ptList, which destroys all rows, this one included, and rebuilds them.
 */
using UnityEngine;
using MiniJson;

public class PKCreateUnitContr : MonoBehaviour {

    public PKPanel pkPanel;
    public PKRecordViewContr recordContr;
    public PKCreateViewContr parentContr;

	public PKLevelWidget myPKLevelWidget;
	public UpScheduleContr myUpSchedule;
	public UILabel myCrownNum;
	public UILabel myBellNum;

    public UIGrid parentGrid;
    public UISprite headSpr;
    public UITexture headPic;
    public GameObject headBG;
    public UILabel nickname;
    public UILabel model;
    public UILabel time;
    public UILabel score;
    public UpScheduleContr upSchedule;
    public UIButton lBtn;
    public UIButton rBtn;
    public UISprite signet;

    string ptId_;
    int score_;
    string gameType_;
    long createAt_;
    /// <summary>
    /// The flag fields below come straight from the record JSON and only steer which buttons and
    /// signet SetBtns shows.
    /// </summary>
    int isPk_;      //0：未挑战过，1：挑战过
    int isWin_;     //0：挑战输，1：挑战赢
    int isShow_;    //0：显示上传，移除按钮；1：显示“应战”按钮
    int pkLevel_;   //段位等级
    int pkStar_;    //段位星数
    int pkStarSum_; //段位总星数
    string pkLevelName_;    //段位名

    /// <summary>
    /// A null record leaves the row untouched and skips Init. The JSON keys are case-sensitive as
    /// written, for example "PKLevel" and "PKStar" but "pkStarSum".
    /// </summary>
    public void SetInfo(JsonValue json) {
        if(json != null) {
            ptId_ = json.Get("ptId").GetString();
            score_ = json.Get("score").GetInt();
            gameType_ = json.Get("gameType").GetString();
            createAt_ = json.Get("createAt").GetLong();
            isPk_ = json.Get("isPk").GetInt();
            isWin_ = json.Get("isWin").GetInt();
            isShow_ = json.Get("isShow").GetInt();
            pkLevel_ = json.Get("PKLevel").GetInt();
            pkStar_ = json.Get("PKStar").GetInt();
            pkStarSum_ = json.Get("pkStarSum").GetInt();
            pkLevelName_ = json.Get("PKLevelName").GetString();

            // Init must run after every field is read, because SetBtns branches on isShow_, isPk_
            // and isWin_.
            Init();
        }
    }

    void Init() {
        // The head and nickname come from PlayerInfo rather than from the record, so every row
        // shows the local player. The default sprite stays visible when there is no picture.
        Texture2D pic = PlayerInfo.GetInstance().HeadPic;
        if (pic != null) {
            headPic.mainTexture = pic;
            headBG.SetActive(true);
            headSpr.gameObject.SetActive(false);
        }
        nickname.text = PlayerInfo.GetInstance().Name;
        // The mode label is resolved from gameType_ by PKCreateGameManager.
        model.text = PKCreateGameManager.Instance().GetModelText(gameType_);
        score.text = "" + score_;
        SetBtns();
    }

    void SetBtns() {
        // With isShow_ equal to 1, only the right button is used. Any other value, 0 included,
        // takes the upload and remove branch.
        if(isShow_ == 1) {
            rBtn.gameObject.SetActive(true);
            SelectBtn rBtnTemp = rBtn.GetComponent<SelectBtn>();
            //0：未挑战过
            if (isPk_ == 1) {   //1：挑战过，按钮为“进入”
                // An already-challenged record gets an "enter" button that calls YesAnswer, plus a
                // win or fail signet chosen from isWin_. A value other than 1 counts as a loss.
                EventDelegate.Add(rBtn.onClick, YesAnswer);
                rBtnTemp.SetLabelText(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_button_enter.ToString()));
                if (isWin_ == 1) {  //1：挑战赢
                    signet.spriteName = PKPanel.SIGNET_WIN;
                }
                else {  //0：挑战输
                    signet.spriteName = PKPanel.SIGNET_FAIL;
                }
                signet.gameObject.SetActive(true);
            }
            else {  //显示“等待应战”按钮
                // In the waiting state no click handler is attached. The button background is
                // hidden, and its label loses its effect and is tinted RGB(201,152,78) so it reads
                // as plain status text.
                rBtn.GetComponent<UISprite>().enabled = false;
                UILabel rTempLabel = rBtnTemp.label;
                rTempLabel.effectStyle = UILabel.Effect.None;
                rTempLabel.color = new Color32(201, 152, 78, 255);
                rTempLabel.text = LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_waiting.ToString());
            }

        }
        else {
            EventDelegate.Add(lBtn.onClick, UpLoadScore);
            EventDelegate.Add(rBtn.onClick, RemoveScore);
            SelectBtn lBtnTemp = lBtn.GetComponent<SelectBtn>();
            SelectBtn rBtnTemp = rBtn.GetComponent<SelectBtn>();
            lBtnTemp.SetLabelText(LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_upload.ToString()));
            rBtnTemp.SetLabelText(LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_remove.ToString()));
            lBtn.gameObject.SetActive(true);
            rBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sends PK_YES_ANSWER for this record's ptId, with AnsSuccess and AnsFail as the result
    /// handlers.
    /// </summary>
    void YesAnswer() {  //应战
        SocketNetCommand command = new SocketNetCommand(NetProtocol.PK_YES_ANSWER,
            new NetCallbackFun(AnsSuccess), new NetCallbackFun(AnsFail));
        command.IsSendAgain = true;
        command.Add("ptId", ptId_);
        SocketManager.GetInstance().Send(command);
    }

    /// <summary>
    /// Writes the returned PK level, name, stars, star total and crown count into PlayerInfo first.
    /// The level widget, progress bar and crown label then read them back from PlayerInfo, so this
    /// order is required.
    /// </summary>
    void AnsSuccess(JsonValue json) {
        Debug.Log("操作成功，刷新列表：" + MiniJson.JsonUtility.ToString(json));

        //杀手锏：数量变化
		int coinCreate = json.Get("coinCreate").GetInt();
        //游戏记录：数据刷新
        JsonValue ptList = json.Get("ptList");

		PlayerInfo.GetInstance ().PkLevel = json.Get ("pkLevel").GetInt ();
		PlayerInfo.GetInstance ().PkLevelName = json.Get ("pkLevelName").GetString ();
		PlayerInfo.GetInstance ().PkStar = json.Get ("pkStar").GetInt ();
		PlayerInfo.GetInstance ().PkStarSum = json.Get ("PkStarSum").GetInt ();
		PlayerInfo.GetInstance ().PkCrownNum = json.Get ("crownNum").GetInt ();

		myPKLevelWidget.SetPKInfo ();
		myUpSchedule.SetPhysicalInfo (PlayerInfo.GetInstance ().PkStar, PlayerInfo.GetInstance ().PkStarSum);
		myCrownNum.text = "" + PlayerInfo.GetInstance ().PkCrownNum;

        // SetUnits immediately destroys this row's GameObject, so this must stay the last step.
        parentContr.SetUnits(ptList);
    }

    void AnsFail(JsonValue json) {
        Debug.Log("请确认网络状态！");
    }

    /// <summary>
    /// Upload and remove share PK_UPLOAD_SCORE and differ only in "type". On upload success, the
    /// lambda stores "contribution" as MatchUpNum, plays the bell animation and refreshes the bell
    /// label before handing off to ReqSuccess, which rebuilds the list.
    /// </summary>
    void UpLoadScore() {
        //action代替回调
        SocketNetCommand command = new SocketNetCommand(NetProtocol.PK_UPLOAD_SCORE, (json) => {
            PlayerInfo.GetInstance().MatchUpNum = json.Get("contribution").GetInt();
            pkPanel.bellAni.Play("BellAni");
            NameHelper.SetMatchUpNum(myBellNum);
            ReqSuccess(json);
        },
            new NetCallbackFun.NetDelegate(ReqFail));
        command.IsSendAgain = true;
        command.Add("gpId", PlayerInfo.GetInstance().GpId);
        command.Add("ptId", ptId_);
        command.Add("type", 1);     //0：撤销，1：上传
        SocketManager.GetInstance().Send(command);
    }

    /// <summary>
    /// Removal sends type 0 and goes straight to ReqSuccess, with no bell or contribution update.
    /// </summary>
    void RemoveScore() {    //撤销积分
        SocketNetCommand command = new SocketNetCommand(NetProtocol.PK_UPLOAD_SCORE,
            new NetCallbackFun(ReqSuccess), new NetCallbackFun(ReqFail));
        command.IsSendAgain = true;
        command.Add("gpId", PlayerInfo.GetInstance().GpId);
        command.Add("ptId", ptId_);
        command.Add("type", 0);     //0：撤销，1：上传
        SocketManager.GetInstance().Send(command);
    }

    /// <summary>
    /// Shared success path for upload and remove: it only rebuilds the list from "ptList", which
    /// destroys this row.
    /// </summary>
    void ReqSuccess(JsonValue json) {
        //杀手锏：数量变化
        Debug.Log("操作成功，刷新列表：" + MiniJson.JsonUtility.ToString(json));

        //获得金币数量
        int coinCreate = json.Get("coinCreate").GetInt();
        //创建的PK类
        JsonValue ptList = json.Get("ptList");

        parentContr.SetUnits(ptList);
    }
    /// <summary>
    /// Failures are only logged; the row and the list stay as they were.
    /// </summary>
    void ReqFail(JsonValue json) {
        Debug.Log("请确认网络状态！");
    }
}

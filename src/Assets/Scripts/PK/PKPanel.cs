/*
 * Implements the main PK panel. Create instantiates it and runs Init, which fills the player
 * header, wires three tabs, opens the tab named by the static ACTIVE_TAB_NUM, wires the practice
 * button and queries last week's award. Each tab sends its own socket request, and its success
 * handler passes the whole response to the matching view's Init. ACTIVE_TAB_NUM is shared state:
 * other code sets it before a panel is created, and SetTabActive resets it to 1 after use.
 */
using UnityEngine;
using System;
using MiniJson;

public class PKPanel : MonoBehaviour {

	public const string SIGNET_WIN = "ui_win";
	public const string SIGNET_FAIL = "ui_fail";

	public UILabel nickname;
	public UISprite headSpr;
	public UITexture headPic;
	public GameObject headBG;
	public UILabel signature;
	public UpScheduleContr upSchedule;

	public UIButton tab1;
	public UIButton tab2;
	public UIButton tab3;
	public PKChallengeViewContr challengeView;
	public PKCreateViewContr createView;
	public PKRecordViewContr recordView;

	public UIButton practiceBtn;
	public Animation bellAni;

	//注：这里引用的资源均在入口场景配置！
	static string GUI_PATH = "PK/PKPanel";
	/// <summary>
	/// Read once per panel by SetTabActive, then reset to 1, so a chosen tab applies to the next
	/// Create only.
	/// </summary>
	public static Int32 ACTIVE_TAB_NUM = 1;

	UIComponent component_;

	public static PKPanel Create() {
		GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load(GUI_PATH));
		PKPanel panel = obj.GetComponent<PKPanel>();
		panel.Init();
		return panel;
	}

	/// <summary>
	/// SetTabActive must follow SetTabsEvent; it also loads the chosen tab's data right away.
	/// </summary>
	void Init() {
		SetUserInfo();
		SetTabsEvent();
		SetTabActive();
		EventDelegate.Add(practiceBtn.onClick, IntoDekaron);
		component_ = GetComponent<UIComponent>();
		//判断上周领奖情况：获取领奖信息
		SelWeekAward();
	}

	//判断上周领奖情况：获取领奖信息
	void SelWeekAward() {
		// Type 0 only queries the award. When "flag" is true, a PKWeekAwardPanel is shown with
		// DrawWeekAward as its callback, so the claim happens only through that panel.
		SocketNetCommand selcommand = new SocketNetCommand(NetProtocol.PK_WEEK_AWARD,
			json => {
				bool flag = json.Get("flag").GetBoolean();
				int awardCoin = json.Get("awardCoin").GetInt();
				int rank = json.Get("rank").GetInt();
				if (flag) {
					PKWeekAwardPanel.Create("恭喜获得上周周榜第" + rank + "名",
						"排名奖励" + " " + awardCoin + "/0|",
						DrawWeekAward);
				}
			},
			json => {
				// A failure shows the server's "er" text only when it is not empty.
				string er = json.Get("er").GetString();
				if (!string.IsNullOrEmpty(er)) {
					WeakTipController.Create(er);
				}
			});
		selcommand.IsSendAgain = true;
		selcommand.Add("gpId", PlayerInfo.GetInstance().GpId);
		selcommand.Add("type", 0);		//0查看领取信息
		SocketManager.GetInstance().Send(selcommand);
	}

	//判断上周领奖情况：领取奖励
	void DrawWeekAward() {
		// Same protocol with type 1 claims the award. The coin tip and gold panel appear only when
		// "awardCoin" is positive.
		SocketNetCommand drawcommand = new SocketNetCommand(NetProtocol.PK_WEEK_AWARD,
		json => {
			int awardCoin = json.Get("awardCoin").GetInt();
			if (awardCoin > 0) {
				TopTipController.Create("获得" + awardCoin + "/0|");
				ShowGoldPanel.Create();
			}
		},
		json => {
			string er = json.Get("er").GetString();
			if (!string.IsNullOrEmpty(er)) {
				WeakTipController.Create(er);
			}
		});
		drawcommand.IsSendAgain = true;
		drawcommand.Add("gpId", PlayerInfo.GetInstance().GpId);
		drawcommand.Add("type", 1);		//1领取奖励
		SocketManager.GetInstance().Send(drawcommand);
	}

	// 进入到地牢前置
	void IntoDekaron() {
		// The chapter id is read before the requests start. The dungeon panel opens inside the
		// innermost first callback, so both manager calls must reach that callback first. The
		// other callbacks do nothing.
		int dataChapterId = LevelManager.GetInstance().GetHotStoryConfig().CharpterId;

		RankDataManager.Instance().DataIsFull(() => {
			PowerDataManager.GetInstance().SendPhysical(() => {
				DekaronPanel.Create(true);
				// The achievement count and line play only from chapter 2 onward.
				if (dataChapterId >= 2) {
					// 成就记录
					TaskManager.GetInstance().UpdateTaskAdd(TaskType.OnceDekaron, 1);

					// 成就台词处理
					TaskManager.GetInstance().TextTalkPlay(AchieveTalkType.OnceDekaron);
				}
			}, () => {
			});
		}, () => {
		});
	}

	/// <summary>
	/// startsActive is set here, straight after Instantiate and before the toggles' Start, so it
	/// sets which tab shows as selected. Values outside 1–3 fall back to the challenge tab.
	/// </summary>
	void SetTabActive() {
		UIToggle tab1Toggle = tab1.GetComponent<UIToggle>();
		UIToggle tab2Toggle = tab2.GetComponent<UIToggle>();
		UIToggle tab3Toggle = tab3.GetComponent<UIToggle>();
		switch (ACTIVE_TAB_NUM) {
		case 1:
			tab1Toggle.startsActive = true;
			tab2Toggle.startsActive = false;
			tab3Toggle.startsActive = false;
			ChallengeInfo();
			break;
		case 2:
			tab1Toggle.startsActive = false;
			tab2Toggle.startsActive = true;
			tab3Toggle.startsActive = false;
			CreateInfo();
			break;
		case 3:
			tab1Toggle.startsActive = false;
			tab2Toggle.startsActive = false;
			tab3Toggle.startsActive = true;
			RecordInfo();
			break;
		default:
			tab1Toggle.startsActive = true;
			tab2Toggle.startsActive = false;
			tab3Toggle.startsActive = false;
			ChallengeInfo();
			break;
		}
		// Resets ACTIVE_TAB_NUM so later opens default to tab 1.
		ACTIVE_TAB_NUM = 1;
	}

	void SetUserInfo() {
        nickname.text = PlayerInfo.GetInstance().Name;
        signature.text = PlayerInfo.GetInstance().Signature;
        //鞋子数
		upSchedule.SetPhysicalInfo(PlayerInfo.GetInstance().PkStar, PlayerInfo.GetInstance().PkStarSum);
        //头像
        Texture2D texture = PlayerInfo.GetInstance().HeadPic;
        // Without a head texture, the default sprite stays visible.
        if(texture != null) {
            headPic.mainTexture = texture;
            headBG.SetActive(true);
            headSpr.gameObject.SetActive(false);
        }
    }

    void SetTabsEvent() {
        EventDelegate.Add(tab1.onClick, ChallengeInfo);
        EventDelegate.Add(tab2.onClick, CreateInfo);
        EventDelegate.Add(tab3.onClick, RecordInfo);
    }

    void ChallengeInfo() {
        SocketNetCommand command = new SocketNetCommand(NetProtocol.PK_FIND_OPPONENT,
            new NetCallbackFun(ChallengeInfoReqSuccess), new NetCallbackFun(ReqFail));
        command.IsSendAgain = true;
        command.Add("gpId", PlayerInfo.GetInstance().GpId);
        // false asks the server only to report the award value, without granting it.
        command.Add("isAutoGrantAward", false);	//false不发放奖励，只查看服务器发送的奖励值
		SocketManager.GetInstance().Send(command);
    }

    void ChallengeInfoReqSuccess(JsonValue json) {
        Debug.Log("返回我查找的挑战数据：" + MiniJson.JsonUtility.ToString(json));
        challengeView.Init(json);
    }

    void CreateInfo() {
        SocketNetCommand command = new SocketNetCommand(NetProtocol.PK_MY_CREATE,
            new NetCallbackFun(CreateInfoReqSuccess), new NetCallbackFun(ReqFail));
        command.IsSendAgain = true;
        command.Add("gpId", PlayerInfo.GetInstance().GpId);
        SocketManager.GetInstance().Send(command);
    }

    void CreateInfoReqSuccess(JsonValue json) {
        Debug.Log("返回我创建的挑战数据：" + MiniJson.JsonUtility.ToString(json));
        createView.Init(json);
    }

    void RecordInfo() {
        SocketNetCommand command = new SocketNetCommand(NetProtocol.PK_RECORD,
            new NetCallbackFun(RecordInfoReqSuccess), new NetCallbackFun(ReqFail));
        command.IsSendAgain = true;
        command.Add("gpId", PlayerInfo.GetInstance().GpId);
        SocketManager.GetInstance().Send(command);
    }

    void RecordInfoReqSuccess(JsonValue json) {
        Debug.Log("返回记录数据：" + MiniJson.JsonUtility.ToString(json));
        recordView.Init(json);
    }

    /// <summary>
    /// All three tab requests share this handler, which only logs.
    /// </summary>
    void ReqFail(JsonValue json) {
        Debug.Log("请确认网络状态！");
    }


    /// <summary>
    /// Each call instantiates a new rank list panel.
    /// </summary>
    public void OnPKRankList() {
        PKRankListPanel.Create();
    }

    /// <summary>
    /// Each call instantiates a new help panel, which loads its text from config.
    /// </summary>
    public void OnHelp() {
        PKHelpPanel.Create();
    }
}

/*
 * Main home screen. Awake keeps the screen from sleeping, wires each menu button to the panel it
 * opens, and listens for the OnResume event of its UIComponent. Start gives MainLoginContr a
 * callback that, once the game UI is shown, waits 1.2 s, reveals the match button and refreshes
 * the finished-task badge. Several entries are gated on story progress from LevelManager. The PK,
 * match and challenge entries first go through the server or data managers and open their panels
 * only from success callbacks.
 */
using UnityEngine;
using System.Collections;
using MiniJson;
/**
* 重写主页
* **/
[RequireComponent(typeof(UIComponent))]
public class MainPanel : MonoBehaviour {

    public UITexture uisprite;

	public UIButton experienceBtn;
	public UIButton dekaronBtn;
	public UIButton pkBtn;
	public UIButton invitationBtn;
	public UIButton informationBtn;
	public UIButton rankingBtn;
	public UIButton achieveBtn;
	public UIButton settingsBtn;
	public UIButton matchBtn;
	public UILabel matchTime;
    public MainLoginContr loginContr;
	public UIButton debugBtn;
    public UILabel uiTaskedNum;

	private static string GUI_PATH = "BaseUI/MainPanel";
    void Awake()
    {
        //设置游戏为不休眠
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        EventDelegate.Add (experienceBtn.onClick, IntoExperience);
		EventDelegate.Add (dekaronBtn.onClick, IntoDekaron);
		EventDelegate.Add (pkBtn.onClick, IntoPK);
		EventDelegate.Add (invitationBtn.onClick, IntoInvitation);
		EventDelegate.Add (informationBtn.onClick, IntoInformation);
		EventDelegate.Add (rankingBtn.onClick, IntoRanking);
		EventDelegate.Add (achieveBtn.onClick, IntoAchieve);
		EventDelegate.Add (settingsBtn.onClick, IntoSettings);
		EventDelegate.Add (matchBtn.onClick, IntoMatch);
        // The listener is keyed by this instance's id; on each OnResume event the finished-task
        // badge is refreshed.
        GetComponent<UIComponent>().AddEventListener("OnResume", OnResume, GetInstanceID().ToString());
    }

    void Start()
    {
        // DelayShow starts only once MainLoginContr reaches its game UI, which may be right away
        // or after a login choice.
        loginContr.Init(()=> {StartCoroutine(DelayShow());});     
    }

    IEnumerator DelayShow()
    {
        yield return new WaitForSeconds(1.2f);
        matchBtn.gameObject.SetActive(true);
        // Null is passed because OnResume never reads its argument.
        OnResume(null);
    }

    void OnResume(GameObject go)
    {
        int num = TaskManager.GetInstance().FinishedTaskNum;
        uiTaskedNum.text = num.ToString();
        // The badge's parent object is hidden when no task is finished: a count of 0 hides it, and
        // a count of 3 shows "3".
        uiTaskedNum.transform.parent.gameObject.active = !(num == 0);
    }

	public static MainPanel Create()
    {
        GameObject obj = (GameObject)Instantiate(Resources.Load(GUI_PATH));
        MainPanel panel = obj.GetComponent<MainPanel>();
        return panel;
    }

    private void IntoExperience()
    {
        LevelPanel.Create();
    }

	private void IntoDekaron()
    {
        // The chapter id is captured at click time; the task credit below applies only from
        // chapter 2 on.
        int dataChapterId = LevelManager.GetInstance().GetHotStoryConfig().CharpterId;
        // The panel opens only after RankDataManager reports its data full and SendPhysical
        // succeeds; both failure callbacks do nothing.
        RankDataManager.Instance().DataIsFull(
            () =>
            {
                PowerDataManager.GetInstance().SendPhysical(
                    () =>
                    {
                        DekaronPanel.Create();
                        if (dataChapterId >= 2)
                        {
                            TaskManager.GetInstance().UpdateTaskAdd(TaskType.OnceDekaron, 1);
                            TaskManager.GetInstance().TextTalkPlay(AchieveTalkType.OnceDekaron);
                        }

                            
                    },
                    () =>
                    {
                    });
            },
            () =>
            {
            });
    }

    private void IntoPK()
    {
        int chapterId = LevelManager.GetInstance().GetHotStoryConfig().CharpterId;

        bool storyNotEnded = !LevelManager.GetInstance().GetPlayerStoryConfig().IsEndStory();
        // PK stays locked only while the player is before chapter 2 and the story has not ended;
        // an ended story unlocks it in any chapter.
        if (chapterId < 2 && storyNotEnded)
        {
            /*立即PK鉴定提示还未解锁*/
            TopTipController.Create(LanguageManager.GetInstance().GetText(LanguagePKGameKey.pk_unlock.ToString()));
        }
        else {
            // The command carries the player's gpId; PKPanel opens and the OncePK task is credited
            // only in the success callback.
            SocketNetCommand command = new SocketNetCommand(20038
                , new NetCallbackFun((JsonValue json) => {
                        PKPanel.Create();
                        TaskManager.GetInstance().UpdateTaskAdd(TaskType.OncePK, 1);
                        TaskManager.GetInstance().TextTalkPlay(AchieveTalkType.OncePK);
                }), new NetCallbackFun((JsonValue json) => {
                }));
            command.IsSendAgain = true;
		    command.Add("gpId",PlayerInfo.GetInstance().GpId);
		    SocketManager.GetInstance().Send(command);
           
        }
        
    }

    private void IntoInvitation()
    {
        ClassicalIdiomStoriesPanel.Create();
    }

    private void IntoInformation()
    {
        InformationPanel.Create();
    }

    private void IntoRanking()
    {
        int chapterId = LevelManager.GetInstance().GetHotStoryConfig().CharpterId;
        int storyId = LevelManager.GetInstance().GetHotStoryConfig().Id;
        // Progress is packed as 100 * chapter + story. Chapter 1 story 8 gives 108 and stays
        // locked, while chapter 1 story 9 gives 109 and opens the ranking.
        int curPosition = 100 * chapterId + storyId;

            if (curPosition < 109)
            {
                /*排行榜鉴定提示还未解锁*/
                TopTipController.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dekaron_mole_tip_btn.ToString()));
            }
            else {
                RankDataManager.Instance().DataIsFull(
                    () =>
                    {
                        SocketManager.GetInstance().CloseWaitLayer();
                        PKRankListsPanelContr.Create();
                    },
                    () =>
                    {
                    });
            }
    }

    private void IntoAchieve()
    {
        TaskPanel.Create();
    }

    private void IntoSettings()
    {
        GameSettingPanel.Create();
    }

	private void IntoMatch()
    {
		// Match rules are fetched first and the returned JSON is handed to MatchPanel; on failure
		// only a log line is written.
		SocketNetCommand command = new SocketNetCommand(NetProtocol.MATCH_RULES_INFO,
            delegate (JsonValue json) {
				Debug.Log ("获取赛事信息成功：" + MiniJson.JsonUtility.ToString(json));
				MatchPanel.Create(json); 
		},delegate(JsonValue json) {
				Debug.Log ("获取赛事信息失败：" + MiniJson.JsonUtility.ToString (json));
		});
        command.IsSendAgain = true;
		command.Add ("gpId", PlayerInfo.GetInstance().GpId);
		SocketManager.GetInstance().Send (command);
	}

		private void OpenDebugPanel()
		{
				DebugPanel.Create ();
		}
}

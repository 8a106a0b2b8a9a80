/*
 * Runs one round of a whack-a-mole phrase game. A level's phrases are loaded, each phrase's
 * candidate characters pop up in random holes through MoleItemCtrler, and hitting the missing
 * character scores, while outside EASY a miss costs time. Create instantiates the prefab and sets
 * level, mode and opponent; Start then loads config, wires callbacks and runs a ready sequence
 * that unpauses play. Update advances totalTime_ and runs the timed entries of taskDict_, while
 * Dispose, handed to the item controller as addTaskfunc, feeds it each next phrase. IsStop pauses
 * this panel, the item controller and the combo bar together, and the round ends when curList_
 * empties or totalTime_ passes gameTimeLength_.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJson;

/// <summary>
/// Awake reads UIComponent, so this attribute makes Unity add one whenever this script is attached.
/// </summary>
[RequireComponent(typeof(UIComponent))]
public class MolePanel : MonoBehaviour 
{
    //载入新预制体的路径
    static string GUI_PATH = "Mole/MolePanel";
    static int UNDEFINE_INT = -1;

    /// <summary>
    /// Number of hole indices Dispose draws from; GetRandom picks distinct values from 0 to 8.
    /// </summary>
    static int MAX_ITEM_NUMS = 9;

    /// <summary>
    /// Level passed to Create; Init looks up MoleLevelConfig with it, so it must be set before
    /// Start runs.
    /// </summary>
    int curLevel_ = 1;
    //此次挑战时间
    float totalTime_;
    //挑战时间长度
    float gameTimeLength_;
    //每个单元之间的间隔
    int nextTime_ = 500;
    //总分
    int totalScore_;
    /// <summary>
    /// Starts true so nothing advances before the ready sequence; change it only through IsStop so
    /// the item controller and combo bar follow.
    /// </summary>
    bool bStop_ = true;
    //挑战成功个数
    int passSuccessCount_;
    //挑战个数
    int passPhraseCount_ = 1;
    //间隔时间
    int intervalTime_ = 500;
    //连击时对应的分数
    int curScoreWithCombo;
    /// <summary>
    /// comboCount counts consecutive correct hits while running and resets on any miss;
    /// maxComboCount_ keeps the highest run and feeds the coin bonus passed to the end panels.
    /// </summary>
    int comboCount;
    int maxComboCount_;
    ModeType curModule_;
    MoleLevelConfig lvConfig_;
    List<ComboConfig> comboConfig_;
    /// <summary>
    /// Dispose reads it with passPhraseCount_ to get how many items to show for the next phrase.
    /// </summary>
    MoleRangeConfig rangeConfig_;
    //存储任务，在特定时间执行
    Dictionary<float, KeyValuePair<bool, SecondTaskFuncDelegate>> taskDict_ 
        = new Dictionary<float, KeyValuePair<bool, SecondTaskFuncDelegate>>();
    /// <summary>
    /// Chosen phrases keyed by Name, so two phrases with the same name keep only the later one.
    /// </summary>
    Dictionary<string, MoleInfo> results_ = new Dictionary<string, MoleInfo>();
    /// <summary>
    /// Remaining phrases for this round; AddPhrase dequeues from it, and once it is empty IsGameEnd
    /// ends the round.
    /// </summary>
    List<MoleInfo> curList_;
    /// <summary>
    /// Phrase currently shown; ItemReadyUp and Dispose read this field rather than their callback
    /// arguments.
    /// </summary>
    MoleInfo curInfo_;
    //当前已添加，并未完成的候选词
    List<MoleItemInfo> curItemInfoList_ = new List<MoleItemInfo>();
    /// <summary>
    /// Set by the non-match Create; when it is null in NET mode, CreatePKOverPanel uses
    /// PKCreateOverPanel instead of PKChallengeOverPanel.
    /// </summary>
    OpponentInfo opponentInfo_;
    MatchOpponentInfo matchOpponentInfo_;
    //是否播放比赛铃音
    bool bBell_;
    /// <summary>
    /// Created only in StartHeartbeatComponent, so it stays null unless that method's conditions
    /// hold, which is why StopHeartbeatComponent checks it.
    /// </summary>
    MatchHeartbeatManager heartbeat_;

    public delegate void SecondTaskFuncDelegate();

    /// <summary>
    /// Set on the first time-out in HARD, NET or MATCH so the buy-time offer appears only once per
    /// round.
    /// </summary>
    bool isBuyTime_;
    /// <summary>
    /// Seconds added by a fever and removed by a miss, read from the combo-to-time config in
    /// ComboBarInit; both stay 0 when that config is absent or the mode is EASY.
    /// </summary>
    int addTime_;
    int subTime_;
    /// <summary>
    /// Also supplies the end-of-round coin bonus, computed from the best combo and the final score.
    /// </summary>
    ComboToTimeConfig comboToTimeConfig_;
    int iCount;


    public TimeAction timeAction;
    /// <summary>
    /// InitPKUI swaps this to lScore in NET and MATCH, so every later score update lands on the
    /// player's side of the PK header.
    /// </summary>
    public UILabel lbScore;
    public GameObject tweenTimeHelper;
    public MoleWordCtrler wordsCtrler;
    public MoleItemCtrler itemCtrler;
    /// <summary>
    /// Enabled by InitModule only in HARD, NET and MATCH, and initialised only outside EASY.
    /// </summary>
    public ProgressBar bar;
    public GameObject comboObj;

    public UISprite wordBG;

    public MoleHammer hammer;
    public GameObject scoreObj;
    public GameObject scoreBGObj;

    public GameObject pkUIPanel;
    public UILabel lName;
    public UILabel lScore;
    public UISprite lHeadSpr;
    public UITexture lHeadPic;
    public GameObject lHeadBG;
    public UILabel rName;
    public UILabel rScore;
    public UISprite rHeadSpr;
    public UITexture rHeadPic;
    public GameObject rHeadBG;

    void Awake()
    {
        // Lets the hosting UIComponent pause and resume the round through IsStop.
        GetComponent<UIComponent>().SuspendFunc = delegate(bool value)
                                                                                              {
                                                                                                  IsStop = value;
                                                                                              };
    }

    /// <summary>
    /// Unity calls Awake during Instantiate and calls Start only later, before the first Update, so
    /// the fields set here are in place when Start reads them.
    /// </summary>
    public static MolePanel Create(int level, ModeType mode, OpponentInfo opponentInfo = null)
    {
        GameObject goj = (GameObject)GameObject.Instantiate(Resources.Load(GUI_PATH));
        MolePanel mPanel = goj.GetComponent<MolePanel>();
        mPanel.curLevel_ = level;
        mPanel.curModule_ = mode;
        mPanel.opponentInfo_ = opponentInfo;
        return mPanel;
    }

    /// <summary>
    /// Match overload: the mode is always MATCH, and bBell_ is passed on to MatchOverPanel at the
    /// end.
    /// </summary>
    public static MolePanel Create(int level,MatchOpponentInfo matchOpponentInfo=null, bool bBell = false)
    {
        GameObject goj = (GameObject)GameObject.Instantiate(Resources.Load(GUI_PATH));
        MolePanel mPanel = goj.GetComponent<MolePanel>();
        mPanel.curLevel_ = level;
        mPanel.curModule_ = ModeType.MATCH;
        mPanel.matchOpponentInfo_ = matchOpponentInfo;
        mPanel.bBell_ = bBell;
        return mPanel;
    }

    private void CreatePKOverPanel()
    {
        int addCoin = comboToTimeConfig_.GetComboProportionAddScore(maxComboCount_, totalScore_);
        // Without an opponent the result goes to PKCreateOverPanel; with one, PKChallengeOverPanel
        // also receives the opponent and the best combo.
        if(opponentInfo_==null)
        {
            PKCreateOverPanel.Create(totalScore_, GameType.Mole, addCoin);
        }
        else
        {
            PKChallengeOverPanel.Create(totalScore_, GameType.Mole, opponentInfo_, addCoin, maxComboCount_);
        }
    }

    private void CreateMatchOverPanel()
    {
        StopHeartbeatComponent();
        int addCoin = comboToTimeConfig_.GetComboProportionAddScore(maxComboCount_, totalScore_);
        MatchOverPanel.Create(totalScore_, GameType.Mole, matchOpponentInfo_, addCoin, maxComboCount_, bBell_);
    }

    private void StartHeartbeatComponent()
    {
        // The heartbeat runs only in MATCH against a known opponent whose rank value is lower than
        // the player's MatchRank; its callback pauses or resumes the round.
        if (curModule_ == ModeType.MATCH && matchOpponentInfo_ != null && PlayerInfo.GetInstance().MatchRank > matchOpponentInfo_.rank)
        {
            heartbeat_ = this.gameObject.AddComponent<MatchHeartbeatManager>();
            heartbeat_.StartHeartbeat(PlayerInfo.GetInstance().GpId, PlayerInfo.GetInstance().MatchRank, matchOpponentInfo_.gpId, matchOpponentInfo_.rank,
                (bl) =>
                {
                    IsStop = bl;
                });
        }
    }

    private void StopHeartbeatComponent()
    {
        if (heartbeat_ != null)
        {
            heartbeat_.StopHeartbeat();
        }
    }

	void InitPKUI()
	{
        // In NET and MATCH the PK header replaces the plain score background, and lbScore is
        // redirected to lScore so ChgScore and combo bonuses update the player's side.
        if (curModule_ == ModeType.NET || curModule_ == ModeType.MATCH)
        {
            pkUIPanel.SetActive(true);
            scoreBGObj.SetActive(false);
            lbScore = lScore;
            InitPKInfo();
        }
	}

	void InitPKInfo()
	{
        lName.text = PlayerInfo.GetInstance().Name;
        Texture2D playerTexture = PlayerInfo.GetInstance().HeadPic;
        // When a custom head picture exists it replaces the default head sprite; the same swap is
        // done for the opponent below.
        if (playerTexture != null)
        {
            lHeadPic.mainTexture = playerTexture;
            lHeadBG.SetActive(true);
            lHeadSpr.gameObject.SetActive(false);
        }
        // opponentInfo_ is checked before matchOpponentInfo_; with neither, placeholder text fills
        // the opponent side.
        if (opponentInfo_ != null)
        {
            if (opponentInfo_.headPic != null)
            {
                rHeadPic.mainTexture = opponentInfo_.headPic;
                rHeadBG.SetActive(true);
                rHeadSpr.gameObject.SetActive(false);
            }
            rName.text = opponentInfo_.nickName;
            rScore.text = string.Empty + opponentInfo_.score;
        }
        else if (matchOpponentInfo_ != null)
        {
            if (matchOpponentInfo_.headPic != null)
            {
                rHeadPic.mainTexture = matchOpponentInfo_.headPic;
                rHeadBG.SetActive(true);
                rHeadSpr.gameObject.SetActive(false);
            }

            rName.text = matchOpponentInfo_.nickName;
            rScore.text = string.Empty + matchOpponentInfo_.score;
        }
        else
        {
            rName.text = "待挑战";
            rScore.text = "???";
        }
	}

    void SetWidgetEnabled()
    {
        // Hides the coin and back widgets during PK and match rounds and records them so OnDestroy
        // can restore them; null entries are skipped there.
        if (curModule_ == ModeType.NET || curModule_ == ModeType.MATCH)
        {
            GameObject coinWidget = GameObject.FindWithTag("CoinBtnWidget");
            GameObject btnBackWidget = GameObject.FindWithTag("BtnGoBackWidget");
            if (coinWidget != null) coinWidget.SetActive(false);
            if (btnBackWidget != null) btnBackWidget.SetActive(false);
            hiddenWidgets_ = new GameObject[] { coinWidget, btnBackWidget };
        }
    }

    /// <summary>
    /// Empty by default, so OnDestroy restores nothing in other modes.
    /// </summary>
    GameObject[] hiddenWidgets_ = new GameObject[0];
    void OnDestroy() // the game is over: the scene's widgets it hid come back
    {
        foreach (GameObject widget in hiddenWidgets_) if (widget != null) widget.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {
		// Order matters: Init loads lvConfig_, which InitEvent reads, and InitEvent sets
		// gameTimeLength_ before ReadyGo or ReadyTalk show it on timeAction.
		InitPKUI();
        ComboBarInit();
        Init();
        InitEvent();
        InitModule();

        // MATCH goes straight to the countdown; other modes first play the OnceMole task talk.
        if (curModule_ == ModeType.MATCH)
        {
            ReadyGo();
        }
        else
        {
            ReadyTalk();
        }
        SetWidgetEnabled();

        if (curModule_ == ModeType.NET || curModule_ == ModeType.MATCH)
        {
            GameObject coinWidget = GameObject.FindWithTag("CoinBtnWidget");
            if (coinWidget != null) coinWidget.SetActive(false);

            GameObject btnBackWidget = GameObject.FindWithTag("BtnGoBackWidget");
            if (btnBackWidget != null) btnBackWidget.SetActive(false);
        }

        // Started last, after the ready sequence has already paused play.
        StartHeartbeatComponent();
    }

    void ReadyTalk()
    {
        // Shows the full round length while paused; IsStop stays true until the talk and then
        // GoPanel have finished.
        timeAction.Play((int)gameTimeLength_);
        IsStop = true;
        // Counts one OnceMole task step each time a non-match round starts.
        TaskManager.GetInstance().UpdateTaskAdd(TaskType.OnceMole, 1);
        TaskManager.GetInstance().TextTalkPlay(AchieveTalkType.OnceMole, (GameObject go) =>
        {
            ReadyGo();
        });
    }

    void ReadyGo()
    {
        timeAction.Play((int)gameTimeLength_);
        IsStop = true;
        // Play begins only when GoPanel's callback clears IsStop.
        GoPanel.Create((GameObject go) =>
        {
            IsStop = false;
        });
    }

    bool IsStop
    {
        get
        {
            return bStop_;
        }
        set
        {
            // Pausing is shared: item spawning and the combo bar's timer stop with this panel, and
            // Update skips time accumulation.
            bStop_ = value;
            itemCtrler.IsStop = value;
            bar.IsStopTime = value;
        }
    }

    bool IsGameEnd()
    {
        // Runs once no phrases remain: it pauses play and opens the result panel for the mode.
        // HARD, MATCH and NET include the combo coin bonus, and other modes use TranscriptPanel
        // with the score only.
        if (curList_.Count == 0)
        {
            IsStop = true;
            if (curModule_ == ModeType.HARD)
            {
                int addCoin = comboToTimeConfig_.GetComboProportionAddScore(maxComboCount_, totalScore_);
                DekaronTranscriptPanel.Create(totalScore_, addCoin, GameType.Mole);
            }
            else if (curModule_ == ModeType.MATCH)
            {
                CreateMatchOverPanel();
            }
            else if (curModule_ == ModeType.NET)
            {
                CreatePKOverPanel();
            }
            else
            {
                TranscriptPanel.Create(totalScore_, GameType.Mole);
            }
            return true;
        }
        return false;
    }

    void FuncGameTimeZero()
    {
        // Reached from the 0.1 s task once totalTime_ passes gameTimeLength_; pausing here stops
        // Update, so the check cannot fire again until play resumes.
        IsStop = true;
        if (curModule_ == ModeType.HARD || curModule_ == ModeType.NET || curModule_ == ModeType.MATCH)
        {
            //获取首次购买的花费
            int cost = BuyTimeManager.GetInstance().GetFirstCostCoin(GameType.Mole);
            //获取购买增加时间
            int time = BuyTimeManager.GetInstance().GetFirstTime(GameType.Mole);
            // PropPanel receives modelType 1, 2 or 3 for HARD, NET or MATCH; only MATCH passes a
            // remainTime of 15.
            int modelType = 1;
            int remainTime = 0;
            if (curModule_ == ModeType.NET)
            {
                modelType = 2;
            }
            else if (curModule_ == ModeType.MATCH)
            {
                modelType = 3;
                remainTime = 15;
            }

            // The first time-out offers one AddTime prop; any later time-out ends the round
            // directly.
            if (isBuyTime_ == false)
            {
                isBuyTime_ = true;
                BagType type = BagType.AddTime;
                BagCell cell = BagManager.GetInstance().GetBagCellByID(type);
                // Clamps elapsed time to the limit so remaining time is exactly zero before a
                // purchase; for example, limit 60 and elapsed 60.02 become 60, and buying 10 s
                // raises the limit to 70, leaving 10 s.
                totalTime_ = gameTimeLength_;
                PropPanel.Create(1, type, (GameObject go) =>
                {
                    IsStop = false;
                    gameTimeLength_ += time;
                },
                (GameObject go) =>
                {
                    // Purchase declined: the mode's result is shown, and HARD also counts a
                    // MoleCount task step.
                    if (curModule_ == ModeType.MATCH)
                    {
                        CreateMatchOverPanel();
                    }
                    else if (curModule_ == ModeType.NET)
                    {
                        CreatePKOverPanel();
                    }
                    else
                    {
                         TaskManager.GetInstance().UpdateTaskAdd(TaskType.MoleCount, 1);
                         int addCoin = comboToTimeConfig_.GetComboProportionAddScore(maxComboCount_, totalScore_);
                         DekaronTranscriptPanel.Create(totalScore_, addCoin, GameType.Mole);
                    }
                }, modelType, remainTime);
            }
            else
            {
                if (curModule_ == ModeType.MATCH)
                {
                    CreateMatchOverPanel();
                }
                else if (curModule_ == ModeType.NET)
                {
                    CreatePKOverPanel();
                }
                else
                {
                    // Only HARD reaches this branch; it counts the round toward the MoleCount task
                    // before showing the result.
                    TaskManager.GetInstance().UpdateTaskAdd(TaskType.MoleCount, 1);
                    int addCoin = comboToTimeConfig_.GetComboProportionAddScore(maxComboCount_, totalScore_);
                    DekaronTranscriptPanel.Create(totalScore_, addCoin, GameType.Mole);
                }
            }
        }
        else
        {
            // Modes other than HARD, NET and MATCH end at time-out with no buy offer and no coin
            // bonus.
            TranscriptPanel.Create(totalScore_, GameType.Mole);
        }
    }
    void InitModule()
    {
        // Timed modes show the combo bar and swap the word background sprite; MakePixelPerfect
        // resizes the background to the new sprite.
        if (curModule_ == ModeType.HARD ||curModule_ == ModeType.NET||curModule_ == ModeType.MATCH)
        {
            bar.SetEnabled(true);
            wordBG.spriteName = "pp";
            wordBG.MakePixelPerfect();
        }
        else
        {
            bar.SetEnabled(false);
        }
    }

    void InitEvent()
    {
        // gameTimeLength_ starts at the level value and later moves with fevers, misses and bought
        // time, while lvConfig_.GameTimeLength stays fixed.
        gameTimeLength_ = lvConfig_.GameTimeLength;
        // Key 0, kept after running: on every unpaused frame it shows the remaining whole seconds,
        // so a limit of 60 with 12.7 s elapsed shows 47.
        taskDict_[0] = new KeyValuePair<bool, SecondTaskFuncDelegate>(false, delegate() {
            timeAction.Play((int)(gameTimeLength_ - totalTime_));
        });
        // Key 0.1, kept after running: checks for time-out on every unpaused frame.
        taskDict_[0.1f] = new KeyValuePair<bool, SecondTaskFuncDelegate>(false, delegate()
        {
            if (totalTime_ > gameTimeLength_)
            {
                FuncGameTimeZero();
            }
        });
        // Key 0.6, removed after one run: starts the item controller's progress once 0.6 s of play
        // have passed.
        taskDict_[0.6f] = new KeyValuePair<bool, SecondTaskFuncDelegate>(true, delegate()
        {
            itemCtrler.Progress(true);
        });
    }

    void Init()
    {
        lvConfig_ = MoleManager.GetInstance().GetMoleLevelConfig(curLevel_);
        intervalTime_ = lvConfig_.IntervalTime;
        comboConfig_ = MoleManager.GetInstance().GetMoleComboList();
        rangeConfig_ = MoleManager.GetInstance().GetMoleRangeConfig();
        Dictionary<string, FourShortConfig> dict = null;
        if (curModule_ == ModeType.MATCH)
        {
            dict = MatchDataManager.Instance().GetMatchDict();
        }
        else
        {
            dict = DataManager.Instance().GetFourShortDict();
        }
        List<MoleInfo> temp = new List<MoleInfo>();

        foreach (var item in dict)
        {
            MoleInfo info = new MoleInfo(item.Value);
            // A phrase qualifies when either its Difficulty or its Challenge matches the level's
            // value.
            if (info.Difficulty == lvConfig_.Difficulty
                || info.Challenge == lvConfig_.Challenge)
            {
                temp.Add(info);
            }
        }

        // The list passes through MyMathf.confuseList before the first entries are taken;
        // Mathf.Min caps the count at the number that matched, so 20 requested with 12 matches
        // takes 12.
        MyMathf.confuseList<MoleInfo>(temp);
        for (int i = 0; i < Mathf.Min(lvConfig_.TotalPhraseCountInLevel, temp.Count); i++)
        {
            results_[temp[i].Name] = temp[i];
        }

        curList_ = new List<MoleInfo>(results_.Values);
        MyMathf.confuseList<MoleInfo>(curList_);
        int tt1 = 0;
        int tt2 = 0;
        foreach (var item in curList_)
        {
            Debug.Log(item.Name + item.ID);
            if (item.ID > 400)
            {
                tt2++;
            }
            else
            {
                tt1++;
            }
        }
        Debug.Log("test1 "+tt1 + "test2  "+tt2);

        // Hands the level's interval and four callbacks to the item controller; addTaskfunc
        // returns Dispose's result, which is false once the round has ended.
        itemCtrler.time = intervalTime_;
        itemCtrler.addTaskfunc = delegate(GameObject obj)
        {
            return Dispose();
        };
        itemCtrler.clickedFunc = OnItemClicked;
        itemCtrler.readyUpFunc = ItemReadyUp;
        itemCtrler.readyDownFunc = ItemReadyDown;
    }

    //连击条初始化
    private void ComboBarInit()
    {
        // The combo bar, the combo-to-time config and the fever bonus are set up only outside
        // EASY.
        if (curModule_ != ModeType.EASY)
        {
            bar.Init(MoleManager.GetInstance().GetMoleComboList());
            // Each combo level-up adds its value to the total and to curScoreWithCombo, and the
            // next correct hit includes that value in its score popup.
            bar.levelUpFunc = delegate(UnityEngine.GameObject go, float value)
            {
                totalScore_ += (int)value;
                curScoreWithCombo += (int)value;
                lbScore.text = totalScore_.ToString();
            };
            ComboToTimeManager comboManager = ComboToTimeManager.Instance();
            comboToTimeConfig_ = comboManager.GetConfigByModel(GameType.Mole.ToString());
            if (comboToTimeConfig_ != null)
            {
                addTime_ = comboToTimeConfig_.AddTime;
                subTime_ = comboToTimeConfig_.SubTime;
            }
            bar.FerverDelegate = delegate()
            {
                // A fever adds addTime_ but caps remaining time at the level length minus one:
                // with length 60, 55 s left and addTime_ 10, restTime becomes 10 - (65 - 59) = 4,
                // leaving 59.
                int lastTime = (int)(gameTimeLength_ - totalTime_);
                int finalTime = lvConfig_.GameTimeLength - 1;
                int restTime = addTime_;
                if (lastTime + addTime_ > finalTime)
                {
                    restTime = restTime - (lastTime + addTime_ - finalTime);
                }
                gameTimeLength_ += restTime;

                ComboShowTimePanel.Create(tweenTimeHelper, restTime);
            };
        }
    }

    public void ItemReadyUp(GameObject go, MoleInfo curInfo)
    {

        AudioManager.GetInstance().PlayClipAtCamera("MoleClip/moleup", null);

        // Uses curInfo_, set by AddPhrase, rather than the curInfo argument, and fills the word
        // slots from GetSureWords.
        wordsCtrler.Init(curInfo_.GetSureWords());
    }

    public void ItemReadyDown(GameObject go, MoleInfo curInfo)
    {
        AudioManager.GetInstance().PlayClipAtCamera("MoleClip/moledown", null);

        wordsCtrler.PlayDoorAni();

    }

    public void OnItemClicked(GameObject obj, MoleInfo curInfo)
    {
        // The score popup appears 50 units right of and 100 above the clicked mole.
        MoleItemInfo clickedInfo = obj.GetComponent<MoleItem>().GetItemInfo();
        Vector3 pos = obj.transform.localPosition;
        pos.y += 100;
        pos.x += 50;
        //标记 首先完了个数
        passPhraseCount_++;

        AudioManager.GetInstance().PlayClipAtCamera("MoleClip/hitmole", null);
        AudioManager.GetInstance().PlayClipAtCamera("MoleClip/squeakin", delegate()
        {
            AudioManager.GetInstance().PlayClipAtCamera("MoleClip/squeakout", null);
        });

        // A hit is correct when the clicked character equals the phrase's answer; clicks of either
        // kind have already advanced passPhraseCount_, which Dispose uses to size later waves.
        if (curInfo.Answer == clickedInfo.Char)
        {
            wordsCtrler.SetWord(curInfo.Answer, true);
            passSuccessCount_++;
            // Combos grow only while the round is running and outside EASY; a correct click during
            // a pause still scores.
            if (!IsStop && curModule_ != ModeType.EASY)
            {
                comboCount++;
                if(comboCount>maxComboCount_)
                {
                    maxComboCount_ = comboCount;
                }
                bar.UpdateBar(true);
                ComboCount.Create(comboObj.gameObject, string.Format("{0}", comboCount));
            }
            // ChgScore adds the cell score to the total. The popup shows the cell score plus any
            // level-up bonus held in curScoreWithCombo: a 20 bonus with a cell score of 10 shows
            // 30, and then the bonus resets.
            ChgScore(lvConfig_.CellScore);
            ScoreTextShow.Create(scoreObj.gameObject, GetCurQueScore(lvConfig_.CellScore), true).SetLocalPosition(pos);
            curScoreWithCombo = 0;
        }
        else
        {
            Debug.Log(clickedInfo.Char);
            if (curModule_ != ModeType.EASY)
            {
                // Outside EASY a miss shortens the round by subTime_ and reports the miss to the
                // combo bar.
                gameTimeLength_ -= subTime_;
                ComboShowTimePanel.Create(tweenTimeHelper, -subTime_);
                bar.UpdateBar(false);
            }
            AudioManager.GetInstance().PlayClipAtCamera("MoleClip/moleerror", null);
            wordsCtrler.SetWord(clickedInfo.Char, false);
            // Any miss breaks the combo, EASY included.
            comboCount = 0;
        }
    }

    public int GetCurQueScore(int value)
    {
        // Adds value to the pending bonus and returns the sum; callers reset curScoreWithCombo
        // afterwards.
        curScoreWithCombo += value;
        return curScoreWithCombo;
    }

    public void ChgScore(int value)
    {
        totalScore_ += value;
        // The total never drops below zero.
        totalScore_ = Mathf.Max(0, totalScore_);
        lbScore.text = totalScore_.ToString();
    }

    /// <summary>
    /// 从一个存储数组中获取相应个数的随机数 
    /// </summary>
    public List<MoleItemInfo> GetRandomsInList(List<MoleItemInfo> list, int outCount)
    {
        // Draws random entries until outCount entries with distinct Char values are collected;
        // outCount is first capped at the list size.
        List<MoleItemInfo> outList = new List<MoleItemInfo>();
        outCount = Mathf.Min(list.Count, outCount);
        while (true)
        {
            MoleItemInfo info = list[UnityEngine.Random.Range(0, list.Count)];
            bool bIsExist = false;
            foreach (var item in outList)
            {
                bIsExist |= item.Char == info.Char;
            }
            if (!bIsExist)
            {
                outList.Add(info);
            }
            if (outList.Count == outCount)
            {
                break;
            }
        }
        return outList;
    }

    //选择词语
    public void AddPhrase()
    {
            // Ends the round instead of dequeuing from an empty list.
            if (IsGameEnd())
            {
                return;
            }
            // Takes the next phrase and rebuilds curItemInfoList_ from its candidate words, each
            // entry tied to curInfo_.
            curInfo_ = MyMathf.DequeueList<MoleInfo>(curList_);
            Debug.Log("Test"+curInfo_.Name +curInfo_.ID);
            curItemInfoList_.Clear();
            List<string> wordCandidateList = curInfo_.GetCandidatesWords();
            foreach (var item in wordCandidateList)
            {
                MoleItemInfo info = new MoleItemInfo();
                info.Init(item, curInfo_);
                curItemInfoList_.Add(info);
            }

    }

    /// <summary>
    /// 获取随机数， 随机的数量不能超过Max个,返回的结果中，不允许相同的数字存在
    /// </summary>
    List<int> GetRandom(int max, int outCount)
    {
        // Returns an empty list when outCount exceeds max. Otherwise it draws values from 0 to
        // max-1 until outCount distinct ones are collected, so max 9 with outCount 4 might give 7,
        // 2, 0, 5.
        List<int> outList = new List<int>();
        if (outCount > max)
        {
            Debug.Log("Error GetRandom");
            return outList;
        }
        while (true)
        {
            int result = UnityEngine.Random.Range(0, max);
            bool bIsExist = false;
            foreach (var item in outList)
            {
                bIsExist |= (item == result);
            }
            if (!bIsExist)
            {
                outList.Add(result);
            }
            if (outList.Count == outCount)
            {
                break;
            }
        }
        return outList;
    }

    bool bFirst = true;
    bool Dispose()
    {
        int totalMs = (int)(totalTime_ * 100);
        nextTime_ = totalMs + intervalTime_;
        Debug.Log("passPhraseCount_" + passPhraseCount_);
        //取得当次应该存在的npc数量
        int curCount = rangeConfig_.GetRangeValue(passPhraseCount_);
        //取一个文字放置与隐藏的地鼠内
        if (IsGameEnd()) return false;
        AddPhrase();
        // curCount - 1 items come from the phrase's candidates, and the answer is added last, so
        // every wave holds the answer.
        List<MoleItemInfo> outList = MyMathf.GetRandomsInList<MoleItemInfo>(curItemInfoList_, curCount - 1);
        MoleItemInfo addAnswer = new MoleItemInfo();
        addAnswer.Init(curInfo_.Answer, curInfo_);
        outList.Add(addAnswer);

        bFirst = false;
        Dictionary<int, MoleItemInfo> dict = new Dictionary<int, MoleItemInfo>();
        // Each of curCount distinct hole indices gets one item removed from outList, which builds
        // the map from hole index to item that AddTask receives.
        foreach (int item in GetRandom(MAX_ITEM_NUMS, curCount))
        {
            MoleItemInfo outInfo = MyMathf.GetRandomRemoveInList<MoleItemInfo>(outList);
            dict[item] = outInfo;
        }

        itemCtrler.AddTask(curInfo_, dict);
        // A true result tells the item controller that a new phrase was queued.
        return true;
    }
    void Update()
    {
        if (IsStop)
        {
            return;
        }
        // Elapsed time advances only while unpaused, so pauses and prompts do not use up round
        // time.
        totalTime_ += Time.deltaTime;
        // Runs every task whose key time has passed; entries flagged true are removed after their
        // first run.
        foreach (var item in taskDict_)
        {
            float time = item.Key;
            bool bRemove = item.Value.Key;
            SecondTaskFuncDelegate deleg = item.Value.Value;
            if (totalTime_ > time && deleg != null)
            {
                deleg();
                if (bRemove)
                {
                    // Removing during enumeration would invalidate the foreach, so the loop breaks
                    // and the remaining tasks run on the next frame.
                    taskDict_.Remove(time);
                    break;
                }
            }
        }
    }
}

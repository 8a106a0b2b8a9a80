/*
 * Runs one round of the word-flight game: a bird flies through scrolling pillars of word blocks
 * and must hit the block that completes the current idiom. Init picks the level's idioms into
 * curList_. AddPhrase moves one idiom at a time into infoQueue_, and its candidate words fill the
 * next pillar through Dispose, which the pillar controller calls. IsNext scores the front idiom
 * and advances the queue. SetIsStop pauses the panel timer, bird, pillars and the three scrolling
 * layers together. The mode chooses the PK or match header, the heartbeat, the revive offer and
 * which result panel opens when the idioms run out or the bird dies.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

[RequireComponent(typeof(UIComponent))]
public class FlyBirdPanel : MonoBehaviour
{
    /// <summary>
    /// Chooses the UI layout, the heartbeat, the revive rules and the result panel; it is set only
    /// by the Create overloads.
    /// </summary>
    private ModeType curModule_;

    public UILabel lbRemainTime = null;

    public UILabel lbScore = null;

    public GameObject curScore = null;

    public ProgressBar bar = null;

    public MoleWordCtrler wordsCtrler = null;

    public FlyBirdPillarCtrler pillarCtrler = null;

    public FlyBirdCtrler birdFlyCtrler = null;

    public FlyBirdRoadCtrler roadCtrler = null;

    public FlyBirdRoadCtrler seaCtrler = null;

    public FlyBirdRoadCtrler mountainCtrler = null;

    public UIAnchor wordietems = null;

    // PK UI
    public GameObject scoreObj;

    public GameObject pkUIPanel;

    public GameObject vsObj;

    public UILabel lName = null;

    public UILabel lScore = null;

    public UISprite lHeadSpr = null;

    public UITexture lHeadPic = null;

    public GameObject lHeadBG;

    public UILabel rName = null;

    public UILabel rScore = null;

    public UISprite rHeadSpr = null;

    public UITexture rHeadPic = null;

    public GameObject rHeadBG;

    #region GUI方法
    private static string GUI_PATH = "FlyBird/FlyBirdPanel";

    /// <summary>
    /// Awake runs inside Instantiate, before these fields are assigned. Start runs later, so it
    /// sees the level, mode and opponent set here.
    /// </summary>
    public static FlyBirdPanel Create(int level, ModeType mode, OpponentInfo opponentInfo = null)
    {
        GameObject obj = (GameObject)Instantiate(Resources.Load(FlyBirdPanel.GUI_PATH));
        FlyBirdPanel actor = obj.GetComponent<FlyBirdPanel>();
        actor.curLevel_ = level;
        actor.curModule_ = mode;
        actor.opponentInfo_ = opponentInfo;
        return actor;
    }

    /// <summary>
    /// This overload always runs in MATCH mode, so the heartbeat and the match result panel apply
    /// to it.
    /// </summary>
    public static FlyBirdPanel Create(int level, MatchOpponentInfo matchOpponentInfo = null, bool bBell = false)
    {
        GameObject obj = (GameObject)Instantiate(Resources.Load(FlyBirdPanel.GUI_PATH));
        FlyBirdPanel actor = obj.GetComponent<FlyBirdPanel>();
        actor.curLevel_ = level;
        actor.curModule_ = ModeType.MATCH;
        actor.matchOpponentInfo_ = matchOpponentInfo;
        actor.bBell_ = bBell;
        return actor;
    }
    #endregion

    #region Private
    private int curLevel_ = 1;

    private float totalTime_ = 0f;

    /// <summary>
    /// Maps elapsed seconds to a task. The bool means the task is removed after its first run; with
    /// false, the task runs on every unpaused frame once that time has passed.
    /// </summary>
    private Dictionary<float, KeyValuePair<bool, SecondTaskFuncDelegate>> taskDict_ = new Dictionary<float, KeyValuePair<bool, SecondTaskFuncDelegate>>();

    /// <summary>
    /// The number of blocks on the pillar being scored. Dispose sets it when it builds a pillar,
    /// and ChgScore sets it again from the hit pillar's child count.
    /// </summary>
    private int addition;

    private bool bStop_ = false;

    private int totalScore_ = 0;

    /// <summary>
    /// The count of correctly answered idioms. It picks the pillar size through the range config
    /// and is shown by the 0-second task.
    /// </summary>
    private int passSuccessCount_ = 0;

    /// <summary>
    /// Allows at most one revive offer per game; a second death goes straight to the result panel.
    /// </summary>
    private bool bHasBuyTime_ = false;

    private FlyBirdConfig lvConfig_;

    private MoleRangeConfig rangeConfig_;

    /// <summary>
    /// Idioms not yet put on a pillar. AddPhrase removes one per pillar, and when it is empty the
    /// game ends.
    /// </summary>
    private List<MoleInfo> curList_;

    /// <summary>
    /// The idiom most recently added by AddPhrase, whose candidates fill the next pillar; it is not
    /// always the front of infoQueue_.
    /// </summary>
    private MoleInfo curInfo_;

    private OpponentInfo opponentInfo_;

    /// <summary>
    /// Without an opponent the create-challenge result panel opens; with one, the challenge result
    /// panel opens.
    /// </summary>
    private void CreatePKOverPanel()
    {
        if (opponentInfo_ == null)
        {
            PKCreateOverPanel.Create(totalScore_, GameType.FlyBird, 0);
        }
        else
        {
            PKChallengeOverPanel.Create(totalScore_, GameType.FlyBird, opponentInfo_, 0, 0);
        }
    }

    /// <summary>
    /// Stops the heartbeat before the result panel opens, so no heartbeat callback can pause or
    /// resume the game afterwards.
    /// </summary>
    private void CreateMatchOverPanel()
    {
        StopHeartbeatComponent();
        MatchOverPanel.Create(totalScore_, GameType.FlyBird, matchOpponentInfo_, GetMatchAddScore(), 0, bBell_);
    }

    private void StartHeartbeatComponent()
    {
        // A heartbeat starts only in a match with an opponent and only when the player's MatchRank
        // number is greater than the opponent's. Its callback marks bHeartStop_ and pauses or
        // resumes the game with the given flag.
        if (curModule_ == ModeType.MATCH && matchOpponentInfo_ != null && PlayerInfo.GetInstance().MatchRank > matchOpponentInfo_.rank)
        {
            heartbeat_ = gameObject.AddComponent<MatchHeartbeatManager>();
            heartbeat_.StartHeartbeat(PlayerInfo.GetInstance().GpId, PlayerInfo.GetInstance().MatchRank, matchOpponentInfo_.gpId, matchOpponentInfo_.rank, (bool bl) =>
            {
                Debug.Log("~~~~~~~~~~~~~~~~~~~~~~已经停止啦！");
                bHeartStop_ = true;
                SetIsStop(bl);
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

    /// <summary>
    /// In NET and MATCH the versus header replaces the solo score, and the word row's anchor is
    /// moved down to make room for it.
    /// </summary>
    private void InitPKUI()
    {
        if (curModule_ == ModeType.NET || curModule_ == ModeType.MATCH)
        {
            vsObj.SetActive(true);
            scoreObj.SetActive(false);

            pkUIPanel.SetActive(true);
            wordietems.relativeOffset = new Vector2(0, -0.13f);

            // From here on ChgScore writes the running score into the left player's label.
            lbScore = lScore; // 复用上层ui显示

            InitPKInfo();
        }
    }

    /// <summary>
    /// The right side uses opponentInfo_ first, then matchOpponentInfo_, and otherwise shows
    /// placeholder text. A head picture replaces the default sprite only when one is present.
    /// </summary>
    private void InitPKInfo()
    {
        lName.text = PlayerInfo.GetInstance().Name;

        Texture2D playerPic = PlayerInfo.GetInstance().HeadPic;
        if (playerPic != null)
        {
            lHeadPic.mainTexture = playerPic;
            lHeadBG.SetActive(true);
            lHeadSpr.gameObject.SetActive(false);
        }

        if (opponentInfo_ != null)
        {
            if (opponentInfo_.headPic != null)
            {
                rHeadPic.mainTexture = opponentInfo_.headPic;
                rHeadBG.SetActive(true);
                rHeadSpr.gameObject.SetActive(false);
            }

            rName.text = opponentInfo_.nickName;
            rScore.text = "" + opponentInfo_.score;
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
            rScore.text = "" + matchOpponentInfo_.score;
        }
        else
        {
            rName.text = "待挑战";
            rScore.text = "???";
        }
    }

    /// <summary>
    /// Hides the tagged coin and back widgets in PK and match games and remembers them, so
    /// OnDestroy can show them again.
    /// </summary>
    private void SetWidgetEnabled()
    {
        if (curModule_ == ModeType.NET || curModule_ == ModeType.MATCH)
        {
            GameObject coinBtnObj = GameObject.FindWithTag("CoinBtnWidget");
            GameObject goBackBtnObj = GameObject.FindWithTag("BtnGoBackWidget");
            if (coinBtnObj != null)
            {
                coinBtnObj.SetActive(false);
            }
            if (goBackBtnObj != null)
            {
                goBackBtnObj.SetActive(false);
            }
            hiddenWidgets_ = new GameObject[] { coinBtnObj, goBackBtnObj };
        }
    }

    private GameObject[] hiddenWidgets_ = new GameObject[0];
    private void OnDestroy() // the game is over: the scene's widgets it hid come back
    {
        foreach (GameObject widget in hiddenWidgets_) if (widget != null) widget.SetActive(true);
    }

    private void Awake()
    {
        // Lets the shared UI component pause and resume this game; the bird also gets its second
        // stop flag.
        this.GetComponent<UIComponent>().SuspendFunc = (bool value) =>
        {
            SetIsStop(value);
            this.birdFlyCtrler.SetIsStop2(value);
        };
    }

    /// <summary>
    /// The order matters. InitPKUI must rebind lbScore before any score is shown, Init must load
    /// lvConfig_ before InitGUI and InitEvent use it, and InitGUI must wire Dispose before
    /// InitEvent fills the pillars.
    /// </summary>
    private void Start()
    {
        InitPKUI();
        Init();
        InitGUI();
        InitEvent();
        InitModule();
        AddPhrase();
        SetWidgetEnabled();
        if (curModule_ == ModeType.NET || curModule_ == ModeType.MATCH)
        {
            GameObject coinBtnObj = GameObject.FindWithTag("CoinBtnWidget");
            if (coinBtnObj != null)
            {
                coinBtnObj.SetActive(false);
            }
            GameObject goBackBtnObj = GameObject.FindWithTag("BtnGoBackWidget");
            if (goBackBtnObj != null)
            {
                goBackBtnObj.SetActive(false);
            }
        }
        StartHeartbeatComponent();
    }

    /// <summary>
    /// Idioms whose pillars are in play, oldest first. IsNext always checks the front one.
    /// </summary>
    private Queue<MoleInfo> infoQueue_ = new Queue<MoleInfo>();

    /// <summary>
    /// Returns false while idioms remain. When curList_ is empty it pauses everything and opens the
    /// result panel for the mode: challenge panel for HARD, match panel for MATCH, PK panel for
    /// NET, and the plain transcript otherwise.
    /// </summary>
    private bool IsGameEnd()
    {
        if (curList_.Count == 0)
        {
            SetIsStop(true);
            if (curModule_ == ModeType.HARD)
            {
                DekaronTranscriptPanel.Create(totalScore_, 0, GameType.FlyBird);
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
                TranscriptPanel.Create(totalScore_, GameType.FlyBird);
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool birdIsDead = false;

    /// <summary>
    /// Only bDead true does anything. HARD, NET and MATCH get one revive offer through PropPanel;
    /// declining it or a second death opens the result panel. Other modes go straight to the
    /// transcript.
    /// </summary>
    private void BirdDead(GameObject go, bool bDead)
    {
        if (bDead)
        {
            SetIsStop(true);
            birdIsDead = true;
            if (curModule_ == ModeType.HARD || curModule_ == ModeType.NET || curModule_ == ModeType.MATCH)
            {
                // After the heartbeat has stopped the game, no revive offer and no result panel
                // open from here.
                if (bHeartStop_)
                {
                    return;
                }

                int costCoin = BuyTimeManager.GetInstance().GetFirstCostCoin(GameType.FlyBird);
                int tTime = BuyTimeManager.GetInstance().GetFirstTime(GameType.FlyBird);
                // Tells the revive panel the mode: 1 for HARD, 2 for NET, 3 for MATCH. Only MATCH
                // passes a 15-second limit.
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

                if (!bHasBuyTime_)
                {
                    bHasBuyTime_ = true;

                    PropPanel.Create(1, BagType.Revive, (GameObject goss) =>
                    {
                        SetIsStop(true);
                        Reset();
                        birdFlyCtrler.SetIsStop2(true);
                        if (infoQueue_.Count == 0) return; // Reset ended the game: no go
                        GoPanel.Create((GameObject ths) =>
                        {
                            SetIsStop(false);
                        });
                    }, (GameObject goss) =>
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
                            TaskManager.GetInstance().UpdateTaskAdd(TaskType.FlyBirdCount, 1);
                            // 测试版直接输出成绩面板，不做其他限制
                            DekaronTranscriptPanel.Create(totalScore_, 0, GameType.FlyBird);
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
                        TaskManager.GetInstance().UpdateTaskAdd(TaskType.FlyBirdCount, 1);
                        DekaronTranscriptPanel.Create(totalScore_, 0, GameType.FlyBird);
                    }
                }
            }
            else
            {
                Debug.Log("success");
                TranscriptPanel.Create(totalScore_, GameType.FlyBird);
            }
        }
    }

    private void InitModule()
    {
        if (curModule_ == ModeType.HARD || curModule_ == ModeType.NET || curModule_ == ModeType.MATCH)
        {

        }
        else
        {
            bar.SetEnabled(false);
        }
    }

    /// <summary>
    /// Pauses the controllers but then clears bStop_ alone, so the panel's Update timer runs and
    /// fires the 0.2-second task while the world stays still until GoPanel resumes it.
    /// </summary>
    private void InitEvent()
    {
        SetIsStop(true);
        bStop_ = false;
        // Must come before the word row is set up: filling the pillars calls Dispose, which calls
        // AddPhrase, and that is what makes infoQueue_.Peek valid on the next line.
        pillarCtrler.Init(lvConfig_.Space, lvConfig_.Speed);
        wordsCtrler.Init(infoQueue_.Peek().GetSureWords());
        roadCtrler.Init(lvConfig_.Speed);
        seaCtrler.Init(lvConfig_.Speed);
        mountainCtrler.Init(lvConfig_.Speed);

        // Refreshes the counter label with the correct-answer count on every unpaused frame.
        taskDict_[0f] = new KeyValuePair<bool, SecondTaskFuncDelegate>(false, () =>
        {
            lbRemainTime.text = passSuccessCount_.ToString();
        });

        // 0.2秒后播放talk
        taskDict_[0.2f] = new KeyValuePair<bool, SecondTaskFuncDelegate>(true, () =>
        {
            if (curModule_ == ModeType.MATCH)
            {
                ReadyGo();
            }
            else
            {
                ReadyTalk();
            }
        });
    }

    private void ReadyTalk()
    {
        this.SetIsStop(true);

        // 一次挥翅膀次数
        TaskManager.GetInstance().UpdateTaskAdd(TaskType.OnceFly, 1);

        TaskManager.GetInstance().TextTalkPlay(AchieveTalkType.OnceFly, (GameObject go) =>
        {
            ReadyGo();
        });
    }

    private void ReadyGo()
    {
        SetIsStop(true);
        // "go卡屏1s";
        GoPanel.Create((GameObject go) =>
        {
            SetIsStop(false);
        });
    }

    public delegate void SecondTaskFuncDelegate();

    /// <summary>
    /// Called on revive. If the front idiom was touched or any pillar was marked, that idiom is
    /// skipped. Marked pillars are cleared and the bird is reset. Skipping the last idiom can end
    /// the game through NextPhrase, AddPhrase and IsGameEnd.
    /// </summary>
    private void Reset()
    {
        if (curInfo_.IsPass || pillarCtrler.IsHasHittedTag())
        {
            NextPhrase();
            if (infoQueue_.Count > 0) // none left when the skipped idiom was the last: the game is over
            {
                wordsCtrler.Init(infoQueue_.Peek().GetSureWords());
            }
        }
        birdFlyCtrler.Reset();
        pillarCtrler.Reset();
        birdIsDead = false;
    }

    // 加载配置
    private void Init()
    {
        if (FlyBirdManager.GetInstance() == null)
        {
            Debug.Log("XX");
        }

        // The level config gives speed, spacing, physics and the filter below. An idiom qualifies
        // if it matches the level's Difficulty or its Challenge.
        lvConfig_ = FlyBirdManager.GetInstance().GetLevelConfig(curLevel_);
        rangeConfig_ = FlyBirdManager.GetInstance().GetRangeConfig();

        // 添加待预选的词汇表
        Dictionary<string, FourShortConfig> fourShortDict = null;
        if (curModule_ == ModeType.MATCH)
        {
            fourShortDict = MatchDataManager.Instance().GetMatchDict();
        }
        else
        {
            fourShortDict = DataManager.Instance().GetFourShortDict();
        }
        List<MoleInfo> tempList = new List<MoleInfo>();
        foreach (KeyValuePair<string, FourShortConfig> item in fourShortDict)
        {
            MoleInfo newMoleInfo = new MoleInfo(item.Value);

            // 筛选
            if (newMoleInfo.Difficulty == lvConfig_.Difficulty ||
                newMoleInfo.Challenge == lvConfig_.Challenge)
            {
                tempList.Add(newMoleInfo);
            }
        }
        MyMathf.confuseList(tempList);
        for (int i = 0; i < Mathf.Min(lvConfig_.TotalPhraseCountInLevel, tempList.Count); i++)
        {
            // Keyed by Name, so idioms with the same name collapse and curList_ can hold fewer
            // than TotalPhraseCountInLevel.
            results_[tempList[i].Name] = tempList[i];
        }

        curList_ = new List<MoleInfo>(results_.Values);
        MyMathf.confuseList(curList_);
    }

    // 初始化UI
    void InitGUI()
    {
        // Connects the bird's death and block-hit callbacks and the pillar fill callback to this
        // panel.
        birdFlyCtrler.Init(lvConfig_.Uppower, lvConfig_.Uptime, lvConfig_.Gravity);
        birdFlyCtrler.birdIsDeadFunc = BirdDead;
        birdFlyCtrler.IsRightFunc = IsNext;
        pillarCtrler.addAnswerFunc = Dispose;
    }

    //根据随机个数进行正确率统计
    private void MatchTreeNum()
    {
        // Counts each scored pillar by its size; sizes other than 2, 3 or 4 only raise the total.
        switch (addition)
        {
            case 2:
                twoNum_++;
                break;
            case 3:
                threeNum_++;
                break;
            case 4:
                fourNum_++;
                break;
        }
        totalNum_++;
    }

    //赛事跳跃计算奖杯
    private int GetMatchAddScore()
    {
        int tempScore = 0;
        if (totalNum_ != 0)
        {
            System.Random ran = new System.Random();
            // The rate weights pillar sizes: 1.6 for two blocks, 1.0 for three and 0.7 for four,
            // averaged over the pillars passed. For example, 10 three-block pillars give a rate of
            // 1.0.
            float rate = (1.6f * twoNum_) / totalNum_ + (1f * threeNum_) / totalNum_ + (0.7f * fourNum_) / totalNum_;
            Debug.Log("两个木桩的比例：" + (0.95f * twoNum_) / totalNum_ + "  三个木桩的比例：" + (float)threeNum_ / totalNum_ + "  四个木桩的比例：" + (1.25f * fourNum_) / totalNum_);
            // Scales the rate by 1.3 and adds a random shift between -0.03 and 0.0299. The result
            // has a floor of 1.2, so the bonus is at least 20% of the score. With a rate of 1.0,
            // 1.3 gives 450 bonus points on 1500; all four-block pillars give 0.91, which is
            // raised to 1.2, a bonus of 300.
            float fluctuatedRate = rate * 1.3f + ran.Next(-300, 300) / 10000f;
            float chgRate = Mathf.Max(1.2f, fluctuatedRate);
            tempScore = System.Convert.ToInt32(totalScore_ * (chgRate - 1f));
            Debug.Log("总木桩数：" + totalNum_ + "  两个木桩数：" + twoNum_ + "  三个木桩数：" + threeNum_ + "  四个木桩数：" + fourNum_ + "  基础加成比例：" + rate + "  添加波动后比例：" + fluctuatedRate + "  1.8上限限制比例：" + chgRate + "  最终加成分数：" + tempScore);
        }
        return tempScore;
    }

    //值 木桩数 比例 分数
    public void ChgScore(int value)
    {
        // The hit block's parent is the pillar's table, so its child count is the pillar size used
        // by Calculator and the match statistics.
        addition = birdFlyCtrler.currentPillar.transform.parent.childCount;
        int calcValue = Calculator(value);
        if (curModule_ == ModeType.MATCH)
        {
            MatchTreeNum();
        }

        totalScore_ += calcValue;
        // Keeps the total from going below zero.
        totalScore_ = Mathf.Max(0, totalScore_);

        lbScore.text = totalScore_.ToString();
        ScoreTextShow.Create(curScore.gameObject, calcValue, true).SetLocalPosition(birdFlyCtrler.currentPillar.transform.parent.parent.localPosition);
    }

    /// <summary>
    /// A pillar of 2, 3 or 4 blocks scores 100, 150 or 200. Any other size scores the passed value,
    /// which is the level's CellScore.
    /// </summary>
    private int Calculator(int value)
    {
        int result = value;

        switch (addition)
        {
            case 2:
                result = 100;
                break;
            case 3:
                result = 150;
                break;
            case 4:
                result = 200;
                break;
        }

        return result;
    }

    /// <summary>
    /// Called when the bird hits a block. Returns false with no idiom queued. A matching character
    /// shows the answer, scores, counts the success and advances the queue; any other block pauses
    /// the game and returns false.
    /// </summary>
    public bool IsNext(MoleItemInfo itemInfo)
    {
        string result = itemInfo.Char;
        if (infoQueue_.Count == 0)
        {
            return false;
        }

        MoleInfo info = infoQueue_.Peek();

        if (info.ID == itemInfo.ID)
        {
            info.IsPass = true;
        }

        if (info.Answer == result)
        {
            wordsCtrler.SetWord(infoQueue_.Peek().Answer, true);
            float dt = wordsCtrler.PlayFlyBirdWordAni();

            StartCoroutine(DelayShowNextWord(dt));

            ChgScore(lvConfig_.CellScore);

            passSuccessCount_++;
            NextPhrase();

            return true;
        }

        SetIsStop(true);
        return false;
    }

    /// <summary>
    /// Waits for the word animation to finish before showing the next idiom's words, if one is
    /// left.
    /// </summary>
    IEnumerator DelayShowNextWord(float dt)
    {
        yield return new WaitForSeconds(dt);
        if (infoQueue_.Count > 0)
        {
            wordsCtrler.Init(infoQueue_.Peek().GetSureWords());
        }
    }

    IEnumerator SuccessInfo()
    {
        yield return new WaitForSeconds(3f);
        Debug.Log("wait3miao");
    }

    // 如果玩家回答正确，补充对应中文语素
    private void NextPhrase()
    {
        // Drops the answered or skipped front idiom. Only when the queue becomes empty does it add
        // a new one, which can end the game.
        infoQueue_.Dequeue();
        if (infoQueue_.Count > 0)
        {
            return;
        }
        else
        {
            AddPhrase();
        }
    }


    // 去重
    private List<MoleItemInfo> GetRandomsInList(List<MoleItemInfo> list, int outCount)
    {
        // Keeps drawing random items until it holds outCount items with distinct characters;
        // outCount is capped at the list size.
        List<MoleItemInfo> result = new List<MoleItemInfo>();
        outCount = Mathf.Min(list.Count, outCount);
        while (true)
        {
            MoleItemInfo info = list[Random.Range(0, list.Count)];

            bool b = false;
            foreach (MoleItemInfo info2 in result)
            {
                b = info2.Char == info.Char || b;
            }

            if (!b)
            {
                result.Add(info);
            }

            if (result.Count == outCount)
            {
                break;
            }
        }
        return result;
    }

    // 伪随机
    private List<int> GetRandom(int max, int outCount)
    {
        // Returns outCount distinct indexes in the range 0 to max-1, or an empty list when more
        // are asked than exist.
        List<int> result = new List<int>();
        if (outCount > max)
        {
            Debug.Log("Error GetRandom");
            return result;
        }
        while (true)
        {
            int index = Random.Range(0, max);
            bool b = false;
            foreach (int k in result)
            {
                b = k == index || b;
            }
            if (!b)
            {
                result.Add(index);
            }
            if (result.Count == outCount)
            {
                break;
            }
        }
        return result;
    }

    // 添加短语数据
    private void AddPhrase()
    {
        // Each call consumes one idiom. It rebuilds the candidate list for the next pillar and
        // queues the idiom, so queue order matches pillar order.
        if (IsGameEnd())
        {
            return;
        }

        curInfo_ = MyMathf.GetRandomRemoveInList<MoleInfo>(curList_);

        MoleItemInfo itemInfo = null;
        curItemInfoList_.Clear();
        foreach (string word in curInfo_.GetCandidatesWords())
        {
            itemInfo = new MoleItemInfo();
            itemInfo.Init(word, curInfo_);
            curItemInfoList_.Add(itemInfo);
        }

        infoQueue_.Enqueue(curInfo_);

        Debug.Log("XX" + infoQueue_.Peek().Name + "curInfo" + curInfo_.Name);
    }

    private List<MoleItemInfo> curItemInfoList_ = new List<MoleItemInfo>();

    private Dictionary<string, MoleInfo> results_ = new Dictionary<string, MoleInfo>();

    // 统一setIsStop
    private void SetIsStop(bool value)
    {
        // The single switch for pausing; every part of the round has to follow the same flag.
        bStop_ = value;
        pillarCtrler.SetIsStop(value);
        birdFlyCtrler.SetIsStop(value);
        roadCtrler.SetIsStop(value);
        seaCtrler.SetIsStop(value);
        mountainCtrler.SetIsStop(value);
    }

    /// <summary>
    /// Fills one pillar. The range config turns the success count into a pillar size; that size
    /// minus one distinct candidates are drawn, the correct answer is added, and the list is
    /// shuffled. With size 3, two distractors and the answer go out. Clearing the candidates makes
    /// the next pillar pull a new idiom.
    /// </summary>
    private void Dispose(out List<MoleItemInfo> list)
    {
        int value = rangeConfig_.GetRangeValue(passSuccessCount_);
        if (curItemInfoList_.Count <= 0)
        {
            AddPhrase();
        }
        // When AddPhrase ended the game, the pillar gets no list and stays empty.
        if (curItemInfoList_.Count <= 0) { list = null; return; }
        List<MoleItemInfo> tempList = GetRandomsInList(curItemInfoList_, value - 1);

        MoleItemInfo itemInfoFinal = new MoleItemInfo();
        itemInfoFinal.Init(curInfo_.Answer, curInfo_);
        tempList.Add(itemInfoFinal);
        list = tempList;
        addition = list.Count;
        MyMathf.confuseList(list);
        curItemInfoList_.Clear();
    }

    // 计时器
    private void Update()
    {
        if (bStop_)
        {
            return;
        }

        // The clock advances only while unpaused, so task times count play time, not real time.
        totalTime_ += Time.deltaTime;
        foreach (KeyValuePair<float, KeyValuePair<bool, SecondTaskFuncDelegate>> kv in taskDict_)
        {
            float taskTime = kv.Key;
            bool bRemove = kv.Value.Key;
            SecondTaskFuncDelegate func = kv.Value.Value;
            if (totalTime_ > taskTime && func != null)
            {
                func();
                if (bRemove)
                {
                    // Removing an entry while the dictionary is being enumerated invalidates the
                    // enumerator, so the loop stops here and the remaining tasks run on the next
                    // frame.
                    taskDict_.Remove(taskTime);
                    break;
                }
            }
        }
    }
    #endregion

    #region MatchPK
    /// <summary>
    /// Pillar-size counts for the match bonus, filled only in MATCH mode.
    /// </summary>
    private int totalNum_ = 0;//总的木桩数

    private int twoNum_ = 0;//两个木桩数

    private int threeNum_ = 0;//三个木桩数

    private int fourNum_ = 0;//四个木桩数

    private MatchOpponentInfo matchOpponentInfo_;

    private bool bBell_;

    private MatchHeartbeatManager heartbeat_;

    /// <summary>
    /// Set by the heartbeat callback; once true, BirdDead stops before offering a revive.
    /// </summary>
    private bool bHeartStop_;
    #endregion

}

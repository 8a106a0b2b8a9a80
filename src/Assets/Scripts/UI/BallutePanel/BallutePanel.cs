/*
 * Runs a timed phrase-building minigame on an NGUI panel. Phrases from the config are split into
 * character items that rise through the play area, and the player taps four of them to fill the
 * word slots; the player scores when the four characters spell one of the level's phrases. A
 * Create overload sets the level, mode and opponent data, and Start then runs the init chain and
 * the countdown intro. Update drives play: while bStop_ is false it advances time, fires due
 * entries of taskDict_, spawns batches, sways and culls items, and tops up pending characters.
 * Phrases move copy_ → curList_ → itemList_, and the game ends when all three are empty or when
 * time runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Awake reads the UIComponent on this object to install the suspend hook, so the attribute keeps
/// that lookup from returning null.
/// </summary>
[RequireComponent(typeof(UIComponent))]
public class BallutePanel : MonoBehaviour
{
    #region old
    public BallutePanel() { }
    /// <summary>
    /// Resources path of the prefab that both Create overloads instantiate; the prefab must carry
    /// this component, since Create reads it with GetComponent.
    /// </summary>
    private static string GUI_PATH = "Ballute/BallutePanel";
    /// <summary>
    /// Marks "not set": it is the ID of buff items and the unset ModelType value that AddPhrase
    /// checks before picking a model.
    /// </summary>
    private static int UNDEFINE_INT = -1;

    public delegate void ProcessRecruitDelegate(GameObject go);
    /// <summary>
    /// Hook that Update runs on every freshly spawned item; the frozen and crazy buffs set it so
    /// items created during the buff get the same speed and click behaviour, and their cancel
    /// handlers set it back to null.
    /// </summary>
    private ProcessRecruitDelegate processRecruitFunc;

    ModeType curModule_;

    public GameObject scoreObj = null;//上下相同的积分显示
    public GameObject topTensile = null;//上下移动的背景
    public UISprite topLeft = null;
    public UISprite topRight = null;
    public GameObject pkUIPanel = null;//PK界面，上面是红星，下面是玩家积分
    public UILabel lName = null;
    public UILabel lScore = null;
    public UISprite lHeadSpr = null;
    public UITexture lHeadPic = null;
    public GameObject lHeadBG = null;
    public UILabel rName = null;
    public UILabel rScore = null;
    public UISprite rHeadSpr = null;
    public UITexture rHeadPic = null;
    public GameObject rHeadBG = null;
    /// <summary>
    /// Replaces timeAction in NET and MATCH modes (see InitPKUI).
    /// </summary>
    public TimeAction pkTimeAction = null;

    /// <summary>
    /// Local bounds of bgObj, computed in Awake and again one frame later; Update removes an item
    /// once its local y passes border.max.y.
    /// </summary>
    public Bounds border = new Bounds();

    public UIPanel clipPanel = null;
    public GameObject bgObj = null;
    private const string PK_UP_SPRITENAME = "shang";
    public GameObject preItem = null;
    public TimeAction timeAction = null;
    /// <summary>
    /// The label AddScore writes the running total to; InitPKUI repoints it to lScore in PK modes.
    /// </summary>
    public UILabel lbScore = null;
    public GameObject curScore = null;
    public ProgressBar bar = null; 
    public ParticleSystem wordsParSys = null;

    public GameObject comboObj = null;
    public GameObject tweenTimeHelper = null;//加时的动态popLabel的起始位置

    /// <summary>
    /// Level number set by Create; InitConfig looks up the level's config with it.
    /// </summary>
    private int curLevel_ = 1;

    /// <summary>
    /// Filled in order by OnSelectItem; IsNext, ClearWordItems and the colour coroutines all index
    /// 0 to 3, so each of the four entries needs a BalluteWordItem.
    /// </summary>
    public GameObject[] wordItems = new GameObject[4];//默认界面被选中的4个羽毛球
    private int curIndex_ = 0;//当前被选中次数
    /// <summary>
    /// Pause flag checked first in Update. It starts true, so nothing moves until the GoPanel
    /// callback clears it. It is also set by the suspend hook, the heartbeat callback and both end
    /// paths.
    /// </summary>
    private bool bStop_ = true;
    /// <summary>
    /// Seconds of unpaused play accumulated in Update; taskDict_ keys and the time-out check
    /// compare against it.
    /// </summary>
    private float totalTime_ = 0;
    /// <summary>
    /// Current time limit in seconds. It starts at the configured length in InitEvent, grows by the
    /// fever bonus and by a bought extension, and shrinks by subTime_ on a wrong phrase.
    /// </summary>
    private float gameTimeLength_ = 0;
    /// <summary>
    /// Measured in hundredths of a second, the same scale as curTime in Update and as
    /// intervalTime_.
    /// </summary>
    private int nextTime_ = 0;//下一次生成羽毛球的时间
    /// <summary>
    /// Set when an item leaves the top and cleared when the player picks an item; Update uses it to
    /// clear the word slots after an escape.
    /// </summary>
    private bool isOverBorder_ = true;

    private int totalScore_ = 0;
    private int comboCount_ = 0;
    /// <summary>
    /// Highest comboCount_ reached; it is passed with totalScore_ to GetComboProportionAddScore for
    /// the coin bonus.
    /// </summary>
    private int maxComboCount_ = 0;
    private bool ballBuff = false;
    
    private OpponentInfo opponentInfo_;//挑战成绩
    private MatchOpponentInfo matchOpponentInfo_;//匹配信息
    /// <summary>
    /// Passed through to MatchOverPanel at the end of a match.
    /// </summary>
    private bool bBell_ = false;

    private MatchHeartbeatManager heartbeat_;

    public Vector3 rightPosition = new Vector3(220f,-850f);
    /// <summary>
    /// Fever bonus and wrong-phrase penalty in seconds, read from comboToTimeConfig_; both stay 0
    /// in EASY because ComboBarInit skips the lookup there.
    /// </summary>
    private int addTime_ = 0;
    private int subTime_ = 0;
    private ComboToTimeConfig comboToTimeConfig_;
    
    #region 属性、各种管理类数据结构
    private BalluteLevelConfig levelConfig_;
    /// <summary>
    /// Spawn interval in hundredths of a second; the crazy buff overrides it while active.
    /// </summary>
    private int intervalTime_;                   //生成间隔时间
    private int count = 0;
    //物理属性集合
    private BallutePhysicsConfig physicsConfig_ = new BallutePhysicsConfig();

    //游戏其它配置集合
    private BalluteOtherConfig otherConfig_ = new BalluteOtherConfig();

    //根据条件生成某个关键词的缓存
    private Dictionary<float, MoleInfo> results_ = new Dictionary<float, MoleInfo>();   //词语id -> 词语信息

    /// <summary>
    /// Each kept phrase appears phraseAppearCount times; AddPhrase takes phrases from the front.
    /// </summary>
    private List<MoleInfo> copy_ = new List<MoleInfo>();               //生成词语羽毛球队列

    /// <summary>
    /// Character infos waiting to spawn. Update takes them from the front, four at a time, and
    /// AddPhrase appends a shuffled phrase to the back.
    /// </summary>
    private List<BalluteItemInfo> curList_ = new List<BalluteItemInfo>();

    /// <summary>
    /// Items currently on screen, including buff items (Type 1); SetItemsVelocity(bool) matches
    /// saved velocities to this list by index.
    /// </summary>
    private List<BalluteItem> itemList_ = new List<BalluteItem>();

    public delegate void SecondTaskFuncDelegate();

    /// <summary>
    /// Timed events keyed by seconds of totalTime_. The bool says whether the entry is removed
    /// after its first run, so keys 0 and 0.5 fire every frame while the buff keys fire once.
    /// </summary>
    private Dictionary<float, KeyValuePair<bool, SecondTaskFuncDelegate>> taskDict_ = new Dictionary<float, KeyValuePair<bool, SecondTaskFuncDelegate>>();
    private List<Vector2> itemsVelocity = new List<Vector2>();
    /// <summary>
    /// Scratch map from phrase ID to count, rebuilt by both CalcuCategory methods; only its Count,
    /// the number of distinct phrases, is read.
    /// </summary>
    private Dictionary<int, int> sumHelper = new Dictionary<int, int>();
    /// <summary>
    /// Set on the first time-out, so FuncGameTimeZero offers extra time only once.
    /// </summary>
    private bool isBuyTime_ = false;
    #endregion

    /// <summary>
    /// Reused for each item in Update to write back a modified localPosition.
    /// </summary>
    private Vector3 curTempVc3_ = Vector3.zero;
    #endregion

    /// <summary>
    /// Instantiate runs Awake at once but Start only later, so the fields set here are in place
    /// when Start reads them. In NET mode a null opponentInfo means a new challenge (see
    /// CreatePKOverPanel and InitPKInfo).
    /// </summary>
    public static BallutePanel Create(int level, ModeType mode, OpponentInfo opponentInfo = null)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load(GUI_PATH));
        BallutePanel panel = go.GetComponent<BallutePanel>();
        panel.curLevel_ = level;
        panel.curModule_ = mode;
        panel.opponentInfo_ = opponentInfo;
        return panel;
    }

    /// <summary>
    /// Match overload: the mode is always MATCH, and the rival comes from matchOpponentInfo.
    /// </summary>
    public static BallutePanel Create(int level, MatchOpponentInfo matchOpponentInfo = null, bool bBell = false)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load(GUI_PATH));
        BallutePanel panel = go.GetComponent<BallutePanel>();
        panel.curLevel_ = level;
        panel.curModule_ = ModeType.MATCH;
        panel.matchOpponentInfo_ = matchOpponentInfo;
        panel.bBell_ = bBell;
        return panel;
    }

    /// <summary>
    /// Installs the suspend hook: pausing stops Update, freezes the combo bar's timer, and saves
    /// then zeroes every item's velocity; resuming restores them. It then measures the play area
    /// and sets the clip panel to its width and to its height minus 100.
    /// </summary>
    void Awake()
    {
        gameObject.GetComponent<UIComponent>().SuspendFunc = delegate(bool value) {
            bStop_ = value;
            bar.IsStopTime = value;
            SetItemsVelocity(value);
        };

        //得到突破游戏界面的边界
        border = NGUIMath.CalculateRelativeWidgetBounds(bgObj.transform);
        clipPanel.SetRect(0, 0, border.size.x, border.size.y - 100f);
        
        StartCoroutine(DelayBorder());
    }

    /// <summary>
    /// In Unity, yielding an int resumes on the next frame, so the bounds and clip rect are
    /// measured again after the first frame's layout.
    /// </summary>
    IEnumerator DelayBorder()
    {
        yield return 5;
        //得到突破游戏界面的边界
        border = NGUIMath.CalculateRelativeWidgetBounds(bgObj.transform);
        clipPanel.SetRect(0, 0, border.size.x, border.size.y - 100f);
    }

    /// <summary>
    /// Order matters: InitConfig must come before Init and InitEvent, which read its results.
    /// InitEvent sets gameTimeLength_ before ReadyGo or ReadyTalk plays the countdown, and InitPKUI
    /// swaps timeAction before that countdown starts.
    /// </summary>
    void Start()
    {
        ComboBarInit();
        InitPKUI();
        InitConfig();
        Init();
        InitEvent();
        InitModule();
        // MATCH skips the task talk and goes straight to the countdown.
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
            GameObject coinWidgetObj = GameObject.FindWithTag("CoinBtnWidget");
            if (coinWidgetObj != null)
            {
                coinWidgetObj.SetActive(false);
            }

            GameObject goBackWidgetObj = GameObject.FindWithTag("BtnGoBackWidget");
            if (goBackWidgetObj != null)
            {
                goBackWidgetObj.SetActive(false);
            }
        }
        // Starts only under the match conditions checked inside.
        StartHeartbeatComponent();
    }

    /// <summary>
    /// Non-EASY modes only: loads the combo stages into the bar, scores each bar level-up as
    /// comboScore plus the stage value, and turns fever into extra time. The delegates read
    /// otherConfig_ when called, so InitConfig running later in Start is enough.
    /// </summary>
    private void ComboBarInit()
    {
        if (curModule_ != ModeType.EASY)
        {
            bar.Init(BalluteManager.GetInstance().GetBalluteComboList());

            bar.levelUpFunc = delegate(GameObject go, float value)
            {
                AddScore(otherConfig_.comboScore + (int)value);
            };

            ComboToTimeManager com2TimeMgr = ComboToTimeManager.Instance();
            
            // When no entry exists, comboToTimeConfig_ stays null and addTime_ and subTime_ stay
            // 0.
            comboToTimeConfig_ = com2TimeMgr.GetConfigByModel(GameType.Ballute.ToString());
            if (comboToTimeConfig_ != null)
            {
                addTime_ = comboToTimeConfig_.AddTime;
                subTime_ = comboToTimeConfig_.SubTime;
            }

            bar.FerverDelegate = delegate
            {
                // Adds addTime_ but caps the remaining time at the configured length minus one.
                // Example: length 60, 50 s left, addTime_ 15 → timeAfterAdd 65, finalTime 59,
                // restTime 15 - 6 = 9, so 59 s remain and the popup shows +9.
                int timeAfterAdd = (int)(gameTimeLength_ - totalTime_) + addTime_;
                int finalTime = otherConfig_.gameTimeLength-1 ;

                int restTime = addTime_;
                if (timeAfterAdd > finalTime)
                {
                    restTime -= timeAfterAdd - finalTime;
                }
                gameTimeLength_ += restTime;
                ComboShowTimePanel.Create(tweenTimeHelper, restTime);
            };
        }
    }
    
    /// <summary>
    /// NET and MATCH: swap the single score header for the two-player header and hide the normal
    /// timer in favour of the PK one, so later score and time updates land on the PK widgets.
    /// </summary>
    private void InitPKUI()
    {
        if (curModule_ == ModeType.NET || curModule_ == ModeType.MATCH)
        {
            topTensile.SetActive(false);
            topLeft.spriteName = PK_UP_SPRITENAME;
            topLeft.MakePixelPerfect();
            topRight.spriteName = PK_UP_SPRITENAME;
            topRight.MakePixelPerfect();
            pkUIPanel.SetActive(true);
            scoreObj.SetActive(false);
            lbScore = lScore;

            timeAction.gameObject.SetActive(false);
            timeAction = pkTimeAction;

            InitPKInfo();
        }
    }

    /// <summary>
    /// The left side always shows the local player. The right side uses opponentInfo_ first, then
    /// matchOpponentInfo_, and otherwise a placeholder. A head picture, when present, replaces the
    /// default head sprite.
    /// </summary>
    private void InitPKInfo()
    {
        lName.text = PlayerInfo.GetInstance().Name;
        Texture2D headPic = PlayerInfo.GetInstance().HeadPic;
        if (headPic != null)
        {
            lHeadPic.mainTexture = headPic;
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

    /// <summary>
    /// Records the hidden widgets so OnDestroy can reactivate them; in other modes the array stays
    /// empty.
    /// </summary>
    void SetWidgetEnabled()
    {
        if (curModule_ == ModeType.NET || curModule_ == ModeType.MATCH)
        {
            GameObject coinWidgetObj = GameObject.FindWithTag("CoinBtnWidget");
            GameObject goBackWidgetObj = GameObject.FindWithTag("BtnGoBackWidget");
            if (coinWidgetObj != null)
            {
                coinWidgetObj.SetActive(false);
            }
            if (goBackWidgetObj != null)
            {
                goBackWidgetObj.SetActive(false);
            }
            hiddenWidgets_ = new GameObject[] { coinWidgetObj, goBackWidgetObj };
        }
    }

    /// <summary>
    /// Empty by default, so OnDestroy does nothing outside NET and MATCH.
    /// </summary>
    GameObject[] hiddenWidgets_ = new GameObject[0];
    void OnDestroy() // the game is over: the scene's widgets it hid come back
    {
        foreach (GameObject widget in hiddenWidgets_) if (widget != null) widget.SetActive(true);
    }

    /// <summary>
    /// Counts one play toward the OnceBallute task and then shows the talk; ReadyGo runs from the
    /// talk's callback, so play stays paused until both the talk and the countdown finish.
    /// </summary>
    void ReadyTalk()
    {
        timeAction.Play((int)gameTimeLength_);
        bStop_ = true;

        TaskManager.GetInstance().UpdateTaskAdd(TaskType.OnceBallute, 1);

        TaskManager.GetInstance().TextTalkPlay(AchieveTalkType.OnceBallute, delegate(GameObject go) {
            ReadyGo();
        }); 
    }

    /// <summary>
    /// Shows the timer at the full length and keeps play paused until the GoPanel callback clears
    /// bStop_.
    /// </summary>
    void ReadyGo()
    {
        timeAction.Play((int)gameTimeLength_);

        bStop_ = true;
        GoPanel.Create(delegate(GameObject a) {
            bStop_ = false;
        });
    }

    /// <summary>
    /// The combo bar is enabled in HARD, NET and MATCH and disabled in every other mode.
    /// </summary>
    void InitModule()
    {
        if (curModule_ == ModeType.HARD || curModule_ == ModeType.NET || curModule_ == ModeType.MATCH)
        {
            bar.SetEnabled(true);
        }
        else
        {
            bar.SetEnabled(false);
        }
    }

    /// <summary>
    /// NET result: with no opponent the score is posted as a new challenge, otherwise it is
    /// compared against opponentInfo_. The coin bonus comes from the best combo and the total
    /// score.
    /// </summary>
    void CreatePKOverPanel()
    {
        int addCoin = comboToTimeConfig_.GetComboProportionAddScore(maxComboCount_, totalScore_);   //浮动占比

        if (opponentInfo_ == null)
        {
            PKCreateOverPanel.Create(totalScore_, GameType.Ballute, addCoin);
            
        }
        else
        {
            PKChallengeOverPanel.Create(totalScore_, GameType.Ballute, opponentInfo_, addCoin, maxComboCount_);
        }
    }

    /// <summary>
    /// Stops the heartbeat before the match result opens.
    /// </summary>
    void CreateMatchOverPanel()
    {
        StopHeartbeatComponent();

        int addCoin = comboToTimeConfig_.GetComboProportionAddScore(maxComboCount_, totalScore_);

        MatchOverPanel.Create(totalScore_, GameType.Ballute, matchOpponentInfo_, addCoin, maxComboCount_, bBell_);
    }

    /// <summary>
    /// Runs only in MATCH with an opponent whose rank number is lower than the player's MatchRank;
    /// its callback pauses or resumes play through bStop_.
    /// </summary>
    private void StartHeartbeatComponent()
    {
        if (curModule_ == ModeType.MATCH && matchOpponentInfo_ != null && PlayerInfo.GetInstance().MatchRank > matchOpponentInfo_.rank)
        {
            heartbeat_ = gameObject.AddComponent<MatchHeartbeatManager>();
            heartbeat_.StartHeartbeat(PlayerInfo.GetInstance().GpId, PlayerInfo.GetInstance().MatchRank, matchOpponentInfo_.gpId, matchOpponentInfo_.rank, 
                delegate(bool bl)
                {
                    bStop_ = bl;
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
    /// Copies the level entry into physicsConfig_ and otherConfig_; the cell-score string is kept
    /// whole and parsed on every GetCellScore call.
    /// </summary>
    public void InitConfig()
    {
        // 设置游戏等级配置数据 
        levelConfig_ = BalluteManager.GetInstance().GetBalluteLevelConfig(curLevel_);
        intervalTime_ = levelConfig_.IntervalTime;

        //物理属性设置
        physicsConfig_.cellSpeed.y = levelConfig_.UpPower;
        physicsConfig_.uppowerMax = levelConfig_.UpPowerMax;
        physicsConfig_.alterFactor = levelConfig_.AlterFactor;
        physicsConfig_.acceleration = levelConfig_.Acceleration;
        physicsConfig_.amp = levelConfig_.Amp;
        //游戏其它配置部分
        otherConfig_.difficulty = levelConfig_.Difficulty;
        otherConfig_.challenge = levelConfig_.Challenge;
        otherConfig_.phraseCountInScene = levelConfig_.PhraseCountInScene;
        otherConfig_.phraseAppearCount = levelConfig_.PhraseAppearCount;
        otherConfig_.totalPhraseCountInLevel = levelConfig_.TotalPhraseCountInLevel;
        otherConfig_.gameTimeLength = levelConfig_.GameTimeLength;
        otherConfig_.SetCellScore(levelConfig_.GetCellScore);
        otherConfig_.comboScore = levelConfig_.ComboScore;
        otherConfig_.needScore = levelConfig_.NeedScore;
        if (levelConfig_ == null)
        {
            Debug.Log("配置文件没有找到，无法游戏");
        }
        Debug.Log(curLevel_ + "Test " + levelConfig_.Challenge);


    }
    public BalluteLevelConfig GetConfig()
    {
        return levelConfig_;
    }

    public BallutePhysicsConfig GetPhysicsConfig()
    {
        return physicsConfig_;
    }

    /// <summary>
    /// Registers time-driven events in taskDict_, which Update fires once totalTime_ passes each
    /// key, and schedules up to two buff items at random times.
    /// </summary>
    public void InitEvent()
    {
        gameTimeLength_ = otherConfig_.gameTimeLength;  //游戏时间
        //关于时间相关的事件
        taskDict_[0] = new KeyValuePair<bool, SecondTaskFuncDelegate>(false, delegate()  //刷新倒计时
        {
            // Kept in the dictionary, so the timer is replayed every frame with the whole seconds
            // left.
            timeAction.Play((int)(gameTimeLength_ - totalTime_));
        }
        );
        // Also kept, so FuncGameTimeZero runs on the first frame totalTime_ exceeds the limit; it
        // sets bStop_, and that stops further Update calls.
        taskDict_[0.5f] = new KeyValuePair<bool, SecondTaskFuncDelegate>(false, delegate()    //触发游戏结束
        {
            if (totalTime_ > gameTimeLength_)
            {
                FuncGameTimeZero();
            }
        }
        );

        //关于buff项目
        BalluteLevelConfig.BuffConfig frozenBuff = levelConfig_.GetBuffFrozen();
        BalluteLevelConfig.BuffConfig crazyBuff = levelConfig_.GetBuffCrazy();

        // Buffs fall between 5 s and ten seconds before the configured end; a 60 s level gives
        // Random.Range(5, 50), an integer from 5 to 49.
        int minTime = Mathf.Max(0, otherConfig_.gameTimeLength - 10); 

        //结冰buff方法
        if (frozenBuff.Time > 0)
        {
            int randomTime = UnityEngine.Random.Range(5, minTime);

            // Removed after its first run, so each buff item spawns once.
            taskDict_[randomTime] = new KeyValuePair<bool, SecondTaskFuncDelegate>(true, delegate()
            {
                GameObject go = NGUITools.AddChild(bgObj.transform.parent.gameObject, preItem);
                go.name = "Buff_Frozen";
                BalluteBuff buff = go.AddComponent("BalluteBuff") as BalluteBuff;
                buff.BuffTime = frozenBuff.Time;
                // startFunc slows every item on screen and makes later spawns slow too. cancelFunc
                // drops the hook, destroys the buff object and sets item speed back to factor 1.
                buff.startFunc = delegate()
                {
                    processRecruitFunc = delegate(GameObject go2)
                    {
                        go2.GetComponent<BalluteItem>().SetItemVelocity(frozenBuff.SpeedFactor);
                    };
                    SetItemsVelocity(frozenBuff.SpeedFactor);
                };
                buff.cancelFunc = delegate()
                {
                    processRecruitFunc = null;
                    Destroy(buff.gameObject);
                    SetItemsVelocity(1);
                };
                BalluteItem item = go.GetComponent<BalluteItem>();
                // With its collider off, Type 1 and ID UNDEFINE_INT, the item is skipped by
                // CalcuCategoryInItemList.
                item.collider2D.enabled = false;
                BalluteItemInfo info = new BalluteItemInfo();
                info.ID = UNDEFINE_INT;
                info.Type = 1;
                info.SpecifyModelName = "Buff_Frozen";

                // Tapping the frozen item hides its mounted object and starts the buff. It also
                // removes the item from itemList_ first, so OnClearItem neither scores nor
                // destroys it while clearing all other items.
                item.Clickfunc = delegate(GameObject go2)
                {
                    BalluteItem item2 = go2.GetComponent<BalluteItem>();
                    item2.SetMountObjActive(false);
                    item2.gameObject.GetComponent<BalluteBuff>().OnStart();
                    SetItemsVelocity(frozenBuff.SpeedFactor);
                    itemList_.Remove(item2);
                    Debug.Log(itemList_.Count);
                    OnClearItem(go2, frozenBuff.CoefficientK);
                    ParticlePlayer.PlayAtDepth(item2.transform.parent.gameObject, "balluteFroze", 3).SetLocalPosition(item2.transform.localPosition);
                };
                item.Init(info);
                // Drawn two depth steps above normal items.
                item.sptBallute.depth += 2;
                item.RePosi();
                itemList_.Add(item);
            }
            );
        }

        //疯狂模式buff方法
        if (crazyBuff.Time > 0)
        {
           // Uses the same window as the frozen buff.
           int randomTime = UnityEngine.Random.Range(5, minTime);
           while (taskDict_.ContainsKey(randomTime)) randomTime++; //与结冰buff同一时间时顺延
           // Captured by both handlers so cancelFunc can restore the values startFunc overwrote.
           int intervalTimeBack = 0;
           int phraseCountInSceneBack = 0;
           taskDict_[randomTime] = new KeyValuePair<bool, SecondTaskFuncDelegate>(true, delegate()
           {
               // Click handler for items during the crazy buff: it scores the tapped item
               // directly, without filling a word slot.
               BalluteItem.ClickDelegate clickBalluteFunc = delegate(GameObject go2)
               {
                   BalluteItem item2 = go2.GetComponent<BalluteItem>();
                   curList_.Remove(item2.GetInfo());
                   itemList_.Remove(item2);
                   Destroy(item2.gameObject);
                   AddScore(item2.GetInfo().Score, go2);
                   ParticlePlayer.PlayAtDepth(item2.transform.parent.gameObject, "balluteNormal", 2).SetLocalPosition(item2.transform.localPosition);
               };
               GameObject go = NGUITools.AddChild(bgObj.transform.parent.gameObject, preItem);
               go.name = "Buff_Crazy";
               BalluteBuff buff = go.AddComponent("BalluteBuff") as BalluteBuff;
               buff.BuffTime = crazyBuff.Time;
               // Forces three phrases in play and spawns a batch every EmissFactor seconds;
               // intervalTime_ is in hundredths, so 0.5 gives 50. It also makes every current and
               // future item show its score, move at SpeedFactor and use the direct-score click.
               buff.startFunc = delegate()
               {
                   phraseCountInSceneBack = otherConfig_.phraseCountInScene;
                   otherConfig_.phraseCountInScene = 3;

                   intervalTimeBack = intervalTime_;
                   intervalTime_ = (int)(crazyBuff.EmissFactor * 100);
                   processRecruitFunc = delegate(GameObject go2)
                   {
                       go2.GetComponent<BalluteItem>().ShowScore(true, crazyBuff.CoefficientK);
                       go2.GetComponent<BalluteItem>().SetItemVelocity(crazyBuff.SpeedFactor);
                       go2.GetComponent<BalluteItem>().Clickfunc = clickBalluteFunc;
                   };

                   foreach (BalluteItem balluteItem in itemList_)
                   {
                       balluteItem.ShowScore(true, crazyBuff.CoefficientK);
                       balluteItem.Clickfunc = clickBalluteFunc;
                       balluteItem.SetItemVelocity(crazyBuff.SpeedFactor);
                   }
                   ballBuff = true;
               };
               // Restores the phrase count and interval and stops altering new spawns. It empties
               // curList_, dropping characters queued during the buff, while items still on screen
               // keep the direct-score click.
               buff.cancelFunc = delegate()
               {
                   otherConfig_.phraseCountInScene = phraseCountInSceneBack;
                   intervalTime_ = intervalTimeBack;
                   processRecruitFunc = null;
                   ballBuff = false;
                   curList_.Clear();
                   Destroy(buff.gameObject);
               };
               BalluteItem item = go.GetComponent<BalluteItem>();
               BalluteItemInfo info = new BalluteItemInfo();
               item.collider2D.enabled = false;
               info.ID = UNDEFINE_INT;
               info.Type = 1;
               info.SpecifyModelName = "Buff_Crazy";

               // Tapping the crazy item starts the buff and removes the item from itemList_
               // without clearing the screen.
               item.Clickfunc = delegate(GameObject go2)
               {
                   BalluteItem item2 = go2.GetComponent<BalluteItem>();
                   item2.SetMountObjActive(false);
                   item2.gameObject.GetComponent<BalluteBuff>().OnStart();
                   itemList_.Remove(item2);
                   ParticlePlayer.PlayAtDepth(item2.transform.parent.gameObject, "balluteCrazy", 3).SetLocalPosition(item2.transform.localPosition);
               };

               item.Init(info);

               item.sptBallute.depth += 2;
               item.RePosi();
               itemList_.Add(item);
            }
            );
        }

    }

    /// <summary>
    /// Builds the phrase queue: it keeps phrases matching the level's difficulty or challenge,
    /// shuffles them, keeps at most totalPhraseCountInLevel in results_, orders copy_ so each
    /// phrase appears phraseAppearCount times, and then fills curList_.
    /// </summary>
    public void Init()
    {
        GameObject coinWidget = GetComponentInChildren<CoinBtnWidget>().gameObject;     
        coinWidget.transform.localScale = new Vector3(0.9f, 0.9f, 0);
        
        Dictionary<string, FourShortConfig> configDict = null;
        // MATCH draws phrases from the match data instead of the general phrase table.
        if (curModule_ == ModeType.MATCH)
        {
            configDict = MatchDataManager.Instance().GetMatchDict();
        }
        else
        {
            configDict = DataManager.Instance().GetFourShortDict();
        }
        List<MoleInfo> list = new List<MoleInfo>();
        //将配置文件中的词语添加到结果集中       
        foreach (KeyValuePair<string, FourShortConfig> pair in configDict)
        {
            MoleInfo info = new MoleInfo(pair.Value);
            //挑选比赛所要的词语条件
            if (info.Difficulty == otherConfig_.difficulty || otherConfig_.challenge == info.Challenge)
            {
                list.Add(info);
            }
        }
        //乱序处理
        MyMathf.confuseList(list);

        //筛选指定的词语个数
        for (int i = 0; i < Mathf.Min(otherConfig_.totalPhraseCountInLevel, list.Count); i++)
        {
            // Keyed by ID, so of two entries with the same ID only the later one is kept.
            results_[list[i].ID] = list[i];
        }

        // One copy of the phrase list per appearance, drawn in the loop below. With A, B, C and
        // phraseAppearCount 2: i=0 takes A, B from copy 0; i=1 takes A, B from copy 1; i=2 takes C
        // from copy 0, then C from copy 1 because copy 0 is empty. copy_ becomes A, B, A, B, C, C.
        List<List<MoleInfo>> listlist = new List<List<MoleInfo>>();
        for (int j = 0; j < otherConfig_.phraseAppearCount; j++)
        {
            List<MoleInfo> tempList = new List<MoleInfo>(results_.Values);
            listlist.Add(tempList);
        }

        //生成任务队列
        for (int i = 0; i < results_.Count; i++)
        {
            for (int j = 0; j < otherConfig_.phraseAppearCount; j++)
            {
                List<MoleInfo> tempList = listlist[i % otherConfig_.phraseAppearCount];
                if (tempList.Count == 0) tempList = listlist.Find(l => l.Count > 0) ?? tempList; //词语数不是出现次数的整数倍时，取还有剩余的队列
                if (tempList.Count == 0)
                {
                    continue;
                }
                copy_.Add(tempList[0]);
                tempList.RemoveAt(0);
            }

        }

        foreach (MoleInfo info in copy_)
        {
            Debug.Log(info.Name);
        }

        // AddPhrase calls itself through CalcuCategoryInCurList until enough distinct phrases are
        // pending.
        AddPhrase();    //加载词组！
    }

    #region
    /// <summary>
    /// Puts the tapped item's character in the next word slot, removes and scores the item, and
    /// asks IsNext to judge once four slots are filled. Further taps are ignored until
    /// ClearWordItems resets curIndex_ half a second later.
    /// </summary>
    public void OnSelectItem(GameObject go)  //羽毛球选中的状态下
    {
        if (curIndex_ == 4)
        {
            return;
        }
        BalluteItem item = go.GetComponent<BalluteItem>();
        wordItems[curIndex_].GetComponent<BalluteWordItem>().Init(item.GetInfo());
        ParticlePlayer.PlayAtDepth(item.transform.parent.gameObject, "balluteNormal", 2).SetLocalPosition(item.transform.localPosition);
        curIndex_++; 
        // A pick clears the escape flag, so Update will not clear the slots for an earlier escape.
        isOverBorder_ = false;
        curList_.Remove(item.GetInfo());
        itemList_.Remove(item);
        Destroy(item.gameObject);
        AddScore(item.GetInfo().Score, go);

        if (curIndex_ == 4)
        {
            IsNext();
        }
    }
    #endregion

    /// <summary>
    /// Destroys every item in itemList_ and scores the sum of their cell scores times coefficientK,
    /// truncated: items worth 10, 20 and 30 with K 1.5 give 90.
    /// </summary>
    private void OnClearItem(GameObject go, float coefficientK)     //清屏!
    {
        int clearScore = 0;
        foreach (BalluteItem item in itemList_)
        {
            ParticlePlayer.PlayAtDepth(item.transform.parent.gameObject, "balluteNormal", 2).SetLocalPosition(item.transform.localPosition);
            clearScore += item.GetInfo().Score;
            curList_.Remove(item.GetInfo());
            Destroy(item.gameObject);
        }
        itemList_.Clear();
        AddScore((int)(clearScore * coefficientK), go);
    }
    #region
    /// <summary>
    /// Only steps curIndex_ back by one; the next OnSelectItem writes into wordItems[curIndex_].
    /// </summary>
    public void UnSelectWord(BalluteWordItem item)  //Word指的是词组
    {
        curIndex_--;
    }
    #endregion
    #region


    public float GetCurAddPower()
    {
        return physicsConfig_.acceleration;
    }

    /// <summary>
    /// Example: with cellSpeed.y 3, acceleration 1 and uppowerMax 3.5, the sum 4 is capped to 3.5.
    /// </summary>
    public float GetCurUpPower()
    {
        //限制最大向上速度
        return Mathf.Min(physicsConfig_.cellSpeed.y + GetCurAddPower(), physicsConfig_.uppowerMax);
    }
    #endregion
    #region

    /// <summary>
    /// Passes a speed factor to every on-screen item; the end paths use 0 and the frozen buff's
    /// cancel uses 1.
    /// </summary>
    private void SetItemsVelocity(float factor)
    {
        foreach (BalluteItem item in itemList_)
        {
            item.SetItemVelocity(factor);
        }
    }

    /// <summary>
    /// true saves each item's velocity in itemList_ order and zeroes it; false restores by index,
    /// so itemList_ must hold the same items in the same order while paused.
    /// </summary>
    private void SetItemsVelocity(bool value)
    {
        if (value)
        {
            itemsVelocity.Clear();
        }
        for (int i = 0; i < itemList_.Count; i++)
        {
            if (value)                                  //暂停游戏的时候
            {
                itemsVelocity.Add(itemList_[i].GetVelocity());
                itemList_[i].rigidbody2D.velocity = Vector2.zero;
            }
            else
            {
                itemList_[i].rigidbody2D.velocity = itemsVelocity[i];
            }
        }
    }

    /// <summary>
    /// Moves the next phrase from copy_ to curList_ as shuffled per-character infos, each with its
    /// own random cell score. Returning early on an empty copy_ ends the
    /// AddPhrase/CalcuCategoryInCurList recursion.
    /// </summary>
    private void AddPhrase()
    {
        count++;
        if (copy_.Count == 0)
        {
            return;
        }
        MoleInfo temp = copy_[0];
        copy_.RemoveAt(0);
        Debug.Log(copy_.Count + "AddPhrase" + temp.Name);
        int ModelType = UNDEFINE_INT;
        // A phrase keeps the model type picked at its first appearance, so its repeats look the
        // same.
        if (results_[temp.ID].ModelType == UNDEFINE_INT)
        {
            ModelType = GetBalluteRandomModelType();
            results_[temp.ID].ModelType = ModelType;
        }
        else
        {
            ModelType = results_[temp.ID].ModelType;
        }

        List<BalluteItemInfo> list = new List<BalluteItemInfo>();
        foreach (string str in temp.GetList())
        {
            BalluteItemInfo info = new BalluteItemInfo();
            info.ID = temp.ID;
            info.Char = str;
            info.ModelType = ModelType;
            info.Score = otherConfig_.GetCellScore();
            list.Add(info);
        }
        MyMathf.confuseList(list);
        curList_.AddRange(list);

        CalcuCategoryInCurList();
    }

    /// <summary>
    /// Ends the game by exhaustion when nothing is queued, pending or on screen. It stops play and
    /// opens the result panel for the mode: HARD gets the coin-bonus panel, MATCH and NET their own
    /// panels, other modes the plain transcript.
    /// </summary>
    private bool IsGameEnd()
    {
        if (copy_.Count == 0 && curList_.Count == 0 && itemList_.Count == 0)
        {
            bStop_ = true;
            SetItemsVelocity(0);
            if (curModule_ == ModeType.HARD)
            {
                int addCoin = comboToTimeConfig_.GetComboProportionAddScore(maxComboCount_, totalScore_);
                DekaronTranscriptPanel.Create(totalScore_, addCoin, GameType.Ballute);
            }
            else if (curModule_ == ModeType.MATCH)
            {
                CreateMatchOverPanel();
            }
            else if(curModule_ == ModeType.NET)
            {
                CreatePKOverPanel();
            }
            else
            {
                TranscriptPanel.Create(totalScore_, GameType.Ballute);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Time-out: pauses everything. HARD, NET and MATCH are offered one time extension; other modes
    /// go straight to the transcript.
    /// </summary>
    private void FuncGameTimeZero()
    {
        bStop_ = true;
        SetItemsVelocity(0);

        if (curModule_ == ModeType.HARD || curModule_ == ModeType.NET ||
            curModule_ == ModeType.MATCH)
        {
            int cost = BuyTimeManager.GetInstance().GetFirstCostCoin(GameType.Ballute);
            int time = BuyTimeManager.GetInstance().GetFirstTime(GameType.Ballute);
            // The type (1 HARD, 2 NET, 3 MATCH) goes to PropPanel together with presentValue.
            int type = 1;
            int presentValue = 0;
            if (curModule_ == ModeType.NET)
            {
                type = 2;
            }
            else if (curModule_ == ModeType.MATCH)
            {
                type = 3;
                presentValue = 15;//冲锋宝箱奖励15币
            }
            if (!isBuyTime_)   //只能购买一次 
            {
                isBuyTime_ = true;
                BagType bagType = BagType.AddTime;
                BagCell cellInfo = BagManager.GetInstance().GetBagCellByID(bagType);
                // Pins elapsed time to the limit so the countdown reads 0 while the offer is open;
                // accepting then adds time seconds beyond that point.
                totalTime_ = gameTimeLength_;
                PropPanel.Create(1, bagType, delegate(GameObject go2)
                    {
                        bStop_ = false;
                        SetItemsVelocity(1);
                        gameTimeLength_ += time;
                    }, delegate(GameObject go2)
                    {
                        // Declining ends the game the same way as a second time-out below.
                        if (curModule_ == ModeType.MATCH)
                            CreateMatchOverPanel();
                        else if (curModule_ == ModeType.NET)
                            CreatePKOverPanel();
                        else
                        {
                            TaskManager.GetInstance().UpdateTaskAdd(TaskType.BalluteCount, 1);
                            int addCoin = comboToTimeConfig_.GetComboProportionAddScore(maxComboCount_, totalScore_);
                            DekaronTranscriptPanel.Create(totalScore_, addCoin, GameType.Ballute);
                        }
                    }, type, presentValue);
            }
            else
            {
                // A second time-out skips the offer.
                if (curModule_ == ModeType.MATCH)
                    CreateMatchOverPanel();
                else if (curModule_ == ModeType.NET)
                    CreatePKOverPanel();
                else
                {
                    TaskManager.GetInstance().UpdateTaskAdd(TaskType.BalluteCount, 1);
                    int addCoin = comboToTimeConfig_.GetComboProportionAddScore(maxComboCount_, totalScore_);
                    DekaronTranscriptPanel.Create(totalScore_, addCoin, GameType.Ballute);
                }
            }
        }
        else
        {
            TranscriptPanel.Create(totalScore_, GameType.Ballute);
        }
    }

    /// <summary>
    /// Counts distinct phrase IDs among pending characters and queues another phrase while fewer
    /// than phraseCountInScene are pending; each AddPhrase consumes one copy_ entry, so the
    /// recursion stops within copy_.Count steps.
    /// </summary>
    private void CalcuCategoryInCurList()   //重新汇总
    {
        sumHelper.Clear();
        foreach (BalluteItemInfo info in curList_)
        {
            if (sumHelper.ContainsKey(info.ID))
            {
                sumHelper[info.ID] += 1;
            }
            else
            {
                sumHelper[info.ID] = 1;
            }
        }

        if (sumHelper.Count < otherConfig_.phraseCountInScene)
        {
            AddPhrase();
        }
    }

    /// <summary>
    /// Called every frame: counts distinct phrases on screen, ignoring buff items. With fewer than
    /// phraseCountInScene it tops up curList_ and returns true, which Update also uses to decide
    /// whether to clear the slots.
    /// </summary>
    private bool CalcuCategoryInItemList()
    {
        sumHelper.Clear();
        foreach (BalluteItem item in itemList_)
        {
            if (item.GetInfo().Type == 1) //Buff不计入词语种类
            {
                continue;
            }
            if (sumHelper.ContainsKey(item.GetInfo().ID))
            {
                sumHelper[item.GetInfo().ID] += 1;
            }
            else
            {
                sumHelper[item.GetInfo().ID] = 1;
            }
        }

        if (sumHelper.Count < otherConfig_.phraseCountInScene)
        {
            CalcuCategoryInCurList();
            return true;
        }
        return false;
    }

    private int GetBalluteRandomColor()
    {
        return 0;
    }

    /// <summary>
    /// Draws random model types until one is not used by any pending or on-screen item, so phrases
    /// in play don't share a model. It returns 0 after more than ten draws per model name.
    /// </summary>
    private int GetBalluteRandomModelType()
    {
        int count = 0;
        while (true)
        {
            count++;
            bool bRepeat = false;
            int value = BalluteFactory.GetInstance().GetRandomModelTypeValue();
            foreach (BalluteItemInfo info in curList_)
            {
                bRepeat = info.ModelType == value || bRepeat;
            }
            foreach (BalluteItem item in itemList_)
            {
                BalluteItemInfo info = item.GetInfo();
                bRepeat = info.ModelType == value || bRepeat;
            }
            if (!bRepeat)
            {
                return value;
            }
            if (count > BalluteFactory.GetInstance().balluteNames.Length * 10)
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Checks the four slots against every phrase name. A match plays effects: outside EASY it
    /// raises and shows the combo and fills the bar, and in EASY it adds comboScore. A miss flashes
    /// the slots, costs subTime_ seconds and drops the bar outside EASY, and resets the combo. Both
    /// paths clear the slots.
    /// </summary>
    private bool IsNext()
    {
        string str = string.Empty;
        // Characters join in tap order, so a phrase matches only when tapped in sequence.
        for (int i = 0; i < 4; i++)
        {
            str += wordItems[i].GetComponent<BalluteWordItem>().GetInfo().Char;
        }

        foreach (MoleInfo info in results_.Values)
        {
            if (info.Name == str)
            {
                if (curModule_ != ModeType.EASY)   //非简单模式高亮变色
                {
                    StartCoroutine(PlayRights());
                }
                wordsParSys.Play();
                if (curModule_ != ModeType.EASY)
                {
                    comboCount_ += 1;
                    if (comboCount_ > maxComboCount_)
                    {
                        maxComboCount_ = comboCount_;
                    }
                    bar.UpdateBar(true);
                    ComboCount.Create(comboObj.gameObject, string.Format("{0}", comboCount_));
                }
                else
                {
                    AddScore(otherConfig_.comboScore);
                }
                StartCoroutine(ClearWordItems());
                AudioManager.GetInstance().PlayClipAtCamera("phrasesuccess");
                return true;
            }
        }
        StartCoroutine(PlayWrongAns());
        if (curModule_ != ModeType.EASY)
        {
            gameTimeLength_ -= subTime_;
            ComboShowTimePanel.Create(tweenTimeHelper, -subTime_);
            bar.UpdateBar(false);
        }
        AudioManager.GetInstance().PlayClipAtCamera("phraseerror");
        comboCount_ = 0;
        StartCoroutine(ClearWordItems());

        return false;
    }

    /// <summary>
    /// The half-second wait keeps the highlight or flash visible before the slots are emptied and
    /// their labels turn white; curIndex_ stays at 4 until then.
    /// </summary>
    IEnumerator ClearWordItems()
    {
        yield return new WaitForSeconds(0.5f);
        curIndex_ = 0;
        for (int i = 0; i < 4; i++)
        {
            wordItems[i].GetComponent<BalluteWordItem>().Clear();

            wordItems[i].GetComponentInChildren<UILabel>().color = Color.white;
        }

    }

    /// <summary>
    /// Waits one frame, then colours all four slot labels green; ClearWordItems turns them white
    /// again.
    /// </summary>
    IEnumerator PlayRights()
    {
        yield return null;
        for (int i = 0; i < 4; i++)
        {
            wordItems[i].GetComponentInChildren<UILabel>().color = new Color(0.63529414f, 1, 0.05882353f);
        }
    }

    /// <summary>
    /// Waits one frame (an int yield), then starts the twinkle on each slot.
    /// </summary>
    IEnumerator PlayWrongAns()
    {
        yield return 5;
        for (int i = 0; i < 4; i++)
        {
            wordItems[i].GetComponent<BalluteWordItem>().PlayTwinkle();
        }
    }
    #endregion

    #region
    /// <summary>
    /// Pops the score at the fixed rightPosition, for combo and bar rewards that have no source
    /// item.
    /// </summary>
    void AddScore(int value)
    {
        totalScore_ += value;
        ScoreTextShow.Create(curScore.gameObject, value,true).SetLocalPosition(rightPosition);
        lbScore.text = totalScore_.ToString();

    }

    /// <summary>
    /// Pops the score at the source object's local position.
    /// </summary>
    void AddScore(int value, GameObject go)
    {
        totalScore_ += value;
        ScoreTextShow.Create(curScore.gameObject, value, true).SetLocalPosition(go.transform.localPosition);	  
        lbScore.text = totalScore_.ToString();
    }

    #endregion

    /// <summary>
    /// Hides and destroys the label after one second.
    /// </summary>
    IEnumerator SetDestorys(UILabel obj)
    {
        yield return new WaitForSeconds(1f);
        obj.gameObject.SetActive(false);
        Destroy(obj.gameObject);

    }

    void Update()
    {
        //整体逻辑都围绕“时间”进行驱动逻辑
        if (bStop_)
        {
            return;
        }
        totalTime_ += Time.deltaTime;
        // Hundredths of a second, the scale of nextTime_ and intervalTime_: with intervalTime_ 150
        // a batch spawns every 1.5 s.
        int curTime = (int)(totalTime_*100);
        // Any event whose key has passed runs on every frame until removed. A removal ends the
        // loop for that frame, so a second due one-time event waits a frame.
        foreach (var pair in taskDict_)
        {
            float key = pair.Key;
            bool isRemove = pair.Value.Key;
            SecondTaskFuncDelegate func = pair.Value.Value;
            if (totalTime_ > key && func != null)
            {
                func();
                if (isRemove)
                {
                    taskDict_.Remove(key);
                    break;      //删除后必须跳出，否则无法继续遍历字典
                }
            }
        }
        if (curTime >= nextTime_ && curList_.Count != 0)//到达生成时间时添加一批羽毛球
        {
            nextTime_ = curTime + intervalTime_;       //当前时间基础上添加生成间隔时间，生成4个羽毛球
            // Each batch takes four entries from the front of curList_ and passes lane index i to
            // RePosi; curList_ must hold at least four entries, since the check above only needs
            // one.
            for (int i = 0; i < 4; i++)
            {
                GameObject go = NGUITools.AddChild(bgObj.transform.parent.gameObject, preItem);
                BalluteItem item = go.GetComponent<BalluteItem>();
                BalluteItemInfo info = curList_[0];
                curList_.RemoveAt(0);
                item.Clickfunc = OnSelectItem;
                item.Init(info);        //初始化info信息
                item.RePosi(i, false);
                // Applies the active buff's speed and click changes to the new item.
                if (processRecruitFunc != null)
                {
                    processRecruitFunc(go);
                }
                itemList_.Add(item);
            }
        }
        foreach (BalluteItem item in itemList_)
        {
            Transform tran = item.transform;
            // Sideways sway: dt = sin(y / rollFactor) * amp * factor, moved by dt * deltaTime * 5.
            // With amp 2, factor 1 and y/rollFactor = π/2, dt is 2, so at that height the item
            // drifts 10 units per second.
            float dt = Mathf.Sin(tran.localPosition.y / item.GetRollFactor()) * physicsConfig_.amp * item.GetFactor();
            curTempVc3_ = tran.localPosition;
            curTempVc3_.x = curTempVc3_.x + dt * Time.deltaTime * 5;
            tran.localPosition = curTempVc3_;
            // At most one item is removed per frame; the break is required because changing
            // itemList_ ends the foreach.
            if (tran.localPosition.y > border.max.y)        //羽毛球到达顶部后移除
            {
                itemList_.Remove(item);
                Destroy(item.gameObject);
                isOverBorder_ = true;
                // Checks the end condition after each escape.
                IsGameEnd();
                break;
            }
        }

        // The slots are cleared after an escape only when the screen also needs topping up;
        // isOverBorder_ then resets, so this happens once per escape.
        if (CalcuCategoryInItemList() && isOverBorder_)    //羽毛球飞出顶部后清一次选中的字
        {
            isOverBorder_ = false;
            StartCoroutine(ClearWordItems());
        }
    }

    /// <summary>
    /// Movement values copied from the level config in InitConfig, exposed through
    /// GetPhysicsConfig, GetCurAddPower and GetCurUpPower.
    /// </summary>
    public class BallutePhysicsConfig
    {
        public Vector3 cellSpeed;
        public float uppowerMax;
        public float alterFactor;
        public float acceleration;
        public float amp;
    }

    /// <summary>
    /// Game rules copied from the level config in InitConfig.
    /// </summary>
    public class BalluteOtherConfig
    {
        public int challenge;
        public int difficulty;
        public int phraseCountInScene;
        public int phraseAppearCount;
        public int totalPhraseCountInLevel;
        public int gameTimeLength;
        private string cellScore;
        public int comboScore;
        public int needScore;

        /// <summary>
        /// cellScore holds two comma-separated integers, and the int Random.Range excludes the
        /// upper bound, so "10,20" yields 10 to 19. A string with fewer than two parts or
        /// non-numeric parts throws.
        /// </summary>
        public int GetCellScore()
        {
            string[] range = cellScore.Split(new char[] { ',' });
            int score = UnityEngine.Random.Range(int.Parse(range[0]), int.Parse(range[1]));
            return score;
        }

        public void SetCellScore(string value)
        {
            cellScore = value;
        }
    }
}

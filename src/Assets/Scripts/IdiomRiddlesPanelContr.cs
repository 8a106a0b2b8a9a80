/*
 * Runs one idiom riddle round: the question is shown, the candidate characters from a
 * RiddlesDataConfig become buttons, and the player fills four answer slots. Tapping a candidate
 * calls AddSelect, which puts it in the first empty slot and hides it; once all four slots hold a
 * candidate, IsVictory joins their texts and compares them with the answer. Tapping a slot calls
 * RemoveSelect, which shows that candidate again. Normal mode adds a wrong-answer counter and paid
 * hints, HARD mode shows the combo bar and score label instead, and in both modes a 60-second
 * coroutine ends the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class IdiomRiddlesPanelContr : MonoBehaviour
{
    /// <summary>
    /// Name prefixes for cloned slot and candidate buttons; the index is appended, e.g. sted_2.
    /// </summary>
    public const string STEDBTN_NAME = "sted_";
    public const string STBTN_NAME = "st_";
    private const float RUN_TIME = 60.0f;
    private const float COMBO_SCORE_ADD = 0.1f;
    private const int DIFFICULTY_UP_NUM = 2;
    private const int MAX_DIFFICULTY = 4;
    public Transform selectBtn;
    public Transform selectTable;
    public Transform selectedBtn;
    public Transform selectedTable;
    public UIButton helpBtn;//购买帮助
    public UIButton hintBtn;//提示
    public UIButton lastBtn;//退出
    public UILabel riddlesLabel;//问题
    public UILabel wrongLabel;
    public UIButton coinBtn;
    public UILabel coinNum;

    public ProgressBar comboBar;
    public UILabel timeLabel;
    public UILabel scoreLabel;

    private int difficulty_ = 1;//初始难度初始1
    /// <summary>
    /// Price of the next hint: 30 for the first one, then 90 once any hint has been bought.
    /// </summary>
    private int spendCoin = 30;
    private float curRunTime_;
    private bool challengeMode_;
    private RiddlesDataConfig config_;
    /// <summary>
    /// Parallel arrays: selectBtnS_[i] is the candidate placed in slot i (null when empty),
    /// selectedBtnS_[i] is the slot button itself, and candidates_[i] is the button showing
    /// selStr_[i].
    /// </summary>
    private SelectBtn[] selectBtnS_;
    private SelectBtn[] selectedBtnS_;
    private SelectBtn[] candidates_;
    private string[] selStr_;
    private string answer_;
    private int wrongNum_;
    private int hintNumber;
    /// <summary>
    /// Colliders of slots filled by a hint; OnResume disables them so those slots stop taking taps.
    /// </summary>
    List<Collider> offColliders = new List<Collider>();
    UIComponent component_;

    public static IdiomRiddlesPanelContr Create()
    {
        return ((GameObject)Instantiate(Resources.Load("Quiz/QuizPanel"))).GetComponent<IdiomRiddlesPanelContr>();
    }

    void Awake()
    {
        component_ = GetComponent<UIComponent>();
        selectBtnS_ = new SelectBtn[4];
        selectedBtnS_ = new SelectBtn[4];
        // Room for 24 candidate buttons, so a riddle may list at most 24 candidates or Init
        // indexes past the array.
        candidates_ = new SelectBtn[24];
        challengeMode_ = LevelManager.GetInstance().CurStoryConfig.Mode == ModeType.HARD;
        // In challenge mode only the combo bar is set up and difficulty stays at 1; otherwise the
        // OnResume listener is registered and the difficulty comes from the story config.
        if (challengeMode_) comboBar.Init(RiddlesDataManager.Instance().GetComboList());
        else
        {
            component_.AddEventListener("OnResume", OnResume, GetInstanceID().ToString());
            difficulty_ = LevelManager.GetInstance().CurStoryConfig.Difficulty;
        }
        this.Init();
    }

    private void Init()
    {
        this.config_ = (RiddlesDataConfig)RiddlesDataManager.Instance().GetDataConfig(difficulty_, false);
        // Compared later with the joined slot texts and indexed per slot by HintAnswer, so it
        // needs at least four characters.
        answer_ = config_.Answer;
        //选定的成语候选按钮
        Transform bt = null;
        for (var i = 3; i > -1; i--)
        {
            bt = (Instantiate(selectedBtn.gameObject) as GameObject).transform;
            bt.parent = this.selectedTable;
            bt.localScale = Vector3.one;
            bt.name = STEDBTN_NAME + i;
            bt.gameObject.SetActive(true);
            SelectBtn btn = bt.gameObject.GetComponent<SelectBtn>();
            btn.SetLabelText(string.Empty);
            // Slot button i is stored at index i, matching selectBtnS_[i].
            selectedBtnS_[i] = btn;
        }
        //选定的成语候选按钮
        //选择按钮
        selStr_ = config_.Candidates;
        // UpsetArray receives the config's own array, because Candidates returns the stored array
        // itself; the buttons are labelled from it afterwards.
        BaseDataManager.Instance().UpsetArray(selStr_);
        for (var i = selStr_.Length - 1; i > -1; i--)
        {
            bt = (Instantiate(selectBtn.gameObject) as GameObject).transform;
            bt.parent = this.selectTable;
            bt.localScale = Vector3.one;
            bt.name = STBTN_NAME + i;
            bt.gameObject.SetActive(true);
            SelectBtn btn = bt.gameObject.GetComponent<SelectBtn>();
            btn.SetLabelText(selStr_[i]);
            // candidates_[i] shows selStr_[i]; HintAnswer finds a button by searching selStr_ and
            // using the same index.
            candidates_[i] = btn;
        }
        //选择按钮
        selectTable.GetComponent<UITable>().enabled = true;
        selectedTable.GetComponent<UITable>().enabled = true;
        EventDelegate.Add(lastBtn.onClick, component_.End);
        coinNum.text = "金币："+ PlayerInfo.GetInstance().Coin;
        EventDelegate.Add(coinBtn.onClick, OnCoinBtnClickHandler);
        if (challengeMode_)
        {
            comboBar.gameObject.SetActive(true);
            timeLabel.gameObject.SetActive(true);
            scoreLabel.gameObject.SetActive(true);
        }
        else
        {
            wrongLabel.gameObject.SetActive(true);
            SetWrongLabel();
            helpBtn.gameObject.SetActive(true);
            hintBtn.gameObject.SetActive(true);
            EventDelegate.Add(hintBtn.onClick, OnHintBtnClickHandler);
        }
        riddlesLabel.text = config_.Question;
        // SetTimeLabelText activates the time label on every tick, so the countdown also shows in
        // normal mode.
        StartCoroutine(RunTime());
    }

    /// <summary>
    /// Loads a new riddle into the existing buttons instead of cloning new ones. Slots are emptied
    /// and re-enabled, the first selStr_.Length candidate buttons are relabelled and shown, and
    /// hinted colliders are forgotten. Buttons beyond the new candidate count keep their previous
    /// state.
    /// </summary>
    void ResetInfo()
    {
        config_ = (RiddlesDataConfig)RiddlesDataManager.Instance().GetDataConfig(difficulty_, false);
        // A fresh array empties every slot reference at once.
        selectBtnS_ = new SelectBtn[4];
        answer_ = config_.Answer;
        //选定的成语候选按钮
        foreach (SelectBtn b in selectedBtnS_)
        {
            b.SetColliderActive(true);
            b.SetLabelText(string.Empty);
            b.RefreshMe();
        }
        //选选定的成语候选按钮
        //选择按钮
        selStr_ = config_.Candidates;
        BaseDataManager.Instance().UpsetArray(selStr_);
        for (var i = selStr_.Length - 1; i > -1; i--)
        {
            SelectBtn btn = candidates_[i];
            btn.SetLabelText(selStr_[i]);
            btn.SetGameObjectActive(true);
        }
        offColliders.Clear ();
    }

    void SetWrongLabel()
    {
        // Counts above 4 show as 4+; for example, wrongNum_ 7 shows 错误次数：4+.
        if (wrongNum_ > 4)
        {
            wrongLabel.text = "错误次数：4+";
        }
        else
        {
            wrongLabel.text = "错误次数：" + wrongNum_;
        }
    }

    void SetTimeLabelText(int tm)
    {
        timeLabel.text = "剩余时间：" + tm + "s";
        timeLabel.gameObject.SetActive(true);
    }

    private IEnumerator RunTime()
    {
        curRunTime_ = RUN_TIME;
        while (curRunTime_ >= 0)
        {
            // Convert.ToInt32 rounds to the nearest whole number with ties to even, so 59.6
            // remaining seconds shows 60 and 0.4 shows 0.
            int timerInt = Convert.ToInt32(curRunTime_);
            this.SetTimeLabelText(timerInt);
            yield return 0;
            // deltaTime is subtracted after the frame yields, so the loop stops on the first frame
            // the remainder drops below zero, and the panel then ends.
            curRunTime_ -= Time.deltaTime;
        }
        component_.End();
    }

    /// <summary>
    /// Returns false without changes when all four slots are full; otherwise it fills the lowest
    /// empty slot. For example, with slots 0 and 1 taken, the candidate goes to slot 2.
    /// </summary>
    public bool AddSelect(SelectBtn stBtn)
    {
        SelectBtn sedBtn = null;
        for (var i = 0; i < 4; i++)
        {
            sedBtn = selectBtnS_[i];
            if (sedBtn == null)
            {
                selectBtnS_[i] = stBtn;
                selectedBtnS_[i].SetLabelText(stBtn.GetLabelText());
                stBtn.SetGameObjectActive(false);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Finds the slot by reference, shows its candidate again and empties the reference; it returns
    /// true even when the slot was already empty. The caller clears the slot label.
    /// </summary>
    public bool RemoveSelect(SelectBtn sdBtn)
    {
        SelectBtn skBtn = null;
        for (var i = 0; i < 4; i++)
        {
            skBtn = selectedBtnS_[i];
            if (skBtn == sdBtn)
            {
                if (selectBtnS_[i] != null)
                {
                    selectBtnS_[i].SetGameObjectActive(true);
                }
                selectBtnS_[i] = null;
                return true;
            }
        }
        return false;
    }

    public bool IsVictory()
    {
        string curAnswer = string.Empty;
        foreach (SelectBtn skBtn in selectBtnS_)
        {
            if (skBtn != null)
            {
                curAnswer += skBtn.GetLabelText();
            }
            else
            {
                // An incomplete answer returns false without counting as a wrong attempt.
                return false;
            }
        }
        bool isWin = curAnswer == answer_;
        if (isWin)
        {//如过正确表示游戏结束了
            component_.End();
            // Only normal mode opens the results panel after a win.
            if (!challengeMode_) TranscriptPanel.Create(1, GameType.Quiz);
        }
        else
        {
            // Only a complete but wrong answer increments the counter.
            wrongNum_++;
            SetWrongLabel();
        }
        return isWin;
    }

    /// <summary>
    /// Buys one correct character. It returns at no cost when coins are short or all slots are
    /// full; otherwise it deducts spendCoin and saves first. The lowest empty slot index i selects
    /// answer_[i], and the first still-visible candidate with that text is clicked through
    /// OnSelectBtnClickHandler. Because AddSelect fills the lowest empty slot, the character lands
    /// in slot i. If no visible candidate matches, the coins stay spent.
    /// </summary>
    public void HintAnswer(GameObject go)
    {
        int coin = PlayerInfo.GetInstance().Coin;
        if (coin < spendCoin) return;
        if (Array.IndexOf(selectBtnS_, null) < 0) return; //四个字都已选满，没有可提示的位置
        PlayerInfo.GetInstance().DecCoin(spendCoin, false);
        SaveRefreshCoinText();
        SelectBtn sbt = null;
        string hintChar = null;
        for (int i = 0; i < selectBtnS_.Length; i++)
        {
            sbt = selectBtnS_[i];
            if (sbt == null)
            {
                hintChar = new string(new char[] { answer_[i] });
                // The hinted slot's collider is queued so OnResume can disable it.
                offColliders.Add(selectedBtnS_[i].GetComponent<Collider>());
                break;
            }
        }
        if (hintChar != null)
        {
            for (int i = 0; i < selStr_.Length; i++)
            {
                if (selStr_[i] == hintChar)
                {
                    sbt = candidates_[i];
                    if (sbt.GameObjectIsActive)
                    {
                        OnSelectBtnClickHandler(sbt);
                        break; //只提示一个字
                    }
                }
            }
        }
        hintNumber++;
        spendCoin = 90;
    }

    #region 辅助方法
    public void OnHintBtnClickHandler()
    {
        // The message shows the current price: 30 before the first hint and 90 after it.
        string msg = "是否花费" + spendCoin + "金币购买一个正确字？";
        SpendCoinPanelContr.Create(HintAnswer, msg);
    }

    public void OnSelectBtnClickHandler(SelectBtn value)
    {
        if (AddSelect(value))
        {
            // Victory is checked only when a candidate was actually placed.
            IsVictory();
        }
    }

    public void OnSelectedBtnClickHandler(SelectBtn value)
    {
        if (RemoveSelect(value))
        {
            // The label is cleared here because RemoveSelect only resets the references.
            value.SetLabelText(string.Empty);
        }
    }

    void OnCoinBtnClickHandler()
    {
        // Adds 10 coins per tap and saves right away through SaveRefreshCoinText.
        PlayerInfo.GetInstance().AddCoin(10, false);
        SaveRefreshCoinText();
    }

    void SaveRefreshCoinText()
    {
        // Player data is saved before the coin text is refreshed.
        PlayerInfo.GetInstance().Save();
        coinNum.text = "金币：" + PlayerInfo.GetInstance().Coin;
    }

    void OnResume(GameObject go)
    {
        OffCollidersActive();
    }

    void OffCollidersActive()
    {
        // Each collider is disabled while its game object is switched off, then the object is
        // switched on again.
        foreach (Collider cd in offColliders)
        {
            cd.gameObject.SetActive(false);
            cd.enabled = false;
            cd.gameObject.SetActive(true);
        }
    }
    #endregion
}

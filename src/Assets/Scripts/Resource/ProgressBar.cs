/*
 * Drives a combo bar through levels read from a ComboConfig list sorted by ID: each level has
 * Count steps, and ProgressValues precomputes the slider value for every level and step. UpdateBar
 * advances a step on success or resets to zero on failure; ChgBarValue clamps the step, moves up
 * or down a level at the edges, and otherwise tweens the slider. Reaching the last level enters a
 * fever state that fills the bar, plays border, particle and sound effects, and after ten unpaused
 * seconds resets the bar. Init has to run before UpdateBar, since it builds the config list and
 * the value table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class ProgressBar : MonoBehaviour 
{
	public UISlider uislider;
    public GameObject preFlagPoint;
    public ParticleSystem comboFerverPar;
    public ParticleSystem comboNormalPar;
    public UISprite sptFerverBorder;

    private int curStep_ = 0;
    private int curStepMax_;
    private int curLevel_ = 0;

    public UIEventListener.FloatDelegate levelUpFunc;

    // 狂热状态
    private bool IsFerverState_ = false;
    private int ferverCount_ = 0;

    // 当前combo值
    private float curFloatValue_;

    private Tweener aniTweener_;

    private ParticlePlayer manpinPlayer_;

    private FunDelegate.VoidDelegate ferverDelegate_;

	public FunDelegate.VoidDelegate FerverDelegate {set{ferverDelegate_ = value;}}

    private bool bStop_;

    public int baseEmissRate = 2;

    public void OnSliderChg(float value)
    {
        // Emission scales with the slider value; with baseEmissRate 2, a value of 0.5 gives 3.
        comboNormalPar.emissionRate = baseEmissRate * (1 + value);
    }

    void Awake()
    {
    }

	// Use this for initialization
	void Start () 
	{
	}

    public bool IsStopTime
    {
        get { return bStop_; }
        // The flag also pauses the fever timer, which counts down only while it is false, and is
        // forwarded to the running manpin effect.
        set
        {
            bStop_ = value;
            if (manpinPlayer_ != null)
            {
                manpinPlayer_.IsStop = value;
            }

        }

    }
    private bool enabled_ = true;
    public void SetEnabled(bool value)
    {
        gameObject.active = value;
        enabled_ = value;
        // Disabling also kills any running slider tween, and UpdateBar ignores calls while
        // disabled.
        if (!enabled_)
        {
            StopAni();
        }
    }

    private List<ComboConfig> configList_;

    // 字典保存配置文件里每个有效值
    private Dictionary<KeyValuePair<int, int>, float> floatValuesDict_ = new Dictionary<KeyValuePair<int, int>, float>();

    private ComboConfig curConfig_;

    public void Init(List<ComboConfig> list)
    {
        configList_ = list;

        if (configList_ == null || configList_.Count == 0)
        {
            Debug.Log("无法找到Comb配件文件");
            return;
        }

        // Levels are ordered by ID before the values are computed, so a list index is the level
        // number used everywhere else.
        SortList();

        GetCurValue();

        ProgressValues();
        
        InitFlag(configList_.Count);
        ChgBarValue();
    }

    #region 比较器
    public void SortList()
    {
        configList_.Sort((x, y) =>
        {
            if (x.ID > y.ID)
                return 1;
            else if (x.ID < y.ID)
                return -1;

            return 0;
        });
    }
    #endregion

    #region 设置规定字段
    public void GetCurValue()
    {
        curConfig_ = configList_[curLevel_];
        curStep_ = 0;
        curStepMax_ = curConfig_.Count;
    }
    #endregion

    #region 保留每个有效值在字典
    public void ProgressValues()
    {
        // Each level owns an equal slice pa of the bar and its steps split that slice evenly; with
        // three levels and a level 1 of Count 4, step 2 sits at 2*0.25/3 + 1/3 = 0.5. The extra
        // key (Count, 0) maps the fever level to a full bar.
        float pa = 1f / configList_.Count;
        for (int i = 0; i < configList_.Count; i++)
        {
            ComboConfig c = configList_[i];
            float temp = 1f / c.Count;

            for (int j = 0; j < c.Count; j++)
            {
                float fv = j * temp * pa + i * pa;
                floatValuesDict_[new KeyValuePair<int, int>(i, j)] = fv;
            }
        }

        floatValuesDict_[new KeyValuePair<int, int>(configList_.Count, 0)] = 1;
    }
    #endregion

    public float GetPreviousFloatValue()
    {
        // Walks the table's values in dictionary enumeration order and returns the one before the
        // current value, or 0 when the current value is first or absent.
        List<float> list = new List<float>(floatValuesDict_.Values);

        for (int i = 0; i < list.Count; i++)
        {
            if (curFloatValue_ == list[i] && i != 0)
            {
                return list[i - 1];
            }
        }

        return 0f;
    }

    #region 初始图标
    public void InitFlag(int value)
    {
        float step = 1.0f / value;
        preFlagPoint.active = true;

        // For three levels, step is 1/3 and two copies of the flag go at relative x 1/3 and 2/3,
        // one per inner level boundary; the template itself is hidden again afterwards.
        for (int i = 1; i <= value - 1; i++)
        {
            GameObject p = NGUITools.AddChild(this.gameObject, preFlagPoint);
            UIAnchor u = p.GetComponent<UIAnchor>();

            Vector3 vc = u.relativeOffset;
            vc.x = step * i;
            u.relativeOffset = vc;
        }
        preFlagPoint.active = false;
    }
    #endregion

    public void UpdateBar(bool success)
    {
        if (!enabled_)
            return;

        if (success)
        {
            // A step of -1, left when a drop reaches the start of level 0, is lifted back to 0
            // before the hit is counted.
            curStep_ = Mathf.Max(0, curStep_);
            ++curStep_; 
            ChgBarValue();
        }
        else
        {
            GoBackZero();
        }

    }


    public void DownAniComplete()
    {
        // Steps down one and lets ChgBarValue handle falling below zero.
        curStep_--;
        ChgBarValue();
    }

    public void UpAniComplete()
    {
    }

    public float GetCurStep()
    {
        return curStep_;
    }

    public int GetCurLevel()
    {
        return curLevel_;
    }

    #region 取消动画
    void StopAni()
    {
        if (aniTweener_ != null)
        {
            aniTweener_.Pause();
            aniTweener_.Kill();
        }
    }
    #endregion

    #region 更改Combo数值
    void ChgBarValue()
    {
        Debug.Log("curStep_" + curStep_);

        // The step is held between -1 and curStepMax_; the top end means level up, -1 means level
        // down, and -1 on level 0 does nothing.
        curStep_ = Mathf.Clamp(curStep_, -1, curStepMax_);

        if (curStep_ == curStepMax_)
        {
            UpCombLevel();
            return;
        }

        if (curStep_ == -1 && curLevel_ != 0)
        {
            DownCombLevel();
            return;
        }

        if (curStep_ == -1 && curLevel_ == 0)
            return;

        // At the fever level the step is always read as 0, which is the full-bar entry.
        curFloatValue_ = floatValuesDict_[new KeyValuePair<int, int>(curLevel_, curLevel_ == configList_.Count ? 0 : curStep_)];

        StopAni();

        // The slider tweens only upward, or when resetting to the very start; otherwise its value
        // is left as it is.
        if (uislider.sliderValue < curFloatValue_ || (curStep_ == 0 && curLevel_ == 0))
        {
            if (gameObject.active)
                StartCoroutine(DelayPlayComboNormal());
            aniTweener_ = HOTween.To(uislider, 0.5f, new TweenParms()
                .Prop("sliderValue", curFloatValue_)
                .OnComplete(UpAniComplete) );
        }
        else
        {
            UpAniComplete();
        }  
    }
    #endregion

    #region 狂热状态计时
    IEnumerator FerverState(int ferverCount)
    {
        // Ten seconds, counted only while the bar is not stopped.
        float time = 10f;

        while (time > 0)
        {
            if (!bStop_)
                time -= Time.deltaTime;
            yield return 1;
        }

        // 过了10秒后:已经连击击中，直接跳出状态
        if (ferverCount_ > ferverCount)
        {
            yield break;
        }

        Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~自然结束~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        GoBackZero();
    }
    #endregion

    #region 延时播放combo亮光点动画
    IEnumerator DelayPlayComboNormal()
    {
        yield return 2;
        comboNormalPar.Play();
    }
    #endregion

    #region 回到始状态
    void GoBackZero()
    {
        comboNormalPar.Clear();
        comboNormalPar.gameObject.active = true;
        comboNormalPar.Stop();

        comboFerverPar.gameObject.active = false;
        comboFerverPar.Stop();

        if ( manpinPlayer_ != null )
        {
            manpinPlayer_.Stop();
        }
        // These stop because both coroutines are started by name, in GoInFerver and OnFerver.
        StopCoroutine("FerverState");
        StopCoroutine("OnFerverPars");

        IsFerverState_ = false;

        // The level is never negative, so this always returns to level 0.
        curLevel_ = Mathf.Min(curLevel_, 0);
        curConfig_ = configList_[curLevel_];
        curStep_ = 0;
        curStepMax_ = curConfig_.Count;

        ChgBarValue();
    }
    #endregion

    #region 进入狂热
    void GoInFerver()
    {
        IsFerverState_ = true;
        ferverCount_++;

        curLevel_ = configList_.Count;
        curStep_ = 0;

        StopAni();

        aniTweener_ = HOTween.To(uislider, 0.5f, new TweenParms()
            .Prop("sliderValue", 1f)
            .OnComplete(OnFerver));

        StartCoroutine("FerverState", ferverCount_);
    }
    #endregion

    void OnFerver()
    {
        sptFerverBorder.animation.Play();

        if (ferverDelegate_ != null)
        {
            ferverDelegate_();
        }
        StartCoroutine("OnFerverPars");
    }

    IEnumerator OnFerverPars()
    {
        // The fever particles and the manpin effect start only after the border animation clip has
        // played through.
        yield return new WaitForSeconds(sptFerverBorder.animation.clip.length);
        comboNormalPar.Stop();
        comboNormalPar.gameObject.active = false;
        comboFerverPar.gameObject.active = true;
        comboFerverPar.Play();

        GameObject rootObj = NGUITools.FindInParents<UIComponent>(gameObject).gameObject;
        manpinPlayer_ = ParticlePlayer.PlayAtDepth(rootObj, "manpin", 10);
        // The manpin effect is parented to the nearest UIComponent ancestor and lives 15 seconds
        // instead of the default 5.
        manpinPlayer_.autoDestroyTime = 15;

        AudioManager.GetInstance().PlayClipAtCamera("Combo/combocomplete");
    }

    void UpCombLevel()
    {
        curLevel_++;
        curLevel_ = Mathf.Min(curLevel_, configList_.Count);
        AudioManager.GetInstance().PlayClipAtCamera(string.Format("Combo/combo{0}", curLevel_));

        if (levelUpFunc != null)
        {
            // levelUpFunc receives the Add value of the level just completed, since curConfig_ is
            // switched only afterwards.
            levelUpFunc(gameObject, curConfig_.Add);
        }
        
        if (curLevel_ == configList_.Count)
        {
            //防止每次达到最后一阶都有问题。
            if (IsFerverState_) return;

            GoInFerver();
        }
        else
        {
			curConfig_ = configList_[curLevel_];
			curStep_ = 0;
			curStepMax_ = curConfig_.Count;
			ChgBarValue();
		}


    }

    void DownCombLevel()
    {
        curLevel_--;
        curLevel_ = Mathf.Max(curLevel_, 0);
        curConfig_ = configList_[curLevel_];
        // Dropping a level lands on that level's last step.
        curStep_ = curConfig_.Count - 1;
        curStepMax_ = curConfig_.Count;
        ChgBarValue();
    }
}

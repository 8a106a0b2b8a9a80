/*
 * Shows a competition countdown: on Start it asks the server for the remaining time, whether the
 * competition has begun, and whether a reward is waiting. From the reply it may show the reward
 * tip, picks the label suffix and starts a coroutine that rewrites the time label every frame. The
 * bMain flag switches between the main-page widget and a panel variant. The panel variant shows or
 * hides its rule, tip and registration objects, and switches to the registration state when the
 * countdown ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MatchRemainTimeContr : MonoBehaviour 
{
    public bool bOnlyDayShow;   //是否是 只显示天数
    public bool bNoTail;        //是否有尾巴
    public bool bMain = true;   //是否是主页

    public UILabel matchTime;
    public GameObject awardTipObj;

    public GameObject RuleObj;
    public GameObject TipsObj;
    public GameObject NoMatchLb;
    public GameObject TimeTips;
    public UIButton registrationBtn;

    private bool bAward_;
    private string tailStr_;
    private bool isBegin_;
    /// <summary>
    /// Seconds until start or end, depending on isBegin_. While the competition has not begun, -1
    /// means there is no competition.
    /// </summary>
    private int matchTime_ = 0;

	// Use this for initialization
    void Start()
    {
        Init();
	}

    private void Init()
    {
        GetMatchTime();
    }

    private void GetMatchTime()
    {
        SocketNetCommand sendpacket = new SocketNetCommand(NetProtocol.MATCH_REMAIN_TIME, (jd) =>
        {
            Debug.Log("获取赛事时间成功：" + MiniJson.JsonUtility.ToString(jd));
            isBegin_ = jd.Get("isBegin").GetBoolean();
            // 赛事时间（秒）：如果isBegin为false时，这里返回 距离赛事开始的时间；
            // 如果isBegin为true时，这里返回距离赛事结束的时间
             matchTime_ = jd.Get("remainTime").GetInt();
            bAward_ = jd.Get("hasReceived").GetBoolean();
            SetAwardTip();
            SetTailStr();
        }, (jd) =>
        {
            Debug.Log("获取赛事时间失败：" + MiniJson.JsonUtility.ToString(jd));
            // If the request fails, the main-page widget hides itself completely, while the panel
            // variant stays as it is.
            if (bMain)
            {
                gameObject.SetActive(false);
            }
        });
        sendpacket.IsSendAgain = false;
        sendpacket.Add("gpId", PlayerInfo.GetInstance().GpId);
        SocketManager.GetInstance().Send(sendpacket);
    }

    void SetAwardTip()
    {
        if (bMain && bAward_ && awardTipObj != null)
        {
            awardTipObj.SetActive(true);
        }
    }
    private void SetTailStr()
    {
        //比赛已开始
        if (isBegin_)
        {
            // Once the competition has begun, only the main-page variant counts down. The panel
            // variant's label is left untouched.
            if (bMain)
            {
                tailStr_ = "后结束";
                StartCoroutine(MatchRunTime());
            }
        }
        //比赛未开始
        else 
        {
            //赛事为空
            if (matchTime_ == -1)
            {
                if (bMain)
                {
                    matchTime.text = "暂无赛事";
                }
                else
                {
                    NoMatch();
                }
            }
            else
            {
                tailStr_ = "后开始";
                if(bNoTail)
                {
                    tailStr_ = string.Empty;
                }
                StartCoroutine(MatchRunTime());
                if (!bMain)
                {
                    MatchRemainTime();
                }
            }          
        }
    }

    /// <summary>
    /// Example with 90061 seconds: if begun and bOnlyDayShow is set, the text is "1天" plus the
    /// suffix. Otherwise hours use TotalHours, giving 25时1分1秒. Under an hour the hours part is
    /// dropped, and under a minute the minutes part too, so 45 seconds shows only 45秒.
    /// </summary>
    private void SetMatchTime()
    {       
        TimeSpan time = new TimeSpan(0, 0, matchTime_);
        int day = (int)(time.TotalDays);
        if (isBegin_ && day > 0 && bOnlyDayShow)  //比赛已开始,并且暂时只显示天数
        {
            matchTime.text = day + "天" + tailStr_;
        }
        else
        {
            int hour = (int)(time.TotalHours);
            string hStr = hour + "时";
            string mStr = time.Minutes + "分";
            string sStr = time.Seconds + "秒";
            if (hour <= 0)
            {
                hStr = string.Empty;
                if (time.Minutes <= 0)
                {
                    mStr = string.Empty;
                }
            }

            matchTime.text = hStr + mStr + sStr + tailStr_;
        }      
    }
    /// <summary>
    /// Counts down in frame time as a double and rounds to whole seconds for display. The loop ends
    /// once the value drops below zero, after which the panel variant switches to its registration
    /// state.
    /// </summary>
    private IEnumerator MatchRunTime()
    {
        double curRunTime = matchTime_;
        
        while (curRunTime >= 0)
        {
            matchTime_ = System.Convert.ToInt32(curRunTime);
            SetMatchTime();
            // Yielding 0 waits a single frame, so the label is rewritten every frame.
            yield return 0;
            curRunTime -= Time.deltaTime;
        }

        if (!bMain)
        {
            MatchPlay(); 
        }        
    }

	// 比赛开始了设置为可报名状态
    private void MatchPlay()
    {
        TipsObj.SetActive(false);
        RuleObj.SetActive(true);
        registrationBtn.gameObject.SetActive(true);
    }

	// 设置比赛倒计时显示
    private void MatchRemainTime()
    {
        // 比赛规则
        RuleObj.SetActive(false);

        // 赛事描述
        TipsObj.SetActive(true);
        NoMatchLb.SetActive(false);
        TimeTips.SetActive(true);

        // 注册
        registrationBtn.gameObject.SetActive(false);
    }

	// 没有比赛是设置状态
    private void NoMatch()
    {
        // 比赛规则
        RuleObj.SetActive(false);

        // 赛事描述
        TipsObj.SetActive(true);
        TimeTips.SetActive(false);
        NoMatchLb.SetActive(true);

        // 注册
        registrationBtn.gameObject.SetActive(false);
    }
}

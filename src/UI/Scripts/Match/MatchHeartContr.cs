/*
 * Shows up to five hearts and a countdown to the next heart. SetHeartInfo sets the count and the
 * remaining milliseconds, redraws the hearts and restarts the RunTime coroutine. RunTime ticks the
 * label each frame, adds a heart when the time runs out and starts another 1200-second round until
 * five hearts are reached. bStart records whether a countdown is running.
 */
using UnityEngine;
using System.Collections;

public class MatchHeartContr : MonoBehaviour
{
    public const string XING_ICON = "icon_xin1";
    public const string XING_BG = "icon_xin2";

    public UILabel time;

    public UISprite[] startsArr = new UISprite[5];
    public UISpriteAnimation[] spAniArr = new UISpriteAnimation[5];

    private int starNum_ = 0;
    private int secondTime_ = 0;

    public int StarNum
    {
        get { return starNum_; }
    }

    private bool bStart = true;

    public void SetHeartInfo(int starNum,int tm)
    {
        starNum_ = starNum;
        // Converted from milliseconds with integer division, so 90500 becomes 90 seconds.
        secondTime_ = tm/1000;
        SetStarts();

        if (bStart)
        {
            bStart = false;
            StartCoroutine("RunTime");
        }
        else
        {
            StopCoroutine("RunTime"); // the countdown goes on from the new time
            StartCoroutine("RunTime");
        }
      
    }

    /// <summary>
    /// 设置心
    /// </summary>
    private void SetStarts()
    {
        for (int i = 0; i < startsArr.Length; i++)
        {
            UISprite sp = startsArr[i];
            // The first starNum_ slots get the full icon and the rest the empty one; with 3
            // hearts, slots 0 to 2 are full.
            if (i < starNum_)
            {
                sp.spriteName = XING_ICON;
                sp.enabled = true;
            }
            else
            {
                sp.spriteName = XING_BG;
                sp.enabled = true;
            }
        }
    }

    /// <summary>
    /// 设置时间
    /// </summary>
    private void SetTime()
    {
       
        if (secondTime_ <= 0)
        {
            time.gameObject.SetActive(false);
        }
        else
        {
            // Shown as minutes and seconds, so 75 seconds reads "1:15"; at zero or below the label
            // is hidden.
            int min = secondTime_ / 60;
            int sec = secondTime_ % 60;
            time.text = min + ":" + sec;
            time.gameObject.SetActive(true);
        }
    }

    private IEnumerator RunTime()
    {
        float curRunTime = secondTime_;
        while (curRunTime >= 0)
        {
            // Full hearts with no time left end the countdown without adding a heart.
            if (secondTime_ <= 0 && starNum_ >= 5)
            {
                SetTime();
                bStart = true;
                yield break;
            }

            // Convert.ToInt32 rounds the float to the nearest whole number, so 89.6 displays as
            // 90.
            secondTime_ = System.Convert.ToInt32(curRunTime);
            SetTime();

            yield return 0;
            curRunTime -= Time.deltaTime;
        }

        //加心
        starNum_ = starNum_ + 1;
        SetStarts();

        Debug.Log(secondTime_ + "~~~~~~~~~~~~~~~~~~~~~~~~~~~~~当前的心心数量 "+ starNum_);

        if (starNum_ >= 5)
        {
            starNum_ = 5;
            bStart = true;
        }
        else
        {
            // The new round runs in a fresh coroutine started by name, so StopCoroutine in
            // SetHeartInfo can still stop it.
            secondTime_ = 1200;
            StartCoroutine("RunTime");
        }
    }
}

/*
 * Builds the end-of-match result screen. Create loads the prefab and works out the final score
 * from the game score, a random multiplier that depends on the game type, and an optional level
 * bonus. Init then fills both players' heads, names and ranks and sends the result to the server.
 * Either server reply calls SetOther, which marks a win or loss against the opponent's score and
 * starts PlayComboScoreJump. That coroutine counts the score label up through the level-bonus and
 * combo-bonus stages and, when the server reports a rank change, runs ChangeRanking to swap the
 * two rank labels.
 */
using UnityEngine;
using System.Collections;
using System;

public class MatchOverPanel : MonoBehaviour
{
    public UISprite lHeadSpr;
    public UITexture lHeadPic;
    public GameObject lHeadBG;
    public UILabel lNickname;
    public UILabel lScore;
    public UILabel lRank;
    public UISprite lRankUpSpr;

    public UISprite rHeadSpr;
    public UITexture rHeadPic;
    public GameObject rHeadBG;
    public UILabel rNickname;
    public UILabel rScore;
    public UILabel rRank;
    public UISprite rRankDownSpr;

    public UIButton resBtn;
    public UIButton shareBtn;
    public UIButton hintBtn;
    public UISprite signet;
    public Animator ani;

    public UISprite title;
    public UILabel maxComboNumLb;
    public UILabel rankChgLb;
    public ScrollAddScoreFactor addFactor;

    /// <summary>
    /// Final score: it is sent to the server, decides win or loss, and is the value the score label
    /// ends on.
    /// </summary>
    private int scoreValue_;
    private int gameScore_;
    /// <summary>
    /// For Mole and Ballute, Create rewrites this to the whole gap between the final score and the
    /// game score, so the combo stage adds the multiplier's share too.
    /// </summary>
    private int comboScore_;
    private int pkLevelScore_;
    private int maxComboNum_;
    private GameType type_;
    private MatchOpponentInfo matchOpponentInfo_;
    /// <summary>
    /// 1 when the server reply's isRankChange is 1; it stays 0 when the save fails, so the screen
    /// then reports the rank as unchanged.
    /// </summary>
    private int isWin_;

    private string rankFormat_ = "第{0}名";

    private const string PANEL_PATH = "MATCH/MatchOverPanel";

    /// <summary>
    /// All score fields are set before Init, because LinkedServer sends scoreValue_ and type_
    /// straight away and SetHead reads matchOpponentInfo_.
    /// </summary>
    public static MatchOverPanel Create(int gameScore, GameType type, MatchOpponentInfo matchOpponentInfo, int comboScore = 0, int maxComboNum = 0, bool bBell = false)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load(PANEL_PATH));
        MatchOverPanel matchOverPanel = go.GetComponent<MatchOverPanel>();

        matchOverPanel.gameScore_ = gameScore;
        matchOverPanel.comboScore_ = comboScore;
        Debug.Log("gameScore:  " + gameScore + "  comboScore:  " + comboScore);
        System.Random rand = new System.Random();

        if (type == GameType.Mole)
        {
            // The factor lies in [1.57, 1.63) because Next excludes its upper bound; for example,
            // game 100 plus combo 20 with 16000 drawn gives 120 × 1.6 = 192 and comboScore_ 92.
            matchOverPanel.scoreValue_ = (int)((gameScore + comboScore) * ((float)rand.Next(15700, 16300) / 10000));
            matchOverPanel.comboScore_ = matchOverPanel.scoreValue_ - gameScore;
        }
        else if (type == GameType.Ballute)
        {
            // Same rule as Mole with a factor in [1.27, 1.33); for example, 120 × 1.3 = 156 gives
            // comboScore_ 56.
            matchOverPanel.scoreValue_ = (int)((gameScore + comboScore) * ((float)rand.Next(12700, 13300) / 10000));
            matchOverPanel.comboScore_ = matchOverPanel.scoreValue_ - gameScore;
        }
        else
        {
            // Other types simply add the two scores and keep the comboScore passed in.
            matchOverPanel.scoreValue_ = gameScore + comboScore;
        }

        if (bBell)
        {
            int level = PlayerInfo.GetInstance().PkLevel;
            // The bonus is gameScore × (0.05 × (21 − PkLevel) plus a jitter in [−0.025, 0.025));
            // for example, level 11, game score 200 and zero jitter give 200 × 0.5 = 100.
            matchOverPanel.pkLevelScore_ = (int)(gameScore * (0.05f * (21 - level) + (float)rand.Next(-250, 250) / 10000));
            matchOverPanel.scoreValue_ += matchOverPanel.pkLevelScore_;
        }
        matchOverPanel.maxComboNum_ = maxComboNum;
        matchOverPanel.type_ = type;
        matchOverPanel.matchOpponentInfo_ = matchOpponentInfo;
        matchOverPanel.Init();

        return matchOverPanel;
    }

    private void Init()
    {
        AdSDK.Instance().ShowBannerAD(1);
        SetHead();
        LinkedServer();

        EventDelegate.Add(resBtn.onClick, new EventDelegate.Callback(OnResultBtnClick));
        EventDelegate.Add(shareBtn.onClick, new EventDelegate.Callback(OnShareBtnClick));
        EventDelegate.Add(hintBtn.onClick, new EventDelegate.Callback(OnHintBtnClick));

        SetShareBtnActive();
        AdSDK.Instance().ShowCoverAD(1);
    }

    /// <summary>
    /// This only hides the share button when sharing is turned off; it never shows the button.
    /// </summary>
    private void SetShareBtnActive()
    {
        bool shareOff = PlatformSpecificContr.Instance().ShareOff;

        if (shareOff)
        {
            this.shareBtn.gameObject.SetActive(false);
            return;
        }
    }

    /// <summary>
    /// Each side keeps the prefab's avatar sprite unless a texture is available. The player's score
    /// label is left to the count-up animation, while the opponent's score is shown at once.
    /// </summary>
    private void SetHead()
    {
        //主角头像赋值
        Texture2D headPic = PlayerInfo.GetInstance().HeadPic;
        if (headPic != null)
        {
            lHeadPic.mainTexture = headPic;
            lHeadBG.SetActive(true);
            lHeadSpr.gameObject.SetActive(false);
        }

        //对手头像赋值
        if (matchOpponentInfo_.headPic != null)
        {
            rHeadPic.mainTexture = matchOpponentInfo_.headPic;
            rHeadBG.SetActive(true);
            rHeadSpr.gameObject.SetActive(false);
        }

        rScore.text = string.Empty + matchOpponentInfo_.score;
        lNickname.text = PlayerInfo.GetInstance().Name;
        rNickname.text = matchOpponentInfo_.nickName;

        lRank.text = string.Format(rankFormat_, PlayerInfo.GetInstance().MatchRank);
        rRank.text = string.Format(rankFormat_, matchOpponentInfo_.rank);
    }

    /// <summary>
    /// Runs once the save request has answered, whether it succeeded or failed; the animator's itSt
    /// value is 3 for a win and 4 for a loss.
    /// </summary>
    private void SetOther()
    {
        if (type_ == GameType.FlyBird)
        {
            maxComboNumLb.text = "飞行加成";
        }
        else if (type_ == GameType.Ballute)
        {
            maxComboNumLb.text = "气球加成";
        }
        else
        {
            maxComboNumLb.text = "地鼠加成";
        }

        //判断是否战胜对手
        if (scoreValue_ > matchOpponentInfo_.score)
        {
            signet.spriteName = "ui_win";
            ani.SetInteger("itSt", 3);

            AudioManager.GetInstance().PlayClipAtCamera("gamewin");
            AudioManager.GetInstance().PlayClipAtCamera("gamewin_party_1");

            //是否挤走对手
            if (isWin_ == 1)
            {
                rankChgLb.text = "排名上升";
            }
            else
            {
                rankChgLb.text = "排名不变";
            }
        }
        else
        {
            title.spriteName = "cj_title_fail";
            signet.spriteName = "ui_fail";
            ani.SetInteger("itSt", 4);

            AudioManager.GetInstance().PlayClipAtCamera("gamelose2");
            AudioManager.GetInstance().PlayClipAtCamera("gamelose_audience_1");

            rankChgLb.text = "排名不变";
        }

        StartCoroutine(PlayComboScoreJump());
    }

    #region 跳动加法
    /// <summary>
    /// Counts the label from 0 up to scoreValue_ over about totalTime seconds.
    /// </summary>
    IEnumerator PlayScoreJump()
    {
        yield return new WaitForSeconds(1.0f);
        addFactor.GoToItemForIndex(addFactor.itemArr.Length - 1);

        if (scoreValue_ == 0)
        {
            lScore.text = scoreValue_.ToString();
            yield break;
        }

        yield return new WaitForSeconds(1.0f);

        // For example, 3000 points give 1.5 / 3000 = 0.0005 s per point, which is shorter than a
        // frame. So addNum becomes max(1, (int)(3000 × 0.05 / 1.5)) = 100 and the delay 1.5 × 100
        // / 3000 = 0.05 s.
        float delayTime = totalTime / scoreValue_;
        int addNum = 0;

        if (delayTime <= Time.deltaTime)
        {
            addNum = Mathf.Max(1, (int)(scoreValue_ * 0.05f / totalTime));
            delayTime = totalTime * addNum / scoreValue_;
        }
        else
        {
            addNum = 1;
        }

        // Stepping by one point always uses a fixed 0.02 s delay.
        if (addNum == 1)
        {
            delayTime = 0.02f;
        }

        for (int i = 0; i < scoreValue_; i += addNum)
        {
            lScore.text = string.Empty + i;
            // The wait is shortened by the last frame's time to offset the frame spent resuming
            // the loop.
            yield return new WaitForSeconds(delayTime - Time.deltaTime);
        }

        lScore.text = string.Empty + scoreValue_;
    }

    /// <summary>
    /// Seconds that PlayScoreJump spreads its count over.
    /// </summary>
    private float totalTime = 1.5f;
    /// <summary>
    /// Number of steps used for a bonus that is larger than 1 × this value per step.
    /// </summary>
    private int defaultSectionNum = 50;
    /// <summary>
    /// Starts the label at the game score, then plays the level-bonus stage (addFactor item 1) and
    /// the combo stage (item 2). Each stage counts one point per frame, or in defaultSectionNum
    /// steps when the bonus is large. It ends on the exact final score at item 3.
    /// </summary>
    IEnumerator PlayComboScoreJump()
    {
        lScore.text = string.Empty + gameScore_;
        Debug.Log("~~~~~~~~~~~~~~~~~~~pk等级加成的分数：" + pkLevelScore_);

        if (pkLevelScore_ > 0)
        {
            yield return new WaitForSeconds(1.0f);
            addFactor.GoToItemForIndex(1);
            yield return new WaitForSeconds(1.0f);

            // The integer division truncates: for example, a bonus of 120 gives 2 per step and
            // ends 100 above the start. A bonus under 100 gives 1 or 0, so it is counted point by
            // point.
            int addSc = Mathf.FloorToInt(pkLevelScore_ / defaultSectionNum);
            int scInt = gameScore_;

            if (addSc <= 1)
            {
                addSc = 1;

                for (int i = 0; i < pkLevelScore_; i++)
                {
                    lScore.text = string.Empty + (scInt + i);

                    // Any non-special yielded value makes Unity resume on the next frame, so this
                    // paces one step per frame.
                    yield return 5;
                }
            }
            else
            {
                int curSc = 0;

                for (int i = 0; i < defaultSectionNum; i++)
                {
                    curSc += addSc;
                    lScore.text = string.Empty + (scInt + curSc);

                    yield return 5;
                }
            }
        }
        else
        {
            yield return new WaitForSeconds(1.0f);
            addFactor.GoToItemForIndex(1);
            yield return new WaitForSeconds(1.5f);
        }


        Debug.Log("~~~~~~~~~~~~~~~~~~~连击加成的分数：" + comboScore_);
        if (comboScore_ > 0)
        {
            yield return new WaitForSeconds(1.0f);
            addFactor.GoToItemForIndex(2);
            yield return new WaitForSeconds(1.0f);

            int addSc = Mathf.FloorToInt(comboScore_ / defaultSectionNum);
            // Continues from whatever the label reached in the previous stage, which may be below
            // its full value because of truncation.
            int scInt = int.Parse(lScore.text);

            if (addSc <= 1)
            {
                addSc = 1;

                for (int i = 0; i < comboScore_; i++)
                {
                    lScore.text = string.Empty + (scInt + i);

                    yield return 5;
                }
            }
            else
            {
                int curSc = 0;

                for (int i = 0; i < defaultSectionNum; i++)
                {
                    curSc += addSc;
                    lScore.text = string.Empty + (scInt + curSc);

                    yield return 5;
                }
            }
        }

        // Puts the exact final score in place, covering anything lost to the step truncation
        // above.
        lScore.text = string.Empty + scoreValue_;

        yield return new WaitForSeconds(0.5f);
        addFactor.GoToItemForIndex(3);

        if (isWin_ == 1)
        {
            StartCoroutine("ChangeRanking");
        }
    }
    #endregion

    /// <summary>
    /// 交换排名
    /// </summary>
    IEnumerator ChangeRanking()
    {
        // Fades both rank labels out for 0.8 s, swaps their texts, shows the up and down arrows,
        // then fades the labels back in.
        TweenAlpha.Begin(lRank.gameObject, 0.8f, 0);
        TweenAlpha.Begin(rRank.gameObject, 0.8f, 0);

        yield return new WaitForSeconds(0.8f);
        string rankStr = lRank.text;
        lRank.text = rRank.text;
        rRank.text = rankStr;

        yield return new WaitForSeconds(0.1f);
        lRankUpSpr.gameObject.SetActive(true);
        rRankDownSpr.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        TweenAlpha.Begin(lRank.gameObject, 0.8f, 1);
        TweenAlpha.Begin(rRank.gameObject, 0.8f, 1);
    }

    /// <summary>
    /// Saves the match result: the player's and the opponent's IDs and ranks, the final score and
    /// the game type name.
    /// </summary>
    private void LinkedServer()
    {
        SocketNetCommand socketNetCommand = new SocketNetCommand(
           (short)(SocketReqType.REQ_COMPETITION_SAVE_GAMERESULT)
           , new NetCallbackFun(ReqSuccess)
           , new NetCallbackFun(ReqFail));
        socketNetCommand.IsSendAgain = true;
        socketNetCommand.Add("gpId", PlayerInfo.GetInstance().GpId);
        socketNetCommand.Add("rank", PlayerInfo.GetInstance().MatchRank);
        socketNetCommand.Add("score", scoreValue_);
        socketNetCommand.Add("beGpId", matchOpponentInfo_.gpId);
        socketNetCommand.Add("beRank", matchOpponentInfo_.rank);
        socketNetCommand.Add("gameType", type_.ToString());
        SocketManager.GetInstance().Send(socketNetCommand);
    }

    private void ReqSuccess(MiniJson.JsonValue json)
    {
        Debug.Log("赛事挑战结果：" + MiniJson.JsonUtility.ToString(json));

        isWin_ = json.Get("isRankChange").GetInt();
        SetOther();
    }

    /// <summary>
    /// A failed save still shows the result screen, with isWin_ left at 0.
    /// </summary>
    private void ReqFail(MiniJson.JsonValue json)
    {
        Debug.Log("赛事挑战结果提交失败：" + MiniJson.JsonUtility.ToString(json));
        SetOther();
    }

    /// <summary>
    /// Closes the banner ad that Init showed, then returns to the previous root screen.
    /// </summary>
    private void OnResultBtnClick()
    {
        AdSDK.Instance().CloseBannerAd();
        RootIDCtrler.GoBackPreviousRoot();
    }

    /// <summary>
    /// A win uses a localized share text; a loss uses a fixed message.
    /// </summary>
    private void OnShareBtnClick()
    {
        if (scoreValue_ > matchOpponentInfo_.score)
        {
            SharePanel.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_share_content_match_over.ToString()));
        }
        else
        {
            SharePanel.Create("成语争霸赛真是高手如云，虽然这次挑战失败了，但下次我定能取胜！");
        }
    }

    private void OnHintBtnClick()
    {
        HintPanel.Create("GUI/MatchHintPanel");
    }
}

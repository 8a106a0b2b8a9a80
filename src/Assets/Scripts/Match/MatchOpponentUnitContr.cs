/*
 * Shows one opponent in the match list and runs a challenge against that opponent. SetInfo copies
 * the opponent's JSON fields, then fills the labels and avatar. The play button starts a chain of
 * callbacks: client version check, data check, then the challenge request, each step running only
 * after the previous one succeeds. A successful challenge spends a heart and waits one second. It
 * then picks a game type at random, leaving out a type that was just picked twice or more in a
 * row, spins RanLookPanel to it and starts the game with the opponent's data. A failed challenge
 * either offers a vigor refill or shows the server message and locks the button for a 30-second
 * countdown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MatchOpponentUnitContr : MonoBehaviour
{
    public MatchPanel matchPanel;

    public MatchOpponentContr parContr;

    public UISprite headSpr;
    public UITexture headTex;
    public GameObject headBG;

    public UILabel nicknameLb;
    public UILabel signatureLb;
    public UILabel rankLb;
    public UIButton playBtn;
    public UILabel playBtnLb;
    public MatchHeartContr heartContr;

    public GameObject wallObj;

    private string rankFormat_ = "第{0}名";
    /// <summary>
    /// index_ is the position of the chosen type in this array and is what
    /// RanLookPanel.ScrollAtTarget receives.
    /// </summary>
    private string[] pkTypeArr_ = { "FlyBird", "Mole", "Ballute" };

    private string gpId_;
    private int rank_;
    private string nickName_;
    private string signature_;
    private int score_;
    private string headUrl_;
    private bool flag_;
    private int userChapter_;
    /// <summary>
    /// Stays null unless DownPic succeeds; it is passed on in MatchOpponentInfo, and MatchOverPanel
    /// keeps its default avatar when headPic is null.
    /// </summary>
    private Texture2D headTex_;

    /// <summary>
    /// Candidate game type names; it must be set through MatchTypeArr before RandomType runs,
    /// because FilterType iterates it.
    /// </summary>
    private string[] matchTypeArr_;

    /// <summary>
    /// Set once a challenge reply carries a contribution of 0 or more, and handed to CreateGame
    /// with the chosen type.
    /// </summary>
    private bool bBell_;
    private List<string> filterTypeList_;
    private int index_;
    private string gameType_;

    public string[] MatchTypeArr
    {
        set { matchTypeArr_ = value; }
    }

    /// <summary>
    /// A null argument is ignored, leaving the previous fields and widgets as they were.
    /// </summary>
    public void SetInfo(MiniJson.JsonValue json)
    {
        if (json != null)
        {
            gpId_ = json.Get("gpId").GetString();
            rank_ = json.Get("rank").GetInt();
            nickName_ = json.Get("nickName").GetString();
            signature_ = json.Get("signature").GetString();
            score_ = json.Get("score").GetInt();
            headUrl_ = json.Get("headUrl").GetString();
            flag_ = json.Get("flag").GetBoolean();
            userChapter_ = json.Get("chapter").GetInt();

            Init();
        }
    }

    private void Init()
    {
        SetHead();
        SetPlayBtn();

        nicknameLb.text = nickName_;
        // The signature is cut by HTUtility.SubString with a limit of 40 and an ellipsis marker,
        // so long signatures fit the label.
        signatureLb.text = HTUtility.SubString(signature_, 40, "…");
        rankLb.text = string.Format(rankFormat_, rank_);
    }

    #region 设置头像
    private void SetHead()
    {
        // Only an exactly empty URL uses the built-in sprite taken from the title config for the
        // opponent's chapter; any other value starts a download.
        if (headUrl_ == string.Empty)
        {
            ExperienceTitleConfig titleConfig = ExperienceTitleManager.Instance().GetConfigForId(userChapter_);
            headSpr.gameObject.SetActive(true);
            headBG.SetActive(false);

            headSpr.spriteName = titleConfig.Head;
        }
        else
        {
            StartCoroutine(DownPic(headUrl_));
        }
    }

    /// <summary>
    /// On a download error nothing is changed: the prefab's avatar stays visible and headTex_ stays
    /// null. The WWW object is disposed in both cases.
    /// </summary>
    IEnumerator DownPic(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            headTex_ = www.texture;
            headTex.mainTexture = headTex_;

            headBG.SetActive(true);
            headSpr.gameObject.SetActive(false);
        }
        www.Dispose();
    }
    #endregion

    #region 挑战
    private void SetPlayBtn()
    {
        EventDelegate.Add(playBtn.onClick, new EventDelegate.Callback(CheckClientVersion));
    }
    /// <summary>
    /// First link of the challenge chain: CheckClientVersion, then CheckData, then OnPlayGame, each
    /// started from the previous manager call's callback.
    /// </summary>
    private void CheckClientVersion()
    {
        MatchDataManager.Instance().CheckClientVersion(json =>
        {
            CheckData();
        });
    }
    private void CheckData()
    {
        MatchDataManager.Instance().CheckData(json =>
        {
            OnPlayGame();
        });
    }
    private void OnPlayGame()
    {
        SocketNetCommand socketNetCommand = new SocketNetCommand(
           (short)(SocketReqType.REQ_COMPETITION_CHALLENGE)
           , json =>
           {
               Debug.Log("挑战对手请求成功，开始挑战！");

               int vigor = json.Get("vigor").GetInt();
               int remainTime = json.Get("remainTime").GetInt();
               int contribution = json.Get("contribution").GetInt();
               // Negative contribution is stored as 0; for example -1 gives MatchUpNum 0 and no
               // bell, while 0 gives MatchUpNum 0 and plays the bell.
               PlayerInfo.GetInstance().MatchUpNum = contribution > 0 ? contribution : 0;

               if (contribution > -1)
               {
                   bBell_ = true;
                   matchPanel.bellAni.Play("BellAni");
               }
               NameHelper.SetMatchUpNum(matchPanel.bellLb);

               // Uses the heart at index StarNum - 1, playing its pop animation and hiding its
               // gray sprite before the heart data is refreshed.
               UISpriteAnimation popN = heartContr.spAniArr[heartContr.StarNum - 1];
               UISprite grayN = heartContr.startsArr[heartContr.StarNum - 1];

               popN.gameObject.SetActive(true);
               grayN.enabled = false;

               wallObj.SetActive(true);
               // The heart values from the reply are applied only after HalfMoment's one-second
               // wait, and the type roll follows.
               StartCoroutine(HalfMoment(vigor, remainTime));
           }
           , json =>
           {
               CostHeartSendFail(json);
           }
       );
        socketNetCommand.IsSendAgain = true;
        socketNetCommand.Add("gpId", PlayerInfo.GetInstance().GpId);
        socketNetCommand.Add("rank", PlayerInfo.GetInstance().MatchRank);
        socketNetCommand.Add("beGpId", gpId_);
        socketNetCommand.Add("beRank", rank_);
        socketNetCommand.Add("isFirst", 1);
        SocketManager.GetInstance().Send(socketNetCommand);
    }

    /// <summary>
    /// Handles a rejected challenge by status code sc; the vigorCoin value is put into the dialog's
    /// cost string.
    /// </summary>
    private void CostHeartSendFail(MiniJson.JsonValue json)
    {
        int sc = json.Get("sc").GetInt();
        string er = json.Get("er").GetString();
        int vigorCoin = json.Get("vigorCoin").GetInt();
        // The dialog lambdas capture this variable, so they see the panel assigned by Create once
        // they run; the null checks cover a callback arriving before that.
        DialogBoxPanel dbp = null;

        // Code 10014 opens a dialog whose confirm button sends REQ_COMPETITION_VIGOR_FULFILL and,
        // on success, redraws the hearts and closes the dialog.
        if (sc == 10014)
        {
            dbp = DialogBoxPanel.Create(
                "活力不足,是否补满?",
                vigorCoin + "/0|",
                new EventDelegate.Callback(() =>
                {
                    SocketNetCommand socketNetCommand = new SocketNetCommand(
                    (short)(SocketReqType.REQ_COMPETITION_VIGOR_FULFILL)
                    , json2 =>
                    {
                        Debug.Log("体力补满成功：" + MiniJson.JsonUtility.ToString(json2));

                        int vigor = json2.Get("vigor").GetInt();
                        int remainTime = json2.Get("remainTime").GetInt();
                        heartContr.SetHeartInfo(vigor, remainTime);

                        if (dbp != null)
                        {
                            dbp.CloseBoxPanel();
                        }
                    }
                    , json2 =>
                    {
                        Debug.Log("体力补满失败：" + MiniJson.JsonUtility.ToString(json2));

                        int sc2 = json2.Get("sc").GetInt();
                        NetSendFailManager.Instance().DisposeFailInfo(sc2);
                    }
                    );
                    socketNetCommand.IsSendAgain = true;
                    socketNetCommand.Add("gpId", PlayerInfo.GetInstance().GpId);
                    SocketManager.GetInstance().Send(socketNetCommand);
                }), new EventDelegate.Callback(() =>
               {
                   if (dbp != null)
                   {
                       dbp.CloseBoxPanel();
                   }
               }));
        }
        else if (er != null && er != string.Empty)
        {
            WeakTipController.Create(er);

            playBtn.isEnabled = false;
            StartCoroutine(RunTime());

            // Besides the tip, 10015 reloads the opponent list through parContr and 10016 reloads
            // the whole match screen through matchPanel.
            if (sc == 10015)
            {
                //刷新对手信息
                parContr.SetOpponentInfo();
            }
            else if (sc == 10016)
            {
                //刷新赛事信息
                matchPanel.RefreshInfo();
            }
        }
    }

    /// <summary>
    /// Counts 30 seconds down by frame time, writing whole seconds on the button, then re-enables
    /// it and restores its label.
    /// </summary>
    IEnumerator RunTime()
    {
        float curRunTime = 30.0f;
        while (curRunTime >= 0)
        {
            // Convert.ToInt32 rounds to nearest, so 29.6 seconds left shows 30 and 0.4 shows 0.
            int downToInt = Convert.ToInt32(curRunTime);
            playBtnLb.text = downToInt + "秒";

            yield return 0;
            curRunTime -= Time.deltaTime;
        }

        playBtn.isEnabled = true;
        playBtnLb.text = "挑战";
    }

    IEnumerator HalfMoment(int count, int time)
    {
        yield return new WaitForSeconds(1.0f);

        heartContr.SetHeartInfo(count, time);
        RandomType();
    }
    #endregion

    #region 赛事类型
    /// <summary>
    /// Starts from every configured type, and with more than one type drops the type recorded as
    /// picked twice or more in a row. For example, {FlyBird, Mole, Ballute} with a last record of
    /// Mole, count 2, gives {FlyBird, Ballute}.
    /// </summary>
    private void FilterType()
    {
        filterTypeList_ = new List<string>();
        foreach (string typeStr in matchTypeArr_)
        {
            filterTypeList_.Add(typeStr);
        }

        // A single configured type is never dropped, so the list can't end up empty from this
        // filter.
        if (matchTypeArr_.Length > 1)
        {
            LastRanTypeInfo typeInfo = PlayerInfo.GetInstance().LastTypeInfo;
            Debug.Log("当前存储的类型信息：" + typeInfo.typeStr + "    " + typeInfo.typeNum);
            if (typeInfo.typeNum > 1)
            {
                filterTypeList_ = new List<string>();

                foreach (string typeStr in matchTypeArr_)
                {
                    if (typeStr != typeInfo.typeStr)
                    {
                        Debug.Log("~~~~~~~~~~~~~~~~~~~~~未剔除的类型：" + typeStr);
                        filterTypeList_.Add(typeStr);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 随机赛事类型
    /// </summary>
    public void RandomType()
    {
        FilterType();

        // The integer Random.Range excludes its upper bound, so every index from 0 to Count - 1
        // can be picked.
        int ranNumber = UnityEngine.Random.Range(0, filterTypeList_.Count);
        gameType_ = filterTypeList_[ranNumber];

        // If the chosen name is not in pkTypeArr_, index_ keeps its previous value, which is 0 at
        // first.
        foreach (string typeStr in pkTypeArr_)
        {
            if (typeStr == gameType_)
            {
                index_ = System.Array.IndexOf(pkTypeArr_, typeStr);
                break;
            }
        }

        Debug.Log("~~~~~~~~~~~~~~~~~~类型：" + gameType_ + "    索引：" + index_);
        ShowRandomType();
    }

    /// <summary>
    /// 游戏类型随机展示
    /// </summary>
    private void ShowRandomType()
    {
        //伯乐尺类型存储
        RecordTypeInfo(gameType_);

        // The streak is recorded before the spin. When ScrollAtTarget reports that it has stopped
        // on index_, the panel is ended and the game is created with the opponent's data,
        // including headTex_, which may be null.
        RanLookPanel ranLook = RanLookPanel.Create();
        ranLook.ScrollAtTarget(index_, delegate ()
          {
              ranLook.GetComponent<UIComponent>().End();

              MatchOpponentInfo matchOpponentInfo = new MatchOpponentInfo(gpId_, nickName_, score_, rank_, headTex_);
              MatchCreateGameManager.Instance().CreateGame(gameType_, matchOpponentInfo, bBell_);
          });
    }

    /// <summary>
    /// Keeps a streak counter of consecutive picks of the same type: the same type again increments
    /// typeNum, a new type restarts it at 1. For example, Mole then Mole gives typeNum 2, so the
    /// next FilterType leaves Mole out.
    /// </summary>
    private void RecordTypeInfo(string typeStr)
    {
        LastRanTypeInfo typeInfo = PlayerInfo.GetInstance().LastTypeInfo;

        if (typeInfo.typeStr == typeStr)
        {
            typeInfo.typeNum++;
        }
        else
        {
            typeInfo.typeStr = typeStr;
            typeInfo.typeNum = 1;
        }

        PlayerInfo.GetInstance().LastTypeInfo = typeInfo;
    }
    #endregion
}

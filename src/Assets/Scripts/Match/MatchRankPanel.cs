/*
 * Shows the match leaderboard panel, built from a prefab with either the ranking JSON it is given
 * or one fetched from the server by socket. Each reply replaces rankJson_ and runs through
 * InitRankJson and SetRanklistItem, which fill the scrolling list, the player's own row, the
 * reward button, the arrow buttons, the past/current toggle and the title. curMatchIndex_ points
 * into the cached list of past competitions, and TurnPage asks for the ranking of the competition
 * at that index. Row head textures are downloaded in the background. Two maps connect each
 * download to the row currently showing that player.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatchRankPanel : MonoBehaviour
{
    private const string PANEL_PATH = "Match/MatchRankPanel";

    public UIInfiniteScroller rankInfinite;
    public MatchRankInfoContr myInfoContr;
    public UILabel titleName;
    public UIButton leftBtn;
    public UIButton rightBtn;
    public UIButton matchedRankBtn;
    public UILabel matchedRankLb;
    public UIButton rulesBtn;
    public GameObject awardObj;
    public UILabel awardLb;
    public UIButton awardBtn;
    public UILabel awardBtnLb;

    /// <summary>
    /// Latest ranking reply from the server. Every successful fetch replaces it, and later reads of
    /// isCurrCompetition, rank and award use whichever reply arrived last.
    /// </summary>
    private MiniJson.JsonValue rankJson_;
    /// <summary>
    /// Filled only on the first non-empty reply because of the null check in InitRankJson. Later
    /// replies for past competitions therefore cannot change the list the arrows page through. It
    /// is cached even when empty.
    /// </summary>
    private MiniJson.JsonValue endCompetitionsJsonArr_;
    private MiniJson.JsonValue competitionRanksJsonArr_;
    private MiniJson.JsonValue curCompetition_;
    /// <summary>
    /// Index into endCompetitionsJsonArr_. The arrow handlers keep it within 0 and the array length
    /// minus one, and OnMatchRankBtn resets it to 0.
    /// </summary>
    private int curMatchIndex_;
    private bool bLFBtnActive_;
    private UIComponent component_;
    private string titleFormat_ = "{0}成语争霸赛";
    /// <summary>
    /// Maps a player's gpId to the row controller showing that player right now. SetRankItemInfo
    /// keeps each controller under at most one key.
    /// </summary>
    private Dictionary<string, MatchRankInfoContr> infoTotalMap_ = new Dictionary<string, MatchRankInfoContr>();
    /// <summary>
    /// Downloaded head textures by gpId. They stay cached when a row is reused, so a player
    /// scrolled back into view needs no new download.
    /// </summary>
    private Dictionary<string, Texture2D> headMap_ = new Dictionary<string, Texture2D>();

    /// <summary>
    /// With json null the panel requests the current competition's ranking. Otherwise it uses the
    /// given reply right away.
    /// </summary>
    public static MatchRankPanel Create(MiniJson.JsonValue json = null)
    {
        GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load(PANEL_PATH));
        MatchRankPanel rankPanel = obj.GetComponent<MatchRankPanel>();
        rankPanel.rankJson_ = json;
        rankPanel.Init();
        return rankPanel;
    } 

    private void Init()
    {
        component_ = GetComponent<UIComponent>();
        // The scroller calls this handler for each row once SetRanklistItem sets its total. It
        // must be set before any ranking data is applied.
        rankInfinite.onAddItemEventHandler = new UIInfiniteScroller.OnItemHandler(SetRankItemInfo);
        SetBtns();
        if (rankJson_ == null)
        {
            RankDataFull();
        }
        else
        {
            InitRankJson();
        }
    }

    // 按钮添加事件
    private void SetBtns()
    {
        // 查看往届
        EventDelegate.Add(matchedRankBtn.onClick, OnMatchedRankBtn);
        UIEventListener.Get(matchedRankBtn.gameObject).onPress += SetOnPress;

        // 查看左、右排行
        EventDelegate.Add(leftBtn.onClick, OnLeftBtnClick);
        EventDelegate.Add(rightBtn.onClick, OnRightBtnClick);

        // 赛事规则
        EventDelegate.Add(rulesBtn.onClick, OnRulesBtn);
    }

    private void OnMatchedRankBtn()
    {
        // When no past competitions are cached, only a tip is shown. Otherwise the panel loads the
        // past competition at curMatchIndex_, which is 0 the first time or the last one viewed.
        if (endCompetitionsJsonArr_ == null || endCompetitionsJsonArr_.IsNull() || endCompetitionsJsonArr_.GetLength() <= 0)
        {
            WeakTipController.Create("第一届成语大赛才刚刚开始哦");
            return;
        }
        TurnPage();
    }

    private void OnMatchRankBtn()
    {
        // Reads the flag from the reply now shown. Setting the index back to 0 makes the next
        // switch to past competitions start at the first entry.
        bool hasCurrCompetition = rankJson_.Get("hasCurrCompetition").GetBoolean(); ;
        if (hasCurrCompetition)
        {
            curMatchIndex_ = 0;
            RankDataFull();
        }
        else
        {
            WeakTipController.Create("暂无赛事");
        }
    }

    /// <summary>
    /// Gives the toggle button one of two roles, depending on whether the shown ranking is the
    /// current competition. One handler is added and the other removed, so a click runs the handler
    /// for the shown state.
    /// </summary>
    private void SetMatchedRankBtn()
    {
        bool bo = rankJson_.Get("isCurrCompetition").GetBoolean();
        if (bo)
        {
            matchedRankLb.text = "查看往届";          
            EventDelegate.Add(matchedRankBtn.onClick, OnMatchedRankBtn);
            EventDelegate.Remove(matchedRankBtn.onClick, OnMatchRankBtn);
        }
        else
        {
            matchedRankLb.text = "返回本届";
            EventDelegate.Add(matchedRankBtn.onClick, OnMatchRankBtn);
            EventDelegate.Remove(matchedRankBtn.onClick, OnMatchedRankBtn);
        }
    }

    private void SetOnPress(GameObject go, bool bo)
    {
        if (bo)
        {
            matchedRankBtn.normalSprite = "match_ranked_on";
            matchedRankLb.color = new Color32(185, 159, 129, 255);
        }
        else
        {
            matchedRankBtn.normalSprite = "match_ranked";
            matchedRankLb.color = new Color32(255, 255, 255, 255);
        }
    }

	// 设置左、右按钮状态
    private void SetLFBtn()
    {
        // The arrows appear only while a past competition is shown and more than one exists.
        // Example with three past competitions: index 0 disables left, index 2 disables right, and
        // index 1 enables both.
        bool bo = rankJson_.Get("isCurrCompetition").GetBoolean();
        if (bo)
        {
            bLFBtnActive_ = false;
        }
        else
        {
            bLFBtnActive_ = true;
        }
        //往届
        if (endCompetitionsJsonArr_.GetLength() == 1)
        {
            bLFBtnActive_ = false;
        }
        leftBtn.gameObject.SetActive(bLFBtnActive_);
        rightBtn.gameObject.SetActive(bLFBtnActive_); 
        if (bLFBtnActive_)
        {
            UnityEngine.Debug.Log(curMatchIndex_ + " == " + (endCompetitionsJsonArr_.GetLength() - 1));
            if (curMatchIndex_ <= 0)
            {
                leftBtn.isEnabled = false;
                rightBtn.isEnabled = true;
            }
            else if (curMatchIndex_ >= endCompetitionsJsonArr_.GetLength() - 1)
            {
                leftBtn.isEnabled = true;
                rightBtn.isEnabled = false;
            }
            else
            {
                leftBtn.isEnabled = true;
                rightBtn.isEnabled = true;
            }
        }
    }

    private void TurnPage()
    {
        // Only sends the request. The list, title and buttons change when the reply reaches
        // RankDataFull's success callback.
        curCompetition_ = endCompetitionsJsonArr_.Get(curMatchIndex_);
        int id = curCompetition_.Get("id").GetInt();
        RankDataFull(id);
    }

    private void OnLeftBtnClick()
    {
        // The index is held at 0, yet the page is still requested again, so a click at the edge
        // reloads the same competition.
        if (curMatchIndex_ > 0)
        {
            curMatchIndex_--;
        }
        UnityEngine.Debug.Log("LLLLLLLLLLLLLL  " + curMatchIndex_);
        TurnPage();
    }

    private void OnRightBtnClick()
    {
        if (curMatchIndex_ < endCompetitionsJsonArr_.GetLength() - 1)
        {
            curMatchIndex_++;
        }
        UnityEngine.Debug.Log("RRRRRRRRRRRRRR  " + curMatchIndex_);
        TurnPage();
    }

	// 获取排行榜信息
    private void RankDataFull(int competitionId = -1)
    {
        // A competitionId of -1 leaves the field out of the request, and the current competition's
        // ranking is returned. On failure only a log line is written, and the panel keeps showing
        // the previous data.
        SocketNetCommand sendpacket = new SocketNetCommand(SocketCommand.QCS_COMPETITION_RANK, (jd) =>
        {
            Debug.Log("获取排行榜信息成功：" + MiniJson.JsonUtility.ToString(jd));

            rankJson_ = jd;
            InitRankJson();
        }, (jd) =>
        {
            Debug.Log("获取排行榜信息失败：" + MiniJson.JsonUtility.ToString(jd));
        });
        sendpacket.IsSendAgain = true;
        sendpacket.Add("gpId", PlayerInfo.GetInstance().GpId);
        if (competitionId != -1)
        {
            sendpacket.Add("competitionId", competitionId);
        }
        SocketManager.GetInstance().Send(sendpacket);
    }
	
	// 初始化排行榜信息
    private void InitRankJson()
    {
        // An empty or null reply is ignored, so the previous list stays on screen.
        if (rankJson_.IsNull() || rankJson_.GetLength() <= 0)
        {
            return;
        }

        if (endCompetitionsJsonArr_ == null)
        {
            MiniJson.JsonValue endCompetitions = rankJson_.Get("endCompetitions");
            if (endCompetitions.IsNull() == false && endCompetitions.GetLength() > 0)
            {
                endCompetitionsJsonArr_ = endCompetitions;
            }
            else
            {
                Debug.Log("历届，排行数据为空！");
                endCompetitionsJsonArr_ = endCompetitions;
            }
        }

        // Both branches assign the array and rebuild. An empty ranking therefore clears the list
        // instead of leaving the old rows.
        MiniJson.JsonValue competitionRank = rankJson_.Get("competitionRanks");
        if (competitionRank != null && competitionRank.IsNull() == false && competitionRank.GetLength() > 0)
        {
            competitionRanksJsonArr_ = competitionRank;
            SetRanklistItem();
        }
        else
        {
            competitionRanksJsonArr_ = competitionRank;
            SetRanklistItem();
            Debug.Log("此届，排行数据为空！");
        }
    }

	// 设置列表信息
    private void SetRankItemInfo(GameObject itemObj, int index)
    {
        // The scroller calls this for each row it shows, passing the row's index into
        // competitionRanksJsonArr_.
        MiniJson.JsonValue json = competitionRanksJsonArr_.Get(index);
        if (json.IsNull() || json.GetLength() <= 0)
        {
            return;
        }

        MatchRankDataConfig config = new MatchRankDataConfig();
        config.Init(json);

        MatchRankInfoContr nodeContr = itemObj.GetComponent<MatchRankInfoContr>();
        // A row object can be passed in again for another player. Any older gpId that points at
        // this row is removed first. Example: a row that showed player 5 and now shows player 9
        // leaves only 9 mapped to it. A late download for player 5 then finds no row to paint.
        foreach (string gpId in new List<string>(infoTotalMap_.Keys)) if (infoTotalMap_[gpId] == nodeContr) infoTotalMap_.Remove(gpId);
        infoTotalMap_[config.GpId] = nodeContr;

        nodeContr.Ranking = config.Rank.ToString();
        nodeContr.Name = config.NickName;
        nodeContr.Signature = HTUtility.SubString(config.Signature, 22, "…");

        // With a head URL, the cached texture is tried first. If that fails, the chapter's title
        // sprite is shown as a placeholder and a download is queued under the key "pk_" plus gpId.
        // SetRankUserHead relies on that key form when it splits on '_'.
        if (config.HeadUrl != string.Empty)
        {
            if (!FindSetRankUserHead(config.GpId))
            {
                nodeContr.headBG.SetActive(false);
                nodeContr.headSprite.gameObject.SetActive(true);
                nodeContr.headSprite.spriteName = ExperienceTitleManager.Instance().GetConfigForId(config.Chapter).Head;
                PicDownloadTool.GetInstance().Add("pk_" + config.GpId, config.HeadUrl, SetRankUserHead, false);
            }
        }
        else
        {
            ExperienceTitleConfig titleConfig = ExperienceTitleManager.Instance().GetConfigForId(config.Chapter);
            nodeContr.headBG.SetActive(false);
            nodeContr.headSprite.gameObject.SetActive(true);
            nodeContr.headSprite.spriteName = titleConfig.Head;
        }
    }

	// 设置排行榜列表
    private void SetRanklistItem()
    {     
        // The count is set before Reposition, which drives the SetRankItemInfo calls. The own row,
        // arrows, toggle and title are then refreshed from the same rankJson_.
        rankInfinite.Clear();
        rankInfinite.total = competitionRanksJsonArr_.GetLength();
        rankInfinite.Reposition();

        SetMyLRankInfo();
        SetLFBtn();
        SetMatchedRankBtn();

        SetTitleAndOther();
    }

    private void SetTitleAndOther()
    {
        // For the current competition the title comes from the reply's own competition object, and
        // for a past one from the cached entry at curMatchIndex_. curCompetition_ is also what the
        // rules button opens.
        bool bo = rankJson_.Get("isCurrCompetition").GetBoolean();
        if (bo)
        {
            curCompetition_ = rankJson_.Get("competition");
        }
        else
        {
            curCompetition_ = endCompetitionsJsonArr_.Get(curMatchIndex_);
        }
      
        titleName.text = string.Format(titleFormat_, curCompetition_.Get("title").GetString());
    }

	// 设置玩家自己的排名
    private void SetMyLRankInfo()
    {
        // A rank of 0 shows the "none" text, and large ranks are capped: 1200 displays as "999+".
        int rank = rankJson_.Get("rank").GetInt();
        if (rank == 0)
        {
            myInfoContr.Ranking = "无";
        }
        else if (rank > 999)
        {
            myInfoContr.Ranking = "999+";
        }
        else
        {
            myInfoContr.Ranking = rank.ToString();
        }
        myInfoContr.Name = PlayerInfo.GetInstance().Name;
        myInfoContr.Signature = HTUtility.SubString(PlayerInfo.GetInstance().Signature, 36, "…");
        // The player's loaded head picture is used when there is one. Otherwise the sprite for the
        // player's current chapter is shown.
        if (PlayerInfo.GetInstance().HeadPic != null)
        {
            myInfoContr.HeadTexture = PlayerInfo.GetInstance().HeadPic;
            myInfoContr.headBG.active = true;
            myInfoContr.headSprite.gameObject.active = false;
        }
        else
        {
            int chapterId = PlayerInfo.GetInstance().CurChapterId;
            ExperienceTitleConfig config = ExperienceTitleManager.Instance().GetConfigForId(chapterId);
            myInfoContr.HeadSprite = config.Head;
        }

        SetReceivedBtn(rankJson_);
    }

	// 设置领取奖励按钮
    public void SetReceivedBtn(MiniJson.JsonValue json)
    {
        // Public so that MatchAwardsPanel can call it back with a new reply after a claim.
        // isReceived 0 means claimable, 1 waiting to be issued, 2 already claimed and 3 expired.
        // Only 0 attaches the click handler.
        int isReceived = json.Get("isReceived").GetInt();
        string award = json.Get("award").GetString();
        if (award != null && award != string.Empty)
        {
            award = HTUtility.SubString(award, 8, "…");
            awardLb.text = award;
            awardObj.SetActive(true);
            awardBtn.gameObject.SetActive(true);
        }
        else
        {
            awardObj.SetActive(false);
            awardBtn.gameObject.SetActive(false);
        }
        // Removing the handler first stops repeated calls from stacking handlers. It also leaves
        // none attached when the state is not claimable or has any other value.
        EventDelegate.Remove(awardBtn.onClick, OnReceivedBtn);
        switch (isReceived)
        {
            case 0:
                awardBtn.GetComponent<UISprite>().enabled = true;
                awardBtnLb.color = new Color32(255, 255, 255, 255);
                awardBtnLb.effectStyle = UILabel.Effect.Outline;
                awardBtnLb.text = "领取";
                EventDelegate.Add(awardBtn.onClick, OnReceivedBtn);
                break;
            case 1:
                awardBtn.GetComponent<UISprite>().enabled = false;
                awardBtnLb.color = new Color32(212, 178, 127, 255);
                awardBtnLb.effectStyle = UILabel.Effect.None;
                awardBtnLb.text = "待发放";
                break;
            case 2:
                awardBtn.GetComponent<UISprite>().enabled = false;
                awardBtnLb.color = new Color32(212, 178, 127, 255);
                awardBtnLb.effectStyle = UILabel.Effect.None;
                awardBtnLb.text = "已领取";
                break;
            case 3:
                awardBtn.GetComponent<UISprite>().enabled = false;
                awardBtnLb.color = new Color32(212, 178, 127, 255);
                awardBtnLb.effectStyle = UILabel.Effect.None;
                awardBtnLb.text = "已过期";
                break;
        }
    }
	
	// 领取奖励按钮
    private void OnReceivedBtn()
    {
        // On success the awards panel opens and receives SetReceivedBtn, so this panel's button
        // can refresh afterwards. On failure the server's "er" text is shown when present.
        SocketNetCommand sendpacket = new SocketNetCommand(SocketCommand.QCS_GET_AWARDS, (jd) =>
        {
            Debug.Log("获取领奖信息成功：" + MiniJson.JsonUtility.ToString(jd));
            MatchAwardsPanel.Create(jd, SetReceivedBtn);
        }, (jd) =>
        {
            Debug.Log("获取领奖信息失败：" + MiniJson.JsonUtility.ToString(jd));
            string er = jd.Get("er").GetString();
            if (er != null && er != string.Empty)
            {
                WeakTipController.Create(er);
            }
        });
        sendpacket.IsSendAgain = true;
        sendpacket.Add("gpId", PlayerInfo.GetInstance().GpId);
        SocketManager.GetInstance().Send(sendpacket);
    }

    /// <summary>
    /// Returns true only when the player is mapped to a row, a texture is cached for them, and the
    /// row's headTexture is not null. Only then is the texture applied.
    /// </summary>
    private bool FindSetRankUserHead(string key)
    {
        Texture2D texture;
        MatchRankInfoContr detailCtrl = null;
        if (infoTotalMap_.ContainsKey(key))
        {
            detailCtrl = infoTotalMap_[key];
        }
        else
        {
            return false;
        }

        if (headMap_.ContainsKey(key))
        {
            texture = headMap_[key];
        }
        else
        {
            return false;
        }

        if (detailCtrl.headTexture == null)
        {
            return false;
        }

        detailCtrl.HeadTexture = texture;
        detailCtrl.headBG.active = true;
        detailCtrl.headSprite.gameObject.active = false;

        return true;
    }

    /// <summary>
    /// Download callback. The gpId is taken from the segment after "pk_". The texture is cached and
    /// applied only while that player is still mapped to a row.
    /// </summary>
    private void SetRankUserHead(string key, Texture2D texture)
    {
        string[] arrStr = key.Split('_');
        string gpId = arrStr[1];
        if (infoTotalMap_.ContainsKey(gpId) && texture != null)
        {
            UnityEngine.Debug.Log("SetPKRanklistTable" + key);
            MatchRankInfoContr detailCtrl = infoTotalMap_[gpId];
            if (detailCtrl.headTexture == null)
            {
                return;
            }
            headMap_[gpId] = texture;

           UnityEngine.Debug.Log("   " + key);
            detailCtrl.HeadTexture = texture;
            detailCtrl.headBG.active = true;
            detailCtrl.headSprite.gameObject.active = false;
        }
    }
  
    /// <summary>
    /// Shows the rules for curCompetition_, which SetTitleAndOther or TurnPage set last.
    /// </summary>
    private void OnRulesBtn()
    {
        MatchRulesPanel.Create(curCompetition_);
    }
    //关闭面板
    public void OnBtnGoBackClicked()
    {
        RootIDCtrler.GoBackPreviousRoot();
    }
}

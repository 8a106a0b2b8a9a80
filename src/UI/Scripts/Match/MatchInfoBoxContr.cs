/*
 * Fills the player's info box with name, shortened signature, avatar and match rank, and wires the
 * rank and claim buttons. The rank button requests the leaderboard and opens MatchRankPanel with
 * the reply. The claim button requests award info and opens MatchAwardsPanel, whose callback hides
 * the button once the reply reports the award as claimed. MatchOpponentContr drives SetMatchRank
 * and SetLog from its opponent reply.
 */
using UnityEngine;
using MiniJson;

public class MatchInfoBoxContr : MonoBehaviour
{

    public UILabel nickname;
    public UISprite headSpr;
    public UITexture headPic;
    public GameObject headBG;
    public UILabel signature;
    public UILabel matchRankLb;
    public MatchLogContr logContr;
    public UIButton receivedBtn;
    public UIButton rankBtn;

    /// <summary>
    /// 界面开启
    /// </summary>
    void Start()
    {
        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        SetUserInfo();

        //自己的默认名次为 无
        SetMatchRank();

        //填充排行榜数据
        EventDelegate.Add(rankBtn.onClick,RankDataFull);
    }

    /// <summary>
    /// 设置用户信息
    /// </summary>
    private void SetUserInfo()
    {
        //昵称签名等必须设置的信息
        nickname.text = PlayerInfo.GetInstance().Name;
        // Shortened through HTUtility.SubString, with 24 as the limit and an ellipsis as the
        // marker.
        signature.text = HTUtility.SubString(PlayerInfo.GetInstance().Signature, 24, "…");

        //头像如果有则用头像，没有用当前称谓的头像
        Texture2D tex = PlayerInfo.GetInstance().HeadPic;

        // A downloaded avatar shows on its background with the title sprite hidden; otherwise the
        // sprite comes from the title config for the current chapter id.
        if (tex != null)
        {
            headPic.mainTexture = tex;
            headBG.SetActive(true);
            headSpr.gameObject.SetActive(false);
        }
        else
        {
            int chapterId = PlayerInfo.GetInstance().CurChapterId;
            ExperienceTitleConfig titleInfo = ExperienceTitleManager.Instance().GetConfigForId(chapterId);
            headSpr.spriteName = titleInfo.Head;
        }
    }

    /// <summary>
    /// 设置名次
    /// </summary>
    /// <param name="num">Number.</param>
    public void SetMatchRank(int num = 0)
    {
        string rankNum = "无";
        // A positive argument wins; otherwise the stored match rank is used, and zero or less
        // shows "无". With num 0 and a stored rank of 12 the label reads "我的排名：12".
        if (num > 0)
        {
            rankNum = num + string.Empty;
        }
        else
        {
            int localRank = PlayerInfo.GetInstance().MatchRank;
            rankNum = localRank > 0 ? localRank + string.Empty : "无";
        }

        matchRankLb.text = "我的排名：" + rankNum;
    }

    /// <summary>
    /// 请求排行榜数据
    /// </summary>
    private void RankDataFull()
    {
        SocketNetCommand socketNetCommand = new SocketNetCommand(SocketCommand.QCS_COMPETITION_RANK, delegate(JsonValue json)
        {
            Debug.Log("获取排行榜信息成功：" + JsonUtility.ToString(json));
            MatchRankPanel.Create(json);
        },
        delegate(JsonValue json)
        {
            Debug.Log("获取排行榜信息失败：" + JsonUtility.ToString(json));
        });

        socketNetCommand.IsSendAgain = true;
        socketNetCommand.Add("gpId", PlayerInfo.GetInstance().GpId);
        SocketManager.GetInstance().Send(socketNetCommand);
    }

    /// <summary>
    /// 设置记录
    /// </summary>
    /// <param name="json"></param>
    public void SetLog(JsonValue json)
    {
        logContr.Load(json);
    }

    /// <summary>
    /// 设置领取按钮
    /// </summary>
    /// <param name="bActive"></param>
    public void SetReceivedBtn(bool bActive)
    {
        // Called with false from the award callback to hide the button once the award is claimed.
        receivedBtn.gameObject.SetActive(bActive);

        //绑定按钮事件
        EventDelegate.Add(receivedBtn.onClick,OnReceivedBtn);
    }

    /// <summary>
    /// 点击领取按扭
    /// </summary>
    private void OnReceivedBtn()
    {
        SocketNetCommand socketNetCommand = new SocketNetCommand(SocketCommand.QCS_GET_AWARDS, delegate(JsonValue json)
        {
            Debug.Log("获取领奖信息成功：" + JsonUtility.ToString(json));
            MatchAwardsPanel.Create(json,delegate(JsonValue json2)
           {
               //设置领奖按钮是否被点击过了
               int isReceived = json2.Get("isReceived").GetInt();
                // Any non-zero isReceived counts as claimed; for non-physical prizes the callback
                // gets the award JSON itself, so the flag comes from that reply.
                if (isReceived != 0)
                {
                    SetReceivedBtn(false);
                }
            });
        },
        delegate(JsonValue json)
        {
            Debug.Log("获取领奖信息失败：" + JsonUtility.ToString(json));
            string er = json.Get("er").GetString();
            // On failure the server's "er" text is shown as a tip only when it is present and
            // non-empty.
            if (er != null && er != string.Empty)
            {
                WeakTipController.Create(er);
            }
        });

        socketNetCommand.IsSendAgain = true;
        socketNetCommand.Add("gpId",PlayerInfo.GetInstance().GpId);
        SocketManager.GetInstance().Send(socketNetCommand);
    }
}

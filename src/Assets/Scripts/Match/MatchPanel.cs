/*
 * Shows the match screen from a competition-info JSON, either passed to Create or fetched from the
 * server with REQ_COMPETITION_INFO. SetShowContents picks one of three views. With no current
 * competition it shows the rules box without hearts. With a competition and a true flag it shows
 * the opponent list and hearts, and with a false flag it shows the loaded rules. RefreshInfo
 * fetches fresh data and redraws; the opponent unit also calls it.
 */
using UnityEngine;

public class MatchPanel : MonoBehaviour
{
    public UILabel titleLb;
    public UILabel bellLb; 

    public MatchRulesContr matchRulesContr;
    public MatchOpponentContr matchOpponentContr;
    public MatchInfoBoxContr infoBoxContr;
    public MatchHeartContr heartContr;
    public Animation bellAni;

    public GameObject infoBoxObj;
    public GameObject titleObj;
    public GameObject heartObj;

    private string titleFormat_ = "{0}成语争霸赛";

    private bool hasMatch_ = true;
    private MiniJson.JsonValue matchJson_;

    private static string GUI_PATH = "Match/MatchPanel";

    /// <summary>
    /// Without JSON the screen is filled only after the info request answers; with JSON it is drawn
    /// at once from that data.
    /// </summary>
    public static MatchPanel Create(MiniJson.JsonValue json = null)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load(GUI_PATH));
        MatchPanel controller = go.GetComponent<MatchPanel>();

        controller.Init(json);

        return controller;
    }

    private void Init(MiniJson.JsonValue json)
    {
        matchJson_ = json;

        if (matchJson_ == null)
        {
            RefreshInfo();
        }
        else
        {
            SetShowContents();
        }
    }

    /// <summary>
    /// Re-reads competition info; matchJson_ is replaced before SetShowContents runs, so the redraw
    /// uses the new data.
    /// </summary>
    public void RefreshInfo()
    {
        SendSetMatchJson(jsonb =>
        {
            SetShowContents();
        });
    }

    public void SetShowContents()
    {
        heartObj.SetActive(true);
        titleObj.SetActive(true);
        infoBoxObj.SetActive(true);

        //是否有赛事
        hasMatch_ = matchJson_.Get("hasCurrCompetition").GetBoolean();
        // Every field read below comes from matchJson_, so it must hold a reply before this runs.
        if (hasMatch_)
        {
            SetTitle();
            bool flag = matchJson_.Get("flag").GetBoolean();
            bool hasRec = matchJson_.Get("hasReceived").GetBoolean();
            int vigor = matchJson_.Get("vigor").GetInt();
            int reTime = matchJson_.Get("remainTime").GetInt();

            infoBoxContr.SetReceivedBtn(hasRec);

            // With the flag set, the opponent controller receives the whole JSON and the hearts
            // get vigor and remaining time; without it, the player's match rank is reset to 0 and
            // the rules load from gc.
            if (flag)
            {
                matchOpponentContr.gameObject.SetActive(true);
                matchOpponentContr.MatchJson = matchJson_;

                matchRulesContr.gameObject.SetActive(false);

                heartContr.SetHeartInfo(vigor, reTime);
            }
            else
            {
                PlayerInfo.GetInstance().MatchRank = 0;
                matchRulesContr.gameObject.SetActive(true);
                matchRulesContr.Load(matchJson_.Get("gc"));

                matchOpponentContr.gameObject.SetActive(false);
            }
        }
        else
        {
            // With no current competition the rank is reset and the rules box is shown as it is,
            // without a Load call.
            bool hasRec = matchJson_.Get("hasReceived").GetBoolean();
            PlayerInfo.GetInstance().MatchRank = 0;

            infoBoxContr.SetReceivedBtn(hasRec);

            heartObj.SetActive(false);
            matchRulesContr.gameObject.SetActive(true);
        }
    }

    private void SetTitle()
    {
        string titleStr = matchJson_.Get("gc").Get("title").GetString();
        Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~" + titleLb);
        titleLb.text = string.Format(titleFormat_, titleStr);
    }

    /// <summary>
    /// On failure it shows the no-network tip and returns to the main panel, so successFun runs
    /// only after a good reply.
    /// </summary>
    private void SendSetMatchJson(NetCallbackFun.NetDelegate successFun = null)
    {
        SocketNetCommand socketNetCommand = new SocketNetCommand(
           (short)(SocketReqType.REQ_COMPETITION_INFO)
           , json =>
           {
               Debug.Log("获取赛事信息成功：" + MiniJson.JsonUtility.ToString(json));
               matchJson_ = json;

               successFun(json);
           }
           , json =>
           {
               Debug.Log("获取赛事信息失败：" + MiniJson.JsonUtility.ToString(json));
               TopTipController.Create(LanguageManager.GetInstance().GetText(LanguageBasicKey.tips_noNet.ToString()));

               RootIDCtrler.GoMainPanel();
           }
       );
        socketNetCommand.IsSendAgain = true;
        socketNetCommand.Add("gpId", PlayerInfo.GetInstance().GpId);
        SocketManager.GetInstance().Send(socketNetCommand);
    }
}

/*
 * Fills the competition rules view from a competition JSON: qualification, fee, time span, rule
 * text, reward lines and game types. Load copies the JSON, fills the labels, then adds the
 * registration handler. The registration button sends a fee request. On success it shows a toast
 * and asks the parent MatchPanel to refresh, and on failure it hands the status code and error to
 * NetSendFailManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MatchRulesContr : MonoBehaviour 
{
    public MatchPanel parPanel;

    public GameObject rulesObj;
    public UIScrollView scrollView;
    public UITable table;
    public UILabel qualificationLb;
    public BJLabel registrationFeeLb;
    public UILabel dateLb;
    public UILabel matchType;
    public UILabel rulesLb;
    public UILabel rewardLb;
    public UIButton registrationBtn;

    private MiniJson.JsonValue matchJson_;
    private string qualificFormat = "PK等级≤{0}级";

    public void Load(MiniJson.JsonValue json)
    {
        // 转为序列化数据，避免被修改
        matchJson_ = MiniJson.JsonUtility.ToObjectFromJS(MiniJson.JsonUtility.ToString(json));
        if (rulesObj != null)
        {
            rulesObj.SetActive(true);
        }
        Init();
    }

    private void Init()
    {
        SetRulesInfo();
        AddBtnEventListener();
    }

    // 设置赛事规则
    private void SetRulesInfo()
    {
        MiniJson.JsonValue awardStrs = matchJson_.Get("awardStrs");
        int restriction = matchJson_.Get("restriction").GetInt();
        string beginTime = matchJson_.Get("beginTime").GetString();
        string endTime = matchJson_.Get("endTime").GetString();
        int fees = matchJson_.Get("fees").GetInt();
        MiniJson.JsonValue gameTypes = matchJson_.Get("gameTypes");
        string rule = matchJson_.Get("rule").GetString();

        // 赛事资格、报名费、赛事时段
        qualificationLb.text = string.Format(qualificFormat, restriction);
        registrationFeeLb.text = fees + "/0|";
        dateLb.text = beginTime + " - " + endTime;

        // 赛事规则
        rulesLb.text = rule;

        //奖励
        string awardStr = string.Empty;
        // Each reward string becomes one line, and the last one also ends in a newline.
        for (int i = 0; i < awardStrs.GetLength(); i++)
        {
            awardStr += awardStrs.Get(i).GetString() + "\n";
        }
        rewardLb.text = awardStr;

        // 赛事类型
        string gameType = string.Empty;
        // Game type names are joined with a full-width comma. An empty entry adds no name but
        // still adds its separator, so ["a", "", "b"] gives A，，B.
        for (int i = 0; i < gameTypes.GetLength(); i++)
        {
            string typeStr = gameTypes.Get(i).GetString();
            if (typeStr != null && typeStr != string.Empty)
            {
                gameType += PKCreateGameManager.Instance().GetModelText(typeStr);
            }
            if (i != gameTypes.GetLength() - 1)
            {
                gameType += "，";
            }
        }
        matchType.text = gameType;

        if (scrollView != null)
        {
            // The coroutine is started by name. It resets the scroll position 0.1 seconds after
            // the labels are set.
            StartCoroutine("LastUpdate");
        }
    }

    private IEnumerator LastUpdate()
    {
        yield return new WaitForSeconds(0.1f);
        scrollView.ResetPosition();
    }
    // 注册按钮事件
    private void AddBtnEventListener()
    {
        // The registration button is optional. Views without one skip the handler.
        if (registrationBtn != null)
        { 
            EventDelegate.Add(registrationBtn.onClick, OnRegistrationBtn);
            registrationBtn.gameObject.SetActive(true);
        }       
    }

    private void OnRegistrationBtn()
    {
        SocketNetCommand sendpacket = new SocketNetCommand(NetProtocol.MATCH_FEES, (jd) =>
        {
            Debug.Log("报名成功：" + MiniJson.JsonUtility.ToString(jd));
            int fee = jd.Get("fee").GetInt();

            TopTipController.Create("扣除" + fee + "/0|，报名成功！");
            parPanel.RefreshInfo();
        }, (jd) =>
        {
            Debug.Log("报名失败：" + MiniJson.JsonUtility.ToString(jd));
            int sc = jd.Get("sc").GetInt();
            string er = jd.Get("er").GetString();
            NetSendFailManager.Instance().DisposeFailInfo(sc, er);
        });
        sendpacket.IsSendAgain = true;
        sendpacket.Add("gpId", PlayerInfo.GetInstance().GpId);
        SocketManager.GetInstance().Send(sendpacket);
    }
}

/*
 * Requests the player's opponents when the view starts and builds one grid unit per opponent from
 * the reply. The same reply stores the player's rank in PlayerInfo and feeds the info box's rank
 * and logs. MatchJson must be set before the units are built, because each unit's game types come
 * from its "gc" section, which the rules button also opens.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJson;

/// <summary>
/// 对象统一按照升序，或者降序
/// </summary>
public class MatchOpponentContr : MonoBehaviour
{
    private const string UNIT_NAME = "unit_";
    public MatchInfoBoxContr infoBoxContr;
    public GameObject unitObj;
    public UIScrollView scrollView;
    public UIGrid grid;
    public UIButton rulesBtn;

    private List<GameObject> unitObjsList_ = new List<GameObject>();
    //题库
    private JsonValue matchJson_ = null;

    public JsonValue MatchJson
    {
        set
        {
            // The rules handler reads matchJson_ when clicked, not when bound, so it sees the
            // latest assignment.
            matchJson_ = value;

            //比赛规则按钮
            EventDelegate.Add(rulesBtn.onClick,delegate(){MatchRulesPanel.Create(matchJson_.Get("gc"));});
        }
    }

    /// <summary>
    /// 加载
    /// </summary>
    void Start()
    {
        SetOpponentInfo();
    }

    /// <summary>
    /// 同对手配置
    /// </summary>
    public void SetOpponentInfo()
    {
        //向服务器请求对手信息等
        SendSeverGetOpponent(delegate(JsonValue json)
        {
            Init(json);
        });
    }

    /// <summary>
    /// 向服务器请求对手相关信息
    /// </summary>
    private void SendSeverGetOpponent(NetCallbackFun.NetDelegate successFun = null)
    {
        SocketNetCommand socketNetCommand = new SocketNetCommand(SocketCommand.QCS_GET_OPPONENT_INFO, delegate(JsonValue json)
        {
            Debug.Log("寻找对手成功：" + JsonUtility.ToString(json));
            successFun(json);
        },
        delegate(JsonValue json)
        {
            Debug.Log("寻找对手失败：" + JsonUtility.ToString(json));
        });

        socketNetCommand.IsSendAgain = true;
        socketNetCommand.Add("gpId",PlayerInfo.GetInstance().GpId);
        SocketManager.GetInstance().Send(socketNetCommand);
    }

    /// <summary>
    /// The rank is stored in PlayerInfo before SetMatchRank is called with no argument, because
    /// that call falls back to the stored value.
    /// </summary>
    private void Init(JsonValue json)
    {
        JsonValue unitJson = json.Get("opponents");
        JsonValue logJson = json.Get("logs");

        //存储自己的排名
        PlayerInfo.GetInstance().MatchRank = json.Get("rank").GetInt();

        /* 记录信息
         * 排名
         */
        infoBoxContr.SetMatchRank();

        //显示记录
        infoBoxContr.SetLog(logJson);

        //显示用户
        SetUnits(unitJson);
    }

    /// <summary>
    /// 设置用户单位
    /// </summary>
    /// <returns></returns>
    private void SetUnits(JsonValue json)
    {
        // Units from an earlier reply are destroyed so that a refresh replaces the list instead of
        // adding to it.
        foreach (GameObject unitObj in unitObjsList_)
        {
            DestroyImmediate(unitObj);
        }

        unitObjsList_.Clear();

        //填充数据
        for (int i = 0; i < json.GetLength(); i++)
        {
            JsonValue unitJson = json.Get(i);

            GameObject obj = NGUITools.AddChild(grid.gameObject, unitObj);
            obj.name = UNIT_NAME + i;
            unitObjsList_.Add(obj);

            MatchOpponentUnitContr unitContr = obj.GetComponent<MatchOpponentUnitContr>();
            obj.SetActive(true);

            unitContr.SetInfo(json.Get(i));
            // Each unit gets its own array built from gc.gameTypes, in the order the JSON lists
            // them.
            unitContr.MatchTypeArr = this.GetUnitMatchTypeArr();
        }

        // Layout runs once after all units are added, then the grid is kept inside the panel and
        // the scroll view returns to its start.
        grid.Reposition();
        grid.ConstrainWithinPanel();
        scrollView.ResetPosition();
    }

    /// <summary>
    /// 获取比赛类型
    /// </summary>
    /// <returns></returns>
    string[] GetUnitMatchTypeArr()
    {
        JsonValue matchConfigJson = matchJson_.Get("gc");
        JsonValue matchTypeJson = matchConfigJson.Get("gameTypes");

        // Sized from gameTypes, so three listed types give a three-element array of their strings.
        string[] matchTypeArr = new string[matchTypeJson.GetLength()];
        for (int i = 0; i < matchTypeJson.GetLength(); i++)
        {
            matchTypeArr[i] = matchTypeJson.Get(i).GetString();
        }
        return matchTypeArr;
    }
}

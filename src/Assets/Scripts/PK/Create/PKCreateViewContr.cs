/*
 * Runs the "create" tab. Init reads the record list and the creation cost, shows the cost, builds
 * one PKCreateUnitContr row per record, and wires the create button. OnCreate picks a random game
 * type, asks the server to charge coins and, only on success, records the pick in PlayerInfo and
 * plays a RanLookPanel scroll. When the scroll finishes, the game is created and
 * PKPanel.ACTIVE_TAB_NUM is set to 2 so the next PKPanel opens on this tab. A coin shortage offers
 * an ad instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJson;

public class PKCreateViewContr : MonoBehaviour
{
	public UIScrollView scrollView;
	public UIGrid grid;
    public PKCreateUnitContr contentsUnit;
    public BJLabel addCoinNum;
    public UILabel addStarNum;
    public UIButton creBtn;
    List<string> filterTypeList_;
    DialogBoxPanel boxPanel;

    /// <summary>
    /// Holds the position in pkTypeArr_, not in the filtered list, because RanLookPanel scrolls to
    /// it.
    /// </summary>
    int index_;             //所要生成PK的类型下标
    string gameType_;       //所要生成PK的类型

    List<GameObject> unitsObjList = new List<GameObject>();
    /// <summary>
    /// The default of 1 is kept when the server omits "coinCreate", because TryGetInt falls back to
    /// the current value.
    /// </summary>
    int coinCreate_ = 1;

    string[] pkTypeArr_ = { "FlyBird", "Mole", "Ballute" };
	const string UNIT_NAME = "unit_";


    /// <summary>
    /// Setting the cost also refreshes the cost label.
    /// </summary>
    public int CoinCreate {
        set { this.coinCreate_ = value; SetAddCoin(); }
    }

    public void Init(JsonValue json) {

        JsonValue ptList = json.Get("ptList");
        coinCreate_ = json.Get("coinCreate").TryGetInt(coinCreate_);
        SetAddCoin();
        SetUnits(ptList);
        EventDelegate.Add(creBtn.onClick, OnCreate);
    }

    /// <summary>
    /// DestroyImmediate removes the old rows at once, so grid.Reposition lays out only the new
    /// ones; deferred Destroy would leave them as children until the end of the frame. Rows are
    /// named unit_0, unit_1 and so on in JSON order.
    /// </summary>
    public void SetUnits(JsonValue json) {

        foreach (GameObject item in unitsObjList) {
            DestroyImmediate(item);
        }
        unitsObjList.Clear();

        for (int j = 0; j < json.GetLength(); j++) {
            GameObject contentUnit = NGUITools.AddChild(this.grid.gameObject, contentsUnit.gameObject);
            contentUnit.name = UNIT_NAME + j;
            unitsObjList.Add(contentUnit);
            PKCreateUnitContr unitContr = contentUnit.GetComponent<PKCreateUnitContr>();
            unitContr.SetInfo(json.Get(j));
            contentUnit.SetActive(true);
        }

        grid.Reposition();
        grid.ConstrainWithinPanel();
        scrollView.ResetPosition();
    }

    void SetAddCoin() {
        // A positive cost is shown after the label's "/0|" prefix. Zero or a negative cost shows
        // "免费" (free).
        if(coinCreate_ > 0) {
            addCoinNum.text = "/0|" + coinCreate_;
        }
        else {  //显示“免费”
            addCoinNum.text = "免费";
        }
    }

    /// <summary>
    /// Rebuilds the candidate list. If the last picked type has already come up more than once in a
    /// row, it is left out. Example: last type "Mole" with typeNum 2 leaves FlyBird and Ballute,
    /// while typeNum 1 keeps all three. So one type can be picked at most twice running.
    /// </summary>
    void FilterType() {
        filterTypeList_ = new List<string>();
        foreach (string item in pkTypeArr_) {
            filterTypeList_.Add(item);
        }

        //当前配置文件中只有一个类型，随机次数无数量上限
        if (pkTypeArr_.Length > 1) {
            LastRanTypeInfo lastTypeInfo = PlayerInfo.GetInstance().PKLastTypeInfo;
            Debug.Log("当前存储的类型信息：" + lastTypeInfo.typeStr + "    " + lastTypeInfo.typeNum);
            if (lastTypeInfo.typeNum > 1) {  //该类型已出现1次以上，则过滤掉该类型【从类型配置列表中寻找该类型】
                filterTypeList_ = new List<string>();
                foreach (string item in pkTypeArr_) {
                    if (item != lastTypeInfo.typeStr) {
                        Debug.Log("~~~~~~~~~~~~~~~~~~~~~未剔除的类型：" + item);
                        filterTypeList_.Add(item);
                    }
                }
            }
        }
    }

    public void OnCreate() {
        FilterType();
        // Random.Range with int arguments excludes the upper bound, so the index is always valid
        // for filterTypeList_.
        index_ = UnityEngine.Random.Range(0, filterTypeList_.Count);
        gameType_ = filterTypeList_[index_];
        //在配置列表中寻找 gameType_ 等于 filterTypeList_ 元素的下标
        for(int i = 0; i < pkTypeArr_.Length; i++) {
            string type = pkTypeArr_[i];
            if (type == gameType_) {
                index_ = i;
                break;
            }
        }

        Debug.Log("~~~~~~~~~~~~~~~~~~类型：" + gameType_ + "    索引：" + index_);

        CreatePK();
    }

    /// <summary>
    /// Only gpId is sent. The chosen type stays local until BeginGame runs after the charge
    /// succeeds.
    /// </summary>
    void CreatePK() {
        Debug.Log("创建游戏记录，扣除对应金币！");
        //金币数量变化
        SocketNetCommand command = new SocketNetCommand(NetProtocol.PK_CREATE_ROOM_COIN,
            new NetCallbackFun(BeginGame), new NetCallbackFun(ReqFail));
        command.IsSendAgain = true;
        command.Add("gpId", PlayerInfo.GetInstance().GpId);
        SocketManager.GetInstance().Send(command);
    }

    void BeginGame(JsonValue json) {
        Debug.Log("金币扣除成功：" + MiniJson.JsonUtility.ToString(json));
        //生成游戏
        ShowRandomType();
    }

    /// <summary>
    /// Reads the status code "sc" and message "er". NO_COIN opens the ad offer and returns; every
    /// other code is handed to NetSendFailManager.
    /// </summary>
    void ReqFail(JsonValue json) {
        int noticeCode = json.Get("sc").GetInt();
        string noticeStr = json.Get("er").GetString();
        if (noticeCode == NetSendFailManager.NO_COIN) {
            //观看广告增加金币
            PKCoinAdd.Instance().TipADAddCoin();
            return;
        }

        NetSendFailManager.Instance().DisposeFailInfo(noticeCode, noticeStr);
    }

    void ShowRandomType() {
        // The pick is recorded only after a successful charge, so failed attempts do not count
        // toward the repeat limit in FilterType.
        RecordTypeInfo(gameType_);
        RanLookPanel ranLook = RanLookPanel.Create();
        // The game is created only after the scroll animation reaches index_ and the look panel is
        // ended.
        ranLook.ScrollAtTarget(index_, () => {
            ranLook.GetComponent<UIComponent>().End();
            PKCreateGameManager.Instance().CreateGame(this.gameType_);
            PKPanel.ACTIVE_TAB_NUM = 2;
        });
    }

    /// <summary>
    /// Same type as last time: the count goes up. New type: the count restarts at 1. The result is
    /// assigned back to PlayerInfo so FilterType sees it next time.
    /// </summary>
    void RecordTypeInfo(string typeStr) {
        LastRanTypeInfo lastTypeInfo = PlayerInfo.GetInstance().PKLastTypeInfo;
        if (lastTypeInfo.typeStr == typeStr) {  //次数增加
            lastTypeInfo.typeNum++;
        }
        else {  //类型重置，次数为1
            lastTypeInfo.typeStr = typeStr;
            lastTypeInfo.typeNum = 1;
        }
        PlayerInfo.GetInstance().PKLastTypeInfo = lastTypeInfo;
        Debug.Log("游戏类型：" + lastTypeInfo.typeStr + "     次数：" + lastTypeInfo.typeNum);
    }
}

/*
 * Popup for a single bag item, created from a Resources prefab through Create and filled from the
 * matching BagCell. If the player holds the item, the button uses one and reports success.
 * Otherwise command 20012 asks the server for the price, and only its reply wires the button to
 * buy through command 20011. A successful buy takes the coin total from the server, decrements the
 * cell and reports success. Closing, by button or by an optional countdown, calls the fail
 * callback, and each exit path ends the UIComponent.
 */
using UnityEngine;
using System.Collections;
using MiniJson;

public class PropPanel : MonoBehaviour
{
    private static string PROP_PATH = "BaseUI/PropPanel";
    public UILabel lbTitle;
    public UILabel propCount;
    public UISprite propImg;
    public UILabel lbDec;
    public UIButton btn;
    public BJLabel lbBtn;
    public UIButton closeBtn;
    public UILabel remainTimeLb;
    private UIComponent component_;
    private static PropPanel instance_;
    private BagType curType_;
    private BagCell cell_;
    //用户的道具的使用时间
    private int time_;
    private int sc_;
    private int costCoin_;
    private int coin_;
    private UIEventListener.VoidDelegate successFunc_;
    private UIEventListener.VoidDelegate failFunc_;

    private int modelType_;
    private int remainTime_;
    /// <summary>
    /// 道具面板
    /// </summary>
    /// <param name="time">时间</param>
    /// <param name="curType">道具类型</param>
    /// <param name="successFunc">成功的回调</param>
    /// <param name="failFunc">失败的回调</param>
    /// <param name="modelType">游戏类型GameType标识(pk赛为1 冲关为0)</param>
    public static PropPanel Create(int time, BagType curType, UIEventListener.VoidDelegate successFunc, UIEventListener.VoidDelegate failFunc, int modelType = 0, int remainTime = 0)
    {
        // Create sets every field before Init, because Init reads curType_ and remainTime_
        // straight away.
        GameObject obj = (GameObject)Object.Instantiate(Resources.Load(PROP_PATH));
        PropPanel tmp = obj.GetComponent<PropPanel>();
        tmp.component_ = obj.GetComponent<UIComponent>();
        tmp.successFunc_ = successFunc;
        tmp.failFunc_ = failFunc;
        tmp.curType_ = curType;
        tmp.time_ = time;
        tmp.modelType_ = modelType;
        tmp.remainTime_ = remainTime;
        tmp.Init();
        return tmp;
    }

    void Init()
    {
        component_ = GetComponent<UIComponent>();
        EventDelegate.Add(closeBtn.onClick, new EventDelegate.Callback(EndFunc));

        cell_ = BagManager.GetInstance().GetBagCellByID(curType_);
        propCount.text = cell_.Num.ToString();
        propImg.spriteName = cell_.SpriteName;
        lbTitle.text = cell_.Name;
        lbDec.text = cell_.Desc;
        // With none held, the button gets no handler until ReqSuccess has the price.
        if (cell_.Num > 0)
        {
            lbBtn.text = LanguageManager.GetInstance().GetText(LanguageBagKey.prop_useProp.ToString());
            EventDelegate.Add(btn.onClick, new EventDelegate.Callback(OnClickBtnUseHandler));
        }
        else
        {
            ConectJumpWindow();
        }
        // The countdown is started by name, so the string must match the coroutine method.
        if (remainTime_ > 0)
        {
            StartCoroutine("RemainTimeClose");
            this.remainTimeLb.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 点击使用道具
    /// </summary>
    void OnClickBtnUseHandler()
    {
        // Uses one item from the bag, reports success and closes.
        cell_.DecNum(1);
        this.successFunc_(null);
        component_.End();
    }

    /// <summary>
    /// 点击购买道具
    /// </summary>
    void OnClickBtnBuyHandler()
    {
        ConnectState();
    }

    public void ConnectState()
    {
        // The server handles the purchase. The reply goes to LinkSuccess or LinkFail, and the fail
        // path passes the status code to NetSendFailManager.
        SocketNetCommand command = new SocketNetCommand(20011, new NetCallbackFun(LinkSuccess), new NetCallbackFun(LinkFail));
        command.IsSendAgain = true;
        command.Add("gpId", PlayerInfo.GetInstance().GpId);
        command.Add("time", time_);
        command.Add("type", (int)curType_);
        command.Add("gameType", this.modelType_);
        SocketManager.GetInstance().Send(command);
    }

    public void ConectJumpWindow()
    {
        SocketNetCommand command = new SocketNetCommand(20012, new NetCallbackFun(ReqSuccess), new NetCallbackFun(ReqFail));
        command.IsSendAgain = true;
        command.Add("gpId", PlayerInfo.GetInstance().GpId);
        command.Add("time", time_);
        command.Add("type", (int)curType_);
        SocketManager.GetInstance().Send(command);
    }

    void LinkSuccess(JsonValue json)
    {
        Debug.Log(MiniJson.JsonUtility.ToString(json));
        this.sc_ = json.Get("sc").GetInt();
        this.costCoin_ = json.Get("costCoin").GetInt();
        this.coin_ = json.Get("coin").GetInt();

        // The server's coin total replaces the local one instead of subtracting costCoin_ locally.
        PlayerInfo.GetInstance().Coin = coin_;
        cell_.DecNum(1);

        if (successFunc_ != null)
        {
            successFunc_(null);
        }
        component_.End();
    }

    void LinkFail(JsonValue json)
    {
        Debug.Log("------Cool mask");
        Debug.Log(MiniJson.JsonUtility.ToString(json));
        this.sc_ = json.Get("sc").GetInt();
        this.costCoin_ = json.Get("costCoin").GetInt();
        NetSendFailManager.Instance().DisposeFailInfo(this.sc_);
    }

    void ReqSuccess(JsonValue json)
    {
        this.sc_ = json.Get("sc").GetInt();
        this.costCoin_ = json.Get("propPrice").GetInt();

        // The localized buy text is a format string that receives the price.
        lbBtn.text = string.Format(LanguageManager.GetInstance().GetText(LanguageBagKey.prop_buyProp.ToString()), costCoin_);
        EventDelegate.Add(btn.onClick, new EventDelegate.Callback(OnClickBtnBuyHandler));
    }

    void ReqFail(JsonValue json)
    {
        this.sc_ = json.Get("sc").GetInt();
        NetSendFailManager.Instance().DisposeFailInfo(this.sc_, json.Get("er").GetString());
    }

    public int GetSc()
    {
        return this.sc_;
    }

    public int GetCostCoin()
    {
        return this.costCoin_;
    }

    /// <summary>
    /// Closing without using or buying reports failure to the caller.
    /// </summary>
    void EndFunc()
    {
        if (failFunc_ != null)
        {
            failFunc_(null);
        }
        component_.End();
    }
    private IEnumerator RemainTimeClose()
    {
        float curRunTime = remainTime_;
        // Example with remainTime 5: the label starts at 5 and the value drops by each frame's
        // deltaTime. Convert.ToInt32 rounds to nearest, so 4.6 shows 5. Once the value falls below
        // 0 the panel closes through EndFunc.
        while (curRunTime >= 0)
        {
            remainTime_ = System.Convert.ToInt32(curRunTime);
            SetRemainTime();
            yield return 0;
            curRunTime -= Time.deltaTime;
        }
        EndFunc();
    }
    private void SetRemainTime()
    {
        remainTimeLb.text = remainTime_ + "秒后自动关闭！";
    }
}

/*
 * Drives an ingot purchase in three steps that share state on one lazily created instance: a
 * server request (command 20028) creates an order, the returned order id goes to
 * PaymentSDK.Payment, and a successful payment triggers a follow-up server request.
 * GetAndSaveOrder leads to GetBuy(orderID) and then GetOrderState (20029). GetAnrdSaveOrder leads
 * to GetBuy(orderID, true) and then GetSMSOrderState (20052). The order methods store the pending
 * cost, count and related fields, and the payment and follow-up methods read them back. The order
 * id passes between the steps through PlayerInfo.StoreOrderID.
 */
using MiniJson;
using UnityEngine;

public class BuyIngotManager
{
    private static BuyIngotManager instance_ = null;
    /// <summary>
    /// Read once, when the single instance is constructed, so every request from this object
    /// carries the GpId held at that moment.
    /// </summary>
    private string gpid_ = PlayerInfo.GetInstance().GpId;
    /// <summary>
    /// Sent as the cost only by GetSMSOrderState, while the order request sends buyOrderCost_
    /// instead.
    /// </summary>
    private double buyOrderOriginalCost_;
    private double buyOrderCost_;
    private int buyOrderCount_;
    private int buyOrderAlias_;
    private string buyOrderDescription_ = string.Empty;
    private string buyOrderTime_ = string.Empty;
    private JsonValue iosBuyResultKey_;

    private BuyIngotManager()
    {

    }

    /// <summary>
    /// Creates the instance on the first call and returns that same one afterwards.
    /// </summary>
    public static BuyIngotManager Instance()
    {
        if (instance_ == null)
        {
            instance_ = new BuyIngotManager();
        }
        return instance_;
    }

    public void GetAndSaveOrder(int itemId, double cost, int count)
    {
        // Stored before the request so that GetBuy, run from the success callback, can read the
        // amount and count for this order.
        buyOrderCost_ = cost;
        buyOrderCount_ = count;
        SocketNetCommand stc = new SocketNetCommand((short)20028, //短信支付生成订单
         new NetCallbackFun((json) =>
         {
             Debug.Log("创建订单成功！" + JsonUtility.ToString(json));
             string oId = json.Get("orderId").GetString();
             // The order id is kept on PlayerInfo so the query after payment can send it back; it
             // is cleared only when that query succeeds.
             PlayerInfo.GetInstance().StoreOrderID = oId;
             GetBuy(oId);
         }
           ), new NetCallbackFun((json) =>
           {
               Debug.Log("创建订单失败！" + JsonUtility.ToString(json));
           }));
        stc.IsSendAgain = true;
        stc.Add("gpId", gpid_);
        stc.Add("itemId", itemId);
        stc.Add("itemCount", count);
        stc.Add("cost", cost);
        stc.Add("gameAlias", "idiom");
        stc.Add("type", PaymentSDK.Instance().PaymentType);
        SocketManager.GetInstance().Send(stc);
    }

    /// <summary>
    /// Same order request as GetAndSaveOrder, but it also stores alias, description and original
    /// cost for the SDK call and the SMS follow-up, and hands the order on to the two-argument
    /// GetBuy.
    /// </summary>
    public void GetAnrdSaveOrder(int itemId, double cost, int count, int alias, string description, double originalCost)
    {
        buyOrderCost_ = cost;
        buyOrderCount_ = count;
        buyOrderAlias_ = alias;
        buyOrderDescription_ = description;
        buyOrderOriginalCost_ = originalCost;
        SocketNetCommand stc = new SocketNetCommand((short)20028,  //短信支付生成订单
      new NetCallbackFun((json) =>
      {
          Debug.Log("创建订单成功！" + JsonUtility.ToString(json));
          string oId = json.Get("orderId").GetString();
          PlayerInfo.GetInstance().StoreOrderID = oId;
          GetBuy(oId,true);
      }
        ), new NetCallbackFun((json) =>
        {
            Debug.Log("创建订单失败！" + JsonUtility.ToString(json));
        }));
        stc.IsSendAgain = true;
        stc.Add("gpId", gpid_);
        stc.Add("itemId", itemId);
        stc.Add("itemCount", count);
        stc.Add("cost", cost);
        stc.Add("gameAlias", "idiom");
        stc.Add("type", PaymentSDK.Instance().PaymentType);
        SocketManager.GetInstance().Send(stc);
    }

    public void GetBuy(string orderID, bool IsAndSMS)
    {
        // The stored double cost is narrowed to float for the SDK call.
        float price = (float)buyOrderCost_;
        string name = PlayerInfo.GetInstance().Name;
        PaymentSDK.Instance().Payment(gpid_, name, orderID, price,
            buyOrderCount_, buyOrderAlias_, buyOrderDescription_,
            (json) =>
            {
                iosBuyResultKey_ = json;
                Debug.Log("支付成功！" + json);
                // The payment time, count and original cost must be set before GetSMSOrderState
                // adds them to its request; the fields are reset only after that call, so the
                // reset does not blank the request.
                buyOrderTime_ = System.DateTime.Now.ToString();
                GetSMSOrderState();
                buyOrderCost_ = 0;
                buyOrderCount_ = 0;
                buyOrderAlias_ = 0;
                buyOrderDescription_ = string.Empty;
                buyOrderOriginalCost_ = 0;
                // The sc value from the payment result goes to the shared failure handler together
                // with the success text; on payment failure -1 is passed instead.
                int sc = json.Get("sc").GetInt();
                NetSendFailManager.Instance().DisposeFailInfo(sc, LanguageManager.GetInstance().GetText(LanguageGameError.sdk_buy_success.ToString()));
            },
            (jsonStr) =>
            {
                Debug.Log("支付失败！" + jsonStr);
                NetSendFailManager.Instance().DisposeFailInfo(-1, LanguageManager.GetInstance().GetText(LanguageGameError.sdk_buy_fail.ToString()));
            });
    }

    /// <summary>
    /// Payment for the plain order path: alias 0 and an empty description go to the SDK, and
    /// success queries the order state instead of sending the SMS grant.
    /// </summary>
    public void GetBuy(string orderID)
    {
        float price = (float)buyOrderCost_;
        string name = PlayerInfo.GetInstance().Name;
        PaymentSDK.Instance().Payment(gpid_, name, orderID, price,
            buyOrderCount_, 0, string.Empty,
            (json) =>
            {
                iosBuyResultKey_ = json;
                Debug.Log("支付成功！" + json);
                GetOrderState();
                // Only cost and count are reset here, since this path never sets the other order
                // fields.
                buyOrderCost_ = 0;
                buyOrderCount_ = 0;
                int sc = json.Get("sc").GetInt();
                NetSendFailManager.Instance().DisposeFailInfo(sc, LanguageManager.GetInstance().GetText(LanguageGameError.sdk_buy_success.ToString()));
            },
            (jsonStr) =>
            {
                Debug.Log("支付失败！" + jsonStr);
                NetSendFailManager.Instance().DisposeFailInfo(-1, LanguageManager.GetInstance().GetText(LanguageGameError.sdk_buy_fail.ToString()));
            });
    }

    public void GetOrderState()
    {
        SocketNetCommand scmd = new SocketNetCommand((short)20029, new NetCallbackFun(
            (json) =>
            {
                Debug.Log("查询成功！" + JsonUtility.ToString(json));
                // Clearing the id on success marks the order as done; on failure it stays in
                // PlayerInfo.
                PlayerInfo.GetInstance().StoreOrderID = string.Empty;
            }),
            new NetCallbackFun(
            (json) =>
            {
                Debug.Log("查询失败" + JsonUtility.ToString(json));
            }));
        scmd.IsSendAgain = true;
        // Relies on StoreOrderID having been set by the order callback; if it is empty, an empty
        // id is sent.
        scmd.Add("orderId", PlayerInfo.GetInstance().StoreOrderID);
        SocketManager.GetInstance().Send(scmd);
    }

    public void GetSMSOrderState()
    {
        SocketNetCommand scmd = new SocketNetCommand((short)20052, new NetCallbackFun(
            (json) =>
            {
                Debug.Log("短信支付元宝发放成功！" + JsonUtility.ToString(json));
                PlayerInfo.GetInstance().StoreOrderID = string.Empty;
            }),
            new NetCallbackFun(
            (json) =>
            {
                Debug.Log("短信支付元宝发放失败！" + JsonUtility.ToString(json));
            }));
        scmd.IsSendAgain = true;
        scmd.Add("orderId", PlayerInfo.GetInstance().StoreOrderID);
        // Item id and type are fixed values rather than taken from the order, and cost is the
        // original cost rather than the amount charged.
        scmd.Add("itemId", 1000);
        scmd.Add("itemCount", buyOrderCount_);
        scmd.Add("cost", buyOrderOriginalCost_);
        scmd.Add("gameAlias", "idiom");
        scmd.Add("type", 4);
        scmd.Add("gmtPayment", buyOrderTime_);
        SocketManager.GetInstance().Send(scmd);
    }
}

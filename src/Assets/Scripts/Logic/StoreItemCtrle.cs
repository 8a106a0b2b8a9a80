using UnityEngine;

// One pack of the store: what it gives and its price after the discount (10 = none); its button orders it.
public class StoreItemCtrle : MonoBehaviour
{
    public UILabel countLb;
    public UILabel priceLb;
    public UIButton buyBtn;

    private StoreConfig config_;
    private double cost_;

    public void Init(StoreConfig config, float discount)
    {
        config_ = config;
        // The discount is in tenths, e.g. 6 at discount 8 gives 6*8/10 = 4.8, shown as "￥4.8".
        cost_ = System.Math.Round(config.IconSpend * discount / 10, 2); // to the fen: a float discount is not exact
        countLb.text = config.Description;
        priceLb.text = "￥" + cost_;
        EventDelegate.Add(buyBtn.onClick, OnBuy);
    }

    void OnBuy()
    {
        // SMS builds use a different order call that also sends alias, description and the
        // undiscounted price.
        if (BuildSDKType.Instance().IsSMS)
        {
            BuyIngotManager.Instance().GetAnrdSaveOrder(config_.ID, cost_, config_.IconCount, config_.Alias, config_.Description, config_.IconSpend);
        }
        else
        {
            BuyIngotManager.Instance().GetAndSaveOrder(config_.ID, cost_, config_.IconCount);
        }
    }
}

/*
 * Builds the store panel and applies a server-side discount. Start wires the close button, clones
 * preItem once per store config using the default discount of 10, and then sends request 20025. A
 * successful reply sets discount_, shows the title with a countdown and re-initialises every item
 * with the new discount. RefreshItems assumes itemsList_ matches GetStoreData().Values in order
 * and is at least as long, as InitGUI builds it.
 */
using System;
using System.Collections.Generic;
using MiniJson;
using UnityEngine;

public class StoreController : MonoBehaviour
{
    public GameObject discountTipObj;
    public UILabel discountTitle;
    public UILabel discountTime;
    public GameObject preItem;
    public UITable tabel;
    public UIButton btnClose;

    private static string GUI_STORE_PATH = "GUI/StorePanel";
    private static int GOODS_MAX_NUM = 4;
    private int secondTime_;
    private int discountTime_;
    private UIComponent uiComponent_;
    private List<StoreItemCtrle> itemsList_ = new List<StoreItemCtrle>();
    /// <summary>
    /// Default discount given to items until the server reply replaces it.
    /// </summary>
    private float discount_ = 10;

    public static StoreController Create()
    {
        GameObject g = (GameObject)Instantiate(Resources.Load(GUI_STORE_PATH));
        StoreController storeControl = g.GetComponent<StoreController>();
        return storeControl;
    }

    void SendGetSaleInfo()
    {
        LoginType sdktype = BuildSDKType.Instance().SDKType;
        SocketNetCommand stc = new SocketNetCommand((short)20025,
            (json) =>
            {
                Debug.Log("折扣信息获取成功：" + JsonUtility.ToString(json));
                string title = json.Get("title").GetString();
                int time = json.Get("remainTimes").GetInt();
                JsonValue js = json.Get("discount");
                // When the discount field is null, the previous value (10 by default) stays in
                // use.
                if (!js.IsNull() && js != null) discount_ = (float)js.GetDouble();
                SetDiscountTitle(title, time);
                RefreshItems();
            },
            (json) =>
            {
                Debug.Log("折扣信息获取失败：" + JsonUtility.ToString(json));
            });
        stc.IsSendAgain = true;
        stc.Add("gpId", PlayerInfo.GetInstance().GpId);
        stc.Add("platform", "Android");
        stc.Add("market", sdktype.ToString());
        SocketManager.GetInstance().Send(stc);
    }

    private void SetDiscountTitle(string title, int time)
    {
        discountTitle.text = title;
        this.discountTime_ = time;
        StartCoroutine(DiscountRunTime());
        discountTipObj.SetActive(true);
    }

    void RefreshItems()
    {
        int index = 0;
        foreach (StoreConfig config in StoreManager.GetInstance().GetStoreData().Values)
        {
            // Indexes itemsList_ by enumeration position, so store data with more entries than
            // InitGUI built items for would run past the list.
            StoreItemCtrle gct = itemsList_[index];
            gct.Init(config, discount_);
            index++;
        }
    }

    void Start()
    {
        this.Init();
        this.InitGUI();
        this.SendGetSaleInfo();
    }

    public void SetSuspendComponent(UIComponent uiComponent)
    {
        this.uiComponent_ = uiComponent;
    }

    private void Init()
    {
        EventDelegate.Add(this.btnClose.onClick, new EventDelegate.Callback(this.OnEnd));
    }

    private void InitGUI()
    {
        // The template is active while it is cloned so the copies start active, then it is hidden
        // again so only the copies show.
        preItem.SetActive(true);
        int index = 0;
        foreach (StoreConfig config in StoreManager.GetInstance().GetStoreData().Values)
        {
            GameObject gobj = NGUITools.AddChild(tabel.gameObject, preItem);
            // The enumeration index is appended to each clone's name, so the second clone gets a 1
            // suffix.
            gobj.name = gobj.name + index;
            index++;
            StoreItemCtrle gct = gobj.GetComponent<StoreItemCtrle>();
            gct.Init(config, discount_);
            itemsList_.Add(gct);
        }
        preItem.SetActive(false);
        tabel.repositionNow = true;
    }

    private void SetDiscountTime()
    {
        // The remaining seconds become days, hours, minutes and seconds; leading zero units are
        // dropped but seconds always show. For example, 3605 seconds shows 1时0分5秒 with each unit
        // wrapped in NGUI colour markup, and 45 seconds shows only 45秒.
        TimeSpan ts = new TimeSpan(0, 0, discountTime_);
        string str = "[2CA50F]{0}[-]";
        string day = ts.Days + (string.Format(str, "天")) ;
        string hour = ts.Hours  + (string.Format(str, "时"));
        string minute = ts.Minutes  + (string.Format(str, "分"));
        string second = ts.Seconds + (string.Format(str, "秒"));
        if (ts.Days <= 0)
        {
            day = string.Empty;
            if (ts.Hours <= 0)
            {
                hour = string.Empty;
                if (ts.Minutes <= 0)
                {
                    minute = string.Empty;
                }
            }
        }
        discountTime.text = day + hour + minute + second;
    }

    private System.Collections.IEnumerator DiscountRunTime()
    {
        double curRunTime = discountTime_;
        while (curRunTime >= 0)
        {
            // The rounded remainder is written back to discountTime_ each frame for
            // SetDiscountTime to format; the tip is hidden once the remainder falls below zero.
            discountTime_ = System.Convert.ToInt32(curRunTime);
            SetDiscountTime();
            yield return 0;
            curRunTime -= Time.deltaTime;
        }
        discountTipObj.SetActive(false);
    }

    private void OnEnd()
    {
        // Resumes the component this panel suspended, if one was set, before ending the panel's
        // own component.
        if (this.uiComponent_ != null)
        {
            this.uiComponent_.Suspend(false);
        }
        GetComponent<UIComponent>().End();
    }
}

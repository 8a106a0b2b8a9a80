/*
 * Shows a novice discount offer: on Start it asks the server for the discount state, and if the
 * reply's flag is true it wires the button, shows the offer and starts a coroutine that counts the
 * server's remaining seconds down every frame, rewriting the label until time runs out and the
 * offer is hidden again. Clicking the offer suspends the current game panel, if there is one, and
 * opens the store over it.
 */
using UnityEngine;
using System.Collections;
using System;

public class NewSaleShowContr : MonoBehaviour
{
    public GameObject noviceDiscountObj;            // 新手折扣物品
    public UIButton noviceDiscountBtn;              // 新手折扣按钮
    public UILabel discountTime;                    // 新手折扣剩余时间

    private int discountTime_;
    static NetCallbackFun.NetDelegate ok;

	// Use this for initialization
	void Start ()
    {
        

        // 新手折扣（当剩余时间没到的时候，每次进入游戏会调这个协议来获取剩余时间）
        Init();
	}

    private void Init()
    {
        SocketNetCommand cmd = new SocketNetCommand(NetProtocol.STORE_NOVICE_DISCOUNT, (json) =>
        {
            Debug.Log("新手折扣查询成功：" + MiniJson.JsonUtility.ToString(json));
            // The offer object, button listener and countdown are set up only when flag is true; a
            // false flag leaves everything as it is.
            bool flag = json.Get("flag").GetBoolean();

            // false代表没有折扣版面，true代表有折扣版面
            if (flag)
            {
                //按钮监听
                EventDelegate.Add(noviceDiscountBtn.onClick, OnDiscountBtnClickHandler);
                noviceDiscountObj.SetActive(flag);
                // 剩余时间
                discountTime_ = json.Get("remainTime").GetInt();
                
                StartCoroutine(DiscountRunTime());
            }
        }, (json) =>
        {
            Debug.Log("新手折扣查询失败：" + MiniJson.JsonUtility.ToString(json));
        });

        cmd.IsSendAgain = false;

        // The request identifies the player by the gpId from PlayerInfo.
        cmd.Add("gpId", PlayerInfo.GetInstance().GpId);
        SocketManager.GetInstance().Send(cmd);
    }

    // 按钮监听
    void OnDiscountBtnClickHandler()
    {
        UIComponent gamePanel = LevelManager.GetInstance().CurGamePanel;
        if (gamePanel != null)
        {
            gamePanel.Suspend(true);
        }

        // 创建商店面板
        StoreController.Create().SetSuspendComponent(gamePanel);
    }

    // 显示时间
    void SetDiscountTime()
    {
        // Larger units are dropped only while every larger unit is also zero, and seconds always
        // show; for example 3725 seconds gives "1h:2m:5s" and 45 gives "45s". This method
        // activates the label only when less than a day remains.
        System.TimeSpan ts = new TimeSpan(0, 0, discountTime_);
        string days = ts.Days + "d:";
        string hours = ts.Hours + "h:";
        string minutes = ts.Minutes + "m:";
        string seconds = ts.Seconds + "s";

        if (ts.Days <= 0)
        {
            discountTime.gameObject.SetActive(true);
            days = string.Empty;

            if (ts.Hours <= 0)
            {
                hours = string.Empty;

                if (ts.Minutes <= 0)
                {
                    minutes = string.Empty;
                }
            }
        }

        discountTime.text = days + hours + minutes + seconds;
    }

    // 剩余时间
    IEnumerator DiscountRunTime()
    {
        // The countdown runs on a float so each frame's deltaTime can be subtracted;
        // Convert.ToInt32 rounds it to whole seconds for display, and the loop ends once the value
        // drops below zero.
        float curRunTime = discountTime_;
        while (curRunTime >= 0f)
        {
            discountTime_ = Convert.ToInt32(curRunTime);

            SetDiscountTime();
            yield return 0;
            curRunTime -= Time.deltaTime;
        }

        noviceDiscountObj.SetActive(false);
    }
}

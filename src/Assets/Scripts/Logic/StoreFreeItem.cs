/*
 * Shows one free-coin claim slot: a countdown label while secondTime_ is above zero, otherwise the
 * draw button. SetInfo stores the ad type and starts the countdown. Pressing draw sends a coin
 * request carrying that ad type and starts an ad one second later, whatever the reply. On success
 * the reply's remaining times go to the parent view, any coins gained are announced and the
 * countdown restarts.
 */
using System;
using System.Collections.Generic;
using MiniJson;
using UnityEngine;

public class StoreFreeItem : MonoBehaviour
{
    public UIButton drawBtn;
    public UILabel timeLb;
    public StoreFreeView parContr;

    int secondTime_;
    string adType_ = string.Empty;

    public int SecondTime
    {
        // Setting the seconds redraws at once but does not start a countdown; SetInfo or a
        // successful draw starts one.
        set
        {
            this.secondTime_ = value;
            SetTime();
        }
    }

    public string AdType
    {
        set
        {
            this.adType_ = value;
        }
    }

    public void SetInfo(string adType)
    {
        this.adType_ = adType;
        SetTime();
        StartCoroutine(RunTime());
    }

    public void OnDrawBtn()
    {
        SendServerCoin();
    }

    void SendServerCoin()
    {
        SocketNetCommand scmd = new SocketNetCommand(NetProtocol.STORE_EARN_COIN, new NetCallbackFun(
         (json) =>
         {
             Debug.Log("领取随机元宝:" + JsonUtility.ToString(json));
             JsonValue times = json.Get("remainTimes");
             parContr.SetItemInfo(times);
             int coin = json.Get("addCoin").GetInt();
             // The tip and gold panel appear only when coins were actually added.
             if (coin > 0)
             {
                 TopTipController.Create(string.Format(LanguageManager.GetInstance().GetText(LanguageBasicKey.dialog_tip_addCoin_format.ToString()),coin));
                 ShowGoldPanel.Create();
             }
             SetTime();
             StartCoroutine(RunTime());
         }),
         new NetCallbackFun(
          (json) =>
          {
              Debug.Log("领取随机元宝失败" + JsonUtility.ToString(json));
          }));
        scmd.IsSendAgain = true;
        scmd.Add("gpid", PlayerInfo.GetInstance().GpId);
        scmd.Add("type", 0);
        scmd.Add("adType", adType_);
        SocketManager.GetInstance().Send(scmd);
        StartCoroutine(ShowAD());
    }

    private void SetTime()
    {
        if (secondTime_ == 0)
        {
            timeLb.gameObject.SetActive(false);
            drawBtn.gameObject.SetActive(true);
        }
        else
        {
            // Splits the seconds into minutes and seconds and omits minutes when they are zero:
            // 125 shows 2m:5s and 45 shows 45s.
            int minutes = secondTime_ / 60;
            int seconds = secondTime_ % 60;
            string minStr = minutes > 0 ? (minutes + "m:") : string.Empty;
            string secStr = seconds + "s";
            timeLb.text = minStr + secStr;
            timeLb.gameObject.SetActive(true);
            drawBtn.gameObject.SetActive(false);
        }
    }

    private System.Collections.IEnumerator RunTime()
    {
        float curRunTime = secondTime_;
        while (curRunTime >= 0)
        {
            // The rounded remainder is written back each frame; near the end it reaches 0, which
            // SetTime shows as the draw button.
            secondTime_ = Convert.ToInt32(curRunTime);
            SetTime();
            yield return 0;
            curRunTime -= Time.deltaTime;
        }
        // The draw button is shown again after the loop in every case.
        drawBtn.gameObject.SetActive(true);
    }

    private System.Collections.IEnumerator ShowAD()
    {
        // Waits one second after the request is sent, then shows an ad through AdSDK.
        yield return new WaitForSeconds(1.0f);
        switch (this.adType_) {
            case "cover":
                AdSDK.Instance().ShowCoverAD(1);
                break;
            case "video":
                AdSDK.Instance().ShowCoverAD(1);
                break;
            default:
                AdSDK.Instance().ShowCoverAD(1);
                break;
        }
    }
}

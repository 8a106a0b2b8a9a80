/*
 * Keeps a match session alive by sending a heartbeat with both players' ids and ranks at the start
 * and then every ten seconds. When a heartbeat fails, the loop stops, the game-stop delegate is
 * called with true and a disconnect dialog leads back to the main panel. The pause and focus
 * callbacks send an extra heartbeat when the app regains the foreground during a session.
 */
using UnityEngine;
using System.Collections;
using MiniJson;

public class MatchHeartbeatManager : MonoBehaviour
{
    private string gpId_;
    private int rank_;
    private string bGpId_;
    private int bRank_;
    private FunDelegate.BoolDelegate gameStopDel_;

    private bool bTip = true;
    private bool bBeating_ = false;

    /// <summary>
    /// 开始心跳
    /// </summary>
    /// <param name="gpId"></param>
    /// <param name="rank"></param>
    /// <param name="bGpId"></param>
    /// <param name="bRank"></param>
    public void StartHeartbeat(string gpId,int rank,string bGpId,int bRank,FunDelegate.BoolDelegate stopDel)
    {
        gpId_ = gpId;
        rank_ = rank;
        bGpId_ = bGpId;
        bRank_ = bRank;
        gameStopDel_ = stopDel;
        // Set so the pause and focus handlers know a session is active; StopHeartbeat clears it.
        bBeating_ = true;

        // The first heartbeat goes out at once; the loop waits ten seconds before each later one.
        SendHeartbeat();
        StartCoroutine("Heartbeat");
    }

    /// <summary>
    /// 停止心跳
    /// </summary>
    public void StopHeartbeat()
    {
        bBeating_ = false;
        StopCoroutine("Heartbeat");
    }

    /// <summary>
    /// 心跳函数
    /// </summary>
    /// <returns></returns>
    private IEnumerator Heartbeat()
    {
        while (true)
        {
            yield return new WaitForSeconds(10);
            SendHeartbeat();
        }
    }

    /// <summary>
    /// 断开连接的界面(稍微等下，不然会跟俩分钟通讯延时显示的页面冲突)
    /// </summary>
    /// <returns></returns>
    private IEnumerator DialogWaiting()
    {
        // Cleared before the wait so further failures within the half second don't queue a second
        // dialog; nothing shown here sets it back.
        bTip = false;
        yield return new WaitForSeconds(0.5f);
        DialogBoxPanel.Create("好像掉线咯~\n\n保持一个良好的网络就不会出现这种问题啦~","我知道啦",
            delegate
            {
                RootIDCtrler.GoMainPanel();
            },
            delegate
            {
                RootIDCtrler.GoMainPanel();
            });
    }

    /// <summary>
    /// 发送心跳
    /// </summary>
    private void SendHeartbeat()
    {
        SocketNetCommand socketNetCommand = new SocketNetCommand(SocketCommand.HEART_BEAT, delegate(JsonValue json)
        {
            Debug.Log("心跳包连接成功！");
        },
        delegate(JsonValue json)
        {
            // Stops the periodic loop so a lost connection does not keep producing failures.
            this.StopCoroutine("Heartbeat");
            Debug.Log("心跳包连接超时！" + JsonUtility.ToString(json));

            if (gameStopDel_ != null)
            {
                gameStopDel_(true);
            }

            if (bTip)
            {
                StartCoroutine("DialogWaiting");
            }
        });

        // No loading layer, so periodic heartbeats don't block the screen.
        socketNetCommand.OpenLoadLayer = false;
        socketNetCommand.IsSendAgain = true;
        socketNetCommand.Add("gpId", gpId_);
        socketNetCommand.Add("rank", rank_);
        socketNetCommand.Add("beGpId", bGpId_);
        socketNetCommand.Add("beRank", bRank_);
        SocketManager.GetInstance().Send(socketNetCommand);
    }

    /// <summary>
    /// Both flags are reset on enable, and each callback flips its flag on every call: with
    /// isPause_ starting true, the first pause callback sets it false and the second sets it true
    /// and sends a heartbeat, while the first focus callback sets isFocus_ true and sends one.
    /// </summary>
    private bool isPause_ = true;
    private bool isFocus_ = false;
    void OnEnable()
    {
        isPause_ = true;
        isFocus_ = false;
    }

    void OnApplicationPause()
    {
        Debug.Log("OnApplicationPause  " + isPause_);

        //能获取焦点的时候
        isPause_ = !isPause_;
        if (bBeating_ && isPause_)
        {
            Debug.Log("~~~~~~~~~~~~~~~~~~~~~~获取焦点！");
            SendHeartbeat();
        }
    }

    void OnApplicationFocus()
    {
        Debug.Log("OnApplicationFocus  " + isFocus_);

        isFocus_ = !isFocus_;
        if (bBeating_ && isFocus_)
        {
            Debug.Log("!!!!!!!!!!!!!!!!!!!!");
            SendHeartbeat();
        }
        else
        {
            Debug.Log("-------------------");
        }
    }
}

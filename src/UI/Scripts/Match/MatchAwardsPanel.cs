/*
 * Shows a match award result and, for physical prizes, a contact form that the player fills in and
 * submits. Create instantiates the prefab and hands it the award JSON and a callback before Init
 * fills the labels and wires the buttons. For non-physical prizes the callback fires at once with
 * the award JSON. Otherwise one request fetches any saved contact details, and a confirmed submit
 * sends the form with the same command. Both requests share SendTouchSuccess and SendTouchFail,
 * which branch on sendType_; a successful submit passes the server reply to the callback and ends
 * the panel.
 */
using UnityEngine;
using MiniJson;

public class MatchAwardsPanel : MonoBehaviour
{
    public UILabel awaNameLb;
    public UILabel awaSayLb;
    public UILabel awaRankLb;
    public UILabel awaContentsLb;
    public UIButton awaShareBtn;

    public UIInput tocCityIp;
    public UILabel tocCityLb;
    public UIInput tocNameIp;
    public UILabel tocNameLb;
    public UIInput tocPhoneIp;
    public UILabel tocPhoneLb;
    public UIInput tocQQIp;
    public UILabel tocQQLb;
    public UIInput tocAddressIp;
    public UILabel tocAddressLb;
    public UILabel tipsLb;
    public UIButton submitBtn;
    public UIGrid grid;

    public GameObject touchInfoObj;
    public UIButton closeBtn;


    /// <summary>
    /// Formatted with the award title in SetAwardsInfo; awaRankStr likewise takes the rank, so rank
    /// 3 gives "第3名".
    /// </summary>
    private string awaSayStr = "恭喜你在{0}成语争霸赛中荣获";
    private string awaRankStr = "第{0}名";

    private JsonValue infoJson_ = null;
    private JsonValue stateJson_ = null;
    /// <summary>
    /// Receives infoJson_ at once for non-physical prizes, or the submit reply after a successful
    /// send.
    /// </summary>
    private FunDelegate.JsonDelegate submitCallFun_ = null;
    /// <summary>
    /// Stays -1 until SetAwardsInfo reads it, and is only sent with a submit (type 1).
    /// </summary>
    private int competitionId_ = -1;
    private UIComponent component_ = null;
    private DialogBoxPanel dialogBox_ = null;

    //透视信息内容
    private string cityStr_ = string.Empty;
    private string nameStr_ = string.Empty;
    private string phoneStr_ = string.Empty;
    private string qqStr_ = string.Empty;
    private string addressStr_ = string.Empty;
    private string tipsStr_ = string.Empty;

    /* 透视信息提交的发送类型：
     * 0：获取透视信息
     * 1：发送透视信息
     */
    private int sendType_ = 0;

    //唯一生成路径
    static string GUI_PATH= "Match/MatchAwardsPanel";

    public static MatchAwardsPanel Create(JsonValue json,FunDelegate.JsonDelegate submitCallFun)
    {
        // Loads the prefab at GUI_PATH from Resources and clones it; the clone must carry a
        // MatchAwardsPanel component for the next line to work.
        GameObject obj = (GameObject)(GameObject.Instantiate(Resources.Load(GUI_PATH)));

        MatchAwardsPanel panel = obj.GetComponent<MatchAwardsPanel>();
        // Both fields are set before Init, which reads them while filling the panel and deciding
        // whether the form is needed.
        panel.infoJson_ = json;
        panel.submitCallFun_ = submitCallFun;
        panel.Init();

        return panel;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        // Fetched first because the close button and a successful submit both call its End.
        component_ = GetComponent<UIComponent>();

        SetBtnEvent();
        SetAwardsInfo();
        SetTouchInfo();

        //更新UIGrid
        grid.Reposition();
        // Run after the contact section may have been hidden, so the grid lays out only the
        // children still shown.
        grid.ConstrainWithinPanel();
    }

    /// <summary>
    /// 设置按钮的点击事件
    /// </summary>
    private void SetBtnEvent()
    {
        //分享按钮
        EventDelegate.Add(awaShareBtn.onClick,OnShareBtnClick);

        //关闭按钮
        EventDelegate.Add(closeBtn.onClick,component_.End);

    }


    /// <summary>
    /// 设置获奖信息
    /// </summary>
    private void SetAwardsInfo()
    {
        // Without award JSON the labels keep their prefab text and competitionId_ stays -1.
        if (infoJson_ == null)
            return;
        //比赛ID
        competitionId_ = infoJson_.Get("competitionId").GetInt();

        //获取名次
        string title = infoJson_.Get("title").GetString();
        int rank = infoJson_.Get("rank").GetInt();

        awaNameLb.text = PlayerInfo.GetInstance().Name;
        awaSayLb.text = string.Format(awaSayStr,title);
        awaRankLb.text = string.Format(awaRankStr,rank);

        //获取奖励内容
        string aContentsStr = infoJson_.Get("award").GetString();
        Debug.Log(aContentsStr+ "~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        // The award list arrives comma-separated and is shown one item per line, so "A,B" becomes
        // "A\nB".
        aContentsStr = aContentsStr.Replace(",", "\n");
        Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~" + aContentsStr);
        awaContentsLb.text = aContentsStr;
    }

    /// <summary>
    /// 设置透视信息
    /// </summary>
    private void SetTouchInfo()
    {
        if (infoJson_ == null)
            return;

        //是否是实物,是的话，才发送信息生成透视信息
        bool isMatter = infoJson_.Get("isMatter").GetBoolean();
        // Non-physical prizes need no delivery details: the form is hidden and the callback gets
        // the award JSON itself, so the caller can update its button state without a server round
        // trip.
        if (isMatter == false)
        {
            touchInfoObj.SetActive(false);
            if (submitCallFun_ != null)
                submitCallFun_(infoJson_);

            return;
        }

        // Fetches any saved details to prefill the form; the submit button is bound only on this
        // path.
        SendTouchInfo(0);

        //绑定提交按钮点击事件
        EventDelegate.Add(submitBtn.onClick,SubmitTouchInfo);
    }

    /// <summary>
    /// 透视信息填写完毕，点击提交
    /// </summary>
    private void SubmitTouchInfo()
    {
        // Nothing is sent until the player confirms; both buttons close the dialog, and only
        // confirm sends type 1.
        dialogBox_ = DialogBoxPanel.Create("确认信息,并提交?", "确认提交",
            delegate
            {
                if(dialogBox_ != null)
                   dialogBox_.CloseBoxPanel();

                SendTouchInfo(1);
            },
            delegate
            {
                if (dialogBox_ != null)
                    dialogBox_.CloseBoxPanel();
            });
    }

    /// <summary>
    /// 进行网络通讯动作
    /// </summary>
    /// <param name="sendType"></param>
    private void SendTouchInfo(int sendType)
    {
        // Kept in a field because the shared success and failure callbacks read it when the reply
        // arrives to tell a fetch from a submit.
        sendType_ = sendType;

        SocketNetCommand socketNetCommand = new SocketNetCommand(SocketCommand.QCS_GET_AWARDS_PERSPECTIVE, new NetCallbackFun(SendTouchSuccess), new NetCallbackFun(SendTouchFail));
        socketNetCommand.IsSendAgain = true;
        socketNetCommand.Add("gpId", PlayerInfo.GetInstance().GpId);

        // A fetch sends only gpId and type; a submit also sends the current input values and the
        // competition id.
        if(sendType_ ==1)
        {
          socketNetCommand.Add("name",tocNameIp.value);
          socketNetCommand.Add("phone",tocPhoneIp.value);
          socketNetCommand.Add("qq", tocQQIp.value);
          socketNetCommand.Add("city", tocCityIp.value);
          socketNetCommand.Add("address", tocAddressIp.value);

          socketNetCommand.Add("competitionId", competitionId_);
        }
        socketNetCommand.Add("type",sendType_);
        SocketManager.GetInstance().Send(socketNetCommand);
    }

    /// <summary>
    /// 网络通讯发送成功
    /// </summary>
    /// <param name="json"></param>
    void SendTouchSuccess(JsonValue json)
    {

        // Type 0 reply: copies the saved details into the cached strings and the inputs, and shows
        // the server's hint text.
        if (sendType_ == 0)
        {
            Debug.Log("获取领奖信息成功：" + JsonUtility.ToString(json));
            nameStr_ = json.Get("name").GetString();
            phoneStr_ = json.Get("phone").GetString();
            qqStr_ = json.Get("qq").GetString();
            cityStr_ = json.Get("city").GetString();
            addressStr_ = json.Get("address").GetString();
            tipsStr_ = json.Get("hintInfo").GetString();
           
            tocNameIp.value = nameStr_;
            tocPhoneIp.value = phoneStr_;
            tocQQIp.value = qqStr_;
            tocCityIp.value = cityStr_;
            tocAddressIp.value = addressStr_;
            tipsLb.text = tipsStr_;
        }
        else
        {
            // Type 1 reply: the caller's callback gets the server reply (MatchInfoBoxContr reads
            // isReceived from it), then the panel ends and a success tip shows.
            if (submitCallFun_ != null)
                submitCallFun_(json);

            component_.End();
            WeakTipController.Create("信息提交成功！");
        }
    }

    /// <summary>
    /// 网络通讯发送失败
    /// </summary>
    /// <param name="json"></param>
    void SendTouchFail(JsonValue json)
    {
        Debug.Log("获取领奖信息失败：" + JsonUtility.ToString(json));

        // A failed fetch is only logged, leaving the form as the prefab set it; a failed submit
        // shows a tip and keeps the panel open with the submit button still bound.
        if (sendType_ == 0)
        {
            Debug.Log("获取领奖信息失败：" + JsonUtility.ToString(json));
        }
        else
        {
            WeakTipController.Create("信息提交失败！");
        }
    }

    /// <summary>
    /// 点击【分享】回调函数
    /// </summary>
    private void OnShareBtnClick()
    {
        SharePanel.Create("");
    }
}

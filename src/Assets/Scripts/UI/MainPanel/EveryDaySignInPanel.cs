using UnityEngine;
using MiniJson;

// Daily sign-in, asked by the hub once its buttons show: once a day the server signs the player in (20008)
// and the panel shows the coins it gave.
[RequireComponent(typeof(UIComponent))]
public class EveryDaySignInPanel : MonoBehaviour
{
    public UILabel coinLabel;
    public UIButton closeBtn;

    public static void OnRequest()
    {
        if (PlayerInfo.GetInstance().IsTodaySignIn)
        {
            return;
        }
        SocketNetCommand cmd = new SocketNetCommand(NetProtocol.ON_SIGNIN, (JsonValue json) =>
        {
            PlayerInfo.GetInstance().SignInJsonObject = json.Get("signInJsonObject");
            PlayerInfo.GetInstance().Save();
            GameObject obj = (GameObject)Instantiate(Resources.Load("GUI/EveryDaySignInPanel"));
            EveryDaySignInPanel panel = obj.GetComponent<EveryDaySignInPanel>();
            panel.coinLabel.text = "+" + json.Get("addCoin").GetInt();
            EventDelegate.Add(panel.closeBtn.onClick, obj.GetComponent<UIComponent>().End);
        });
        cmd.IsSendAgain = false;
        SocketManager.GetInstance().Send(cmd);
    }
}

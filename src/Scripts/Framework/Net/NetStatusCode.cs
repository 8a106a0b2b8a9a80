/*
 * Integer values of the server's "sc" status field. SocketNetCommand registers its success
 * callback on SUCCESS, network failures are reported as NET_ERROR, and UseSign listens for
 * DATA_IS_NEW.
 */
using UnityEngine;

public class NetStatusCode
{
    public const int NET_ERROR = -2000; // 网络断开
    public const int SUCCESS = 0; // 成功
    public const int UNKNOW_ERROR = -1; // 未知错误
    public const int PARAM_ERROR = -2; // 请求参数错误
    public const int LOGIN_IN_OTHER_PLACE = -3; // 帐号在别处登录
    public const int FORCE_RELOGIN = -4; // 强制重连
    public const int NOT_ENOUGH_MONEY = 1000; // 余额不足
    public const int NOT_ENOUGH_COIN = 1001; // 金币不足
    public const int NOT_ENOUGH_EXP = 1002; // 经验不足
    public const int NOT_ENOUGH_VIP_LEVEL = 1026; // Vip等级不足
    public const int PLAYER_BASIC_DATA_ISNT_SYNC = 1047; // 本地数据和服务器数据不同步
    public const int COMMAND_SIGN_ERROR = -8; // 协议签名错误
    public const int ACCOUNT_IS_BAN = -9; // 帐号被封
    public const int DATA_IS_NEW = 1003;
}

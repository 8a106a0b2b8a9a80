/*
 * Lists the command codes exchanged with the server as short constants, each with a comment naming
 * its request: sync, login, scores and ranks, PK rooms and records, stamina, the store and
 * payments, tasks, stories, sharing and matches. Most codes fall between 20001 and 20054, the two
 * platform payments use 30000 and 30001, the store uses 0 and the error code uses -1. Every value
 * here is distinct, so each code identifies one command.
 */
using UnityEngine;
using MiniJson;

public class NetProtocol
{
    //发生错误
    public const short ON_MAINTAIN = -1;

    //同步时间
    public const short ON_SYNC_TIME = 20001;

    //同步配置
    public const short ON_SYNC_CONFIG = 20002;

    //同步
    public const short ON_SYNC = 20004;

    //登录
    public const short ON_LOGIN = 20005;

    //保存挑战信息
    public const short SAVE_CHALLENGE_SCORE = 20006;

    //获取排行数据
    public const short SELECT_CHALLENGE_RANK = 20007;

    //签到
    public const short ON_SIGNIN = 20008;

    //上传增加的经验值和最高关卡
    public const short EXPERIENCE_PROGRESS = 20009;

    //用金币买道具
    public const short GUESS_BUY_PROP = 20011;

    //查看是否要升级弹窗
    public const short GUESS_JUMP_WINDOW = 20012;

    //日常任务奖励领取
    public const short EVERYDAY_TASK_ACHIEVE = 20013;

    //PK中创建房间扣除金币
    public const short PK_CREATE_ROOM_COIN = 20014;

    //PK创建房间
    public const short PK_CREATE_ROOM = 20015;

    //上传PK挑战者分数和时长
    public const short PK_UPLOAD_SCORE = 20016;

    //查询PK对手
    public const short PK_FIND_OPPONENT = 20017;

    //查找创建的战斗
    public const short PK_MY_CREATE = 20019;

    //碎片兑换
    public const short PK_FIGHT_COIN = 20023;

    //PK匹配
    public const short PK_FIGHT = 20020;

    //PK创建房间同意答题
    public const short PK_YES_ANSWER = 20024;

    //用戴克朗得分和星星数据信息取战报
    public const short PK_RECORD = 20022;

    //报仇
    public const short PK_AVENGE = 20021;

    //PK 战胜后更新战绩信息
    public const short PK_COIN_ADD = 20053;

    //Pk 胜利领取周奖励
    public const short PK_WEEK_AWARD = 20054;

    //消耗戴克朗体力数值
    public const short DEKARONS_PHYSICAL_NUM = 20018;

    //减少戴克朗体力
    public const short DEKARON_COST_HEART = 20026;

    //商场
    public const short ON_STORE = 0;

    //Google play支付
    public const short ON_PAY_GOOGLE_PLAY = 30000;

    //appstore支付
    public const short ON_PAY_APPSTORE = 30001;

    //福利码
    public const short ON_CDKEY = 20027;

    //商城打折优惠
    public const short STORE_DISCOUNT = 20025;

    //获取服务器订单
    public const short STORE_GET_ORDER = 20028;

    //获取服务器google订单状态
    public const short STORE_GET_ORDER_STATE = 20029;

    //登录获取openId
    public const short LOGIN_CHECK_OPENID = 20030;

    //获取服务器ios订单状态
    public const short STORE_GET_IOSORDER_STATE = 20031;

    //兑换金币时奖励凯恩币
    public const short STORE_EARN_COIN = 20032;

    //新人七折优惠
    public const short STORE_NOVICE_DISCOUNT = 20038;

    //任务和历练中途显示
    public const short TASK_LOG_CHANGE = 20033;

    //	传奇事件模块购买更新
    public const short STORIES_LOG_CHANGE = 20034;

    /// <summary>
    /// Because the constants are short, any new code must stay between -32768 and 32767; 30001 is
    /// currently the highest.
    /// </summary>
    public const short STORIES_BUY_COIN= 20035;

    //分享开关控制
    public const short SHARE_ON_OFF = 20037;

    //戴克朗体力兑换
    public const short DEKARON_FULL_TYPE_HEART = 20039;

    //比赛相关

    //获取比赛规则
    public const short MATCH_RULES_INFO = 20040;
    //获取比赛剩余时间
    public const short MATCH_REMAIN_TIME = 20041;
    //比赛报名
    public const short MATCH_FEES = 20042;
    //匹配对手列表
    public const short MATCH_FIND_OPPONENTS = 20043;
    //比赛
    public const short MATCH_PLAY_OPPONENTS = 20044;
    //比赛结束
    public const short MATCH_GAME_OVER = 20045;
    //获取排名
    public const short MATCH_RANK = 20046;
    //获取奖励
    public const short MATCH_AWARDS_INFO = 20047;
    //领取奖励
    public const short MATCH_AWARDS_TOUCHINFO = 20048;
    //战后查看
    public const short MATCH_HEART_FULL = 20049;
    //数据校验
    public const short MATCH_CHACK_DATA = 20050;
    //客户端提交统计信息
    public const short MATCH_CHACK_CLIENT = 20051;

    //获取服务器短信订单状态
    public const short STORE_GET_SMS_ORDER_STATE = 20052;
}

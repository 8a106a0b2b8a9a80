/// <summary>
/// Holds the key strings for network request fields, such as player ids and login data, nickname,
/// level and PK standing, rank and score types, items, costs, store orders, receipts and coin
/// amounts. As const strings they are compiled into every place that uses them, so a changed value
/// takes effect only after those places are rebuilt, and each value must match the key the server
/// reads.
/// </summary>
public class NetParameterName
{
    public const string GP_ID = "gpId";
    public const string LOGIN_ID = "loginId";
    public const string LOGIN_TYPE = "loginType";
    public const string NICK_NAME = "nickName";
    public const string SIGNATURE = "signature";
    public const string EXP = "exp";
    public const string LEVEL = "level";
    public const string PK_LEVEL = "pkLevel";
    public const string PK_STAR = "pkStar";
    public const string CHECK_POINTS = "checkPoints";
    public const string HIGHEST = "highest";
    public const string RANK_TYPE = "rankType";
    public const string SCORE_TYPE = "scoreType";
    public const string GAME_TYPE = "gameType";
    public const string PT_ID = "ptId";
    public const string TYPE = "type";
    public const string LOG_ID = "logId";
    public const string ITEM_ID = "itemId";
    public const string ITEM_COUNT = "itemCount";
    public const string COST = "cost";
    public const string GAME_ALIAS = "gameAlias";
    public const string ORDER_ID = "orderId";
    public const string RECEIPT_DATA = "receiptData";

    public const string SCORE = "score";

    public const string COIN = "coin";

    public const string ADD_COIN = "addCoin";
}

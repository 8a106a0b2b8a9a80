/// <summary>
/// Aliases of NetProtocol's match codes under QCS and COMPETITION names, plus the heartbeat command
/// code, which is fixed here at 20055.
/// </summary>
public class SocketCommand
{
	public const short QCS_GET_OPPONENT_INFO = NetProtocol.MATCH_FIND_OPPONENTS;
	public const short QCS_COMPETITION_RANK = NetProtocol.MATCH_RANK;
	public const short QCS_GET_AWARDS = NetProtocol.MATCH_AWARDS_INFO;
	public const short QCS_GET_AWARDS_PERSPECTIVE = NetProtocol.MATCH_AWARDS_TOUCHINFO;
	public const short COMPETITION_IDIOM_LIB = NetProtocol.MATCH_CHACK_DATA;
	public const short HEART_BEAT = 20055;
}

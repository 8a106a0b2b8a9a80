/*
 * Holds the challenge rank lists and the player's own ranks, each keyed by the server's rank key.
 * DataIsFull either answers from memory or sends a request whose reply fills both tables through
 * SetData. ClearDataInfo empties them, so the next DataIsFull asks the server again. The getters
 * read what SetData stored and answer an absent key with an empty list or null.
 */
using System.Collections.Generic;
using MiniJson;

// 排行数据(20007)：取到一次即缓存，DataIsFull 在有数据时直接回调成功
public class RankDataManager
{
	public delegate void DataDelegate();

	private static RankDataManager instance_ = null;
	private Dictionary<string, List<RankDataConfig>> rankLists_ = new Dictionary<string, List<RankDataConfig>>();
	private Dictionary<string, RankDataConfig> playerRanks_ = new Dictionary<string, RankDataConfig>();
	private int refreshTime_;
	private bool isFull_ = false;

	public static RankDataManager Instance()
	{
		if (instance_ == null)
		{
			instance_ = new RankDataManager();
		}
		return instance_;
	}

	/// <summary>
	/// Returns true when success has already run synchronously; false means the request has been
	/// sent and success or fail runs later from the socket callback.
	/// </summary>
	public bool DataIsFull(DataDelegate success, DataDelegate fail)
	{
		if (isFull_)
		{
			success();
			return true;
		}
		SocketNetCommand cmd = new SocketNetCommand(NetProtocol.SELECT_CHALLENGE_RANK, new NetCallbackFun((JsonValue json) => {
			SetData(json);
			success();
		}), new NetCallbackFun((JsonValue json) => fail()));
		cmd.Add("gpId", PlayerInfo.GetInstance().GpId);
		cmd.Add("rankType", "all");
		SocketManager.GetInstance().Send(cmd);
		return false;
	}

	private void SetData(JsonValue json)
	{
		// Clearing first drops keys that the new reply no longer contains.
		ClearDataInfo();
		JsonValue lists = json.Get("rankList");
		foreach (string key in lists.GetKeys())
		{
			List<RankDataConfig> list = new List<RankDataConfig>();
			for (int i = 0; i < lists.Get(key).GetLength(); i++)
			{
				list.Add(new RankDataConfig(lists.Get(key).Get(i)));
			}
			rankLists_[key] = list;
		}
		JsonValue players = json.Get("myRank");
		foreach (string key in players.GetKeys())
		{
			playerRanks_[key] = new RankDataConfig(players.Get(key));
		}
		refreshTime_ = json.Get("refreshTime").GetInt();
		isFull_ = true;
	}

	public void ClearDataInfo()
	{
		rankLists_.Clear();
		playerRanks_.Clear();
		isFull_ = false;
	}

	/// <summary>
	/// Returns the refreshTime of the last reply, or 0 before any reply.
	/// </summary>
	public int RefershDeltaTime()
	{
		return refreshTime_;
	}

	public List<RankDataConfig> GetRankListForKey(string key)
	{
		List<RankDataConfig> list = null;
		// A missing key gets a new empty list, so callers can iterate without a null check.
		return rankLists_.TryGetValue(key, out list) ? list : new List<RankDataConfig>();
	}

	public RankDataConfig GetPlayerRankForKey(string key)
	{
		RankDataConfig config = null;
		playerRanks_.TryGetValue(key, out config);
		return config;
	}
}

/// <summary>
/// Reads each field from its JSON entry on every access; HeadUrl turns a null string into an empty
/// one.
/// </summary>
public class RankDataConfig
{
	private JsonValue json_;

	public RankDataConfig(JsonValue json)
	{
		json_ = json;
	}

	public int Rank { get { return json_.Get("rank").GetInt(); } }
	public string GpId { get { return json_.Get("gpId").GetString(); } }
	public string NickName { get { return json_.Get("nickName").GetString(); } }
	public string HeadUrl { get { return json_.Get("headUrl").GetString() ?? string.Empty; } }
	public string Chapter { get { return json_.Get("chapter").GetString(); } }
	public int PKLevel { get { return json_.Get("pkLevel").GetInt(); } }
	public string PKLevelName { get { return json_.Get("pkLevelName").GetString(); } }
	public int PKWinCount { get { return json_.Get("pkWinCount").GetInt(); } }
	public int RankBy { get { return json_.Get("rankBy").GetInt(); } }
	public int RankByVice { get { return json_.Get("rankByVice").GetInt(); } }
}

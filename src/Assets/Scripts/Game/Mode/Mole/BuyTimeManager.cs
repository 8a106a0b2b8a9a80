using MiniJson;

// First add-time / revive purchase per game: coins it costs and seconds it adds.
public class BuyTimeManager {
	private const string CONFIG_PATH = "BuyTimeConfig";
	private static BuyTimeManager instance_ = null;
	private JsonValue json_;

	public static BuyTimeManager GetInstance() {
		if (instance_ == null) {
			instance_ = new BuyTimeManager();
			instance_.json_ = HTUtility.LoadJsonConfig(CONFIG_PATH);
		}
		return instance_;
	}

	public int GetFirstCostCoin(GameType type) {
		return json_.Get(type.ToString()).Get("cost").GetInt();
	}

	public int GetFirstTime(GameType type) {
		return json_.Get(type.ToString()).Get("time").GetInt();
	}
}

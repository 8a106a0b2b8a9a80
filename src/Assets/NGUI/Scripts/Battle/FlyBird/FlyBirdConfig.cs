/*
 * Holds one fly-bird level's settings. Load copies each field from a JSON object: the counts and
 * sizes are read with GetInt, and the speed, flap and gravity values with GetFloat. The read-only
 * properties return them unchanged. FlyBirdManager makes one of these per config entry and keys it
 * by Level.
 */
using MiniJson;

public class FlyBirdConfig {
	private int level_;
	private int challenge_;
	private int difficulty_;
	private int totalPhraseCountInLevel_;
	private int cellScore_;
	//柱子间距
	private int space_;
	private float speed_;
	//拍翅膀的上升速度、持续时间，重力
	private float uppower_;
	private float uptime_;
	private float gravity_;

	public void Load(JsonValue json) {
		// The level number comes from the "id" key, not "level", so the manager's lookup by level
		// matches each entry's id.
		level_ = json.Get("id").GetInt();
		challenge_ = json.Get("challenge").GetInt();
		difficulty_ = json.Get("difficulty").GetInt();
		totalPhraseCountInLevel_ = json.Get("totalPhraseCountInLevel").GetInt();
		cellScore_ = json.Get("cellScore").GetInt();
		space_ = json.Get("space").GetInt();
		speed_ = json.Get("speed").GetFloat();
		uppower_ = json.Get("uppower").GetFloat();
		uptime_ = json.Get("uptime").GetFloat();
		gravity_ = json.Get("gravity").GetFloat();
	}

	public int Level { get { return level_; } }
	public int Challenge { get { return challenge_; } }
	public int Difficulty { get { return difficulty_; } }
	public int TotalPhraseCountInLevel { get { return totalPhraseCountInLevel_; } }
	public int CellScore { get { return cellScore_; } }
	public int Space { get { return space_; } }
	public float Speed { get { return speed_; } }
	public float Uppower { get { return uppower_; } }
	public float Uptime { get { return uptime_; } }
	public float Gravity { get { return gravity_; } }
}

/*
 * Reads one balloon level from its JSON entry: timing, rise physics, question counts, scores and
 * two buff settings. Load must be called before any getter is read. The frozen and crazy buffs are
 * each parsed by BuffConfig from a nested object in the same entry.
 */
using MiniJson;

public class BalluteLevelConfig {

	/// <summary>
	/// Holds one buff's numbers, read from a nested object with the keys time, speedFactor,
	/// coefficientK and emissFactor.
	/// </summary>
	public class BuffConfig {
		//持续时间，0为不出现
		public float Time { get; private set; }
		public float SpeedFactor { get; private set; }
		public float CoefficientK { get; private set; }
		public float EmissFactor { get; private set; }

		public BuffConfig(JsonValue json) {
			Time = json.Get("time").GetFloat();
			SpeedFactor = json.Get("speedFactor").GetFloat();
			CoefficientK = json.Get("coefficientK").GetFloat();
			EmissFactor = json.Get("emissFactor").GetFloat();
		}
	}

	private BuffConfig frozen_;
	private BuffConfig crazy_;

	public int Level { get; private set; }
	/// <summary>
	/// IntervalTime and GameTimeLength are read as ints, the physics fields as floats.
	/// </summary>
	public int IntervalTime { get; private set; }
	public float UpPower { get; private set; }
	public float UpPowerMax { get; private set; }
	public float AlterFactor { get; private set; }
	public float Acceleration { get; private set; }
	public float Amp { get; private set; }
	public int Difficulty { get; private set; }
	public int Challenge { get; private set; }
	public int PhraseCountInScene { get; private set; }
	public int PhraseAppearCount { get; private set; }
	public int TotalPhraseCountInLevel { get; private set; }
	public int GameTimeLength { get; private set; }
	//"最小,最大"
	public string GetCellScore { get; private set; }
	public int ComboScore { get; private set; }
	public int NeedScore { get; private set; }

	public void Load(JsonValue json) {
		// Level comes from the entry's id key.
		Level = json.Get("id").GetInt();
		IntervalTime = json.Get("intervalTime").GetInt();
		UpPower = json.Get("upPower").GetFloat();
		UpPowerMax = json.Get("upPowerMax").GetFloat();
		AlterFactor = json.Get("alterFactor").GetFloat();
		Acceleration = json.Get("acceleration").GetFloat();
		Amp = json.Get("amp").GetFloat();
		Difficulty = json.Get("difficulty").GetInt();
		Challenge = json.Get("challenge").GetInt();
		PhraseCountInScene = json.Get("phraseCountInScene").GetInt();
		PhraseAppearCount = json.Get("phraseAppearCount").GetInt();
		TotalPhraseCountInLevel = json.Get("totalPhraseCountInLevel").GetInt();
		GameTimeLength = json.Get("gameTimeLength").GetInt();
		// cellScore is kept as raw text, not split into numbers here.
		GetCellScore = json.Get("cellScore").GetString();
		ComboScore = json.Get("comboScore").GetInt();
		NeedScore = json.Get("needScore").GetInt();
		// Both buff objects are rebuilt on every Load, so a reload replaces them.
		frozen_ = new BuffConfig(json.Get("frozen"));
		crazy_ = new BuffConfig(json.Get("crazy"));
	}

	public BuffConfig GetBuffFrozen() {
		return frozen_;
	}

	public BuffConfig GetBuffCrazy() {
		return crazy_;
	}
}

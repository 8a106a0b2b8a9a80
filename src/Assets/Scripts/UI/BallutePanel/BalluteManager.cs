/*
 * Loads the Ballute config from a JSON resource and serves it through a static instance set in
 * Awake. InitConfig fills two collections in one pass: the levels under "root", keyed by each
 * entry's Level, and the "combo" list, kept in file order. Either getter that finds its collection
 * empty triggers that load, so it also loads the other getter's data.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJson;

public class BalluteManager : MonoBehaviour {

	private const string CONFIG_PATH = "GameConfig" + "BalluteConfig";

	private Dictionary<int, BalluteLevelConfig> levelData_ = new Dictionary<int, BalluteLevelConfig>();

	private List<ComboConfig> comboData_ = new List<ComboConfig>();

	private static BalluteManager instance_ = null;
	void Awake()
	{
		instance_ = this;
	}

	public static BalluteManager GetInstance()
	{
		return instance_;
	}

	private void InitConfig()
	{
		JsonValue jsonObj = HTUtility.LoadJsonConfig(CONFIG_PATH);
		JsonValue jsonValues = jsonObj.Get("root");
		for (int i = 0; i < jsonValues.GetLength(); i++) {
			BalluteLevelConfig lc = new BalluteLevelConfig();
			lc.Load(jsonValues.Get(i));
			// Entries with the same Level overwrite earlier ones, so the last one wins.
			levelData_[lc.Level] = lc;
		}
		JsonValue jsonCombo = jsonObj.Get("combo");
		for (int i = 0; i < jsonCombo.GetLength(); i++) {
			ComboConfig cc = new ComboConfig();
			cc.Load(jsonCombo.Get(i));
			comboData_.Add(cc);
		}
	}

	public List<ComboConfig> GetBalluteComboList()
	{
		if (comboData_.Count <= 0) {
			InitConfig();
		}
		return comboData_;
	}

	public BalluteLevelConfig GetBalluteLevelConfig(int level)
	{
		if (levelData_.Count <= 0) {
			InitConfig();
		}
		BalluteLevelConfig lc = null;
		if (levelData_.TryGetValue(level, out lc)) {
			return lc;
		}
		// A missing level is logged and gives null, so callers must check the result.
		Debug.Log("GetBalluteLevelConfig Error : " + level + "level Config not found!");
		return null;
	}
}

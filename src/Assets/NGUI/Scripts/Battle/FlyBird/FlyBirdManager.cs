/*
 * Loads the fly-bird config lazily. The first GetLevelConfig or GetRangeConfig call runs
 * InitConfig, which fills the level table from "root" and the range settings from "range". The
 * singleton is set in Awake, so GetInstance returns null until that object has woken.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJson;

public class FlyBirdManager : MonoBehaviour {

	/// <summary>
	/// Concatenates to the resource name "GameConfigFlyBirdConfig".
	/// </summary>
	private const string CONFIG_PATH = "GameConfig" + "FlyBirdConfig";
	private MoleRangeConfig rangeConfig_;

	private Dictionary<int, FlyBirdConfig> levelData_ = new Dictionary<int, FlyBirdConfig>();

	private static FlyBirdManager instance_ = null;
	void Awake()
	{
		instance_ = this;
	}

	public static FlyBirdManager GetInstance()
	{
		return instance_;
	}

	private void InitConfig()
	{
		JsonValue jsonObj = HTUtility.LoadJsonConfig(CONFIG_PATH);
		JsonValue jsonValues = jsonObj.Get("root");
		for (int i = 0; i < jsonValues.GetLength(); i++) {
			FlyBirdConfig lc = new FlyBirdConfig();
			lc.Load(jsonValues.Get(i));
			// A later entry with the same level replaces an earlier one.
			levelData_[lc.Level] = lc;
		}
		rangeConfig_ = new MoleRangeConfig();
		rangeConfig_.Load(jsonObj.Get("range"));
	}

	public MoleRangeConfig GetRangeConfig()
	{
		if (rangeConfig_ == null) {
			InitConfig();
		}
		return rangeConfig_;
	}

	public FlyBirdConfig GetLevelConfig(int level)
	{
		// The load is triggered by an empty table, so a config with no levels is reloaded on every
		// call.
		if (levelData_.Count <= 0) {
			InitConfig();
		}
		FlyBirdConfig lc = null;
		if (levelData_.TryGetValue(level, out lc)) {
			return lc;
		}
		// An unknown level is logged and returns null, so callers must check the result.
		Debug.Log("GetLevelConfig Error : " + level + "level Config not found!");
		return null;
	}
}

/*
 * Loads the mole game's JSON config on demand and serves per-level settings, a combo list and a
 * range config. Any getter whose own store looks empty calls InitMoleLevelConfig, and that call
 * fills all three stores from the same file. The component stores itself as the static instance in
 * Awake, so GetInstance returns null before then.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJson;

public class MoleManager : MonoBehaviour {
	

	private const string MOLE_CONFIG_PATH = "GameConfig" + "MoleConfig";
	private MoleRangeConfig rangeConfig_;
	
	private Dictionary<int,MoleLevelConfig> moleLevelData_ = new Dictionary<int, MoleLevelConfig>();
	
	private List<ComboConfig> moleComboData_ = new List<ComboConfig>();
	
	public MoleManager (){}
	
	private static MoleManager instance_ = null;
	void Awake()
	{
		instance_ = this;
	}
	
	public static MoleManager GetInstance()
	{
		return instance_;
	}

	private void InitMoleLevelConfig()
	{
		JsonValue jsonObj = HTUtility.LoadJsonConfig (MOLE_CONFIG_PATH);
		JsonValue jsonValues = jsonObj.Get("root");

		// The "root" array holds one object per level, each parsed by MoleLevelConfig.Load.
		for (int i=0; i<jsonValues.GetLength(); i++) {
			MoleLevelConfig lc = new MoleLevelConfig();
			lc.Load(jsonValues.Get(i));
			// Keyed by the entry's "id"; a duplicate id overwrites the earlier one.
			moleLevelData_[lc.Level] = lc;
		}

		
		JsonValue jsonCombo = jsonObj.Get("combo");
		for (int i=0; i<jsonCombo.GetLength(); i++){
			ComboConfig cc = new ComboConfig();
			cc.Load(jsonCombo.Get(i));
			// Combos are appended, unlike levels, so the list keeps the file's order.
			moleComboData_.Add(cc);
		}

		JsonValue jsonRange = jsonObj.Get ("range");
		rangeConfig_ = new MoleRangeConfig();
		rangeConfig_.Load(jsonRange);
	}
	
	public List<ComboConfig> GetMoleComboList()
	{
		if (moleComboData_.Count <= 0) {
			InitMoleLevelConfig();
		}
		return moleComboData_;
	}
	
	public MoleRangeConfig GetMoleRangeConfig()
	{
		if (rangeConfig_ == null) {
			InitMoleLevelConfig();
		}
		return rangeConfig_;
	}

	public MoleLevelConfig GetMoleLevelConfig(int level)
	{
		if (moleLevelData_.Count <= 0) {
			InitMoleLevelConfig();
		}

		MoleLevelConfig lc = null;
		// For example, level 3 returns the entry whose JSON id was 3.
		if (moleLevelData_.TryGetValue(level, out lc)) {
			return lc;
		}
		
		Debug.Log("GetMoleLevelConfig Error : " + level + "level Config not found!");
		// Callers get null for an unknown level and must check for it.
		return null;
	}
}

using UnityEngine;
using MiniJson;

/// <summary>
/// One level row from the mole config JSON; MoleManager keys these by Level.
/// </summary>
public class MoleLevelConfig {

	
	//等级
	private int level_;
	//挑战值
	private int challenge_;
	//难度
	private int difficulty_;
	//间隔时间
	private int intervalTime_;
	//该等级能完成的词组总数
	private int totalPhraseCountInLevel_;
	//一局游戏持续时长
	private int gameTimeLength_;
	//单个词语得分
	private int cellScore_;
	//每多一个词原得分放大倍数
	private int comboScore_;
	
	public MoleLevelConfig(){
	}
	
	/// <summary>
	/// The JSON "id" field becomes Level, the dictionary key in MoleManager; the other keys map one
	/// to one onto the fields below.
	/// </summary>
	public void Load(JsonValue json){
		level_ = json.Get("id").GetInt();
		challenge_ = json.Get("challenge").GetInt();
		difficulty_ = json.Get("difficulty").GetInt();
		intervalTime_ = json.Get("intervalTime").GetInt();
		totalPhraseCountInLevel_ = json.Get("totalPhraseCountInLevel").GetInt();
		gameTimeLength_ = json.Get("gameTimeLength").GetInt();
		cellScore_ = json.Get("cellScore").GetInt();
		comboScore_ = json.Get("comboScore").GetInt();
	}
	
	/// <summary>
	/// Gets the level.
	/// </summary>
	/// <value>The level.</value>
	public int Level {
		get{
			return level_;
		}
	}
	
	/// <summary>
	/// Gets or sets the challenge.
	/// </summary>
	/// <value>The challenge.</value>
	public int Challenge {
		get{
			return challenge_;
		}
		set{
			challenge_ = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the difficulty.
	/// </summary>
	/// <value>The difficulty.</value>
	public int Difficulty {
		get{
			return difficulty_;
		}
		set{
			difficulty_ = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the interval time.
	/// </summary>
	/// <value>The interval time.</value>
	public int IntervalTime {
		get{
			return intervalTime_;
		}
		set{
			intervalTime_ = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the total phrase count in level.
	/// </summary>
	/// <value>The total phrase count in level.</value>
	public int TotalPhraseCountInLevel {
		get{
			return totalPhraseCountInLevel_;
		}
		set{
			totalPhraseCountInLevel_ = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the length of the game time.
	/// </summary>
	/// <value>The length of the game time.</value>
	public int GameTimeLength {
		get{
			return gameTimeLength_;
		}
		set{
			gameTimeLength_ = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the cell score.
	/// </summary>
	/// <value>The cell score.</value>
	public int CellScore {
		get{
			return cellScore_;
		}
		set{
			cellScore_ = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the combo score.
	/// </summary>
	/// <value>The combo score.</value>
	public int ComboScore {
		get{
			return comboScore_;
		}
		set{
			comboScore_ = value;
		}
	}
}
